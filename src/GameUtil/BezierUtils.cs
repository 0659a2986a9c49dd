using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// Quadratic Bezier paths as point lists.
    /// </summary>
    public static class BezierUtils
    {
        /// <summary>
        /// segments + 1 points from start to end, bent toward control.
        /// </summary>
        public static Vector3[] GetBeizerList(Vector3 start, Vector3 control, Vector3 end, int segments)
        {
            var points = new Vector3[segments + 1];
            for (int i = 0; i <= segments; i++)
            {
                float t = (float)i / segments;
                float u = 1f - t;
                points[i] = start * (u * u) + control * (2f * u * t) + end * (t * t);
            }
            return points;
        }

        /// <summary>
        /// Sum of the lengths of the path's segments.
        /// </summary>
        public static float GetBeizerPathDistance(Vector3[] path)
        {
            float distance = 0f;
            for (int i = 1; i < path.Length; i++)
            {
                distance += (path[i] - path[i - 1]).magnitude;
            }
            return distance;
        }
    }
}
