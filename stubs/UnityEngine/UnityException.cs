// Stand-in for UnityEngine.UnityException (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>An error the engine raises (e.g. a child index out of bounds).</summary>
    public class UnityException : Exception
    {
        /// <summary>With a message.</summary>
        public UnityException(string message) : base(message)
        {
        }
    }
}
