/*
 * Keeps one static first-in, first-out queue of callbacks shared by all callers. Each Dequeue runs
 * only the oldest one and does nothing when the queue is empty.
 */
using System.Collections.Generic;

namespace IdleXView
{
    public static class IdleXActionQueue
    {
        private static Queue<System.Action> mActionQueue = new Queue<System.Action>();
        public static void Enqueue(System.Action action)
        {
            mActionQueue.Enqueue(action);
        }

        public static void Dequeue()
        {
            if (mActionQueue.Count > 0)
            {
                mActionQueue.Dequeue().Invoke();
            }
        }
    }
}
