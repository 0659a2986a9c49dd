/*
 * Saves and loads one indexed layer's worker lists and unlock state under keys that start with
 * mDataIndex. It follows the same pattern as the other layer models: the index is set, then Load
 * runs, Save writes the same six keys, and Prestige deletes them and reloads the defaults.
 * ChangeUnlockTime counts the unlock wait down and clamps it at zero. Prestige does not save, so
 * the reset state is written only when Save is next called.
 */
using System.Collections.Generic;
using GameUtil;
using IdleXGameData;
using UnityEngine;

namespace IdleXModel{
	public class IdleXWorkerDataModel : IdleXMainData{
		public List<IdleXWorkerData> WorkerDataList;
		public List<double> WorkerStoreCashList;
		public List<int> WorkerNumList;

		public int UnlockWaitTime;
		public int UnlockBarrierCount;
		public int UnlockWatchedADNum;




		private IdleXWorkerDataModel(){
			
		}
			
		/// <summary>
		/// The index has to be set before Load because every key is built from it.
		/// </summary>
		public IdleXWorkerDataModel(int index){
			InitCurrentIndex(index);
			Load();

		}


        protected override void Load(){
			WorkerDataList = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_WORKERDATA", new List<IdleXWorkerData>());
			WorkerStoreCashList = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_WORKERSTORECASH", new List<double>());
			WorkerNumList = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_WORKERSTORINGNUM", new List<int>());
			// The default is -2, below zero; any call to ChangeUnlockTime, even with 0, clamps it
			// to 0.
			UnlockWaitTime = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKWAITTIME", -2);
			// The barrier count starts at 1 and the watched-ad count at 0 when nothing is saved.
			UnlockBarrierCount = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKBARRIERCOUNT", 1);
			UnlockWatchedADNum = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKWATCHEDADCOUNT", 0);
		}

		public override void Save(){
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_WORKERDATA", WorkerDataList);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_WORKERSTORECASH", WorkerStoreCashList);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_WORKERSTORINGNUM", WorkerNumList);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKWAITTIME", UnlockWaitTime);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKBARRIERCOUNT", UnlockBarrierCount);
			Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKWATCHEDADCOUNT", UnlockWatchedADNum);
		}

        public override void Prestige(){
			Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_WORKERDATA");
			Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_WORKERSTORECASH");
			Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_WORKERSTORINGNUM");
			Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKWAITTIME");
			Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKBARRIERCOUNT");
			Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_UNLOCKWATCHEDADCOUNT");
			Load();
		}

		/// <summary>
		/// Subtracts and clamps at zero: 100 minus 30 gives 70, and 20 minus 30 gives -10, which
		/// becomes 0. A negative time lengthens the wait.
		/// </summary>
		public void ChangeUnlockTime(int time){
			UnlockWaitTime -= time;
			UnlockWaitTime = UnlockWaitTime < 0 ? 0 : UnlockWaitTime;
		}
	}
}
