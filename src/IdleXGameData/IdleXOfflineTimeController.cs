/*
 * Measures time spent away and turns it into offline rewards. InitOfflineTime and
 * InitCurrentIndexOfflineTime measure seconds since the stored start time, globally and for the
 * current base. Gaps under 10 seconds count as zero, and each gap is added to a stored running
 * total. The per-base init then computes base and tools income from that total. The Process
 * methods apply the elapsed time to props, manager skills, boost timers and region listeners.
 * InitOfflineTimes clears both totals.
 */
using System;
using System.Collections.Generic;
using GameUtil;
using IdleXModel;
using IdleXRoot;
using IdleXView;

namespace IdleXGameData
{
	public class IdleXOfflineTimeController : Singleton<IdleXOfflineTimeController>
	{
		public long OfflineTime;

		public long CurentIndexOfflineTime;

		public double BaseIncome;

		public double ToolsIncome;

		public event Action OnRegionTimeChange;

		public void InitOfflineTime()
		{
			OfflineTime = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().OfflineStartTime;
			// A start time of 0 is left as 0. Otherwise, for example, start 1000 and now 1250 give
			// a gap of 250.
			if (OfflineTime > 0)
			{
				OfflineTime = TimeUtils.GetCurrentUTSeconds() - OfflineTime;
			}
			OfflineTime = ((OfflineTime >= 10) ? OfflineTime : 0);
			// Adds to the stored total, so gaps keep adding up until InitOfflineTimes resets it.
			Singleton<IdleXUserDataController>.Instance.GetUserCommonData().OfflineTime += OfflineTime;
		}

		public void InitCurrentIndexOfflineTime()
		{
			CurentIndexOfflineTime = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineStartTime;
			if (CurentIndexOfflineTime > 0)
			{
				CurentIndexOfflineTime = TimeUtils.GetCurrentUTSeconds() - CurentIndexOfflineTime;
			}
			CurentIndexOfflineTime = ((CurentIndexOfflineTime >= 10) ? CurentIndexOfflineTime : 0);
			Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime += CurentIndexOfflineTime;
			CalculateBaseIncome();
			CalculateToolsIncome();
		}

		public void CalculateBaseIncome()
		{
			// Uses the accumulated per-base offline time, not just the latest gap.
			BaseIncome = Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().IdleCash * Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime;
		}

		public void CalculateToolsIncome()
		{
			ToolsIncome = 0.0;
			// Boost seconds earn the ad factor, which GetADFactor derives from this same base's
			// BoostTime.
			int boostTime = (int)Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().BoostTime;
			foreach (KeyValuePair<TypeOfProp, int> usingProp in Singleton<IdleXUserDataController>.Instance.GetUserCommonData().UserPropModel.UsingProps)
			{
				// A prop counts for its remaining seconds, capped by the offline time. Its key's
				// value minus 1 is the extra multiplier.
				long propTime = ((usingProp.Value <= Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime) ? usingProp.Value : Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime);
				if (propTime > boostTime)
				{
					// Example: idle cash 5, key value 2, prop 100 s, boost 30 s and ad factor 2
					// give 5×1×2×30 + 5×1×70 = 650.
					ToolsIncome += Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().IdleCash * ((int)usingProp.Key - 1) * Singleton<IdleXBuffDataController>.Instance.GetADFactor() * boostTime;
					ToolsIncome += Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().IdleCash * ((int)usingProp.Key - 1) * (propTime - boostTime);
				}
				else
				{
					ToolsIncome += Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().IdleCash * ((int)usingProp.Key - 1) * Singleton<IdleXBuffDataController>.Instance.GetADFactor() * propTime;
				}
			}
		}

		public void ShowOfflineReward(Action OnCloseView = null)
		{
			// The popup appears only after at least 10 seconds away with positive income.
			// Otherwise the close callback runs at once.
			if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime >= 10 && BaseIncome + ToolsIncome > 0.0)
			{
				IdleXOfflineRewardView offlineRewardView = IdleXWindowManager.ShowPopupView("OtherPopupview/IdleXOfflineRewardView").GetComponent<IdleXOfflineRewardView>();
				offlineRewardView.OnCloseView = OnCloseView;
			}
			else if (OnCloseView != null)
			{
				OnCloseView();
			}
		}

		public void InitOfflineTimes()
		{
			Singleton<IdleXUserDataController>.Instance.GetUserCommonData().OfflineTime = 0L;
			Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GetCurrentBaseData().OfflineTime = 0L;
		}

		public void ProcessToolsTime()
		{
			MonoSingleton<IdleXPropsSystemController>.Instance.ChangeRemainTimesAfterOffline();
		}

		public void ProcessManagerEffectTime()
		{
			// Manager skill timers use the current base's latest gap.
			Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.ChangeAllManagerSkillEffectTime((int)CurentIndexOfflineTime);
		}

		public void ProcessBoostTime()
		{
			foreach (KeyValuePair<int, IdleXBaseData> baseData in Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList)
			{
				// Boost timers on every base use the global latest gap.
				baseData.Value.ChangeBoostTime((int)OfflineTime);
			}
		}

		public void ProcessRegionTime()
		{
			if (this.OnRegionTimeChange != null)
			{
				this.OnRegionTimeChange();
			}
		}

		private void ProcessStorePackTime()
		{
		}
	}
}
