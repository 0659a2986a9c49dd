/*
 * Shows a pulsing tutorial hand on a UI element and records that tutorial step's state. Init moves
 * the icon under the target and starts an endless DOTween loop. SetState writes the state under
 * GuideItemKey. SetComplete marks the step complete, stops the loop and destroys the icon.
 */
using DG.Tweening;
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.UI;

public class IdleXGuideIcon : MonoBehaviour
{
    [SerializeField] private Transform m_TransHand;
    [SerializeField] private Transform m_TransPoint;

    private Sequence mSequence;
    private bool mIsOnce;

    [HideInInspector]
    public string GuideItemKey;
    private float mEndScale = 0.7f;

    public void Init(string key, RectTransform rectTrans, bool isOnce = false, Vector3 offset = default)
    {
        mIsOnce = isOnce;
        // Killing the earlier sequence lets Init run again without two loops animating the same
        // transforms.
        if (mSequence != null)
        {
            mSequence.Kill();
        }

        GuideItemKey = key;
        transform.SetParent(rectTrans, false);
        mSequence = DOTween.Sequence();
        // Each 2 s cycle shrinks the hand to 0.7 and grows it back to 1. From the 1 s mark, the
        // point scales to 15 and fades out. SetLoops(-1) repeats this forever.
        mSequence.Append(m_TransHand.DOScale(mEndScale, 1f).SetEase(Ease.InQuart))
            .Append(m_TransHand.DOScale(1f, 1f).SetEase(Ease.OutQuart)).Insert(1f, m_TransPoint.DOScale(15f, 1f)
           .SetEase(Ease.OutQuart)).Insert(1f, m_TransPoint.gameObject.GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.OutQuart)).SetLoops(-1);
    }

    public void SetState(GuideState state)
    {
        // isOnce picks the common data's GuideOnceDataModel instead of the per-user
        // GuideDataModel.
        if (mIsOnce)
        {
            Singleton<IdleXUserDataController>.Instance.GetUserCommonData().GuideOnceDataModel.SetGuidState(GuideItemKey, state);
        }
        else
        {
            Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.SetGuidState(GuideItemKey, state);
        }
    }

    public void SetComplete()
    {
        SetState(GuideState.Complete);
        if (mSequence != null)
        {
            mSequence.Kill();
        }

        Destroy(gameObject);
    }
}
