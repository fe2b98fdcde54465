// Stand-in for the engine's UnityEngine.Application, RuntimePlatform and NetworkReachability (not the engine's code):
// an Android phone build, playing. The data folder is GAME_DATA_DIR, or ~/.crossword-game when that is unset.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string identifier => "com.dalsaza.crossword";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder the game keeps its files in, made if missing (no separator at the end).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".crossword-game");
                dir = Path.TrimEndingDirectorySeparator(Path.GetFullPath(dir));
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index)
        {
            Console.WriteLine("LoadLevel: " + index);
        }
    }
}
