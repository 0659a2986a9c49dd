/*
 * Static formulas for the economy, read from the user data and game data singletons. They cover
 * idle cash, manager hire costs, manager ordering and counts, difficulty scaling, and the
 * premium-currency price of a tier unlock. SuperCostsForTierUnlock relies on CashData.IdleCash,
 * which CalculateIdleCash sets.
 */
using System;
using System.Collections.Generic;
using GameUtil;
using IdleXModel;

namespace IdleXGameData
{
	public class IdleXGameDataCalculater
	{
		/// <summary>
		/// Idle output follows the slowest stage. It is the worker output of shafts with an
		/// assigned manager, capped by elevator capacity, then by customer capacity. For example,
		/// workers 500, elevator 300 and customer 400 give 300. That becomes 30 after dividing by
		/// 10, stored unboosted on the base, and 60 in CashData with a tools factor of 2.
		/// </summary>
		public static void CalculateIdleCash()
		{
			double output = 0.0;
			foreach (KeyValuePair<int, IdleXManagerData> assignWorkerManagerData in Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
			{
				if (assignWorkerManagerData.Value != null)
				{
					output += Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList[assignWorkerManagerData.Key].GetTotalCreater(null);
				}
			}
			if (Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData != null)
			{
				if (output > Singleton<IdleXUserDataController>.Instance.GetUserData().ElevatorDataModel.ElevatorData.GetTotalTrans(null))
				{
					output = Singleton<IdleXUserDataController>.Instance.GetUserData().ElevatorDataModel.ElevatorData.GetTotalTrans(null);
				}
			}
			else if (output > 0.0)
			{
				output = 0.0;
			}
			if (Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData != null)
			{
				if (output > Singleton<IdleXUserDataController>.Instance.GetUserData().CustomerDataModel.CustomerData.GetTotalCustom(null))
				{
					output = Singleton<IdleXUserDataController>.Instance.GetUserData().CustomerDataModel.CustomerData.GetTotalCustom(null);
				}
			}
			else if (output > 0.0)
			{
				output = 0.0;
			}
			Singleton<IdleXUserDataController>.Instance.GetUserData().CashData.IdleCash = output / 10.0;
			// The base data keeps the value before the tools factor, and only CashData.IdleCash is
			// boosted.
			Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().IdleCash = Singleton<IdleXUserDataController>.Instance.GetUserData().CashData.IdleCash;
			Singleton<IdleXUserDataController>.Instance.GetUserData().CashData.IdleCash *= Singleton<IdleXBuffDataController>.Instance.GetToolsFactor();
		}

		/// <summary>
		/// The index is the number already hired, so the nth hire costs entry n. Any other type
		/// returns 0.
		/// </summary>
		public static double CalculateManagerCost(ManagerType managerType)
		{
			double result = 0.0;
			switch (managerType)
			{
			case ManagerType.Customer:
				result = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ManagerCostDataList[Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.HiredCustomerManagerNum].CustomerManagerCost;
				break;
			case ManagerType.Elevator:
				result = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ManagerCostDataList[Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.HiredElevatorManagerNum].ElevatorManagerCost;
				break;
			case ManagerType.Worker:
				result = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ManagerCostDataList[Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.HiredWorkerManagerNum].WorkerManagerCost;
				break;
			}
			return result;
		}

		/// <summary>
		/// Keeps the list in descending level order and puts the new manager before others of equal
		/// level. For example, inserting level 3 into [5,3,1] returns index 1. If the list is not
		/// already sorted this way, the order is not kept.
		/// </summary>
		public static int AddToManagerList(List<IdleXManagerData> toList, IdleXManagerData inManagerData)
		{
			int insertIndex = toList.Count;
			for (int i = 0; i < toList.Count; i++)
			{
				if (inManagerData.Level >= toList[i].Level)
				{
					insertIndex = i;
					break;
				}
			}
			toList.Insert(insertIndex, inManagerData);
			return insertIndex;
		}

		/// <summary>
		/// Counts hired managers plus assigned ones, and for workers only shafts whose assigned
		/// manager is not null.
		/// </summary>
		public static int GetManagerNum(ManagerType type)
		{
			int managerNum = 0;
			switch (type)
			{
			case ManagerType.Customer:
				managerNum = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.HiredCustomerManagerData.Count;
				managerNum += ((Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignCustomerManagerData == null) ? 0 : 1);
				break;
			case ManagerType.Elevator:
				managerNum = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.HiredElevatorManagerData.Count;
				managerNum += ((Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignElevatorManagerData == null) ? 0 : 1);
				break;
			case ManagerType.Worker:
				managerNum = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.HiredWorkerManagerData.Count;
				foreach (KeyValuePair<int, IdleXManagerData> assignWorkerManagerData in Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList)
				{
					if (assignWorkerManagerData.Value != null)
					{
						managerNum++;
					}
				}
				break;
			}
			return managerNum;
		}

		public static double GetScaledDifficulty(int layer, int level)
		{
			double difficulty = GetDifficulty();
			// Difficulties of 1 or below are clamped to 1.
			if (difficulty <= 1.0)
			{
				return 1.0;
			}
			if (layer == 1 && level <= 10)
			{
				// On layer 1, levels 1 to 10 ramp from 1 up to the difficulty, for example difficulty
				// 4 at level 4 gives 3/9*3+1 = 2.
				return (difficulty - 1.0) / 9.0 * (level - 1) + 1.0;
			}
			return difficulty;
		}

		public static double GetDifficulty()
		{
			return MonoSingleton<IdleXGameDataController>.Instance.GetGameData().DifficultyDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex].Difficulty;
		}

