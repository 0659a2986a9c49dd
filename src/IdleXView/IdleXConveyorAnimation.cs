/*
 * Scrolls the conveyor RawImage's texture sideways on every physics step to make the belt look
 * like it is moving.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXConveyorAnimation : MonoBehaviour
    {
        [SerializeField]
        private RawImage m_Conveyor1;

        [HideInInspector]
        public float Speed;

        private void FixedUpdate()
        {
            Rect uvRect = m_Conveyor1.uvRect;
            // The UV shifts by Speed * 0.004 per fixed step, for example 0.008 when Speed is 2, so
            // the scroll rate follows the fixed timestep rather than the frame rate.
            uvRect.x += Speed * 0.004f;
            m_Conveyor1.uvRect = uvRect;
        }
    }
}
