/*
 * Base MonoBehaviour for animated producers. DoWorking runs CurrentWorkflow with DetermineIsAuto
 * as its callback, and DetermineIsAuto starts the workflow again while IsAuto is true, so the loop
 * stops once IsAuto is false at the end of a cycle. CurrentWorkflow is empty here, and an override
 * that never calls afterFinished never loops. Move and AnimateLoadingOrUnloading build auto-killed
 * DOTween sequences that call a callback when they finish.
 */
using UnityEngine;
using DG.Tweening;

namespace IdleXView
{
    public class IdleXBaseProducer : MonoBehaviour
    {
        public float MoveTime;
        public double LoadAmountPerSecond;
        public double Capacity;
        public double CurrentAmountCarried;
        public bool IsAuto;
        public bool IsWorking;
#pragma warning disable 0649
        [SerializeField]
        protected Transform m_progressTra;
#pragma warning restore 0649
#pragma warning disable 0649
        [SerializeField]
        private GameObject m_progressObj;
#pragma warning restore 0649

        public void DoWorking()
        {
            CurrentWorkflow(DetermineIsAuto);
        }

        protected virtual void DetermineIsAuto()
        {
            if (IsAuto)
            {
                CurrentWorkflow(DetermineIsAuto);
            }
        }

        /// <summary>
        /// Empty in the base class; an override has to call afterFinished for the auto loop to
        /// continue.
        /// </summary>
        protected virtual void CurrentWorkflow(System.Action afterFinished)
        {

        }

        protected Sequence Move(Vector2 targetPos, float moveTime, System.Action afterFinished)
        {
            // Moves in local space with linear easing and calls afterFinished in the tween's
            // OnComplete.
            return DOTween.Sequence().Append(transform.DOLocalMove(targetPos, moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (afterFinished != null) { afterFinished(); }
            })).SetAutoKill(true);
        }

        protected Sequence AnimateLoadingOrUnloading(double loadTime, System.Action afterFinished, float startValue = 0f, System.Action onUpdate = null)
        {
            var startScaleValue = new Vector3(startValue, 1f, 1f);

            // When loadTime is zero or negative, the bar is neither shown nor reset, but the
            // sequence still scales it to one, hides it and calls afterFinished.
            if (loadTime > 0)
            {
                m_progressObj.gameObject.SetActive(true);
                m_progressTra.localScale = startScaleValue;
            }

            // The x scale grows from startValue to 1; with startValue 0.5 and loadTime 2, x goes
            // from 0.5 to 1 over 2 seconds. The sequence runs on fixed-update timing and calls
            // onUpdate on each update.
            return DOTween.Sequence().Append(m_progressTra.DOScale(Vector3.one, (float)loadTime).SetEase(Ease.Linear)).AppendCallback(() =>
                    {
                        m_progressObj.gameObject.SetActive(false);
    
                        if (afterFinished != null) { afterFinished(); }
                    }).OnUpdate(() =>
                    {
                        if (onUpdate != null)
                        {
                            onUpdate();
                        }
                    }).SetAutoKill(true).SetUpdate(UpdateType.Fixed);
        }
    }
}
