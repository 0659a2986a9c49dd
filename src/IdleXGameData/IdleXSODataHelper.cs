/*
 * Static loaders that read configuration assets from Unity Resources by fixed asset name and
 * return the data each asset holds. Each call does its own Resources.Load. The worker loader
 * rebuilds its result into a new dictionary, while the others return the asset's member as it is.
 * If an asset is missing, Resources.Load returns null and the member access throws a
 * NullReferenceException.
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
    public class IdleXSODataHelper
    {
        public static List<IdleXElevatorData> GetElevatorUpgradeDataConfig()
        {
            return Resources.Load<IdleXElevatorDataConfig>("IdleXElevatorUpgradeConfig").ElevatorDataConfig;
        }

        /// <summary>
        /// Re-keys the worker entries by position: the entry at index i becomes key i, so three
        /// entries give keys 0, 1 and 2, and duplicate keys cannot arise.
        /// </summary>
        public static Dictionary<int, List<IdleXWorkerData>> GetWorkerUpgradeDataConfig()
        {
            Dictionary<int, List<IdleXWorkerData>> resultDic = new Dictionary<int, List<IdleXWorkerData>>();
            var config = Resources.Load<IdleXWorkerDataConfig>("IdleXWorkerUpgradeConfig");
            for (var i = 0; i < config.WorkerDataConfig.dictionary.Count; i++)
            {
                var value = config.WorkerDataConfig.dictionary[i];
                resultDic.Add(i, value.dataList);
            }

            return resultDic;
        }

        public static List<IdleXCustomerData> GetCustomerUpgradeDataConfig()
        {
            return Resources.Load<IdleXCustomerDataConfig>("IdleXCustomerUpgradeConfig").CustomerDataConfig;
        }

        public static Dictionary<int, IdleXManagerData> GetManagerDataConfig()
        {
            // The asset's member is cast explicitly to a Dictionary keyed by int;
            // IdleXGameDataHelper later removes entries from the returned dictionary by manager
            // Id.
            return (Dictionary<int, IdleXManagerData>)Resources.Load<IdleXManagerDataConfig>("IdleXManagerConfig").ManagerDataConfig;
        }

        public static List<IdleXManagerCostData> GetManagerCostDataConfig()
        {
            return Resources.Load<IdleXManagerCostDataConfig>("IdleXManagerCostConfig").ManagerCostDataConfig;
        }

        public static List<IdleXFactorData> GetFactorDataConfig()
        {
            return Resources.Load<IdleXFactorDataConfig>("IdleXFactorConfig").FactorDataConfig;
        }

        public static List<IdleXDifficultyData> GetDifficultyDataConfig()
        {
            return Resources.Load<IdleXDifficultyDataConfig>("IdleXDifficultyConfig").DifficultyDataConfig;
        }
        public static List<IdleXRegionData> GetRegionDataConfig()
        {
            return Resources.Load<IdleXRegionDataConfig>("IdleXRegionConfig").RegionDataConfig;
        }

        public static List<IdleXIdentifierData> GetIdentifierDataConfig()
        {
            return Resources.Load<IdleXIdentifierDataConfig>("IdleXIdentifierConfig").IdentifierDataConfig;
        }

        public static List<IdleXManagerEffectData> GetManagerEffectDataConfig()
        {
            return Resources.Load<IdleXManagerEffectConfig>("IdleXManagerEffectConfig").ManagerEffectDataConfig;
        }
    }
}
