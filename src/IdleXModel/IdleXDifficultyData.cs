/*
 * Config row giving a Difficulty value and an integer TimeDiff for each Index.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXDifficultyData
    {
        [SerializeField]
        public int Index;
        [SerializeField]
        public double Difficulty;
        [SerializeField]
        public int TimeDiff;
    }
}
