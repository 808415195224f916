using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, loads it and runs the commands read from standard input, one a
/// line. Arguments WIDTH HEIGHT set the screen.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Scene.Build();
        Host.Load();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Scene.Run(line);
        }
    }
}
