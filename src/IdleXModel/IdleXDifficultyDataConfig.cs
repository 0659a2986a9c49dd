using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXDifficultyConfig": difficulty of market k in row k (row 0 unused).
    /// </summary>
    public class IdleXDifficultyDataConfig : ScriptableObject
    {
        public List<IdleXDifficultyData> DifficultyDataConfig;
    }
}
