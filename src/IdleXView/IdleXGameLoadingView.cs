/*
 * Animates a loading label by rewriting it every half second through a repeating action started in
 * Awake, cycling the number of trailing dots.
 */
using UnityEngine;
using TMPro;
using GameUtil;


namespace IdleXView
{
    public class IdleXGameLoadingView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_TxtTip;
        private int mPointNum = 0;

        private void Awake()
        {
            StartCoroutine(
            CoroutineUtil.LoopAction(-1, 0.5f, () =>
            {
                string text = "Loading";
                for (int i = 0; i <= mPointNum; ++i)
                {
                    text += '.';
                }
                m_TxtTip.text = text;

                // Cycles through 0, 1 and 2, so the loop above appends one, two, then three dots
                // before starting over.
                mPointNum = (mPointNum + 1) % 3;
            })
            );
        }
    }

}
