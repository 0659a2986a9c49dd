// Stand-in for UnityEngine.Events.UnityEvent (Unity's argument-less UI event).
using System;

namespace UnityEngine.Events
{
    /// <summary>An event without arguments (Button.onClick).</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>Adds a runtime listener.</summary>
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        /// <summary>Removes a runtime listener.</summary>
        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }
}
