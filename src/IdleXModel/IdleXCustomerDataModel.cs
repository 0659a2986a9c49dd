using GameUtil;
using IdleXGameData;

namespace IdleXModel
{
    /// <summary>
    /// The market's current customer level row. A fresh or prestiged market starts on the first
    /// row of the customer table, so the game tables must be loaded first.
    /// </summary>
    public class IdleXCustomerDataModel : IdleXMainData
    {
        public IdleXCustomerData CustomerData;

        private IdleXCustomerDataModel()
        {

        }

        public IdleXCustomerDataModel(int index)
        {
            InitCurrentIndex(index);
            Load();
        }

        protected override void Load()
        {
            CustomerData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERDATA", IdleXGameDataController.Instance.GetGameData().CustomerDataList[0]);
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERDATA", CustomerData);
        }

        /// <summary>
        /// Deletes the key and reloads, so the market is back on level 1.
        /// </summary>
        public override void Prestige()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERDATA");
            Load();
        }
    }
}
