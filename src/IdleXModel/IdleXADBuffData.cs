/*
 * An ad-boost buff that starts active with a factor of 2 and reports that stored factor as it is.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXADBuffData: IdleXBuffBaseData
    {
        public IdleXADBuffData()
        {
            Type = IdleXBuffBaseData.BuffType.AdBoost;
            Status = IdleXBuffBaseData.BuffStatus.Active;
            Factor = 2;
        }

        public override float GetFactor()
        {
            return Factor;
        }
    }
}