		private static double TimeToGainCashForUnlocking(double cost)
		{
			// Gives the seconds of boosted idle cash needed to pay the cost. With IdleCash 0 the
			// result is infinity, which the caller clamps to 10000.
			return cost / Singleton<IdleXUserDataController>.Instance.GetUserData().CashData.IdleCash;
		}

		/// <summary>
		/// Damps a boost by its square root; for example 4 gives 2, and anything at or below 1
		/// gives 1.
		/// </summary>
		private static double GetRelevantBoostFactor(double boostFactor)
		{
			return (!(boostFactor > 1.0)) ? 1 : System.Math.Sqrt(boostFactor);
		}

		private static double RelevantGainPerSecond()
		{
			// Starts from the current base's unboosted idle cash, weighted by the damped ad factor
			// times the damped tools factor.
			double gainPerSecond = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().IdleCash * 1.0 * GetRelevantBoostFactor(Singleton<IdleXBuffDataController>.Instance.GetADFactor() * GetRelevantBoostFactor(Singleton<IdleXBuffDataController>.Instance.GetToolsFactor()));
			foreach (KeyValuePair<int, IdleXBaseData> baseData in Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList)
			{
				// Adds each base sharing the current base's area, including the current base,
				// weighted by the damped product of its ad factor and the tools factor.
				if (baseData.Value.AreaIndex == Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList[Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex].AreaIndex)
				{
					gainPerSecond += baseData.Value.IdleCash * 1.0 * GetRelevantBoostFactor((double)Singleton<IdleXBuffDataController>.Instance.GetADFactor(baseData.Value.Index) * (double)Singleton<IdleXBuffDataController>.Instance.GetToolsFactor());
				}
			}
			return gainPerSecond;
		}

		public static int SuperCostsForTierUnlock(double costReductionFactor, double cost)
		{
			// 10000 is both the fallback and the upper bound of the price.
			int superCost = 10000;
			double gainPerSecond = RelevantGainPerSecond();
			// The gain only gates the calculation; a NaN gain fails the test and yields 10000.
			if (gainPerSecond >= 0.0)
			{
				// A factor within tolerance of 1 is set to exactly 1.
				double reductionFactor = (!DoubleComparer.AlmostEqual(costReductionFactor, 1.0)) ? costReductionFactor : 1.0;
				double timeCost = 0.65 * System.Math.Pow(TimeToGainCashForUnlocking(cost) / reductionFactor, 0.65);
				// Example: cost 1000 at idle cash 1 and factor 1 gives 0.65 × 1000^0.65 ≈ 57.9,
				// floored to 57. Short waits cannot go below 10 times the factor.
				double unlockCost = System.Math.Max(timeCost, 10.0) * reductionFactor;
				unlockCost = System.Math.Floor(unlockCost);
				unlockCost = ((unlockCost > superCost || unlockCost < 0.0) ? superCost : unlockCost);
				superCost = (int)unlockCost;
			}
			return superCost;
		}
	}
}
