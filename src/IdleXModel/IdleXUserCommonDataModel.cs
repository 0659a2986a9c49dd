/*
 * Holds game-wide user state under fixed keys: indexes, super cash, offline and login times, audio
 * switches, totals, base data per index and cash per area. The constructor loads its own fields
 * first and then creates the prop, store and guide models, each of which loads itself. Save writes
 * its own fields and then calls Save on those three models. Cash lookups use CashList[AreaIndex]
 * and base-data lookups use BaseDataList[CurrentIndex], so both indexes must be keys in their maps
 * or the lookup throws KeyNotFoundException.
 */
using System.Collections.Generic;
using GameUtil;
using UnityEngine;

namespace IdleXModel{
	public class IdleXUserCommonDataModel :IdleXSaveableData{
		public int CurrentIndex;
		public int AreaIndex;
		public float ToolsIncomeRate; 
		public int SuperCash; 
		public long OfflineStartTime;
		/// <summary>
		/// Load and Save never touch this field, so this class does not persist it.
		/// </summary>
		public long OfflineTime; 
		public long LastLogInTime;
		public bool IsMusicOn; 
		public bool IsSoundOn; 
		public long AllGameTime;
		public double AllGetCash; 


		public Dictionary<int, IdleXBaseData> BaseDataList;
		public Dictionary<int, double> CashList;//總cash List key : areaIndex

		public IdleXUserPropModel UserPropModel;
		public IdleXStoreIapModel StoreIapModel;
		public IdleXGuideOnceDataModel GuideOnceDataModel;


		/// <summary>
		/// Sub-models are created after Load, and each one loads in its own constructor.
		/// </summary>
		public IdleXUserCommonDataModel(){
			Load();
			UserPropModel = new IdleXUserPropModel();
			StoreIapModel = new IdleXStoreIapModel();
			GuideOnceDataModel = new IdleXGuideOnceDataModel();
		}

		public double GetCurrentCash()
		{
			return CashList[AreaIndex];
		}

		/// <summary>
		/// When add is true the cash is added, otherwise it is subtracted, and there is no floor:
		/// 10 minus 15 leaves -5. Returns the new balance for the current area.
		/// </summary>
		public double ChangeCurrentCash(bool add,double cash)
		{
			if (add)
			{ CashList[AreaIndex] += cash; }
			else
			{ CashList[AreaIndex] -= cash; }

			return CashList[AreaIndex];
		}

		public IdleXBaseData GetCurrentBaseData()
		{
			return BaseDataList[CurrentIndex];
		}

		protected override void Load(){
			// CurrentIndex defaults to 1 to match the seeded BaseDataList key 1, and AreaIndex
			// defaults to 0 to match the seeded CashList key 0.
			CurrentIndex = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_CURRENTINDEX", 1);
			AreaIndex = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_CURRENTAREAINDEX", 0);
			ToolsIncomeRate = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_TOOLSINCOMERATE", 1.00f);
			SuperCash = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_SUPERCASH", 0);
			OfflineStartTime = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_OFFLINE_STARTTIME", (long)0);
			LastLogInTime = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_LAST_LOGIN_TIME", (long)0);
			BaseDataList = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_BASEDATALIST", new Dictionary<int, IdleXBaseData>(){});
			IsMusicOn = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_MUSIC_SWITCH", true);
			IsSoundOn = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_SOUND_SWITCH", true);
			// Seeds only an empty map, adding fresh base data under key 1.
			if(BaseDataList.Count==0){
				BaseDataList.Add(1, new IdleXBaseData());
			}
			CashList = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_CASH", new Dictionary<int, double>(){});
			// Seeds only an empty map, giving area 0 a starting balance of 10.
			if(CashList.Count == 0){
				CashList.Add(0, 10);
			}
			AllGameTime = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_ALL_GAME_TIME", (long)0);
			AllGetCash = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_ALL_GET_CASH", (double)0);
        }

        public override void Save(){
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_TOOLSINCOMERATE", ToolsIncomeRate);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_CURRENTAREAINDEX", AreaIndex);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_SUPERCASH", SuperCash);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_OFFLINE_STARTTIME", OfflineStartTime);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_LAST_LOGIN_TIME", LastLogInTime);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_CURRENTINDEX", CurrentIndex);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_BASEDATALIST", BaseDataList);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_CASH", CashList);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_MUSIC_SWITCH", IsMusicOn);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_SOUND_SWITCH", IsSoundOn);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_ALL_GAME_TIME", AllGameTime);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_ALL_GET_CASH", AllGetCash);

			// The sub-models save after this model's own keys.
			UserPropModel.Save();
			StoreIapModel.Save();
			GuideOnceDataModel.Save();
		}

		/// <summary>
		/// Offline boost time is processed before any boost starts, and StartBoost then runs for
		/// every stored base data, not only the current index.
		/// </summary>
		public void InitAllBoost(MonoBehaviour mono)
		{
			Singleton<IdleXGameData.IdleXOfflineTimeController>.Instance.ProcessBoostTime();
			foreach (KeyValuePair<int, IdleXBaseData> data in BaseDataList)
			{
				data.Value.StartBoost(mono);
			}

		}
	}
}
