using System;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Factor and type read by IdleXSkillBuffData.
    /// </summary>
    [Serializable]
    public class IdleXSkillBaseData
    {
        public SkillType Type;
        public float Factor;
    }
}
