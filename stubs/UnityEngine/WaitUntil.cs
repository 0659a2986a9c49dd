// Stand-in for UnityEngine.WaitUntil (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>Yielded by a coroutine: resume once the predicate is true (checked once a frame).</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;

        /// <summary>Wait until predicate() is true.</summary>
        public WaitUntil(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        /// <summary>True while the predicate is false.</summary>
        public override bool keepWaiting
        {
            get { return !mPredicate(); }
        }
    }
}
