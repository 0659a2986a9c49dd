using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXElevatorUpgradeConfig": elevator rows in level order, row i is level i+1.
    /// </summary>
    public class IdleXElevatorDataConfig : ScriptableObject
    {
        public List<IdleXElevatorData> ElevatorDataConfig;
    }
}
