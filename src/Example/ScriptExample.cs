/*
 * Example component. Awake takes the Button on this object into _BtnClaim. Start subscribes the
 * inspector-assigned cancel button, so each click logs SPEED_NUM times SPEED_MUTIPLE_NUM.
 * IsFinished always reports false.
 */
using UnityEngine;
using UnityEngine.UI;
 
 namespace Example
{
    public class ScriptExample : MonoBehaviour
    {
        //公共静态常量
        public const int SPEED_NUM = 5;                 //速度数字

        //私有静态常量
        private const int SPEED_MUTIPLE_NUM = 1;        //速度倍数

        //公共字段
        public int CapacityNum = 100;                   //容量数字

        //私有字段
        private int mCapacityMutipleNum = 5;            //容量数字的倍数

        //公共成员
        public bool IsFinished
        {
            get { return false; }
        }

        //公共组件
        public Button _BtnClaim;                        //领取按钮

        //私有组件
        [SerializeField] private Button m_BtnCancel;    //取消按钮

    #region 생체 주기 함수
        private void Awake()
        {
            // Overwrites any inspector value, and is null when this object has no Button.
            _BtnClaim = GetComponent<Button>();
        }

        // Use this for initialization
        void Start()
        {
             //取消领取兑付按钮添加点击事件委托
            m_BtnCancel.onClick.AddListener(delegate()
            {
                // Recomputed on every click, which gives 5*1 = 5 with the current constants.
                int speedNumber = CalculateTwoNumber(SPEED_NUM, SPEED_MUTIPLE_NUM);
                Debug.Log(speedNumber);
            });
        }
     #endregion

    #region 메커니즘 함수
        /// <summary>
        /// 计算两个数字的值
        /// </summary>
        /// <param name="speedNum">速度数字.</param>
        /// <param name="speedMutipleNum">速度倍数.</param>
        int CalculateTwoNumber(int speedNum, int speedMutipleNum)
        {
            // A plain int product that wraps on overflow in C#'s default unchecked context.
            return speedNum * speedMutipleNum;
        }

        #endregion

    }
}
