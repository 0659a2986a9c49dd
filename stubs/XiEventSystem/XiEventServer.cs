// Stand-in for the studio's Xi behaviour-event server (no network): writes what it is sent to the log.
using UnityEngine;

namespace XiEventSystem
{
    /// <summary>
    /// The event server; every request is logged and nothing is answered.
    /// </summary>
    public static class XiEventServer
    {
        public static void Receive(string method, string route, string body)
        {
            Debug.Log("[Xi event server stand-in] " + method + " " + route + " " + body);
        }
    }
}
