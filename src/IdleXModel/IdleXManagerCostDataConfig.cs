using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXManagerCostConfig": hire costs; row n is the price of the hire after n hires
    /// of that kind.
    /// </summary>
    public class IdleXManagerCostDataConfig : ScriptableObject
    {
        public List<IdleXManagerCostData> ManagerCostDataConfig;
    }
}
