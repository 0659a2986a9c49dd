// Stand-in for UnityEngine.Debug (Unity is not here).
using System;

namespace UnityEngine
{
    /// <summary>The engine log, written to the console.</summary>
    public static class Debug
    {
        /// <summary>A log line on standard output.</summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>An error line on standard error.</summary>
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        /// <summary>An exception (with its stack) on standard error.</summary>
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
