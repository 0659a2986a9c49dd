// Stand-in for UnityEngine.UI.Toggle (Unity's on/off switch).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// An on/off switch. Setting isOn to a new value invokes onValueChanged; a click flips it.
    /// In a group, turning one on turns the others off and the last one on cannot be turned off.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>The type of onValueChanged.</summary>
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;

        /// <summary>Invoked with the new value when isOn changes.</summary>
        [NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Whether the toggle is on. Setting a new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        /// <summary>Sets the value without invoking onValueChanged.</summary>
        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        /// <summary>Flips the toggle when it is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }

        private void Awake()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
            }
        }

        private void OnDestroy()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && IsActive() && m_Group.IsActive())
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn || !m_Group.AnyTogglesOn())
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback && m_IsOn == value)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
