// Stand-in for UnityEngine.UI.ScrollRect (Unity's scroll view).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A scroll view. The normalized position is kept as a number (the content is not moved);
    /// a change invokes onValueChanged once, after the frame's updates, as Unity does from its
    /// LateUpdate.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        /// <summary>The type of onValueChanged.</summary>
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [NonSerialized] private ScrollRectEvent mOnValueChanged;
        private float mHorizontal;
        private float mVertical = 1f;
        private bool mChangePending;

        /// <summary>The scrolled content.</summary>
        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        /// <summary>Invoked with the normalized position after it changes.</summary>
        public ScrollRectEvent onValueChanged
        {
            get { return mOnValueChanged ?? (mOnValueChanged = new ScrollRectEvent()); }
            set { mOnValueChanged = value; }
        }

        /// <summary>Vertical position, 0 at the bottom and 1 at the top (where a view starts).</summary>
        public float verticalNormalizedPosition
        {
            get { return mVertical; }
            set
            {
                if (mVertical != value)
                {
                    mVertical = value;
                    NotifyLater();
                }
            }
        }

        private void NotifyLater()
        {
            if (mChangePending)
            {
                return;
            }
            mChangePending = true;
            Action<float> handler = null;
            handler = dt =>
            {
                EngineLoop.OnUpdate -= handler;
                mChangePending = false;
                if (this != null && IsActive())
                {
                    onValueChanged.Invoke(new Vector2(mHorizontal, mVertical));
                }
            };
            EngineLoop.OnUpdate += handler;
        }
    }
}
