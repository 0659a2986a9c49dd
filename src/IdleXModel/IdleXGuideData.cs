/*
 * Two holders of a string-to-byte dictionary, each created empty by its constructor so callers can
 * add entries at once. IdleXGuideOnceData has the same shape but lacks the Serializable attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXGuideData
    {
        [SerializeField]
        public Dictionary<string, byte> GuideInfoDict;

        public IdleXGuideData()
        {
            GuideInfoDict = new Dictionary<string, byte>();
        }
    }
    
    public class IdleXGuideOnceData
    {
        [SerializeField]
        public Dictionary<string, byte> GuideInfoDict;
        
        public IdleXGuideOnceData()
        {
            GuideInfoDict = new Dictionary<string, byte>();
        }
    }
}
