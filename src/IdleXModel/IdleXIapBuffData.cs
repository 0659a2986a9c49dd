/*
 * A passive Iap buff whose GetFactor is fixed at 1, so it leaves any product of factors unchanged.
 * Its real multipliers, one for idle cash and one for income, are read from the user's store IAP
 * data on every call rather than stored here.
 */
using System;
using IdleXGameData;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXIapBuffData: IdleXBuffBaseData
    {

        public IdleXIapBuffData()
        {
            Type = IdleXBuffBaseData.BuffType.Iap;
            Status = IdleXBuffBaseData.BuffStatus.Passiv;
        }

        public float GetIdleCashFactor()
        {
            return IdleXUserDataController.Instance.GetUserCommonData().StoreIapModel.IdleCashOfferMul;
        }

        public float GetCashFactor()
        {
            return IdleXUserDataController.Instance.GetUserCommonData().StoreIapModel.IncomeOfferMul;
        }

        public override float GetFactor()
        {
            return 1;
        }
    }
}
