using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXRegionConfig": region barriers, row k guards floors 5k to 5k+4.
    /// </summary>
    public class IdleXRegionDataConfig : ScriptableObject
    {
        public List<IdleXRegionData> RegionDataConfig;
    }
}
