// Part of the DOTween stand-in: unclamped interpolation of the tweened value types.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Interpolates from a to b by e (e may leave 0..1 with an overshooting curve).</summary>
    internal static class Lerp
    {
        internal static float Float(float a, float b, float e)
        {
            return a + (b - a) * e;
        }

        internal static Vector2 Vector2(Vector2 a, Vector2 b, float e)
        {
            return new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e);
        }

        internal static Vector3 Vector3(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }
    }
}
