// Stand-in for UnityEngine.Random (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>The engine's random numbers.</summary>
    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        /// <summary>An int in [min, max) (min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : sRandom.Next(min, max);
        }

        /// <summary>A random point inside the unit circle.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = sRandom.NextDouble() * Math.PI * 2;
                double radius = Math.Sqrt(sRandom.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
