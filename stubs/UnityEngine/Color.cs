// Stand-in for UnityEngine.Color (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>An RGBA colour with float components in [0, 1].</summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        /// <summary>From RGBA.</summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>(1, 1, 1, 1).</summary>
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        /// <summary>(0.5, 0.5, 0.5, 1).</summary>
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        /// <summary>Exact equality.</summary>
        public bool Equals(Color o) { return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a); }
        /// <summary>Exact equality.</summary>
        public override bool Equals(object other) { return other is Color c && Equals(c); }
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        /// <summary>"RGBA(r, g, b, a)".</summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
