/*
 * Config row holding the hiring cost of a worker, an elevator and a customer manager.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXManagerCostData
    {
        [SerializeField]
        public double WorkerManagerCost;
        [SerializeField]
        public double ElevatorManagerCost;
        [SerializeField]
        public double CustomerManagerCost;
    }
}
