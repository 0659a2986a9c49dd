using GameUtil;

namespace IdleXModel
{
    /// <summary>
    /// Idle income per second of one market, worked out again by IdleXGameDataCalculater after
    /// every change. The cash balance itself is kept per area in IdleXUserCommonDataModel.
    /// </summary>
    public class IdleXCashDataModel : IdleXMainData
    {
        public double IdleCash;

        private IdleXCashDataModel()
        {

        }

        public IdleXCashDataModel(int index)
        {
            InitCurrentIndex(index);
            Load();
        }

        protected override void Load()
        {
            IdleCash = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_IDLECASH", (double)0);
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_IDLECASH", IdleCash);
        }

        /// <summary>
        /// Deletes the key and reloads, so IdleCash is 0 again.
        /// </summary>
        public override void Prestige()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_IDLECASH");
            Load();
        }
    }
}
