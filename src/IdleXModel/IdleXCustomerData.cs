/*
 * One level row of customer-stage upgrade data, plus getters that adjust the raw values. Each
 * getter multiplies its value by the manager's SkillValueX only when a manager is given, its skill
 * is on and its SkillEffectId matches: 3 for upgrade cost, 1 for walking speed, 4 for shopping
 * speed and 5 for spend per customer. Spend and shopping speed are also scaled by the prestige
 * factor.
 */
using System;
using GameUtil;
using UnityEngine;
using IdleXGameData;

namespace IdleXModel
{
    [Serializable]
    public class IdleXCustomerData
    {
        //购物车等级
        [SerializeField]
        public int CustomerLevel;
        //客流量，单位每秒
        [SerializeField]
        public double TotalCustom;
        //商店的数量
        [SerializeField]
        public int CustomersNum;
        //每个过客消费
        [SerializeField]
        public double BuyPerCustomer;
        //每个购物车的速度
        [SerializeField]
        public double ShoppingSpeed;
        //过客走动速度
        [SerializeField]
        public float CustomerWalkingSpeedRate;
        //购物车升级需要花费初始
        [SerializeField]
        public double UpgradeCost;
        [SerializeField]
        public bool BoostCash;
        
        public double GetUpgradeCost(IdleXManagerData managerData)
        {
            return managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 3 ? UpgradeCost * managerData.SkillValueX : UpgradeCost;
        }
        
        public double GetBuyPerCustomer(IdleXManagerData managerData)
        {
            return (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 5 ? BuyPerCustomer * managerData.SkillValueX : BuyPerCustomer) * IdleXBuffDataController.Instance.GetPrestigeFactor();
        }
        
        public float GetCustomerWalkingSpeedRate(IdleXManagerData managerData)
        {
            return managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 1 ? CustomerWalkingSpeedRate * managerData.SkillValueX : CustomerWalkingSpeedRate;
        }
        
        public double GetShoppingSpeed(IdleXManagerData managerData)
        {
            return (managerData != null && managerData.isSkillOn && managerData.SkillEffectId == 4 ? ShoppingSpeed * managerData.SkillValueX : ShoppingSpeed) * IdleXBuffDataController.Instance.GetPrestigeFactor();
        }
        
        public double GetTotalCustom (IdleXManagerData managerData)
        {
            // Computes throughput from the getters rather than the stored TotalCustom: spend times
            // count, divided by twice the shopping time plus 20 over the walking rate. With no
            // manager and prestige 1, spend 10, count 2, speed 5 and walk 2 give 20 / (4 + 10) ≈
            // 1.43.
            return GetBuyPerCustomer(managerData) * CustomersNum / (GetBuyPerCustomer(managerData) / GetShoppingSpeed(managerData) * 2 + 20 / GetCustomerWalkingSpeedRate(managerData));
        }
    }
}
