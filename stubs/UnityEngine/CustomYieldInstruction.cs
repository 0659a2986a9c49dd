// Stand-in for UnityEngine.CustomYieldInstruction (Unity is not here).
using System.Collections;

namespace UnityEngine
{
    /// <summary>A yield that keeps the coroutine waiting while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>True while the coroutine must keep waiting.</summary>
        public abstract bool keepWaiting { get; }

        /// <summary>Always null: wait one frame.</summary>
        public object Current
        {
            get { return null; }
        }

        /// <summary>Keeps waiting while keepWaiting.</summary>
        public bool MoveNext()
        {
            return keepWaiting;
        }

        /// <summary>Nothing to reset.</summary>
        public virtual void Reset()
        {
        }
    }
}
