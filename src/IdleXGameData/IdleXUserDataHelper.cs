/*
 * Owns the player's two data models: UserCommonDataModel, shared across markets, and
 * UserDataModel, for the market at CurrentIndex. It builds, resets and saves both. Init creates
 * the common model first, because building the per-market models reads its CurrentIndex and
 * BaseDataList. ReinitUserData rebuilds only the per-market models, and DoPrestige resets each of
 * them. Save writes the common model, then each per-market model, then flushes everything to file.
 */
using EazyTools.SoundManager;
using GameUtil;
using IdleXModel;
using IdleXRoot;
using UnityEngine;

namespace IdleXGameData
{
    public class IdleXUserDataHelper
    {
        public IdleXUserCommonDataModel UserCommonDataModel;
        public IdleXUserDataModel UserDataModel;
        private IdleXGameDataCalculater mIdleXGameDataCalculater;

        /// <summary>
        /// 初始化玩家数据
        /// </summary>
        public void Init()
        {
            InitUserCommanData();
            InitUserData(UserCommonDataModel.CurrentIndex);
            // Idle income is computed once the models exist, so the first read after Init is
            // current.
            CalculateIdleCash();
        }

        public void ReinitUserData()
        {
            InitUserData(UserCommonDataModel.CurrentIndex);
            CalculateIdleCash();
        }

        public void DoPrestige()
        {
            // Only the per-market models are reset; the common model, including base data and its
            // prestige level, is left untouched.
            UserDataModel.CashData.Prestige();
            UserDataModel.CustomerDataModel.Prestige();
            UserDataModel.ElevatorDataModel.Prestige();
            UserDataModel.WorkerDataModle.Prestige();
            UserDataModel.ManagerDataModel.Prestige();
            UserDataModel.GuideDataModel.Prestige();
        }

        /// <summary>
        /// 初始化玩家数据
        /// </summary>
        private void InitUserCommanData()
        {
            UserCommonDataModel = new IdleXUserCommonDataModel();
            IdleXBuffDataController.Instance.Init();
        }

        /// <summary>
        /// 初始化玩家数据
        /// </summary>
        /// <param name="index"></param>
        private void InitUserData(int index)
        {
            // Base data for a market is created only the first time that index is seen, from its
            // identifier data and its factor from GetFactorData.
            if (!UserCommonDataModel.BaseDataList.ContainsKey(index))
            {

                UserCommonDataModel.BaseDataList.Add(index, new IdleXBaseData(IdleXGameDataController.Instance.GetIdleXIdentifierData(index), IdleXGameDataController.Instance.GetFactorData(index)));
            }
            // Every per-market model is built from CurrentIndex rather than the index parameter;
            // the callers in this class pass CurrentIndex, so the two agree.
            UserDataModel = new IdleXUserDataModel();
            UserDataModel.CashData = new IdleXCashDataModel(UserCommonDataModel.CurrentIndex);
            UserDataModel.CustomerDataModel = new IdleXCustomerDataModel(UserCommonDataModel.CurrentIndex);
            UserDataModel.ElevatorDataModel = new IdleXElevatorDataModel(UserCommonDataModel.CurrentIndex);
            UserDataModel.WorkerDataModle = new IdleXWorkerDataModel(UserCommonDataModel.CurrentIndex);
            UserDataModel.ManagerDataModel = new IdleXManagerDataModel(UserCommonDataModel.CurrentIndex);
            UserDataModel.GuideDataModel = new IdleXGuideDataModel(UserCommonDataModel.CurrentIndex);
            // Offline time for the market is initialised only after its models exist.
            IdleXOfflineTimeController.Instance.InitCurrentIndexOfflineTime();
        }

        /// <summary>
        /// 计算当前市场的icash数值
        /// </summary>
        public void CalculateIdleCash()
        {
            IdleXGameDataCalculater.CalculateIdleCash();
        }



        /// <summary>
        /// 存储用户数据
        /// </summary>
        private void SaveUserCommanData() { UserCommonDataModel.Save(); }

        /// <summary>
        /// 存储用户数据
        /// </summary>
        /// <param name="index"></param>
        private void SaveUserData(int index)
        {
            UserDataModel.CashData.Save();
            UserDataModel.ManagerDataModel.Save();
            UserDataModel.CustomerDataModel.Save();
            UserDataModel.ElevatorDataModel.Save();
            UserDataModel.WorkerDataModle.Save();
            UserDataModel.GuideDataModel.Save();
        }

        public void Save()
        {
            SaveUserCommanData();
            SaveUserData(UserCommonDataModel.CurrentIndex);
            // The file flush runs after every model's Save call.
            Singleton<EasyDataHelper>.Instance.SaveAllToFile();
        }
    }
}
