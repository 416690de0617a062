// Plain stand-in for the Unity engine: time, input, the log and the application, as the game's scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The length of the frame being run, in seconds.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();

        /// <summary>
        /// True during the one frame after the key went down.
        /// </summary>
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
    }

    /// <summary>
    /// Writes to standard error, the player's log, so that the screen on standard output stays readable.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    // Plain stand-in: the scripts only name this namespace in a using line.
    public static class SceneManager
    {
    }
}
