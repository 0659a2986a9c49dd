/*
 * Holds the buff model, which Init replaces with a new instance. Save writes the model, then asks
 * the shared easy-data store to write everything to file.
 */
using IdleXModel;

namespace IdleXGameData
{
	public class IdleXBuffDataHelper
	{
		public IdleXBuffCommonDataModle BuffCommonDataModle;

		public void Init()
		{
			InitBuffCommonData();
		}

		private void InitBuffCommonData()
		{
			BuffCommonDataModle = new IdleXBuffCommonDataModle();
		}

		private void SaveBuffCommonData()
		{
			BuffCommonDataModle.Save();
		}

		public void Save()
		{
			SaveBuffCommonData();
			Singleton<GameUtil.EasyDataHelper>.Instance.SaveAllToFile();
		}
	}
}
