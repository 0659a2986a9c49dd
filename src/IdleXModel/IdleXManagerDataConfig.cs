using System;
using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXManagerConfig": every manager that can be hired.
    /// </summary>
    public class IdleXManagerDataConfig : ScriptableObject
    {
        public IdleXManagerDataDictionary ManagerDataConfig;
    }

    /// <summary>
    /// Saved as a list of managers and cast to a dictionary keyed by each manager's Id. The cast
    /// builds the dictionary once and returns that same object after, so removals stay on the
    /// asset.
    /// </summary>
    [Serializable]
    public class IdleXManagerDataDictionary
    {
        public List<IdleXManagerData> dataList;

        private Dictionary<int, IdleXManagerData> mDictionary;

        public static explicit operator Dictionary<int, IdleXManagerData>(IdleXManagerDataDictionary managerDataDictionary)
        {
            if (managerDataDictionary.mDictionary == null)
            {
                managerDataDictionary.mDictionary = new Dictionary<int, IdleXManagerData>();
                foreach (var managerData in managerDataDictionary.dataList)
                {
                    managerDataDictionary.mDictionary.Add(managerData.Id, managerData);
                }
            }
            return managerDataDictionary.mDictionary;
        }
    }
}
