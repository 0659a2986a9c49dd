// Stand-in for UnityEngine.Time (Unity is not here).
namespace UnityEngine
{
    /// <summary>Game time as the loop counts it (fixed 1/60 s frames).</summary>
    public static class Time
    {
        /// <summary>Game time at the start of this frame.</summary>
        public static float time { get { return EngineLoop.Time; } }
        /// <summary>Length of a frame.</summary>
        public static float deltaTime { get { return EngineLoop.DeltaTime; } }
        /// <summary>Length of a fixed step.</summary>
        public static float fixedDeltaTime { get { return EngineLoop.DeltaTime; } }
        /// <summary>Same as time (no time scale here).</summary>
        public static float unscaledTime { get { return EngineLoop.Time; } }
        /// <summary>Same as deltaTime (no time scale here).</summary>
        public static float unscaledDeltaTime { get { return EngineLoop.DeltaTime; } }
        /// <summary>Game time (the loop is the only clock).</summary>
        public static float realtimeSinceStartup { get { return EngineLoop.Time; } }
        /// <summary>Frames stepped so far.</summary>
        public static int frameCount { get { return EngineLoop.Frame; } }
    }
}
