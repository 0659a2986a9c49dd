using System.Collections.Generic;
using GameUtil;

namespace IdleXModel
{
    /// <summary>
    /// Tutorial steps shown once per account, kept in an IdleXGuideOnceData. The key has no market
    /// prefix and survives prestige. A step never set reads as GuideState.NotStart.
    /// </summary>
    public class IdleXGuideOnceDataModel : IdleXSaveableData
    {
        private IdleXGuideOnceData mGuideOnceData;

        public IdleXGuideOnceDataModel()
        {
            Load();
        }

        protected override void Load()
        {
            mGuideOnceData = new IdleXGuideOnceData();
            mGuideOnceData.GuideInfoDict = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_GUIDE_ONCE", new Dictionary<string, byte>());
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_GUIDE_ONCE", mGuideOnceData.GuideInfoDict);
        }

        public GuideState GetGuidState(string key)
        {
            byte state;
            return mGuideOnceData.GuideInfoDict.TryGetValue(key, out state) ? (GuideState)state : GuideState.NotStart;
        }

        public void SetGuidState(string key, GuideState state)
        {
            mGuideOnceData.GuideInfoDict[key] = (byte)state;
        }
    }
}
