/*
 * Prestige config row per Index and level; IdleXPrestigeBuffData copies Factor from the row it
 * looks up by its index and level.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXFactorData
    {
        [SerializeField]
        public int Index;
        [SerializeField]
        public int PrestigeLevel;
        [SerializeField]
        public int SuperCashReward;
        [SerializeField]
        public double UnlockCost;
        [SerializeField]
        public int Factor;
    }
}
