/*
 * Runs timed income-boost props, with at most one countdown per prop type, each a CountDownUtil on
 * its own child GameObject. Init restores a countdown for every saved prop with time left, then
 * subtracts the time spent offline. UseProp records the use in user data and either extends the
 * running countdown or starts a new one. Each tick writes the remaining time back to user data,
 * and on finish the prop, its entry and its object are removed. The other methods build the use
 * popups, load icons and report the combined boost.
 */
using System.Collections.Generic;
using System.Linq;
using IdleXModel;
using IdleXView;
using UnityEngine;
using GameUtil;
using IdleXGameData;

namespace IdleXRoot
{
    public class IdleXPropsSystemController : MonoSingleton<IdleXPropsSystemController>
    {
        /// <summary>
        /// Holds one countdown per prop type; CreatCountDown adds entries, and each countdown's
        /// finish callback removes its own.
        /// </summary>
        private Dictionary<TypeOfProp, CountDownUtil> mAllCountDownUtilDic = new Dictionary<TypeOfProp, CountDownUtil>();

        public void Init()
        {
            StartUsingProps();
        }

        private void StartUsingProps()
        {
            var UsingProps = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.UsingProps;
            for (var i = 0; i < UsingProps.Count; i++)
            {
                var remainTime = UsingProps[UsingProps.Keys.ElementAt(i)];
                // Saved props with zero or negative time left get no countdown here.
                if (remainTime > 0)
                {
                    CreatCountDown(UsingProps.Keys.ElementAt(i), remainTime);
                }
            }

            // Runs after the restored countdowns exist, so their saved times are cut by the time
            // spent offline.
            ChangeRemainTimesAfterOffline();
        }

        public void ChangeRemainTimesAfterOffline()
        {
            for (int i = 0; i < mAllCountDownUtilDic.Count; i++)
            {
                var countDownUtil = mAllCountDownUtilDic[mAllCountDownUtilDic.Keys.ElementAt(i)];
                var remainTime = countDownUtil.GetRemainTime();
                // Offline seconds are truncated to int and the result is clamped at 0, so 600 left
                // after 1000 offline seconds becomes 0.
                remainTime -= (int)IdleXOfflineTimeController.Instance.OfflineTime;
                mAllCountDownUtilDic[mAllCountDownUtilDic.Keys.ElementAt(i)].SetRemainTime(remainTime > 0 ? remainTime : 0);
            }
        }

        public void ShowUsePropView(TypeOfProp type, int usetime, Sprite icon)
        {
            var usePropView = IdleXWindowManager.ShowPopupView("StoreView/IdleXStoreUsePropView").GetComponent<IdleXStoreUsePropView>();
            // Use applies the prop and closes the popup; Later only shows a tip, and only when the
            // store view is open.
            usePropView.OnClickUse = () =>
            {
                UseProp(type, usetime);
                usePropView.ExitView();
            };
            usePropView.OnClickLater = () =>
            {
                var storeView = IdleXWindowManager.GetView("StoreView/IdleXStoreView");
                if (storeView)
                {
                    IdleXMessageBoxManager.ShowLabelTips("Boost has been placed in your inventory.", storeView.transform, 2);
                }
            };
            // The prop type's numeric value is shown as the income multiplier.
            var text = string.Format("Use your {0}x income boost \nfor {1} now?", (int)type, NumberUnit.TimeFormat(usetime));
            usePropView.Init(text, icon);
        }

        public void ShowConfirmUseView(TypeOfProp type, int usetime, Sprite icon, System.Action onClickUse = null)
        {
            var confirmUseView = IdleXWindowManager.ShowPopupView("PropsView/IdleXConfirmUseView").GetComponent<IdleXConfirmUseView>();
            // Steps run in order: apply the prop, run the caller's callback, close the popup, then
            // show the reward view.
            confirmUseView.OnClickUse = () =>
            {
                UseProp(type, usetime);
                if (onClickUse != null) onClickUse();
                confirmUseView.ExitView();
                IdleXRewardViewController.ShowUsePropRewardView(icon, type);
            };
            var text = string.Format("<color=#ffe42e>{0}x</color> income for {1}\nin all market", (int)type, NumberUnit.TimeFormat(usetime));
            confirmUseView.Init(type, text, icon);
        }

