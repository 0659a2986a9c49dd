/*
 * Saves and loads the manager state of one indexed layer. It holds hired managers of three kinds,
 * the assigned customer and elevator managers, a map of worker slots and three hire counts. Every
 * key starts with mDataIndex, so each index set by InitCurrentIndex keeps its own data, and that
 * index must be set before Load runs. Load, Save and Prestige all use the same nine keys, and
 * Prestige deletes them and then reloads defaults. InitAllManagerSkillEffect first shifts every
 * manager's effect time by the offline time and only then starts each skill effect on the given
 * MonoBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using GameUtil;
using IdleXGameData;

namespace IdleXModel
{
    public class IdleXManagerDataModel : IdleXMainData
    {
        /// <summary>
        /// Hired managers per kind, each saved as a whole list under its own key.
        /// </summary>
        public List<IdleXManagerData> HiredCustomerManagerData;
        public List<IdleXManagerData> HiredElevatorManagerData;
        public List<IdleXManagerData> HiredWorkerManagerData;

        /// <summary>
        /// A null value means no manager is assigned; Load uses null as the default, and both skill
        /// loops check for it before calling in.
        /// </summary>
        public IdleXManagerData AssignCustomerManagerData;
        public IdleXManagerData AssignElevatorManagerData;
        /// <summary>
        /// Maps a worker slot number to its assigned manager, where a null value marks an empty
        /// slot.
        /// </summary>
        public Dictionary<int, IdleXManagerData> AssignWorkerManagerDataList;

        /// <summary>
        /// These counts are saved apart from the Hired lists, and nothing in this class changes
        /// them or ties them to the list sizes.
        /// </summary>
        public int HiredCustomerManagerNum;
        public int HiredElevatorManagerNum;
        public int HiredWorkerManagerNum;


        /// <summary>
        /// Private, so code outside the class has to supply an index.
        /// </summary>
        private IdleXManagerDataModel()
        {

        }

        /// <summary>
        /// InitCurrentIndex has to run before Load because every key is built from mDataIndex.
        /// </summary>
        public IdleXManagerDataModel(int index)
        {
            InitCurrentIndex(index);
            Load();
        }

        protected override void Load()
        {
            // The key is the index followed by a fixed suffix; with mDataIndex of 2 it reads
            // 2IDLEX_USERDATA_KEY_CUSTOMERMANAGERDATA.
            HiredCustomerManagerData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERMANAGERDATA", new List<IdleXManagerData>());
            HiredElevatorManagerData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORMANAGERDATA", new List<IdleXManagerData>());
            HiredWorkerManagerData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_WORKERMANAGERDATA", new List<IdleXManagerData>());
            // The typed null lets the generic Load infer IdleXManagerData and makes "no assigned
            // manager" the default.
            AssignCustomerManagerData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERMANAGER", (IdleXManagerData)null);
            AssignElevatorManagerData = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORMANAGER", (IdleXManagerData)null);
            AssignWorkerManagerDataList = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_WORKERMANAGER", new Dictionary<int, IdleXManagerData>());
            // Only an empty map is seeded, so a saved map keeps its own keys and is not extended
            // to 30.
            if (AssignWorkerManagerDataList.Count == 0)
            {
                // Creates 30 empty worker slots keyed 0 through 29.
                for (int i = 0; i < 30; i++)
                {
                    AssignWorkerManagerDataList.Add(i, null);
                }
            }
            HiredCustomerManagerNum = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_CUSTOMERMANAGER_NUM", 0);
            HiredElevatorManagerNum = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_ELEVATORMANAGER_NUM", 0);
            HiredWorkerManagerNum = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_WORKERMANAGER_NUM", 0);
        }

        public override void Save()
        {
            // Each key here must match the one Load reads, or the value is written but never read
            // back.
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERMANAGERDATA", HiredCustomerManagerData);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORMANAGERDATA", HiredElevatorManagerData);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_WORKERMANAGERDATA", HiredWorkerManagerData);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERMANAGER", AssignCustomerManagerData);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORMANAGER", AssignElevatorManagerData);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_WORKERMANAGER", AssignWorkerManagerDataList);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_CUSTOMERMANAGER_NUM", HiredCustomerManagerNum);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_ELEVATORMANAGER_NUM", HiredElevatorManagerNum);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_WORKERMANAGER_NUM", HiredWorkerManagerNum);
        }
        /// <summary>
        /// Applies the same time amount to every hired and assigned manager and skips assigned
        /// entries that are null.
        /// </summary>
        public void ChangeAllManagerSkillEffectTime(int time)
        {
            foreach (var manager in HiredCustomerManagerData)
            {
                manager.ChangeEffectTime(time);
            }
            foreach (var manager in HiredElevatorManagerData)
            {
                manager.ChangeEffectTime(time);
            }
            foreach (var manager in HiredWorkerManagerData)
            {
                manager.ChangeEffectTime(time);
            }
            if (AssignCustomerManagerData != null)
            {AssignCustomerManagerData.ChangeEffectTime(time);}
            if (AssignElevatorManagerData != null)
            {AssignElevatorManagerData.ChangeEffectTime(time);}
            // Empty worker slots hold null, so each value is checked before the call.
            foreach (KeyValuePair<int, IdleXManagerData> manager in AssignWorkerManagerDataList)
            {
                if (manager.Value != null)
                {manager.Value.ChangeEffectTime(time);}
            }
        }

        /// <summary>
        /// The offline time is applied to every manager before any InitSkillEffect call.
        /// </summary>
        public void InitAllManagerSkillEffect(MonoBehaviour mono)
        {
            // The cast to int drops any fraction of the offline time.
            ChangeAllManagerSkillEffectTime((int)Singleton<IdleXOfflineTimeController>.Instance.CurentIndexOfflineTime);
            foreach (var manager in HiredCustomerManagerData)
            {
                manager.InitSkillEffect(mono);
            }
            foreach (var manager in HiredElevatorManagerData)
            {
                manager.InitSkillEffect(mono);
            }
            foreach (var manager in HiredWorkerManagerData)
            {
                manager.InitSkillEffect(mono);
            }
            if (AssignCustomerManagerData != null)
            { AssignCustomerManagerData.InitSkillEffect(mono); }
            if (AssignElevatorManagerData != null)
            { AssignElevatorManagerData.InitSkillEffect(mono); }
            foreach (KeyValuePair<int, IdleXManagerData> manager in AssignWorkerManagerDataList)
            {
                if (manager.Value != null)
                { manager.Value.InitSkillEffect(mono); }
            }
        }

        /// <summary>
        /// With the keys deleted, Load falls back to its defaults: empty lists, null assignments,
        /// 30 empty worker slots and zero counts. Nothing here saves that reset state; it is
        /// written only when Save is next called.
        /// </summary>
        public override void Prestige()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERMANAGERDATA");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORMANAGERDATA");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_WORKERMANAGERDATA");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_CUSTOMERMANAGER");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_ELEVATORMANAGER");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_WORKERMANAGER");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_CUSTOMERMANAGER_NUM");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_ELEVATORMANAGER_NUM");
            Singleton<EasyDataHelper>.Instance.GetES3Helper().DeleteKey(mDataIndex + "IDLEX_USERDATA_KEY_HIRED_WORKERMANAGER_NUM");

            Load();
        }
    }
}
