// Stand-in for UnityEngine.Events.UnityEventBase (Unity's UI event base class).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds the runtime listeners of an event. Invoke calls a snapshot of them, so listeners
    /// added or removed during an invoke take effect from the next one, as in Unity.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> mListeners = new List<Delegate>();

        /// <summary>Removes every runtime listener.</summary>
        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }

        /// <summary>Adds a listener to the end of the list.</summary>
        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                mListeners.Add(call);
            }
        }

        /// <summary>Removes every listener equal to the given one (same method and target).</summary>
        protected void RemoveDelegate(Delegate call)
        {
            mListeners.RemoveAll(d => d.Equals(call));
        }

        /// <summary>The listeners as they are now.</summary>
        protected Delegate[] Snapshot()
        {
            return mListeners.ToArray();
        }
    }
}
