// Stand-in for UnityEngine.UI.Button (Unity's push button).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A push button: a click invokes onClick while the button is active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        /// <summary>The type of onClick.</summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Runtime listeners belong to this instance; Instantiate does not copy them.
        [NonSerialized] private ButtonClickedEvent mOnClick;

        /// <summary>Invoked on a click.</summary>
        public ButtonClickedEvent onClick
        {
            get { return mOnClick ?? (mOnClick = new ButtonClickedEvent()); }
            set { mOnClick = value; }
        }

        /// <summary>Invokes onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
