// Stand-in for the Facebook Unity SDK (Facebook.Unity): app events are written to the log, nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's entry point: init, app activation and app events.
    /// </summary>
    public static class FB
    {
        /// <summary>
        /// Starts the SDK; onInitComplete runs on the next frame.
        /// </summary>
        public static void Init(string appId, Action onInitComplete)
        {
            Debug.Log("[Facebook stand-in] init: app id " + appId);
            NextFrame.Run(() =>
            {
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook stand-in] activate app");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[Facebook stand-in] app event: " + logEvent + (valueToSum.HasValue ? " value=" + valueToSum.Value : string.Empty) + " {" + args + "}");
        }
    }
}
