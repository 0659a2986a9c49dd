using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXFactorConfig": prestige factors. The first 20 rows are markets 1 to 20 at
    /// prestige level 0, in order.
    /// </summary>
    public class IdleXFactorDataConfig : ScriptableObject
    {
        public List<IdleXFactorData> FactorDataConfig;
    }
}
