/*
 * Gives a UI button press feedback by tweening a transform's scale with DOTween. Pointer down
 * shrinks it to DownScale times the scale captured in Awake. Pointer up or exit plays a two-step
 * overshoot to UpScale and back to that scale. isOnButton ties the events together, so only the
 * first up or exit after a down plays the release. Each handler kills the running tweens first, so
 * two tweens never drive the same scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ButtonAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// Falls back to the button's own transform in Awake when left empty.
    /// </summary>
    public Transform ScaleTransform;			//缩放动画的transform
    /// <summary>
    /// Multiplied component-wise with the start scale, so (0.94,0.94,1) on a start scale of (2,2,1)
    /// gives (1.88,1.88,1).
    /// </summary>
    public Vector3 DownScale  = new Vector3(0.94f,0.94f,1);  // 按下缩放比例
    public Vector3 UpScale = new Vector3(1.08f, 1.08f, 1);   // 放开缩放比例
    public float UpDuration = 0.15f;									// 恢复动画时长
    public float DownDuration = 0.15f;								// 缩放动画时长
    /// <summary>
    /// Used only by the up and exit sequences; the down tween keeps DOTween's default ease.
    /// </summary>
    private Ease EaseType = Ease.OutQuart;							//缓动类型

    private Button mBtn;
    /// <summary>
    /// Captured once in Awake and used for every target, so a scale set elsewhere later is
    /// overwritten by the next press.
    /// </summary>
    private Vector3 mStartScale;
    private Sequence mUpTween;
    private Sequence mExitTween;					//离开动画
    private Tweener mDownTween;
    /// <summary>
    /// Set on down and cleared by whichever of up or exit runs first, so the other one returns
    /// early.
    /// </summary>
    private bool isOnButton;

    public void Awake()
    {
        mBtn = gameObject.GetComponent<Button>();

        if (ScaleTransform == null )
        {
            this.ScaleTransform = this.transform;
        }

        mStartScale = ScaleTransform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Set before the interactable check, so a press on a disabled button still lets a later up
        // or exit run if the button has become interactable by then.
        isOnButton = true;

        //按钮禁用时不处理
        if (!mBtn.interactable)
        {
            return;
        }

        //结束所有动画
        KillAllTweener();

        // Snaps to the resting scale so a press during a release always shrinks from the same
        // size.
        ScaleTransform.localScale = mStartScale;

        mDownTween = ScaleTransform.DOScale(Vector3.Scale(DownScale, mStartScale), DownDuration);

        return;
    }
    /// <summary>
    /// 指针离开
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!mBtn.interactable || !isOnButton)
            return;

        //结束所有动画
        KillAllTweener();

        //离开动画序列
        mExitTween = DOTween.Sequence()
                            .Append(ScaleTransform.DOScale(Vector3.Scale(UpScale, mStartScale), UpDuration).SetEase(EaseType))
                                .Append(ScaleTransform.DOScale(mStartScale, UpDuration).SetEase(EaseType));

        isOnButton = false;

        return;
    }
    /// <summary>
    /// 指针抬起
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!mBtn.interactable || !isOnButton)
            return;

        //结束所有动画
        KillAllTweener();

        // Overshoot then settle, taking twice UpDuration in total, 0.3 s by default.
        mUpTween = DOTween.Sequence()
                        .Append(ScaleTransform.DOScale(Vector3.Scale(UpScale, mStartScale), UpDuration).SetEase(EaseType))
                        .Append(ScaleTransform.DOScale(mStartScale, UpDuration).SetEase(EaseType));

        isOnButton = false;

        return;
    }
    /// <summary>
    /// 结束所有动画
    /// </summary>
    private void KillAllTweener()
    {
        // The null checks cover handlers that run before any tween of that kind has been created.
        if (mUpTween != null)
            mUpTween.Kill();

        if (mDownTween != null)
            mDownTween.Kill();

        if (mExitTween != null)
        {
            mExitTween.Kill();
        }
    }
}
