// Stand-in for UnityEngine.RectOffset (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>Padding of a layout group; only the left side, the one the game sets, is kept.</summary>
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;

        /// <summary>All zero.</summary>
        public RectOffset()
        {
        }

        /// <summary>Left padding.</summary>
        public int left { get { return m_Left; } set { m_Left = value; } }
    }
}
