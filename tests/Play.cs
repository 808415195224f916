using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene the way a player does, through the host's commands.
/// </summary>
public static class Play
{
    /// <summary>
    /// A new install with the first levels finished; the menu has slid in.
    /// </summary>
    public static void Start(int finished = 0, int width = 1080, int height = 1920, float seconds = 3f)
    {
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Screen.width = width;
        Screen.height = height;
        Scene.Build();
        for (int level = 1; level <= finished; level++)
        {
            PlayerPrefs.SetInt("Finish_Level" + level, 1);
        }
        Host.Load();
        Host.RunSeconds(seconds);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Scene.Run(command);
        }
    }

    /// <summary>
    /// Opens a level from its menu button and waits for the slide-in.
    /// </summary>
    public static void Level(int level)
    {
        Run("click Level" + level + " OnClick", "wait 1");
    }

    public static void Swipe(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Run("touch 100 100", "drag 900 900", "release");
        }
    }

    /// <summary>
    /// Skips the level with the skip kept, then waits for the result and its medals.
    /// </summary>
    public static void Skip()
    {
        PrefInfo.SetTotalSkip(1);
        Run("click GameUI Skip", "wait 2.5");
    }

    public static GameObject Find(string name) => Host.Objects.First(o => o.name == name);
    public static bool Shown(string name) => Host.Objects.Any(o => o.name == name && o.activeInHierarchy);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static float Alpha(string name) => Find(name).GetComponent<Image>().color.a;
    public static int Medals() => Enumerable.Range(1, 3).Count(i => Shown("Medal" + i));
    public static bool Locked(int level) => Find("Level" + level).transform.GetChild(3).gameObject.activeSelf;
    public static LevelMap Map => GameController.Instance.levelGenerator.selectedLevelMap;
    public static Color Theme(int chapter) => Controller.Instance.themeMaterials[chapter].color;

    /// <summary>
    /// What the game prints while the commands run.
    /// </summary>
    public static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
