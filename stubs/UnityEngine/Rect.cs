// Stand-in for UnityEngine.Rect (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>A 2D rectangle: position and size.</summary>
    [Serializable]
    public struct Rect
    {
        [SerializeField] private float m_XMin;
        [SerializeField] private float m_YMin;
        [SerializeField] private float m_Width;
        [SerializeField] private float m_Height;

        /// <summary>From position and size.</summary>
        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        /// <summary>Left edge.</summary>
        public float x { get { return m_XMin; } set { m_XMin = value; } }
        /// <summary>Width.</summary>
        public float width { get { return m_Width; } set { m_Width = value; } }
        /// <summary>Left edge.</summary>
        public float xMin { get { return m_XMin; } }

        /// <summary>"(x:.., y:.., width:.., height:..)".</summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_XMin, m_YMin, m_Width, m_Height);
        }
    }
}
