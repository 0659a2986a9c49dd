// Stand-in for UnityEngine.MonoBehaviour (Unity is not here).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of the game's scripts; its messages are sent by EngineLoop.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal MethodInfo[] mMessages;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield now, then on the loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        /// <summary>Stops a coroutine started by StartCoroutine.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutine(routine);
        }

        /// <summary>Stops the coroutine of this behaviour running that very iterator (a new iterator matches none).</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutine(this, routine);
        }
    }
}
