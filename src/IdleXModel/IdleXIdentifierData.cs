/*
 * Config row keyed by Index and AreaIndex, with integer codes for type, resource, skill, cash
 * kinds and difficulty; IdleXBaseData's second constructor copies its Index and AreaIndex.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXIdentifierData
    {
        [SerializeField]
        public int Index;
        [SerializeField]
        public int AreaIndex;
        [SerializeField]
        public int MineType;
        [SerializeField]
        public int MineResource;
        [SerializeField]
        public int SkillType;
        [SerializeField]
        public int UnlockCashType;
        [SerializeField]
        public int CashType;
        [SerializeField]
        public int Difficult;
    }
}
