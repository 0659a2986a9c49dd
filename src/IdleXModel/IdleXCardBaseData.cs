/*
 * Card row with an effect type, a rarity, a factor and a separate income factor.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXCardBaseData
    {
        public EffectType Type;
        public RarityLevel MRarityLevel;
        public float Factor;
        public float IncomeFactor;
    }
}
