/*
 * Base class for manager buttons that show a Spine character whose animation and tint reflect the
 * manager's skill state. Subclasses supply InitManagerImage, which runs when the worker-level-five
 * guide event fires. CanShowManager reports whether that guide is already complete.
 */
using IdleXGameData;
using IdleXModel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IdleXView
{
    public abstract class IdleXManagerButton : MonoBehaviour
    {
        [SerializeField] protected Button m_BtnUpgrade;
        public string IdleAnim;
        public string WorkingAnim;
        protected SkeletonGraphic mSkeletonGraphic;
        
        protected virtual void Awake()
        {
            // Looked up once here; RefreshSkillUI does nothing if there is no SkeletonGraphic
            // child.
            mSkeletonGraphic = GetComponentInChildren<SkeletonGraphic>();
            GameUtil.Messenger.AddListener("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_FIVE",ShowManager);
        }

        protected virtual void OnDestroy()
        {
            GameUtil.Messenger.RemoveListener("IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_FIVE",ShowManager);
        }

        public virtual void RefreshSkillUI(IdleXManagerData idleXManagerData)
        {
            if (idleXManagerData == null || mSkeletonGraphic == null) return;
            // A positive skill time plays the working loop in white, zero plays the idle loop in
            // white, and a negative value plays the idle loop tinted gray.
            if (idleXManagerData.SkillEffectTime > 0)
            {
                mSkeletonGraphic.AnimationState.SetAnimation(0, WorkingAnim, true);
                mSkeletonGraphic.color = Color.white;
            }
            else if (idleXManagerData.SkillEffectTime == 0)
            {
                mSkeletonGraphic.AnimationState.SetAnimation(0, IdleAnim, true);
                mSkeletonGraphic.color = Color.white;
            }
            else
            {
                mSkeletonGraphic.AnimationState.SetAnimation(0, IdleAnim, true);
                mSkeletonGraphic.color = Color.gray;
            }
        }

        protected abstract void InitManagerImage();

        protected bool CanShowManager()
        {
            return Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_FIVE") == GuideState.Complete;
        }

        protected virtual void ShowManager()
        {
            InitManagerImage();
        }
    }
}
