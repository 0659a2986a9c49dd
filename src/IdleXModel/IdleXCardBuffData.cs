/*
 * A passive Card buff that takes both its factors from the attached CardBaseData instead of the
 * inherited Factor field. CardBaseData must be assigned before either getter runs, or the getter
 * throws a NullReferenceException.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXCardBuffData: IdleXBuffBaseData
    {
        
        [SerializeField]
        public IdleXCardBaseData CardBaseData;

        public IdleXCardBuffData()
        {
            Type = IdleXBuffBaseData.BuffType.Card;
            Status = IdleXBuffBaseData.BuffStatus.Passiv;
        }

        public override float GetFactor()
        {
            return CardBaseData.Factor;
        }

        public float GetIncomeFactor()
        {
            return CardBaseData.IncomeFactor;
        }
    }
}
