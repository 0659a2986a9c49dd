/*
 * A passive Research buff whose factor comes from its attached SkillBaseData, which must be set
 * before GetFactor is called.
 */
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
        /// The skill's own factor, fractions kept: 1.5 stays 1.5.
        /// </summary>
        public override float GetFactor()
        {
            return SkillBaseData.Factor;
        }
    }
}
