/*
 * Holds the game's configuration tables in memory and works out which managers are still free to
 * hire. Init pulls every table through the static IdleXSODataHelper loaders and creates six empty
 * hire lists. InitManagerData must run after Init and after user data is loaded, because it reads
 * the singleton user record. It deletes every assigned or hired manager id from
 * OtherManagerDataList, then sorts each remaining manager into one list per manager type and
 * gender. The public fields are shared state that other code reads directly.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using IdleXModel;

namespace IdleXGameData
{
    /// <summary>
    /// IdleX配置数据助手
    /// </summary>
    public class IdleXGameDataHelper
    {
        public List<IdleXCustomerData> CustomerDataList;
        public List<IdleXElevatorData> ElevatorDataList;
        /// <summary>
        /// Keyed by each entry's position in the worker config, starting at 0, not by an id stored
        /// in the data; see GetWorkerUpgradeDataConfig.
        /// </summary>
        public Dictionary<int, List<IdleXWorkerData>> WorkerDataList;
        public List<IdleXManagerCostData> ManagerCostDataList;
        /// <summary>
        /// Starts as every configured manager keyed by Id; after InitManagerData it keeps only
        /// managers that are neither assigned nor hired.
        /// </summary>
        public Dictionary<int, IdleXManagerData> OtherManagerDataList;
        public List<IdleXManagerEffectData> ManagerEffectDataList;

        /// <summary>
        /// These six lists are created empty by Init and filled only by InitManagerData, one list
        /// per manager type and gender.
        /// </summary>
        public List<IdleXManagerData> CustomerManManagerList;
        public List<IdleXManagerData> CustomerWomanManagerList;
        public List<IdleXManagerData> ElevatorManManagerList;
        public List<IdleXManagerData> ElevatorWomanManagerList;
        public List<IdleXManagerData> WorkerManManagerList;
        public List<IdleXManagerData> WorkerWomanManagerList;

        public List<IdleXFactorData> FactorDataList;
        public List<IdleXDifficultyData> DifficultyDataList;
        public List<IdleXRegionData> RegionDataList;
        public List<IdleXIdentifierData> IdentifierDataList;

        /// <summary>
        /// Must run before InitManagerData, which needs OtherManagerDataList loaded and the six
        /// hire lists created.
        /// </summary>
        public void Init()
        {
            ElevatorDataList = IdleXSODataHelper.GetElevatorUpgradeDataConfig();
            CustomerDataList = IdleXSODataHelper.GetCustomerUpgradeDataConfig();
            WorkerDataList = IdleXSODataHelper.GetWorkerUpgradeDataConfig();
            ManagerCostDataList = IdleXSODataHelper.GetManagerCostDataConfig();
            OtherManagerDataList = IdleXSODataHelper.GetManagerDataConfig();
            FactorDataList = IdleXSODataHelper.GetFactorDataConfig();
            DifficultyDataList = IdleXSODataHelper.GetDifficultyDataConfig();
            RegionDataList = IdleXSODataHelper.GetRegionDataConfig();
            IdentifierDataList = IdleXSODataHelper.GetIdentifierDataConfig();
            ManagerEffectDataList = IdleXSODataHelper.GetManagerEffectDataConfig();
            CustomerManManagerList = new List<IdleXManagerData>();
            CustomerWomanManagerList = new List<IdleXManagerData>();
            ElevatorManManagerList = new List<IdleXManagerData>();
            ElevatorWomanManagerList = new List<IdleXManagerData>();
            WorkerManManagerList = new List<IdleXManagerData>();
            WorkerWomanManagerList = new List<IdleXManagerData>();
        }

        /// <summary>
        /// Removing an id that is not in the dictionary just returns false, so ids already gone, or
        /// listed as both assigned and hired, cause no error. The hire lists are appended to and
        /// never cleared here.
        /// </summary>
        public void InitManagerData()
        {
            // 移除已分配和已雇佣的经理
            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null)
            {
                OtherManagerDataList.Remove(IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData.Id);
            }

            if (IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null)
            {
                OtherManagerDataList.Remove(IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData.Id);
            }

            foreach (var workerManagerData in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
            {
                // The worker assignment map can hold null values for entries with no manager;
                // those entries are skipped.
                if (workerManagerData.Value != null)
                {
                    OtherManagerDataList.Remove(workerManagerData.Value.Id);
                }
            }

            foreach (var hiredManager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.HiredCustomerManagerData)
            {
                OtherManagerDataList.Remove(hiredManager.Id);
            }
            
            foreach (var hiredManager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.HiredElevatorManagerData)
            {
                OtherManagerDataList.Remove(hiredManager.Id);
            }
            
            foreach (var hiredManager in IdleXUserDataController.Instance.GetUserData().ManagerDataModel.HiredWorkerManagerData)
            {
                OtherManagerDataList.Remove(hiredManager.Id);
            }
            
            // 初始化新的可雇佣的经理列表
            foreach (var managerEntry in OtherManagerDataList)
            {
                // An MType other than Customer, Elevator or Worker matches no case, so that
                // manager joins no list.
                switch (managerEntry.Value.MType)
                {
                    case ManagerType.Customer:
                        // Any Gender value other than Man goes to the woman list.
                        if (managerEntry.Value.Gender == Gender.Man)
                        {
                            CustomerManManagerList.Add(managerEntry.Value);
                        }
                        else
                        {
                            CustomerWomanManagerList.Add(managerEntry.Value);
                        }
                        break;
                    case ManagerType.Elevator:
                        if (managerEntry.Value.Gender == Gender.Man)
                        {
                            ElevatorManManagerList.Add(managerEntry.Value);
                        }
                        else
                        {
                            ElevatorWomanManagerList.Add(managerEntry.Value);
                        }
                        break;
                    case ManagerType.Worker:
                        if (managerEntry.Value.Gender == Gender.Man)
                        {
                            WorkerManManagerList.Add(managerEntry.Value);
                        }
                        else
                        {
                            WorkerWomanManagerList.Add(managerEntry.Value);
                        }
                        break;
                }
            }
        }
    }
}
