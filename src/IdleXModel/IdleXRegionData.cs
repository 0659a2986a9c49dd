using System;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// One region barrier; row k guards floors 5k to 5k+4.
    /// </summary>
    [Serializable]
    public class IdleXRegionData
    {
        //开启区域需要花费
        [SerializeField]
        public double Cost;
        //建造时长（秒）
        [SerializeField]
        public int BuildTime;
        //每看一次视频减少的时长（秒）
        [SerializeField]
        public int ReducePerVideo;
    }
}
