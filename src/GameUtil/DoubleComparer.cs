using System;

namespace GameUtil
{
    /// <summary>
    /// Tolerant comparison of doubles.
    /// </summary>
    public static class DoubleComparer
    {
        private const double Epsilon = 1e-6;

        /// <summary>
        /// True when a and b differ by at most 1e-6, relative to the larger of them past 1.
        /// </summary>
        public static bool AlmostEqual(double a, double b)
        {
            return Math.Abs(a - b) <= Epsilon * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
        }
    }
}
