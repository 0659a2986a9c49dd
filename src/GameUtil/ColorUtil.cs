using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class ColorUtil
{
    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA", either case, the '#' optional; also called as "#RRGGBB".HexToColor().
    /// </summary>
    public static Color HexToColor(this string hex)
    {
        hex = hex.TrimStart('#');
        float Channel(int i) => i + 2 <= hex.Length
            ? int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255f
            : 1f;
        return new Color(Channel(0), Channel(2), Channel(4), Channel(6));
    }
}

namespace GameUtil
{
    /// <summary>
    /// The same helper under GameUtil, for callers that name it GameUtil.ColorUtil. Not an
    /// extension method, so that "#...".HexToColor() finds only the global one.
    /// </summary>
    public static class ColorUtil
    {
        public static Color HexToColor(string hex)
        {
            return global::ColorUtil.HexToColor(hex);
        }
    }
}