        /// <summary>
        /// Saved remaining time and the live countdown both grow by usetime, so 1800 s left plus
        /// 3600 gives 5400; a type with no countdown gets a new one.
        /// </summary>
        public void UseProp(TypeOfProp type, int usetime)
        {
            IdleXXiBehaviorTrackHelper.Instance.TrackUseBoost((int)type, usetime);
            IdleXUserDataController.Instance.AddUsingPropRemainTime(type, usetime);
            IdleXUserDataController.Instance.ChangeNotUsedPropCount(false, type, usetime, 1);
            if (mAllCountDownUtilDic.ContainsKey(type))
            {
                AddCountDownTime(type, usetime);
            }
            else
            {
                CreatCountDown(type, usetime);
            }
        }

        /// <summary>
        /// Dictionary.Add throws if the type already has a countdown, so callers check first:
        /// UseProp tests ContainsKey and StartUsingProps reads distinct dictionary keys.
        /// </summary>
        private void CreatCountDown(TypeOfProp type, int remainTime)
        {
            GameObject countDownObj = new GameObject();
            countDownObj.name = type.ToString();
            var countDownUtil = countDownObj.AddComponent<CountDownUtil>();
            // Each tick copies the remaining time into user data, which StartUsingProps reads back
            // on the next Init.
            countDownUtil.OnCountDown += (time) => { IdleXUserDataController.Instance.ChangeUsingPropRemainTime(type, time); };
            countDownUtil.OnCountDownFinish += () =>
            {
                IdleXUserDataController.Instance.RemoveUseOutProp(type);
                mAllCountDownUtilDic.Remove(type);
                Destroy(countDownObj);
            };
            countDownUtil.StartCountDown(remainTime);
            mAllCountDownUtilDic.Add(type, countDownUtil);
            countDownUtil.transform.SetParent(this.transform);
        }

        private void AddCountDownTime(TypeOfProp type, int addTime)
        {
            mAllCountDownUtilDic[type].SetRemainTime(mAllCountDownUtilDic[type].GetRemainTime() + addTime);
        }

        public int GetBoostNum(bool isIncludeVideo = true)
        {
            var UsingProps = IdleXUserDataController.Instance.GetUserCommonData().UserPropModel.UsingProps;
            var boostNum = 0;
            foreach (var prop in UsingProps)
            {
                // Adds the enum values rather than multiplying them, so props of value 2 and 3
                // give 5.
                boostNum += (int)prop.Key;
            }

            if (isIncludeVideo)
            {
                var userData = IdleXUserDataController.Instance.GetUserCommonData();
                // The ad factor applies only while the current BaseDataList entry has boost
                // seconds left. It is truncated to int, so with factor 2 a sum of 5 becomes 10.
                if (userData.BaseDataList[userData.CurrentIndex].BoostTime > 0)
                {
                    boostNum *= (int)IdleXBuffDataController.Instance.GetADFactor();
                }
            }

            // With no props the sum is 0, so the floor of 1 is returned.
            return boostNum < 1 ? 1 : boostNum;
        }

        public Sprite GetGamePropIcon(TypeOfProp type)
        {
            return SpriteLoadHelper.LoadSprite("GameView", "ix_game_prop_" + ((int)type).ToString());
        }

        public Sprite GetStorePropIcon(TypeOfProp type, int timeSecond)
        {
            string propGrade;
            // Duration tiers are up to one hour for low, up to one day for middle and anything
            // longer for high, so 7200 seconds picks middle.
            if (timeSecond <= 3600)
            {
                propGrade = "low";
            }
            else if (timeSecond <= 86400)
            {
                propGrade = "middle";
            }
            else
            {
                propGrade = "high";
            }

            return SpriteLoadHelper.LoadSprite("StoreView", "ix_store_prop_" + ((int)type).ToString() + "_" + propGrade);
        }

        public bool HasBoost()
        {
            // Unlike GetBoostNum, this ignores prop sums and only checks that the product of the
            // ad and tools factors exceeds 1, so both at 1 gives false.
            return IdleXBuffDataController.Instance.GetADFactor() * IdleXBuffDataController.Instance.GetToolsFactor() > 1;
        }
    }
}
