/*
 * Sets up the game's static data and the player's data in a fixed order at startup. It then serves
 * lookups into that static data, and it stamps the offline start and saves when the app is paused
 * or closed. Init builds the IdleXGameDataHelper held in mGameData before anything else. The
 * user-data, offline-time, manager and boost setup that follow read back through this singleton,
 * so mGameData must already exist. Most lookups scan mGameData's lists in order and return the
 * first match, null or an empty list, while GetFactorData indexes directly.
 */
using IdleXModel;
using GameUtil;
using UnityEngine;
using System;
using System.Collections.Generic;
using IdleXRoot;
using IdleXController;


namespace IdleXGameData
{
    /// <summary>
    /// 2018/01/31 
    /// 游戏数据控制器
    /// 负责整个游戏数据的初始化操作，以及初始化完成之后的一系列流程（比如离线收益）
    /// </summary>
    public class IdleXGameDataController : MonoSingleton<IdleXGameDataController>
    {
        private IdleXGameDataHelper mGameData;

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Init()
        {
            NumberUnit.InitSuffixes();
            SpriteLoadHelper.Init();
            // mGameData must be created and filled before user data, because
            // IdleXUserDataHelper.Init calls back into GetIdleXIdentifierData and GetFactorData,
            // which read it.
            mGameData = new IdleXGameDataHelper();
            mGameData.Init();
            IdleXUserDataController.Instance.Init();
            IdleXOfflineTimeController.Instance.InitOfflineTime();
            // Manager skill effects and boosts are set up only after IdleXUserDataController.Init,
            // since GetUserData and GetUserCommonData return the models that Init builds.
            IdleXUserDataController.Instance.GetUserData().ManagerDataModel.InitAllManagerSkillEffect(this);
            IdleXUserDataController.Instance.GetUserCommonData().InitAllBoost(this);
            mGameData.InitManagerData();

        }

        public void ReinitUserData()
        {
            IdleXUserDataController.Instance.ReinitUserData();
            mGameData.InitManagerData();
        }


        /// <summary>
        /// 离线的时候会调用保存操作
        /// </summary>
        /// <param name="pauseStatus"></param>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // A pause while a video ad shows or a purchase is in progress is not treated as
                // leaving: no exit event is logged and no offline start is stamped, but the data
                // is still saved.
                if (!IdleXAdsShowController.Instance.IsVideoShow && !IdleXPurchaseManager.Instance.IsPurchasing)
                {
                    EventLogger.Instance.LogEvent("play_game", "action", "exit", null);
                    IdleXUserDataController.Instance.Offline();
                    IdleXXiBehaviorTrackHelper.Instance.Offline();
                }
                IdleXUserDataController.Instance.Save();
            }
        }

        void OnApplicationQuit()
        {
            IdleXUserDataController.Instance.Offline();
            IdleXUserDataController.Instance.Save();
        }

        /// <summary>
        /// 获取市场数据
        /// </summary>
        public IdleXGameDataHelper GetGameData()
        {
            return mGameData;
        }


        /// <summary>
        /// 获取市场特殊货币系数
        /// </summary>
        /// <param name="index"></param>
        public int GetFactorData(int index)
        {
            // index is 1-based, so index 3 reads FactorDataList[2]; any index above 20 gets factor
            // 1 without touching the list.
            return index <= 20 ? mGameData.FactorDataList[index - 1].Factor : 1;
        }

        public List<IdleXIdentifierData> GetIdleXIdentifierDataList(int areaIndex)
        {
            // Returns a new list holding every identifier whose AreaIndex equals areaIndex, in
            // list order; it is empty when none match.
            List<IdleXIdentifierData> returnList = new List<IdleXIdentifierData>();
            foreach (IdleXIdentifierData IdleXIdentifier in mGameData.IdentifierDataList)
            {
                if (IdleXIdentifier.AreaIndex == areaIndex)
                {
                    returnList.Add(IdleXIdentifier);
                }
            }
            return returnList;
        }

        /// <summary>
        /// 获取市场类型
        /// </summary>
        /// <param name="index">市场类型index</param>
        public IdleXIdentifierData GetIdleXIdentifierData(int index)
        {
            foreach (IdleXIdentifierData IdleXIdentifier in mGameData.IdentifierDataList)
            {
                if (IdleXIdentifier.Index == index)
                {
                    return IdleXIdentifier;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取市场特殊货币数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="prestigeLevel"></param>
        public IdleXFactorData GetIdleXFactorData(int index, int prestigeLevel)
        {
            // Both the market index and the prestige level must match; CanPrestige treats the null
            // result as "no next level".
            foreach (IdleXFactorData FactorData in mGameData.FactorDataList)
            {
                if (FactorData.Index == index && FactorData.PrestigeLevel == prestigeLevel)
                {
                    return FactorData;
                }
            }
            return null;
        }

    }

}
