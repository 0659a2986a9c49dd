/*
 * Base buff record with a BuffType, an Active or Passiv status, a new-effect flag and a float
 * Factor, which GetFactor returns unless a subclass overrides it.
 */
using System;

namespace IdleXModel
{
    [Serializable]
    public class IdleXBuffBaseData
    {

        public enum BuffType
        {
            AdBoost,
            Card,
            Iap,
            Prestige,
            Invite,
            Research,
            Tools
        }

        public enum BuffStatus
        {
            Active,
            Passiv
        }

        public BuffType Type;
        public BuffStatus Status;
        public bool IsNewEffect;

        public float Factor;

        public virtual float GetFactor()
        {
            return Factor;
        }
    }
}
