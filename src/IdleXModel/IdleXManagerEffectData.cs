using System;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Name of one manager skill effect; row k describes effect id k+1.
    /// </summary>
    [Serializable]
    public class IdleXManagerEffectData
    {
        [SerializeField]
        public string Name;
    }
}
