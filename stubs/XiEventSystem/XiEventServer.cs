// Stand-in for the studio's Xi behaviour-event server (no network): writes what it is sent to the log.
using System.Collections.Generic;
using UnityEngine;

namespace XiEventSystem
{
    /// <summary>
    /// The event server; every request is logged and kept in Sent, and nothing is answered.
    /// </summary>
    public static class XiEventServer
    {
        /// <summary>
        /// Every request received, as "METHOD route body".
        /// </summary>
        public static readonly List<string> Sent = new List<string>();

        public static void Receive(string method, string route, string body)
        {
            Sent.Add(method + " " + route + " " + body);
            Debug.Log("[Xi event server stand-in] " + method + " " + route + " " + body);
        }
    }
}
