using System;
using IdleXGameData;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXWorkerData
    {
        //工人等级
        [SerializeField]
        public int WorkerLevel;
        //工人数量
        [SerializeField]
        public int WorkerNum;
        //传送带速度
        [SerializeField]
        public float TrackMovementSpeedRate;
        //每秒生产数量
        [SerializeField]
        public double CreateSpeed;
        //每个工人一次的容量
        [SerializeField]
        public double ItemCapacity;
        //工人升级需要花费
        [SerializeField]
        public double UpgradeCost;
        [SerializeField]
        public bool BoostCash;

        /// <summary>
        /// Effect 10 scales the business upgrade cost; worker effects are 8, 9 and 10.
        /// </summary>
        public double GetUpgradeCost(IdleXManagerData managerData)
        {
            return managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 10 ? UpgradeCost * managerData.SkillValueX : UpgradeCost;
        }

        /// <summary>
        /// Effect 8 scales production speed; the prestige factor is always applied.
        /// </summary>
        public double GetCreateSpeed(IdleXManagerData managerData)
        {
            return (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 8 ? CreateSpeed * managerData.SkillValueX : CreateSpeed) * IdleXBuffDataController.Instance.GetPrestigeFactor();
        }

        /// <summary>
        /// Effect 9 scales the track speed.
        /// </summary>
        public float GetTrackMovementSpeedRate(IdleXManagerData managerData)
        {
            return managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 9 ? TrackMovementSpeedRate * managerData.SkillValueX : TrackMovementSpeedRate;
        }

        public double GetItemCapacity()
        {
            return ItemCapacity * IdleXBuffDataController.Instance.GetPrestigeFactor();
        }

        /// <summary>
        /// Workers times capacity over one trip: loading (capacity / speed) plus the track move of
        /// 4.6666665 / rate. With 2 workers, capacity 10, speed 5 and rate 1: 20 / (2 + 4.67) = 3.
        /// </summary>
        public double GetTotalCreater(IdleXManagerData managerData)
        {
            return WorkerNum * GetItemCapacity() / (GetItemCapacity() / GetCreateSpeed(managerData) + 4.6666665 / GetTrackMovementSpeedRate(managerData));
        }
    }
}
