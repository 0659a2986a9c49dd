/*
 * Copies a target RectTransform's anchors, pivot, position and size, enlarges the copy, then fades
 * its image in and out twice before destroying itself. The sequence targets the RectTransform, so
 * OnDestroy can kill it if the object goes away early.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//按钮高亮的光动画
public class ButtonHighlightAnim : MonoBehaviour
{
    private RectTransform m_RT;
    //高亮图片
    [SerializeField] private Image m_Img;

    private float mHighlightBase = 0.35f;

    private void Awake()
    {
        m_RT = (RectTransform)transform;
    }

    /// <summary>
    /// 开始高亮动画
    /// </summary>
    /// <param name="target"></param>
    public void StartAnim(RectTransform target)
    {
        m_RT.anchorMin = target.anchorMin;
        m_RT.anchorMax = target.anchorMax;
        m_RT.pivot = target.pivot;
        m_RT.anchoredPosition = target.anchoredPosition;
        m_RT.sizeDelta = target.sizeDelta;

        // With a 200x100 target the ratio is 2, so the width becomes 200*(1+0.35/2)=235 and the
        // height 100*1.35=135. Both sides grow by the same 35 units.
        float ratio = m_RT.sizeDelta.x / m_RT.sizeDelta.y;

        //宽度
        m_RT.sizeDelta = new Vector2(m_RT.sizeDelta.x * (1 + mHighlightBase / ratio), m_RT.sizeDelta.y * (1 + mHighlightBase));


        m_Img.color = new Color(1, 1, 1, 0);
        // One loop takes 0.5+0.5+0.4 = 1.4 s, so two loops run 2.8 s before OnComplete destroys
        // the object.
        DOTween.Sequence()
            .Append(m_Img.DOFade(1, 0.5f).SetEase(Ease.OutCubic))
            .Append(m_Img.DOFade(0, 0.5f).SetEase(Ease.OutCubic))
            .AppendInterval(0.4f)
            .SetLoops(2)
            .SetTarget(m_RT)
            .OnComplete(() =>
            {
                Destroy(gameObject);
            })
            ;
    }

    private void OnDestroy()
    {
        DOTween.Kill(m_RT);
    }
}
