using System;
using System.Collections.Generic;

namespace GameUtil
{
    /// <summary>
    /// String-keyed event bus. Broadcasting to nobody and removing an absent handler do nothing;
    /// a handler may remove itself while the broadcast runs.
    /// </summary>
    public static class Messenger
    {
        private static readonly Dictionary<string, Action> mEvents = new Dictionary<string, Action>();

        public static void AddListener(string eventType, Action handler)
        {
            mEvents.TryGetValue(eventType, out var current);
            mEvents[eventType] = current + handler;
        }

        public static void RemoveListener(string eventType, Action handler)
        {
            if (mEvents.TryGetValue(eventType, out var current))
            {
                current -= handler;
                if (current == null)
                {
                    mEvents.Remove(eventType);
                }
                else
                {
                    mEvents[eventType] = current;
                }
            }
        }

        /// <summary>
        /// Calls the handlers registered when the broadcast starts, in the order they were added.
        /// </summary>
        public static void Broadcast(string eventType)
        {
            if (mEvents.TryGetValue(eventType, out var handlers))
            {
                handlers();
            }
        }

        /// <summary>
        /// Drops every listener.
        /// </summary>
        public static void Cleanup()
        {
            mEvents.Clear();
        }
    }
}
