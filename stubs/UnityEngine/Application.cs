// Stand-in for UnityEngine.Application (Unity is not here).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>App-level settings and calls; the host sets persistentDataPath.</summary>
    public static class Application
    {
        private static readonly List<string> sOpenedUrls = new List<string>();
        private static string sPersistentDataPath = Path.Combine(Path.GetTempPath(), "IdleX", "persistent");

        /// <summary>The save folder; the host (example, tests) sets it. Created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(sPersistentDataPath);
                return sPersistentDataPath;
            }
            set { sPersistentDataPath = value; }
        }

        /// <summary>The bundle identifier.</summary>
        public static string identifier { get { return "com.idlex.game"; } }

        /// <summary>Kept, not used (the loop runs at 60 frames a second of game time).</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Always reachable.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>Records the url (see OpenedUrls).</summary>
        public static void OpenURL(string url)
        {
            sOpenedUrls.Add(url);
        }

        /// <summary>Every url opened since the start or the last unload.</summary>
        public static IReadOnlyList<string> OpenedUrls
        {
            get { return sOpenedUrls; }
        }

        /// <summary>Records that the game asked to quit; the host decides (EngineLoop.Quit sends OnApplicationQuit).</summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        /// <summary>True once the game called Quit().</summary>
        public static bool QuitRequested { get; private set; }

        internal static void Reset()
        {
            sOpenedUrls.Clear();
            QuitRequested = false;
        }
    }
}
