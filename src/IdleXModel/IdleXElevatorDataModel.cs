using GameUtil;
using IdleXGameData;

namespace IdleXModel
{
    /// <summary>
    /// The market's current elevator level row and the goods waiting in the elevator storage. A
    /// fresh or prestiged market starts on the first row of the elevator table with an empty
    /// storage.
    /// </summary>
    public class IdleXElevatorDataModel : IdleXMainData
    {
        public IdleXElevatorData ElevatorData;
        public double ElevatorStoreCash;

        private IdleXElevatorDataModel()
        {

        }

        public IdleXElevatorDataModel(int index)
        {
            InitCurrentIndex(index);
            Load();
        }

        protected override void Load()
        {
            ElevatorData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORDATA", IdleXGameDataController.Instance.GetGameData().ElevatorDataList[0]);
            ElevatorStoreCash = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORSTORECASH", (double)0);
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORDATA", ElevatorData);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORSTORECASH", ElevatorStoreCash);
        }

        /// <summary>
        /// Deletes both keys and reloads: level 1 and an empty storage.
        /// </summary>
        public override void Prestige()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORDATA");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORSTORECASH");
            Load();
        }
    }
}
