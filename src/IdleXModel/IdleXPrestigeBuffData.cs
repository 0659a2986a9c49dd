/*
 * A passive Prestige buff for one Index and prestige level. Its constructor copies the integer
 * Factor from IdleXGameDataController's factor data for that pair, so that controller must be
 * ready when the buff is built. GetFactor returns the stored copy and does not look it up again.
 */
using System;
using IdleXGameData;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXPrestigeBuffData: IdleXBuffBaseData
    {
        
        [SerializeField]
        public int Index;
        [SerializeField]
        public int PrestigeLevel;
        
        public IdleXPrestigeBuffData(int index, int prestigeLevel)
        {
            Type = IdleXBuffBaseData.BuffType.Prestige;
            Status = IdleXBuffBaseData.BuffStatus.Passiv;
            Index = index;
            PrestigeLevel = prestigeLevel;
            Factor = IdleXGameDataController.Instance.GetIdleXFactorData(Index, PrestigeLevel).Factor;
        }

        public override float GetFactor()
        {
            return Factor;
        }
    }
}
