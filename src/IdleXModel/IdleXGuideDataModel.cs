using System.Collections.Generic;
using GameUtil;

namespace IdleXModel
{
    /// <summary>
    /// Tutorial steps of one market, kept in an IdleXGuideData and saved under a key prefixed with
    /// mDataIndex. A step never set reads as GuideState.NotStart.
    /// </summary>
    public class IdleXGuideDataModel : IdleXMainData
    {
        private IdleXGuideData mGuideData;

        private IdleXGuideDataModel()
        {

        }

        public IdleXGuideDataModel(int index)
        {
            InitCurrentIndex(index);
            Load();
        }

        protected override void Load()
        {
            mGuideData = new IdleXGuideData();
            mGuideData.GuideInfoDict = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_GUIDE", new Dictionary<string, byte>());
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_GUIDE", mGuideData.GuideInfoDict);
        }

        /// <summary>
        /// Deletes the key and reloads, so this market's tutorial starts over. The prestige
        /// widget, once unlocked, stays.
        /// </summary>
        public override void Prestige()
        {
            var prestigeUnlock = GetGuidState("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_GUIDE");
            Load();
            SetGuidState("IDLEX_GUIDE_KEY_UNLOCK_PRESTIGE", prestigeUnlock);
        }

        public GuideState GetGuidState(string key)
        {
            byte state;
            return mGuideData.GuideInfoDict.TryGetValue(key, out state) ? (GuideState)state : GuideState.NotStart;
        }

        public void SetGuidState(string key, GuideState state)
        {
            mGuideData.GuideInfoDict[key] = (byte)state;
        }
    }
}
