// Stand-in for UnityEngine.WaitForSeconds (Unity is not here).
namespace UnityEngine
{
    /// <summary>Yielded by a coroutine: resume after that much game time (at least one frame).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        /// <summary>Wait that many seconds of game time.</summary>
        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }
}
