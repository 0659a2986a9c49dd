using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// The framework's newer window manager; the game only tells it the design resolution.
    /// </summary>
    public static class WindowManagerV2
    {
        public static Vector2 DesignResolution { get; private set; }

        public static void SetDesignResolution(Vector2 size)
        {
            DesignResolution = size;
        }
    }
}
