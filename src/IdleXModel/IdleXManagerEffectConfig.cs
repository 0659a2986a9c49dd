using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXManagerEffectConfig": effect names, row k names effect id k+1.
    /// </summary>
    public class IdleXManagerEffectConfig : ScriptableObject
    {
        public List<IdleXManagerEffectData> ManagerEffectDataConfig;
    }
}
