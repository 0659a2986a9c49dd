using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXSkillBuffData: IdleXBuffBaseData
    {
        
        [SerializeField]
        public IdleXSkillBaseData SkillBaseData;

        public IdleXSkillBuffData()
        {
            Type = IdleXBuffBaseData.BuffType.Research;
            Status = IdleXBuffBaseData.BuffStatus.Passiv;
        }

        /// <summary>
        /// The factor is cut to an int, so 1.5 becomes 1.
        /// </summary>
        public override float GetFactor()
        {
            return (int)SkillBaseData.Factor;
        }
    }
}
