using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameUtil
{
    /// <summary>
    /// Formats big numbers with unit suffixes (K, M, B, T, then aa, ab ... zz) and durations in
    /// d/h/m/s.
    /// </summary>
    public static class NumberUnit
    {
        private static List<string> mSuffixes;
        private static readonly char[] mTimeUnits = { 'd', 'h', 'm', 's' };

        /// <summary>
        /// Builds the suffix table, one suffix per power of 1000; it reaches far past double's range.
        /// </summary>
        public static void InitSuffixes()
        {
            mSuffixes = new List<string> { "", "K", "M", "B", "T" };
            for (char a = 'a'; a <= 'z'; a++)
            {
                for (char b = 'a'; b <= 'z'; b++)
                {
                    mSuffixes.Add(a.ToString() + b);
                }
            }
        }

        /// <summary>
        /// Rounds to two decimals in the largest unit: 1999 gives "2K", 1.5 gives "1.5".
        /// </summary>
        public static string MinifyFormat(this double value)
        {
            return Format(value, false);
        }

        /// <summary>
        /// As MinifyFormat, but cuts the decimals instead of rounding: 1999 gives "1.99K".
        /// </summary>
        public static string FloorMinifyFormat(double value)
        {
            return Format(value, true);
        }

        /// <summary>
        /// The whole number with thousands separators: 1200 gives "1,200".
        /// </summary>
        public static string StoreDiamondTextFormat(int value)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Duration from its largest unit, zero parts left out, seconds dropped from a day up:
        /// "1d 2h", "5m 20s", "0s".
        /// </summary>
        public static string TimeFormat(int seconds)
        {
            if (seconds <= 0)
            {
                return "0s";
            }
            int[] parts = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
            var shown = new List<string>();
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] > 0 && !(i == 3 && seconds >= 86400))
                {
                    shown.Add(parts[i] + mTimeUnits[i].ToString());
                }
            }
            return shown.Count > 0 ? string.Join(" ", shown) : "0s";
        }

        private static string Format(double value, bool floor)
        {
            if (double.IsNaN(value))
            {
                return "0";
            }
            if (value < 0)
            {
                return "-" + Format(-value, floor);
            }
            if (double.IsInfinity(value))
            {
                return "∞";
            }
            if (mSuffixes == null)
            {
                InitSuffixes();
            }

            int unit = value < 1000 ? 0 : (int)Math.Floor(Math.Log10(value) / 3);
            double scaled = Cut(value / Math.Pow(1000, unit), floor);
            if (scaled >= 1000 && unit + 1 < mSuffixes.Count)
            {
                unit++;
                scaled = Cut(value / Math.Pow(1000, unit), floor);
            }
            return scaled.ToString("0.##", CultureInfo.InvariantCulture) + mSuffixes[unit];
        }

        private static double Cut(double value, bool floor)
        {
            // The small nudge keeps binary error (1.15 stored as 1.1499..) from cutting a digit.
            return floor ? Math.Floor(value * 100 + 1e-6) / 100 : Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }
    }
}
