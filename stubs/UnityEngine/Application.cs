// Stand-in for UnityEngine.Application, Screen and SystemInfo: the running player's facts and level loading.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string persistentDataPathOverride;

        public static string persistentDataPath
        {
            get
            {
                string dir = persistentDataPathOverride ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Same as persistentDataPath here; Unity's dataPath is the game's own data folder.
        /// </summary>
        public static string dataPath { get { return persistentDataPath; } }
        /// <summary>
        /// Always Android, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return Host.loadedLevel; } }

        public static void LoadLevel(string name) { Host.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Host.LoadLevel(name); }

        // the player closes: the host (the start's program) ends after this frame
        public static void Quit() { Debug.Log("Application.Quit"); Host.Quitting = true; }
        public static void CancelQuit() { }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8") + "-headless"; } }
    }
}
