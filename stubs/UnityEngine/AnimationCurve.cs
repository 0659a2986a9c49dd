// Stand-in for UnityEngine.AnimationCurve (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>A curve of keys, evaluated linearly between them (no tangents).</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys = new Keyframe[0];

        /// <summary>No keys.</summary>
        public AnimationCurve()
        {
        }

        /// <summary>The value at time t (0 with no keys, clamped at the ends).</summary>
        public float Evaluate(float time)
        {
            if (m_Keys == null || m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe a = m_Keys[i - 1];
                Keyframe b = m_Keys[i];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }

    /// <summary>One key of an AnimationCurve.</summary>
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;

        /// <summary>The key's time.</summary>
        public float time { get { return m_Time; } set { m_Time = value; } }
        /// <summary>The key's value.</summary>
        public float value { get { return m_Value; } set { m_Value = value; } }
    }
}
