// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity's one-argument UI event).
using System;

namespace UnityEngine.Events
{
    /// <summary>An event with one argument (Toggle.onValueChanged, ScrollRect.onValueChanged).</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>Adds a runtime listener.</summary>
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
