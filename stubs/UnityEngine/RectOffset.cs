// Stand-in for UnityEngine.RectOffset (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>Padding on four sides (layout groups).</summary>
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;
        [SerializeField] private int m_Bottom;

        /// <summary>All zero.</summary>
        public RectOffset()
        {
        }

        /// <summary>From the four sides.</summary>
        public RectOffset(int left, int right, int top, int bottom)
        {
            m_Left = left;
            m_Right = right;
            m_Top = top;
            m_Bottom = bottom;
        }

        /// <summary>Left padding.</summary>
        public int left { get { return m_Left; } set { m_Left = value; } }
        /// <summary>Right padding.</summary>
        public int right { get { return m_Right; } set { m_Right = value; } }
        /// <summary>Top padding.</summary>
        public int top { get { return m_Top; } set { m_Top = value; } }
        /// <summary>Bottom padding.</summary>
        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
    }
}
