/*
 * Displays one manager entry in a manager list and lets the player use its skill, assign or
 * unassign it, or sell it. Refresh binds the item to an IdleXManagerData and subscribes to that
 * data's skill countdown event. It then redraws the avatar, texts, skill area and both action
 * buttons. Countdown ticks come back through OnSkillCoroutineAction, which switches the skill area
 * between active and cooldown display and redraws the skill area when the count reaches zero.
 * Button handlers pass assignment changes to IdleXUserDataController or open IdleXManagerSellView,
 * and the item destroys itself once a sale completes.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXManagerItem : MonoBehaviour
    {
        [SerializeField] Image m_ImgAvator;
        [SerializeField] Image m_ImgSkill;
        [SerializeField] Image m_ImageProgress;

        [SerializeField] TextMeshProUGUI m_TxtName;
        [SerializeField] TextMeshProUGUI m_TxtLevel;
        [SerializeField] TextMeshProUGUI m_TxtSkillTip;
        [SerializeField] TextMeshProUGUI m_TxtSkillTime;
        [SerializeField] TextMeshProUGUI m_TxtSkillValue;
        [SerializeField] TextMeshProUGUI m_TxtSkillName;

        [SerializeField] Button m_BtnAssigned;
        [SerializeField] Button m_BtnDelete;
        [SerializeField] Button m_BtnSkill;

        /// <summary>
        /// The manager shown by this item. Its OnSkillCoroutineAction event is subscribed while it
        /// is held, and every handler below reads it.
        /// </summary>
        IdleXModel.IdleXManagerData mCurrentManagerData;
        /// <summary>
        /// The layer passed to ChangeWorkerManager for worker managers. It stays at 1 unless the
        /// four-argument Refresh supplies a positive value.
        /// </summary>
        int mWorkerLayer = 1;
        bool mIsAssigned;
        GameObject m_ObjAvator;
        /// <summary>
        /// Can be called again to rebind the item. The old data must be unsubscribed first, or
        /// ticks from a previously shown manager would keep redrawing this item.
        /// </summary>
        public void Refresh(IdleXModel.IdleXManagerData CurrentManagerData, bool isAssigned)
        {
            if (mCurrentManagerData != null)
            {
                mCurrentManagerData.OnSkillCoroutineAction -= OnSkillCoroutineAction;
            }
            mCurrentManagerData = CurrentManagerData;
            mIsAssigned = isAssigned;
            mCurrentManagerData.OnSkillCoroutineAction += OnSkillCoroutineAction;
            RefreshUI();
            RefreshAssignedButton();
            RefreshDeleteButton();
        }

        private void OnDestroy()
        {
            if (mCurrentManagerData != null)
            {
                mCurrentManagerData.OnSkillCoroutineAction -= OnSkillCoroutineAction;
            }
        }

        /// <summary>
        /// Pulses the item up to 1.05 scale over 0.2 s and back to 1 over another 0.2 s.
        /// </summary>
        public void ShowAnim()
        {
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(1.05f, 0.2f)).Append(transform.DOScale(1f, 0.2f));
        }

        /// <summary>
        /// Wraps Refresh with a worker layer and the pulse animation. The pulse plays only when
        /// isInit is false and the manager is assigned.
        /// </summary>
        public void Refresh(IdleXModel.IdleXManagerData CurrentManagerData, bool isAssigned,int workerLayer,bool isInit = false)
        {
            // A zero or negative layer keeps the layer stored by an earlier call.
            if (workerLayer > 0)
            {
                mWorkerLayer = workerLayer;
            }
            Refresh(CurrentManagerData, isAssigned);
            if (!isInit)
            {
                if (mIsAssigned)
                {
                    ShowAnim();
                }
            }
        }

        void RefreshUI()
        {
            m_TxtName.text = mCurrentManagerData.Name;
            m_TxtLevel.text = mCurrentManagerData.Level.ToString();
            m_ImgAvator.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_avator_" + (int)mCurrentManagerData.Level);
            // The avatar prefab is rebuilt on every refresh, so the previous instance is destroyed
            // first to keep avatars from stacking under the image.
            if (m_ObjAvator)
            {
                Destroy(m_ObjAvator);
            }
            // The level, cast to int, picks both the sprite and prefab names; for example, level 3
            // loads "ManagerView/ManagerAvator3".
            m_ObjAvator = Instantiate(AssetUtils.GetPrefabView("ManagerView/ManagerAvator" + (int)mCurrentManagerData.Level, true), m_ImgAvator.transform);

            // The same int level indexes ManagerTextColor, so every level in use needs an entry
            // there.
            m_TxtLevel.color = GameUtil.ColorUtil.HexToColor(IdleXModel.IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);

            RefreshSkillStatus();

            RefreshSkillButton();
        }

        /// <summary>
        /// Listeners are cleared first because this runs on every refresh and at the end of each
        /// countdown. Without the clear, one click would start the skill once per earlier call.
        /// </summary>
        void RefreshSkillButton()
        {
            m_BtnSkill.onClick.RemoveAllListeners();
            // Only an assigned manager whose skill is idle (SkillEffectTime of zero) gets a
            // working button. In every other case the button is shown disabled.
            if(mIsAssigned && mCurrentManagerData.SkillEffectTime == 0)
            {
                m_ImgSkill.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId  + "_enable");
                m_BtnSkill.interactable = true;
                m_BtnSkill.onClick.AddListener(() =>
                {
                    HQSound.PlaySound("IdleXButtonSound", false, 1f);
                    // The button is disabled and given the disabled sprite before the effect
                    // starts, so a second click cannot start it again. The button is redrawn when
                    // the countdown reports zero.
                    m_BtnSkill.interactable = false;
                    m_ImgSkill.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_disable");
                    mCurrentManagerData.StartSkillEffect(IdleXGameData.IdleXGameDataController.Instance);
                });
            }
            else
            {
                m_BtnSkill.interactable = false;
                m_ImgSkill.sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_disable");
            }
        }

        /// <summary>
        /// Handles countdown ticks from the manager data. Positive seconds are shown as remaining
        /// active time, negative seconds as remaining cooldown, and zero redraws the idle state.
        /// </summary>
        void OnSkillCoroutineAction(int seconds)
        {
            // At zero, status and button are redrawn instead of a time. When SkillEffectTime is
            // also zero, that redraw hides the progress bar.
            if(seconds == 0)
            {
                RefreshSkillStatus();
                RefreshSkillButton();
                return;
            }
            // The progress bar's parent may have been hidden by RefreshSkillStatus while the skill
            // was idle.
            if (m_ImageProgress.transform.parent.gameObject.activeSelf == false)
            {
                m_ImageProgress.transform.parent.gameObject.SetActive(true);
            }
            if (seconds > 0)
            {
                m_TxtSkillTip.text = "Duration:";
                m_TxtSkillValue.color = GameUtil.ColorUtil.HexToColor("#FFDC54");
                m_TxtSkillName.color = GameUtil.ColorUtil.HexToColor("#FFDC54");
            }
            else
            {
                m_TxtSkillTip.text = "Ready in";
                m_TxtSkillValue.color = GameUtil.ColorUtil.HexToColor(IdleXModel.IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
                m_TxtSkillName.color = GameUtil.ColorUtil.HexToColor("#A5E3FF");
            }
            // The text takes the magnitude, so -95 and 95 both show "1m35s". The progress bar
            // still needs the sign.
            RefreshSkillTimeText(Math.Abs(seconds));
            RefreshSkillTimeProgress(seconds);
        }

        /// <summary>
        /// Splits seconds into minutes and seconds and leaves out a zero part: 125 gives "2m5s",
        /// 120 gives "2m", 45 gives "45s", and 0 gives no text.
        /// </summary>
        void RefreshSkillTimeText(int seconds)
        {
            m_TxtSkillTime.text = (seconds / 60 > 0 ? (seconds / 60) + "m" : string.Empty) + (seconds % 60 > 0 ? (seconds % 60) + "s" : string.Empty);
        }

        /// <summary>
        /// While the skill is active, the bar shows the share of active time left: 30 seconds of a
        /// SkillActiveTime of 60 fills 0.5.
        /// </summary>
        void RefreshSkillTimeProgress(int seconds)
        {
            if(seconds > 0)
            {
                m_ImageProgress.color = GameUtil.ColorUtil.HexToColor("#FECB3B");
                m_ImageProgress.fillAmount = (float)seconds / mCurrentManagerData.SkillActiveTime;
            }
            else
            {
                m_ImageProgress.color = GameUtil.ColorUtil.HexToColor("#436DAB");
                // During cooldown, seconds is negative, so SkillCooldown + seconds is the part
                // already cooled. With SkillCooldown 120 and seconds -30 the fill is 90 / 120 =
                // 0.75; at -120 it is 0.
                m_ImageProgress.fillAmount = (float)Math.Abs(mCurrentManagerData.SkillCooldown + seconds) / mCurrentManagerData.SkillCooldown;
            }
        }

        /// <summary>
        /// Fills the skill value, name and time texts from the data. For a nonzero SkillEffectTime,
        /// it also starts the matching phase on the data and shows the progress bar.
        /// </summary>
        void RefreshSkillStatus()
        {
            m_TxtSkillValue.color = GameUtil.ColorUtil.HexToColor(IdleXModel.IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
            // A multiplier above 1 is shown as, for example, "2x". Any other value is shown as a
            // reduction; for example, 0.75 gives "-25%".
            m_TxtSkillValue.text = mCurrentManagerData.SkillValueX > 1 ? (mCurrentManagerData.SkillValueX + "x") : ("-" + ((1f - mCurrentManagerData.SkillValueX) * 100) + "%");
            // SkillEffectId is 1-based here: id 1 reads entry 0 of ManagerEffectDataList.
            m_TxtSkillName.text = IdleXGameData.IdleXGameDataController.Instance.GetGameData().ManagerEffectDataList[mCurrentManagerData.SkillEffectId - 1].Name;
            // An idle skill shows its full active time and hides the progress bar.
            if (mCurrentManagerData.SkillEffectTime == 0)
            {
                m_TxtSkillTip.text = "Duration:";
                m_TxtSkillTime.color = GameUtil.ColorUtil.HexToColor(IdleXModel.IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
                RefreshSkillTimeText(mCurrentManagerData.SkillActiveTime);
                m_ImageProgress.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_TxtSkillTime.color = GameUtil.ColorUtil.HexToColor(IdleXModel.IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
                // The sign of SkillEffectTime chooses the call: positive calls StartSkillEffect
                // and negative calls StartSkillEffectCoolDown.
                if (mCurrentManagerData.SkillEffectTime > 0)
                {
                    mCurrentManagerData.StartSkillEffect(IdleXGameData.IdleXGameDataController.Instance);
                }
                else
                {
                    mCurrentManagerData.StartSkillEffectCoolDown(IdleXGameData.IdleXGameDataController.Instance);
                }
                m_ImageProgress.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The button toggles assignment. When the manager is assigned it calls the user data
        /// controller with false, otherwise with true, and the manager type picks which call is
        /// made.
        /// </summary>
        void RefreshAssignedButton()
        {
            m_BtnAssigned.onClick.RemoveAllListeners();
            if (mIsAssigned)
            {
                m_BtnAssigned.GetComponent<Image>().sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_unassign_bg");
                m_BtnAssigned.onClick.AddListener(() =>
                {
                    HQSound.PlaySound("IdleXButtonSound", false, 1f);
                    // Manager types not listed here do nothing on click.
                    switch (mCurrentManagerData.MType)
                    {
                        case IdleXModel.ManagerType.Customer:
                            IdleXGameData.IdleXUserDataController.Instance.ChangeCustomerManager(false, mCurrentManagerData);
                            break;
                        case IdleXModel.ManagerType.Elevator:
                            IdleXGameData.IdleXUserDataController.Instance.ChangeElevatorManager(false, mCurrentManagerData);
                            break;
                        case IdleXModel.ManagerType.Worker:
                            // Only worker managers need a layer, taken from mWorkerLayer.
                            IdleXGameData.IdleXUserDataController.Instance.ChangeWorkerManager(false, mCurrentManagerData, mWorkerLayer);
                            break;
                    }
                });
            }
            else
            {
                m_BtnAssigned.GetComponent<Image>().sprite = GameUtil.SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_assign_bg");
                m_BtnAssigned.onClick.AddListener(() =>
                {
                    HQSound.PlaySound("IdleXButtonSound", false, 1f);
                    switch (mCurrentManagerData.MType)
                    {
                        case IdleXModel.ManagerType.Customer:
                            IdleXGameData.IdleXUserDataController.Instance.ChangeCustomerManager(true, mCurrentManagerData);
                            break;
                        case IdleXModel.ManagerType.Elevator:
                            IdleXGameData.IdleXUserDataController.Instance.ChangeElevatorManager(true, mCurrentManagerData);
                            break;
                        case IdleXModel.ManagerType.Worker:
                            IdleXGameData.IdleXUserDataController.Instance.ChangeWorkerManager(true, mCurrentManagerData, mWorkerLayer);
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Only unassigned managers can be sold; an assigned manager has its delete button hidden.
        /// </summary>
        void RefreshDeleteButton()
        {
            m_BtnDelete.onClick.RemoveAllListeners();
            if (mIsAssigned)
            {
                m_BtnDelete.gameObject.SetActive(false);
            }
            else
            {
                m_BtnDelete.gameObject.SetActive(true);
                m_BtnDelete.onClick.AddListener(() => {
                    HQSound.PlaySound("IdleXButtonSound", false, 1f);
                    EventLogger.Instance.LogEvent("dialog_manager", "action", "sell");
                    GameObject sellViewObj = IdleXWindowManager.ShowGamePopupView("ManagerView/IdleXManagerSellView", false);
                    sellViewObj.GetComponent<IdleXManagerSellView>().Refresh(mCurrentManagerData);
                    // Runs after a completed sale: the item destroys its own GameObject. The sale
                    // tip is shown only if the manager view can still be found.
                    sellViewObj.GetComponent<IdleXManagerSellView>().OnSell = (sellCash) =>
                    {
                        Destroy(gameObject);
                        var managerView = IdleXWindowManager.GetView("ManagerView/IdleXManagerView");
                        if (managerView)
                            IdleXMessageBoxManager.ShowLabelTips("Manager sold for " + GameUtil.NumberUnit.MinifyFormat(sellCash), managerView.transform);
                    };
                });
            }
        }
    }
}
