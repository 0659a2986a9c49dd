/*
 * Base for upgrade buttons that show a bobbing arrow whose sprite reflects how many levels the
 * player can afford now, as counted by the subclass. Start stores the arrow's rest position and
 * then either initialises the button or, for a button with a manager type, hides it until the
 * first-worker level-up guide is complete. Once shown, the arrow is refreshed at once and on every
 * cash change. OnDestroy undoes the guide and cash subscriptions and stops the arrow tween.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using IdleXModel;
using IdleXGameData;

namespace IdleXView
{
    public abstract class IdleXUpgradeButton : MonoBehaviour
    {
        [SerializeField]
        protected Button m_BtnUpgrade;
        [SerializeField]
        protected TextMeshProUGUI m_TxtUpgrade;
        [SerializeField]
        protected Image m_ImgUpgrade;

        protected ManagerType mManagerType;
        /// <summary>
        /// Starts at 1; subclasses overwrite it with the saved level in Init.
        /// </summary>
        protected int mCurrentLevel = 1;

        /// <summary>
        /// Rest position of the arrow, restored when the arrow is hidden so the next bob starts
        /// from it.
        /// </summary>
        private Vector2 mArrowLocalPosition;
        private Sequence mArrowAniSeq;

        protected virtual void Start()
        {
            mArrowLocalPosition = m_ImgUpgrade.transform.localPosition;
            InitAll();
        }

        protected virtual void OnDestroy()
        {
            // The guide listener is only added for typed buttons, so only they remove it.
            if (mManagerType != ManagerType.None)
            {
                GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN", OnShowUpgrade);
            }
            IdleXUserDataController.Instance.OnCashChanged -= RefreshUpgradeImg;
            if (mArrowAniSeq != null)
            {
                mArrowAniSeq.Kill();
            }
        }

        private void InitAll()
        {
            if (mManagerType != ManagerType.None)
            {
                if (CanShowUpgrade())
                {
                    Init();
                }
                else
                {
                    // Hidden until the guide message arrives; OnShowUpgrade then shows it,
                    // subscribes to cash changes and calls Init.
                    GameUtil.Messenger.AddListener("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN", OnShowUpgrade);
                    gameObject.SetActive(false);
                    return;
                }
            }
            else
            {
                Init();
            }

            RefreshUpgradeImg();
            IdleXUserDataController.Instance.OnCashChanged += RefreshUpgradeImg;
        }

        protected abstract void Init();

        protected bool CanShowUpgrade()
        {
            if (mManagerType == ManagerType.None)
            {
                return true;
            }
            // Typed buttons appear only after the first-worker level-up guide is marked Complete.
            return IdleXUserDataController.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN")
                               == GuideState.Complete;
        }

        void OnShowUpgrade()
        {
            gameObject.SetActive(true);
            RefreshUpgradeImg();
            IdleXUserDataController.Instance.OnCashChanged += RefreshUpgradeImg;

            if (mManagerType != ManagerType.None)
            {
                Init();
            }
        }

        protected void RefreshUpgradeImg()
        {
            int canUpgradeLevels = GetCanUpradeLevels();
            if (canUpgradeLevels > 0)
            {
                // Tiers: 50 or more uses tip3, 10 to 49 tip2, 1 to 9 tip1.
                if (canUpgradeLevels >= 50)
                {
                    m_ImgUpgrade.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_upgrade_tip3");
                }
                else if (canUpgradeLevels >= 10)
                {
                    m_ImgUpgrade.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_upgrade_tip2");
                }
                else if (canUpgradeLevels >= 1)
                {
                    m_ImgUpgrade.sprite = GameUtil.SpriteLoadHelper.LoadSprite("GameView", "ix_upgrade_tip1");
                }
                m_ImgUpgrade.SetNativeSize();

                // The tween is created only when the arrow goes from hidden to shown, so repeated
                // cash changes do not stack tweens; it rises 6 units over 0.3 s, falls back and
                // loops forever.
                if (!m_ImgUpgrade.gameObject.activeSelf)
                {
                    m_ImgUpgrade.gameObject.SetActive(true);

                    mArrowAniSeq = DOTween.Sequence().Append(m_ImgUpgrade.transform.DOLocalMoveY(m_ImgUpgrade.transform.localPosition.y + 6, 0.3f))
                    .Append(m_ImgUpgrade.transform.DOLocalMoveY(m_ImgUpgrade.transform.localPosition.y, 0.3f)).SetEase(Ease.Linear).SetLoops(-1);
                }
            }
            else
            {
                //如果没有升级了那么箭头不用显示
                if (mArrowAniSeq != null)
                {
                    mArrowAniSeq.Kill();
                }
                m_ImgUpgrade.transform.localPosition = mArrowLocalPosition;
                m_ImgUpgrade.gameObject.SetActive(false);
            }
        }
        protected abstract int GetCanUpradeLevels();
    }
}
