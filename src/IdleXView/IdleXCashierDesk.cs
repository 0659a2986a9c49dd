/*
 * Turns a raw cash amount into earnings by multiplying it by the tools, AD and Iap cash factors
 * from the buff data, then passes the result to the user data's ChangeCash.
 */
using IdleXGameData;
using IdleXModel;
using UnityEngine;

namespace IdleXView
{
    public class IdleXCashierDesk : MonoBehaviour
    {
        /// <summary>
        /// 得到现金值
        /// </summary>
        public void GetCash(double cash)
        {
            IdleXUserCommonDataModel userCommonData = IdleXUserDataController.Instance.GetUserCommonData();

            cash *= IdleXBuffDataController.Instance.GetToolsFactor();

            cash *= IdleXBuffDataController.Instance.GetADFactor();

            cash *= IdleXBuffDataController.Instance.GetIapCashFactor();

            IdleXUserDataController.Instance.ChangeCash(true, cash);
        }
    }
}
