/*
 * One level row of elevator upgrade data, with getters that apply a manager skill multiplier when
 * a manager is given, its skill is on and its SkillEffectId matches. The ids are 16 for upgrade
 * cost, 11 for movement speed, 12 for load capacity and 13 for loading speed. Capacity and loading
 * speed are also scaled by the prestige factor.
 */
using System;
using GameUtil;
using IdleXGameData;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXElevatorData
    {
        //电梯等级
        [SerializeField]
        public int ElevatorLevel;
        //运输能力
        [SerializeField]
        public double TotalTrans;
        //负载上限
        [SerializeField]
        public double LoadMax;
        //运动速度
        [SerializeField]
        public double MovementSpeedRate;
        //上下载时长
        [SerializeField]
        public double LoadingSpeed;
        //电梯升级需要花费
        [SerializeField]
        public double UpgradeCost;
        [SerializeField]
        public bool BoostCash;

        public double GetUpgradeCost(IdleXManagerData managerData)
        {
            return managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 16 ? UpgradeCost * managerData.SkillValueX : UpgradeCost;
        }
        public double GetLoadMax(IdleXManagerData managerData)
        {
            return (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 12 ? LoadMax * managerData.SkillValueX : LoadMax) * IdleXBuffDataController.Instance.GetPrestigeFactor();
        }
        
        public double GetMovementSpeedRate(IdleXManagerData managerData)
        {
            return managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 11 ? MovementSpeedRate * managerData.SkillValueX : MovementSpeedRate;
        }
        
        public double GetLoadingSpeed(IdleXManagerData managerData)
        {
            return (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 13 ? LoadingSpeed * managerData.SkillValueX : LoadingSpeed) * IdleXBuffDataController.Instance.GetPrestigeFactor();
        }
        
        public double GetTotalTrans (IdleXManagerData managerData)
        {
            // Uses the getters, not TotalTrans: capacity divided by twice the loading time plus a
            // distance of 2, plus 2 per worker entry in user data, over the movement rate. Load
            // 100, loading speed 50, movement 2 and three workers give 100 / (4 + 4) = 12.5.
            return GetLoadMax(managerData) / (GetLoadMax(managerData) / GetLoadingSpeed(managerData) * 2 + (2 + IdleXUserDataController.Instance.GetUserData().WorkerDataModle.WorkerDataList.Count * 2) / GetMovementSpeedRate(managerData));
        }
    }
}
