// Stand-in for the Unity engine's static services: prefs, log, time, screen, input, application,
// resources and the social platform (no sign-in service here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>Fed by the host: one finger as mouse button 0, and the device back key.</summary>
    public static class Input
    {
        internal static bool down, wasDown, escape;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => down;
        public static bool GetMouseButtonDown(int button) => down && !wasDown;
        public static bool GetMouseButtonUp(int button) => !down && wasDown;
        public static bool GetKeyDown(KeyCode key) => escape;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>This machine has no internet.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.quit = true;
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.txt beside the assembly.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
        }
    }

    public class LocalUser
    {
        public bool authenticated;

        /// <summary>There is no sign-in service here: the answer is always false.</summary>
        public void Authenticate(Action<bool> callback) => callback(false);
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ShowLeaderboardUI() => Debug.Log("Leaderboard shown");
    }
}
