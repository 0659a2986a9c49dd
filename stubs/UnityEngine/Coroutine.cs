// Stand-in for UnityEngine.Coroutine (Unity is not here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        private int mResumeFrame;
        private double mResumeTime;
        private Coroutine mWaitFor;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
            mStack.Push(routine);
        }

        /// <summary>True when the wait is over for this frame.</summary>
        internal bool Ready(int frame, double time)
        {
            if (mDone || frame < mResumeFrame || time < mResumeTime - 1e-6)
            {
                return false;
            }
            return mWaitFor == null || mWaitFor.mDone;
        }

        /// <summary>Stops the coroutine for good.</summary>
        internal void Stop()
        {
            mDone = true;
        }

        /// <summary>Runs the iterators until the next yield that waits, or the end.</summary>
        internal void Advance(int frame, double time)
        {
            mWaitFor = null;
            mResumeTime = 0;
            while (!mDone)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    mDone = true;
                    return;
                }
                if (mDone)
                {
                    return;
                }
                if (!more)
                {
                    mStack.Pop();
                    if (mStack.Count == 0)
                    {
                        mDone = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                mResumeFrame = frame + 1;
                if (y is WaitForSeconds w)
                {
                    mResumeTime = time + w.mSeconds;
                    return;
                }
                if (y is Coroutine c)
                {
                    if (c.mDone)
                    {
                        continue;
                    }
                    mWaitFor = c;
                    mResumeFrame = frame;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    mStack.Push(nested);
                    continue;
                }
                // null or any other value: wait one frame.
                return;
            }
        }
    }
}
