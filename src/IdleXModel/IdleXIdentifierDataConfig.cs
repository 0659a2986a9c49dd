using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXIdentifierConfig": one row per market.
    /// </summary>
    public class IdleXIdentifierDataConfig : ScriptableObject
    {
        public List<IdleXIdentifierData> IdentifierDataConfig;
    }
}
