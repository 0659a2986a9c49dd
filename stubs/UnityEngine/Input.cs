// Stand-in for UnityEngine.Input (Unity is not here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys pressed by the host: a pressed key reads as down for one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> sQueued = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();

        /// <summary>Kept, not used.</summary>
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return sDown.Contains(key);
        }

        /// <summary>Host: presses the key; GetKeyDown answers true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            sQueued.Add(key);
        }

        internal static void BeginFrame()
        {
            sDown.Clear();
            sDown.UnionWith(sQueued);
            sQueued.Clear();
        }

        internal static void EndFrame()
        {
            sDown.Clear();
        }

        internal static void Reset()
        {
            sQueued.Clear();
            sDown.Clear();
        }
    }
}
