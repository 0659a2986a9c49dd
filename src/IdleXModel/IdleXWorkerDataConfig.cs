using System;
using System.Collections.Generic;
using UnityEngine;

namespace IdleXModel
{
    /// <summary>
    /// Asset "IdleXWorkerUpgradeConfig": one entry per floor, in floor order.
    /// </summary>
    public class IdleXWorkerDataConfig : ScriptableObject
    {
        public IdleXWorkerDataDictionary WorkerDataConfig;
    }

    /// <summary>
    /// Floor entries by position: dictionary[i] is floor i.
    /// </summary>
    [Serializable]
    public class IdleXWorkerDataDictionary
    {
        public List<IdleXWorkerDataList> dictionary;
    }

    /// <summary>
    /// One floor's rows in level order, row i is level i+1.
    /// </summary>
    [Serializable]
    public class IdleXWorkerDataList
    {
        public List<IdleXWorkerData> dataList;
    }
}
