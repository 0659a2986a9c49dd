using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXCustomerUpgradeConfig": customer rows in level order, row i is level i+1.
    /// </summary>
    public class IdleXCustomerDataConfig : ScriptableObject
    {
        public List<IdleXCustomerData> CustomerDataConfig;
    }
}
