/*
 * Shows the manager slot button for one 1-based floor, CurrentLayer. It hides when CanShowManager
 * is false, otherwise shows an empty or level-specific sprite for the floor's assigned manager. It
 * redraws on OnWorkerManagerChanged events for its layer and, on click, opens the manager popup
 * set up for this floor's worker manager. The event is subscribed in Start and removed in
 * OnDestroy.
 */
using IdleXGameData;
using IdleXModel;
using UnityEngine;

namespace IdleXView
{
    public class WorkerManagerButton : IdleXManagerButton
    {
        public int CurrentLayer = 1;

        private void Start()
        {
            InitManagerImage();
            AddUpdateClickListener();
            Singleton<IdleXUserDataController>.Instance.OnWorkerManagerChanged += OnWorkerManagerChanged;
        }
        private void OnDestroy()
        {
            base.OnDestroy();
            Singleton<IdleXUserDataController>.Instance.OnWorkerManagerChanged -= OnWorkerManagerChanged;
        }

        private void OnWorkerManagerChanged(int layer, int addIndex, int removeIndex)
        {
            if (CurrentLayer == layer)
            {
                InitManagerImage();
            }
        }

        protected override void InitManagerImage()
        {
            if (!CanShowManager())
            {
                m_BtnUpgrade.gameObject.SetActive(false);
                return;
            }
            m_BtnUpgrade.gameObject.SetActive(true);
            // The floor counts as unlocked when the worker list has at least CurrentLayer entries;
            // with 3 unlocked floors, layer 4 shows the empty sprite without reading the
            // assignment list.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList.Count >= CurrentLayer)
            {
                IdleXManagerData managerData = Singleton<IdleXUserDataController>.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList[CurrentLayer-1];
                if (managerData == null)
                {
                    m_BtnUpgrade.image.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_worker_manager_empty");
                }
                else
                {
                    // The sprite suffix is the level's integer value plus one, so value 0 loads
                    // ix_worker_manager_1.
                    m_BtnUpgrade.image.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_worker_manager_" + ((int)managerData.Level + 1));
                }
            }
            else
            {
                m_BtnUpgrade.image.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_worker_manager_empty");
            }
        }

        private void AddUpdateClickListener()
        {
            m_BtnUpgrade.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                Singleton<EventLogger>.Instance.LogEvent("main_scene", "click", "manager_B", null);
                GameObject managerView = IdleXWindowManager.ShowGamePopupView("ManagerView/IdleXManagerView");
                managerView.GetComponent<IdleXManagerView>().HireManagerType = IdleXModel.ManagerType.Worker;
                // The hire type and layer are set before InitView runs on the popup.
                managerView.GetComponent<IdleXManagerView>().CurrentWorkerLayer = CurrentLayer;
                managerView.GetComponent<IdleXManagerView>().InitView();
            });
        }

        public override void RefreshSkillUI(IdleXManagerData idleXManagerData)
        {
            // Grey marks an assigned manager whose SkillEffectTime is negative; no manager, or a
            // time of zero or more, stays white.
            if (idleXManagerData == null || idleXManagerData.SkillEffectTime >= 0)
            {
                m_BtnUpgrade.image.color = Color.white;
            }
            else
            {
                m_BtnUpgrade.image.color = Color.gray;
            }
        }
    }
}
