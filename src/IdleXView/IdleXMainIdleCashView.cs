/*
 * Shows idle income per second with a coin icon, hides both when idle cash is zero or less, and
 * refreshes on the user data controller's OnIdleCashChanged event. Tapping the value pops up a
 * boost tip showing the combined ad and tools factor; the tip stays for three seconds, then
 * shrinks and fades away. Two DOTween sequences and one coroutine handle hold the tip's state. A
 * non-null appear sequence blocks taps, a non-null coroutine means the tip is on screen waiting to
 * hide, and a non-null disappear sequence means it is fading out.
 */
using DG.Tweening;
using GameUtil;
using IdleXGameData;
using IdleXRoot;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXMainIdleCashView : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_GOBG;

        [SerializeField]
        private GameObject m_GOIcon;

        [SerializeField]
        private TextMeshProUGUI m_TxtCurrentCash;

        [SerializeField]
        private Button m_BtnBoostTip;

        [SerializeField]
        private TextMeshProUGUI m_TxtBoost;

        [SerializeField]
        private CanvasGroup m_CanvasGroupBoost;

        /// <summary>
        /// Handle of the pending 3-second hide timer. It is cleared inside the timer's callback at
        /// the same moment the disappear sequence is created.
        /// </summary>
        private Coroutine mShowBoostTipCorotine = null;

        /// <summary>
        /// Non-null while an appear or pulse animation plays. OnComplete resets it, and the click
        /// handler returns early while it is set.
        /// </summary>
        private Sequence m_AppearScaleSeq;

        private Sequence m_DisappearScaleSeq;

        private void Awake()
        {
            Singleton<IdleXUserDataController>.Instance.OnIdleCashChanged += OnIdleCashChanged;

            m_BtnBoostTip.onClick.AddListener(() =>
            {
                HQSound.PlaySound("IdleXButtonSound");
                // Taps during the appear or pulse animation are ignored, so the scale tweens don't
                // stack.
                if (m_AppearScaleSeq != null)
                {
                    return;
                }

                if (!MonoSingleton<IdleXPropsSystemController>.Instance.HasBoost())
                {
                    return;
                }

                // The tip is already visible and waiting, so this restarts the hide timer and
                // plays a 1 to 1.2 to 1 pulse (0.15 s each way) instead of rebuilding the tip. No
                // disappear sequence can be running here, because one is only created when the
                // timer fires and clears this handle.
                if (mShowBoostTipCorotine != null)
                {
                    StopCoroutine(mShowBoostTipCorotine);
                    m_AppearScaleSeq = DOTween.Sequence().Append(m_CanvasGroupBoost.transform.DOScale(new Vector2(1.2f, 1.2f), 0.15f).SetEase(Ease.OutCubic))
                        .Append(m_CanvasGroupBoost.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InCubic)).OnComplete(() =>
                        {
                            m_AppearScaleSeq = null;
                        });
                    mShowBoostTipCorotine = StartCoroutine(CoroutineUtil.DelayAction(3.0f, () =>
                    {
                        m_DisappearScaleSeq = DOTween.Sequence().Append(m_CanvasGroupBoost.transform.DOScale(new Vector2(1.2f, 1.2f), 0.15f).SetEase(Ease.OutCubic)).Insert(0.15f,
                            m_CanvasGroupBoost.transform.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InCubic)).Insert(0.15f,
                                m_CanvasGroupBoost.DOFade(0, 0.3f).SetEase(Ease.InCubic)).OnComplete(() =>
                        {
                            m_DisappearScaleSeq = null;
                        });
                        mShowBoostTipCorotine = null;
                    }));
                    return;
                }

                // The tip may still be fading from an earlier tap. Killing that sequence stops it
                // from shrinking the tip while it reappears.
                if (m_DisappearScaleSeq != null)
                {
                    m_DisappearScaleSeq.Kill();
                }

                m_CanvasGroupBoost.gameObject.SetActive(true);
                // Starting from alpha 0 and scale 0 gives the appear tween a fixed start point,
                // even if a killed fade left the tip partway.
                m_CanvasGroupBoost.alpha = 0;
                m_CanvasGroupBoost.transform.localScale = Vector3.zero;
                // The product is the multiplier shown; for example, an ad factor of 2 and a tools
                // factor of 2 give "4x boost".
                m_TxtBoost.text = Singleton<IdleXBuffDataController>.Instance.GetADFactor() * Singleton<IdleXBuffDataController>.Instance.GetToolsFactor() + "x boost";
                // Scale runs to 1.2 in 0.25 s, then back to 1 in 0.15 s. The fade-in is inserted
                // at time 0 and runs alongside the first step, so the tip is fully opaque as it
                // peaks.
                m_AppearScaleSeq = DOTween.Sequence().Append(m_CanvasGroupBoost.transform.DOScale(new Vector2(1.2f, 1.2f), 0.25f).SetEase(Ease.OutCubic))
                    .Append(m_CanvasGroupBoost.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InCubic))
                    .Insert(0, m_CanvasGroupBoost.DOFade(1, 0.25f).SetEase(Ease.OutCubic)).OnComplete(() =>
                    {
                        m_AppearScaleSeq = null;
                    });
                mShowBoostTipCorotine = StartCoroutine(CoroutineUtil.DelayAction(3.0f, () =>
                {
                    // Disappear grows the tip to 1.2 over 0.15 s, then from 0.15 s scales it to
                    // zero and fades it out over 0.3 s, 0.45 s in all. The GameObject is left
                    // active but invisible.
                    m_DisappearScaleSeq = DOTween.Sequence().Append(m_CanvasGroupBoost.transform.DOScale(new Vector2(1.2f, 1.2f), 0.15f).SetEase(Ease.OutCubic)).Insert(0.15f,
                        m_CanvasGroupBoost.transform.DOScale(Vector2.zero, 0.3f).SetEase(Ease.InCubic)).Insert(0.15f,
                            m_CanvasGroupBoost.DOFade(0, 0.3f).SetEase(Ease.InCubic)).OnComplete(() =>
                    {
                        m_DisappearScaleSeq = null;
                    });
                    mShowBoostTipCorotine = null;
                }));
            });
        }

        private void Start()
        {
            InitIdleCashData();
        }

        private void OnDestroy()
        {
            Singleton<IdleXUserDataController>.Instance.OnIdleCashChanged -= OnIdleCashChanged;
        }

        private void InitIdleCashData()
        {
            // Zero or negative idle cash hides the background and icon and leaves the label text
            // as it was.
            if (Singleton<IdleXUserDataController>.Instance.GetUserData().CashData.IdleCash > 0)
            {
                m_GOBG.SetActive(true);
                m_GOIcon.SetActive(true);
                m_TxtCurrentCash.text = NumberUnit.MinifyFormat(Singleton<IdleXUserDataController>.Instance.GetUserData().CashData.IdleCash) + "/s";
                RefreshTextColor();
            }
            else
            {
                m_GOBG.SetActive(false);
                m_GOIcon.SetActive(false);
            }
        }

        private void OnIdleCashChanged()
        {
            InitIdleCashData();
        }

        private void RefreshTextColor()
        {
            // Colour is only set here, so it follows boost changes only at Start or when idle cash
            // changes.
            if (MonoSingleton<IdleXPropsSystemController>.Instance.HasBoost())
            {
                m_TxtCurrentCash.color = ColorUtil.HexToColor("#FFDC54");
            }
            else
            {
                m_TxtCurrentCash.color = Color.white;
            }
        }
    }
}
