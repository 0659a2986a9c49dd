/*
 * Gathers the multipliers applied to income. IAP, tools, invite, card and skill factors are passed
 * through to the buff model held by an IdleXBuffDataHelper. Prestige and ad factors are read from
 * the user's per-base data. Init must run before any method that reads the helper, because the
 * helper field stays null until then.
 */
using IdleXModel;

namespace IdleXGameData
{
	public class IdleXBuffDataController : Singleton<IdleXBuffDataController>
	{
		private IdleXBuffDataHelper mBuffDataHelper;

		public void Init()
		{
			mBuffDataHelper = new IdleXBuffDataHelper();
			mBuffDataHelper.Init();
		}

		public void Save()
		{
			mBuffDataHelper.Save();
		}

		public IdleXBuffCommonDataModle GetBuffCommonData()
		{
			return mBuffDataHelper.BuffCommonDataModle;
		}

		/// <summary>
		/// Uses the current base index; the overload below looks the index up as a key in
		/// BaseDataList.
		/// </summary>
		public float GetPrestigeFactor()
		{
			return GetPrestigeFactor(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex);
		}

		public float GetPrestigeFactor(int index)
		{
			return Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList[index].Factor;
		}

		public float GetADShowFactor()
		{
			return 2f;
		}

		public float GetADFactor()
		{
			return GetADFactor(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().CurrentIndex);
		}

		/// <summary>
		/// Gives 2 while the base has positive BoostTime and 1 otherwise. For example, BoostTime 0
		/// gives 1.
		/// </summary>
		public float GetADFactor(int index)
		{
			if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().BaseDataList[index].BoostTime <= 0)
			{
				return 1f;
			}
			return GetADShowFactor();
		}

		public float GetIapCashFactor()
		{
			return mBuffDataHelper.BuffCommonDataModle.IapBuffData.GetCashFactor();
		}

		public float GetIapIdleCashFactor()
		{
			return mBuffDataHelper.BuffCommonDataModle.IapBuffData.GetIdleCashFactor();
		}

		public float GetToolsFactor()
		{
			return mBuffDataHelper.BuffCommonDataModle.GetToolsFactor();
		}

		public float GetInviteFactor()
		{
			return mBuffDataHelper.BuffCommonDataModle.InviteBuffData.GetFactor();
		}

		public float GetCardFactor(EffectType type)
		{
			return mBuffDataHelper.BuffCommonDataModle.GetCardFactor(type);
		}

		public float GetCardIncomeFactor(EffectType type)
		{
			return mBuffDataHelper.BuffCommonDataModle.GetCardIncomeFactor(type);
		}

		public float GetSkillFactor(SkillType type)
		{
			return mBuffDataHelper.BuffCommonDataModle.GetSkillFactor(type);
		}
	}
}
