/*
 * Applies changes to the player's data through an IdleXUserDataHelper and raises an event after
 * each change so listeners can refresh. Most changes that affect income end by calling
 * ChangeIdleCash, which recalculates idle income and raises OnIdleCashChanged. These include
 * upgrades, manager assignment, unlocks, starting or ending a prop, and prestige. Upgrades replace
 * the current level's data with an entry from the static tables held by IdleXGameDataController.
 * Manager methods move IdleXManagerData objects between the hired lists and the assigned slots.
 * Init must run before any other member, since every method goes through mUserDataHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using IdleXModel;
using System;
using GameUtil;
using IdleXRoot;
using IdleXController;
using EazyTools.SoundManager;


namespace IdleXGameData
{
    /// <summary>
    /// 2018/01/31
    /// 玩家数据控制类（修改、获取）
    /// </summary>
    public class IdleXUserDataController : Singleton<IdleXUserDataController>
    {

        /// <summary>
        /// Null until Init runs; ReinitUserData rebuilds its per-market models in place.
        /// </summary>
        private IdleXUserDataHelper mUserDataHelper;

        #region event



        public event Action OnIdleCashChanged;

        public event Action OnCashChanged;

        public event Action OnSuperCashChanged;

        /// <summary>
        /// Raised with the 1-based layer, the level before the upgrade and the level after it.
        /// </summary>
        public event Action<int, int, int> OnWorkerUpgrade;

        public event Action OnElevatorUpgrade;

        public event Action OnCustomerUpgrade;

        public event Action<int> OnHireManager;

        public event Action<int> OnDeleteManager;

        /// <summary>
        /// Raised with the layer, the index the displaced or unassigned manager now has in the
        /// hired worker list, and the index the newly assigned manager had in that list; each is -1
        /// when that move did not happen.
        /// </summary>
        public event Action<int, int, int> OnWorkerManagerChanged;

        /// <summary>
        /// Carries the same add/remove index pair as OnWorkerManagerChanged, without a layer.
        /// </summary>
        public event Action<int, int> OnElevatorManagerChanged;

        public event Action<int, int> OnCustomerManagerChanged;

        public event Action<int> OnWorkerUnlocked;

        /// <summary>
        /// Raised with the old stored amount and the new one.
        /// </summary>
        public event Action<double, double> OnElevatorStoreCashChanged;

        public event Action<TypeOfProp> OnUseOutProp;

        public event Action OnAddNewUsingProp;

        public event Action<TypeOfProp> OnPropRemainTimeChange;



        #endregion

        public void Init()
        {
            mUserDataHelper = new IdleXUserDataHelper();
            mUserDataHelper.Init();
        }

        public void ReinitUserData()
        {
            mUserDataHelper.ReinitUserData();
        }
        /// <summary>
        /// 获取玩家数据
        /// </summary>
        public IdleXUserDataModel GetUserData()
        {
            return mUserDataHelper.UserDataModel;
        }

        /// <summary>
        /// 获取玩家数据
        /// </summary>
        public IdleXUserCommonDataModel GetUserCommonData()
        {
            return mUserDataHelper.UserCommonDataModel;
        }

        /// <summary>
        /// 离线记录时间
        /// </summary>
        public void Offline()
        {
            // Stamps both the global offline start and the current market's own offline start with
            // the current UTC seconds, then saves at once.
            mUserDataHelper.UserCommonDataModel.OfflineStartTime = TimeUtils.GetCurrentUTSeconds();
            mUserDataHelper.UserCommonDataModel.GetCurrentBaseData().OfflineStartTime = TimeUtils.GetCurrentUTSeconds();
            mUserDataHelper.Save();
        }

        /// <summary>
        /// 市场切换的时候调用(进入和离开)
        /// </summary>
        public void OfflineCurrentMarket()
        {
            // Only the current market's stamp changes, so switching markets does not move the
            // global offline start.
            mUserDataHelper.UserCommonDataModel.GetCurrentBaseData().OfflineStartTime = TimeUtils.GetCurrentUTSeconds();
            mUserDataHelper.Save();
        }

        /// <summary>
        /// 存储用户游戏数据
        /// </summary>
        public void Save()
        {
            mUserDataHelper.Save();
        }

        /// <summary>
        /// 获取当前的货币附加系数
        /// </summary>
        public double GetFactor()
        {
            // Markets with CurrentIndex below 20 use their base data's Factor; index 20 and above
            // use 1.
            return Instance.GetUserCommonData().CurrentIndex < 20 ? Instance.GetUserCommonData().GetCurrentBaseData().Factor : 1;
        }

        /// <summary>
        /// 每秒改变iCash数值
        /// </summary>
        public void ChangeIdleCash()
        {
            // Income is recalculated before listeners run, so handlers of OnIdleCashChanged read
            // the new value.
            mUserDataHelper.CalculateIdleCash();
            if (OnIdleCashChanged != null)
            {
                OnIdleCashChanged();
            }
        }

        /// <summary>
        /// 改变cash数值
        /// </summary>
        /// <param name="add">增加还是减少</param>
        /// <param name="changeNum">改变数值</param>
        public void ChangeCash(bool add, double changeNum)
        {
            mUserDataHelper.UserCommonDataModel.ChangeCurrentCash(add, changeNum);
            // Only additions feed the lifetime total AllGetCash; spending lowers current cash but
            // leaves this total alone.
            if (add)
            {
                Instance.GetUserCommonData().AllGetCash += changeNum;
            }
            if (OnCashChanged != null)
            {
                OnCashChanged();
            }
        }

        /// <summary>
        /// 改变super cash数值
        /// </summary>
        /// <param name="add">增加还是减少</param>
        /// <param name="changeNum">改变数值</param>
        public void ChangeSuperCash(bool add, int changeNum)
        {
            if (add)
            {
                mUserDataHelper.UserCommonDataModel.SuperCash += changeNum;
            }
            else
            {
                mUserDataHelper.UserCommonDataModel.SuperCash -= changeNum;
            }
            if (OnSuperCashChanged != null)
            {
                OnSuperCashChanged();
            }
        }

        /// <summary>
        /// 升级worker
        /// </summary>
        /// <param name="layer">第几层</param>
        /// <param name="upgradeNum">要升级的数量</param>
        public void WorkerUpgrade(int layer, int upgradeNum)
        {
            // layer is 1-based, so WorkerDataList and AssignWorkerManagerDataList are both indexed
            // at layer - 1.
            int originLevel = mUserDataHelper.UserDataModel.WorkerDataModle.WorkerDataList[layer - 1].WorkerLevel;
            // The level table is read at index originLevel + upgradeNum - 1: a worker at level 5
            // upgraded by 3 reads index 7 of that layer's table.
            int targetLevel = originLevel + upgradeNum - 1;
            // The assigned manager is read before the worker entry is swapped and written back
            // afterwards, so the layer keeps the same manager across the level change.
            IdleXManagerData managerData = mUserDataHelper.UserDataModel.ManagerDataModel.AssignWorkerManagerDataList[layer - 1];
            mUserDataHelper.UserDataModel.WorkerDataModle.WorkerDataList[layer - 1] = IdleXGameDataController.Instance.GetGameData().WorkerDataList[layer - 1][targetLevel];
            mUserDataHelper.UserDataModel.ManagerDataModel.AssignWorkerManagerDataList[layer - 1] = managerData;
            if (OnWorkerUpgrade != null)
            {
                // The new level is read from the entry just stored, so it reports what the table
                // holds rather than originLevel + upgradeNum.
                OnWorkerUpgrade(layer, originLevel, mUserDataHelper.UserDataModel.WorkerDataModle.WorkerDataList[layer - 1].WorkerLevel);
            }
            ChangeIdleCash();
        }

        /// <summary>
        /// 升级elevator
        /// </summary>
        /// <param name="upgradeNum">要升级的数量</param>
        public void ElevatorUpgrade(int upgradeNum)
        {
            // Uses the same scheme as WorkerUpgrade for the single elevator: at level 10,
            // upgrading by 1 reads ElevatorDataList[10].
            int targetLevel = mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData.ElevatorLevel + upgradeNum - 1;
            IdleXManagerData managerData = mUserDataHelper.UserDataModel.ManagerDataModel.AssignElevatorManagerData;
            mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData = IdleXGameDataController.Instance.GetGameData().ElevatorDataList[targetLevel];
            mUserDataHelper.UserDataModel.ManagerDataModel.AssignElevatorManagerData = managerData;
            if (OnElevatorUpgrade != null)
            {
                OnElevatorUpgrade();
            }
            ChangeIdleCash();
        }

        /// <summary>
        /// 升级customer
        /// </summary>
        /// <param name="upgradeNum">要升级的数量</param>
        public void CustomerUpgrade(int upgradeNum)
        {
            // Uses the same scheme for the single customer entry: at level 4, upgrading by 2 reads
            // CustomerDataList[5].
            int targetLevel = mUserDataHelper.UserDataModel.CustomerDataModel.CustomerData.CustomerLevel + upgradeNum - 1;
            IdleXManagerData managerData = mUserDataHelper.UserDataModel.ManagerDataModel.AssignCustomerManagerData;
            mUserDataHelper.UserDataModel.CustomerDataModel.CustomerData = IdleXGameDataController.Instance.GetGameData().CustomerDataList[targetLevel];
            mUserDataHelper.UserDataModel.ManagerDataModel.AssignCustomerManagerData = managerData;
            if (OnCustomerUpgrade != null)
            {
                OnCustomerUpgrade();
            }
            ChangeIdleCash();
        }

        /// <summary>
        /// 招聘Manager
        /// </summary>
        /// <param name="managerType">Manager类型</param>
        public void HireManager(ManagerType managerType)
        {

            // The cost is computed before the hired count rises, and AddManagerToList receives the
            // count from before the increment.
            double cost = IdleXGameDataCalculater.CalculateManagerCost(managerType);
            int addIndex = -1;

            switch (managerType)
            {

                case ManagerType.Customer:
                    addIndex = AddManagerToList(cost,
                                                mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerNum,
                                                mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData,
                                                IdleXGameDataController.Instance.GetGameData().CustomerManManagerList,
                                                IdleXGameDataController.Instance.GetGameData().CustomerWomanManagerList);
                    mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerNum++;
                    break;

                case ManagerType.Elevator:
                    addIndex = AddManagerToList(cost,
                                                mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerNum,
                                                mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData,
                                                IdleXGameDataController.Instance.GetGameData().ElevatorManManagerList,
                                                IdleXGameDataController.Instance.GetGameData().ElevatorWomanManagerList);
                    mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerNum++;
                    break;

                case ManagerType.Worker:
                    addIndex = AddManagerToList(cost,
                                                mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerNum,
                                                mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData,
                                                IdleXGameDataController.Instance.GetGameData().WorkerManManagerList,
                                                IdleXGameDataController.Instance.GetGameData().WorkerWomanManagerList);
                    mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerNum++;
                    break;
            }
            // The cost is deducted only after the manager has been added, using the value computed
            // before the hire.
            ChangeCash(false, cost);
            if (OnHireManager != null)
            {
                // Listeners receive the position in the hired list that AddToManagerList returned.
                OnHireManager(addIndex);
            }


        }

        private IdleXManagerData FindManagerData(int index, List<IdleXManagerData> ManagerList)
        {
            // index arrives as the number of managers of this kind already hired, so after the
            // increment the first hire (0) looks for order 1 and the second looks for order 2.
            index++;
            IdleXManagerData resultManagerData = null;
            foreach (IdleXManagerData managerData in ManagerList)
            {
                if (managerData.order == index)
                {
                    resultManagerData = managerData;
                    break;
                }
            }
            // When no manager in the pool has that order, a random one from the pool is taken
            // instead; Next(Count) yields 0 to Count - 1.
            if (resultManagerData == null)
            {
                int randomIndex = new System.Random().Next(ManagerList.Count);
                resultManagerData = ManagerList[randomIndex];
            }
            return resultManagerData;
        }

        /// <summary>
        /// 将Managerdata加入到hiredList中
        /// </summary>
        /// <param name="AddManagerList"></param>
        private int AddManagerToList(double cost, int index, List<IdleXManagerData> AddManagerList, List<IdleXManagerData> ManManagerList, List<IdleXManagerData> WomanManagerList)
        {
            // Next(2) yields 0 or 1: 0 draws from the male pool and 1 from the female pool.
            int randomGender = new System.Random().Next(2);
            IdleXManagerData ManangerData = null;

            if (randomGender == 0)
            {
                ManangerData = FindManagerData(index, ManManagerList);
                // The chosen manager is removed from the pool held by the game data, so it cannot
                // be drawn again from that list.
                ManManagerList.Remove(ManangerData);
            }
            else
            {
                ManangerData = FindManagerData(index, WomanManagerList);
                WomanManagerList.Remove(ManangerData);
            }
            // buyCost is stored on the manager so that DeleteManager can refund part of it later.
            ManangerData.buyCost = cost;

            return IdleXGameDataCalculater.AddToManagerList(AddManagerList, ManangerData);
        }

        /// <summary>
        /// 删除Manager(和remove功能区分开，移除则不会增加cash)
        /// </summary>
        public double DeleteManager(IdleXManagerData manangerData, bool isHalf = true)
        {
            // The refund is half of buyCost by default: a manager bought for 1000 returns 500, or
            // 1000 when isHalf is false.
            double returnCash = manangerData.buyCost / (isHalf ? 2 : 1);
            ChangeCash(true, returnCash);

            // The Id is kept for the event, which fires after the manager has left its hired list;
            // only the hired lists are searched, so an assigned slot is not cleared here.
            int removedManagerId = manangerData.Id;
            manangerData.StopAllCoroutine();
            switch (manangerData.MType)
            {
                case ManagerType.Customer:
                    mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData.Remove(manangerData);
                    break;
                case ManagerType.Elevator:
                    mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData.Remove(manangerData);
                    break;
                case ManagerType.Worker:
                    mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData.Remove(manangerData);
                    break;
            }
            if (OnDeleteManager != null)
            {

                OnDeleteManager(removedManagerId);
            }
            return returnCash;
        }

        /// <summary>
        /// 委派或撤下customer的manager，被替换的manager放回已雇佣列表
        /// </summary>
        public void ChangeCustomerManager(bool isAssign, IdleXManagerData manangerData)
        {
            // addIndex and removeIndex stay -1 when the matching move does not happen, and
            // listeners get both values.
            int addIndex = -1;
            int removeIndex = -1;
            if (isAssign)
            {
                IdleXManagerData assignManagerData = null;
                if (mUserDataHelper.UserDataModel.ManagerDataModel.AssignCustomerManagerData != null)
                {
                    assignManagerData = mUserDataHelper.UserDataModel.ManagerDataModel.AssignCustomerManagerData;
                }
                mUserDataHelper.UserDataModel.ManagerDataModel.AssignCustomerManagerData = manangerData;
                // removeIndex is the new manager's position in the hired list before removal;
                // IndexOf gives -1 if the manager was not in that list.
                removeIndex = mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData.IndexOf(manangerData);
                mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData.Remove(manangerData);
                // A manager displaced from the slot goes back into the hired list with its skill
                // effect stopped and its events cleared, and addIndex records where it landed.
                if (assignManagerData != null)
                {
                    IdleXGameDataCalculater.AddToManagerList(mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData, assignManagerData);
                    assignManagerData.StopSkillEffect();
                    assignManagerData.ClearEvent();
                    addIndex = mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData.IndexOf(assignManagerData);
                }


            }
            else
            {

                // Unassigning returns the manager to the hired list and empties the slot;
                // removeIndex stays -1.
                addIndex = IdleXGameDataCalculater.AddToManagerList(mUserDataHelper.UserDataModel.ManagerDataModel.HiredCustomerManagerData, manangerData);
                manangerData.StopSkillEffect();
                manangerData.ClearEvent();
                mUserDataHelper.UserDataModel.ManagerDataModel.AssignCustomerManagerData = null;

            }
            if (OnCustomerManagerChanged != null)
            {
                OnCustomerManagerChanged(addIndex, removeIndex);
            }
            ChangeIdleCash();
        }

        /// <summary>
        /// Performs the same slot swap as ChangeCustomerManager, for the single elevator slot.
        /// </summary>
        public void ChangeElevatorManager(bool isAssign, IdleXManagerData manangerData)
        {
            int addIndex = -1;
            int removeIndex = -1;
            if (isAssign)
            {
                IdleXManagerData assignManagerData = null;
                if (mUserDataHelper.UserDataModel.ManagerDataModel.AssignElevatorManagerData != null)
                {
                    assignManagerData = mUserDataHelper.UserDataModel.ManagerDataModel.AssignElevatorManagerData;
                }
                mUserDataHelper.UserDataModel.ManagerDataModel.AssignElevatorManagerData = manangerData;
                removeIndex = mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData.IndexOf(manangerData);
                mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData.Remove(manangerData);
                if (assignManagerData != null)
                {
                    IdleXGameDataCalculater.AddToManagerList(mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData, assignManagerData);
                    assignManagerData.StopSkillEffect();
                    assignManagerData.ClearEvent();
                    addIndex = mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData.IndexOf(assignManagerData);
                }


            }
            else
            {


                addIndex = IdleXGameDataCalculater.AddToManagerList(mUserDataHelper.UserDataModel.ManagerDataModel.HiredElevatorManagerData, manangerData);
                manangerData.StopSkillEffect();
                manangerData.ClearEvent();
                mUserDataHelper.UserDataModel.ManagerDataModel.AssignElevatorManagerData = null;

            }
            if (OnElevatorManagerChanged != null)
            {
                OnElevatorManagerChanged(addIndex, removeIndex);
            }
            ChangeIdleCash();
        }

        /// <summary>
        /// Performs the same slot swap for the worker slot of a 1-based layer, and passes the layer
        /// on to listeners.
        /// </summary>
        public void ChangeWorkerManager(bool isAssign, IdleXManagerData manangerData, int layer = 1)
        {
            int addIndex = -1;
            int removeIndex = -1;
            if (isAssign)
            {
                IdleXManagerData assignManagerData = null;
                if (mUserDataHelper.UserDataModel.ManagerDataModel.AssignWorkerManagerDataList[layer - 1] != null)
                {
                    assignManagerData = mUserDataHelper.UserDataModel.ManagerDataModel.AssignWorkerManagerDataList[layer - 1];
                }
                mUserDataHelper.UserDataModel.ManagerDataModel.AssignWorkerManagerDataList[layer - 1] = manangerData;
                removeIndex = mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData.IndexOf(manangerData);
                mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData.Remove(manangerData);
                if (assignManagerData != null)
                {
                    IdleXGameDataCalculater.AddToManagerList(mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData, assignManagerData);
                    assignManagerData.StopSkillEffect();
                    assignManagerData.ClearEvent();
                    addIndex = mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData.IndexOf(assignManagerData);
                }


            }
            else
            {


                addIndex = IdleXGameDataCalculater.AddToManagerList(mUserDataHelper.UserDataModel.ManagerDataModel.HiredWorkerManagerData, manangerData);
                manangerData.StopSkillEffect();
                manangerData.ClearEvent();
                mUserDataHelper.UserDataModel.ManagerDataModel.AssignWorkerManagerDataList[layer - 1] = null;

            }
            if (OnWorkerManagerChanged != null)
            {
                OnWorkerManagerChanged(layer, addIndex, removeIndex);
            }
            ChangeIdleCash();
        }

        public void WorkerUnlocked(int layer = 1)
        {
            // The elevator's rate is LoadMax divided by a cycle time: twice LoadMax /
            // LoadingSpeed, plus (2 + 2 per entry in WorkerDataList) / MovementSpeedRate. For
            // example, LoadMax 100, LoadingSpeed 50, 3 entries and MovementSpeedRate 2 give 4 + 4
            // = 8, so TotalTrans is 12.5.
            mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData.TotalTrans = mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData.LoadMax / ((mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData.LoadMax / mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData.LoadingSpeed * 2d) + (2 + mUserDataHelper.UserDataModel.WorkerDataModle.WorkerDataList.Count * 2) / mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorData.MovementSpeedRate);
            if (OnWorkerUnlocked != null)
            {
                OnWorkerUnlocked(layer);
            }
            ChangeIdleCash();
        }

        /// <summary>
        /// 设置当前电梯缓存
        /// </summary>
        /// <param name="currentAmount">设置的数量</param>
        public void SetCurrentElevatorStorage(double currentAmount)
        {
            double oldAmount = mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorStoreCash;
            mUserDataHelper.UserDataModel.ElevatorDataModel.ElevatorStoreCash = currentAmount;
            if (OnElevatorStoreCashChanged != null)
            {
                OnElevatorStoreCashChanged(oldAmount, currentAmount);
            }
        }

        /// <summary>
        /// 设置当前楼层的worker缓存
        /// </summary>
        /// <param name="floorIndex">楼层index</param>
        /// <param name="currentAmount">设置的数量</param>
        public void SetCurrentFloorWorkerStorage(int floorIndex, double currentAmount)
        {
            // floorIndex is used directly as a 0-based index, unlike the 1-based layer in the
            // worker methods, and no event is raised.
            mUserDataHelper.UserDataModel.WorkerDataModle.WorkerStoreCashList[floorIndex] = currentAmount;
        }

        public void ChangeMarketIndex(int targetIndex)
        {
            // The old market's offline start is stamped and saved before CurrentIndex moves; in
            // the opposite order the stamp would land on the new market. The per-market models are
            // not rebuilt here.
            OfflineCurrentMarket();
            mUserDataHelper.UserCommonDataModel.CurrentIndex = targetIndex;
        }

        public void ChangeUnlockBarrierWaitTime(int time)
        {
            Instance.GetUserData().WorkerDataModle.UnlockWaitTime = time;
        }

        public void ChangeUnlockBarrierCount(int count)
        {
            // The count is added rather than set, so a negative count lowers it.
            Instance.GetUserData().WorkerDataModle.UnlockBarrierCount += count;
        }

        #region 道具使用相关


        public void RemoveUseOutProp(TypeOfProp propType)
        {
            // UsingProps maps each active prop type to its remaining time. Removing a type
            // recomputes ToolsIncomeRate and idle income before OnUseOutProp fires, and an unknown
            // type is ignored.
            if (mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps.ContainsKey(propType))
            {
                mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps.Remove(propType);
                GetUserCommonData().ToolsIncomeRate = IdleXPropsSystemController.Instance.GetBoostNum(false);
                ChangeIdleCash();
                if (OnUseOutProp != null)
                {
                    OnUseOutProp(propType);
                }
            }
        }


        public void AddUsingPropRemainTime(TypeOfProp propType, int useTime)
        {
            // For an already active prop, only its time is extended, with no rate recalculation
            // and no event. A new prop is added, the rate and idle income are recomputed, and
            // OnAddNewUsingProp fires.
            if (mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps.ContainsKey(propType))
            {
                mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps[propType] += useTime;
            }
            else
            {
                mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps.Add(propType, useTime);
                GetUserCommonData().ToolsIncomeRate = IdleXPropsSystemController.Instance.GetBoostNum(false);
                ChangeIdleCash();
                if (OnAddNewUsingProp != null)
                {
                    OnAddNewUsingProp();
                }
            }
        }
        public void ChangeUsingPropRemainTime(TypeOfProp propType, long remainTime)
        {
            if (mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps.ContainsKey(propType))
            {
                // Only active props are updated: the long is cast to int, and the income rate is
                // left as it is.
                mUserDataHelper.UserCommonDataModel.UserPropModel.UsingProps[propType] = (int)remainTime;
                if (OnPropRemainTimeChange != null)
                {
                    OnPropRemainTimeChange(propType);
                }
            }
        }

        /// <summary>
        /// 增加未使用道具数量
        /// </summary>
        /// <param name="propType">道具类型</param>
        /// <param name="usedTime">使用时长</param>
        /// <param name="ChangeNum">改变数量</param>
        public void ChangeNotUsedPropCount(bool add, TypeOfProp propType, int usedTime, int ChangeNum)
        {
            // The sound plays for both adding and removing, before any count changes.
            HQSound.PlaySound("IdleXToolSound", false, 1);
            if (add)
            {
                // AllNoUsedProps maps a prop type to a dictionary from duration to count, and
                // adding creates either level as needed.
                if (mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps.ContainsKey(propType))
                {
                    if (mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType].ContainsKey(usedTime))
                    {
                        mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType][usedTime] += ChangeNum;
                    }
                    else
                    {
                        mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType].Add(usedTime, ChangeNum);
                    }
                }
                else
                {
                    mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps.Add(propType, new Dictionary<int, int> { { usedTime, ChangeNum } });
                }
            }
            else
            {
                // Removing requires both the type and the duration to be present, since the
                // indexers throw KeyNotFoundException otherwise. Emptied entries are pruned: a
                // type holding {60: 1} reduced by 1 drops duration 60, then drops the now empty
                // type.
                mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType][usedTime] -= ChangeNum;
                if (mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType][usedTime] <= 0)
                {
                    mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType].Remove(usedTime);
                    if (mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps[propType].Count == 0)
                    {
                        mUserDataHelper.UserCommonDataModel.UserPropModel.AllNoUsedProps.Remove(propType);
                    }
                }

            }
        }
        #endregion

        #region 觉醒功能


        public bool CanPrestige()
        {
            // Prestige moves the market to level + 1, which is possible only while the factor
            // table has an entry for the current market at that level.
            int currentPrestigeLevel = mUserDataHelper.UserCommonDataModel.GetCurrentBaseData().PrestigeLevel;
            currentPrestigeLevel++;
            IdleXFactorData toData = IdleXGameDataController.Instance.GetIdleXFactorData(mUserDataHelper.UserCommonDataModel.CurrentIndex, currentPrestigeLevel);
            return toData != null;
        }

        public void DoPrestige()
        {
            int currentPrestigeLevel = mUserDataHelper.UserCommonDataModel.GetCurrentBaseData().PrestigeLevel;
            currentPrestigeLevel++;
            // DoPrestige depends on CanPrestige having returned true, because toData is used
            // without a null check.
            IdleXFactorData toData = IdleXGameDataController.Instance.GetIdleXFactorData(mUserDataHelper.UserCommonDataModel.CurrentIndex, currentPrestigeLevel);
            // UnlockCost is charged and SuperCashReward granted first. The new level and Factor
            // are then written into the market's base data before the per-market models are reset,
            // and idle income is recomputed last so it uses the new Factor.
            ChangeCash(false, toData.UnlockCost);
            ChangeSuperCash(true, toData.SuperCashReward);
            mUserDataHelper.UserCommonDataModel.GetCurrentBaseData().PrestigeLevel = currentPrestigeLevel;
            mUserDataHelper.UserCommonDataModel.GetCurrentBaseData().Factor = toData.Factor;
            mUserDataHelper.DoPrestige();
            ChangeIdleCash();
        }





        #endregion

        #region 音乐音效
        /// <summary>
        /// 改变音乐状态
        /// </summary>
        public void ChangeMusicState(bool isOn)
        {
            HQSound.setMusicMute(!isOn);
            // IsMusicOn still holds the previous state here, so the background music restarts only
            // on a switch from off to on; the flag is updated last.
            if (!isOn)
            {
                SoundManager.StopAllMusic();
            }
            else if (!mUserDataHelper.UserCommonDataModel.IsMusicOn && isOn)
            {
                HQSound.PlayMusic("IdleXBGMusic", 0.8f, true);
            }
            mUserDataHelper.UserCommonDataModel.IsMusicOn = isOn;
        }

        /// <summary>
        /// 改变音效状态
        /// </summary>
        public void ChangeSoundState(bool isOn)
        {
            mUserDataHelper.UserCommonDataModel.IsSoundOn = isOn;
            HQSound.setSoundMute(!isOn);
        }
        #endregion
    }

}
