using System;

namespace XiEventSystem
{
    /// <summary>
    /// One request kind of the event server: its method and route.
    /// </summary>
    [Serializable]
    public class XiEventApiOperation
    {
        public string method;
        public string route;

        /// <summary>
        /// Sends the input's text to the event server.
        /// </summary>
        public void Send(XiEventApiInput input)
        {
            XiEventServer.Receive(method, route, input.ToString());
        }
    }
}
