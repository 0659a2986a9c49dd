using System;
using System.Collections.Generic;

namespace XiEventSystem
{
    /// <summary>
    /// A batch of behaviour events, sent as a JSON array without empty string fields.
    /// </summary>
    [Serializable]
    class XiBehaviorEventInput : XiEventApiInput
    {
        public List<XiBehaviorEventModel> events;

        public override string ToString()
        {
            return JsonHelper.ListToJsonAndTrimmingEmptyFields(events);
        }
    }

    [Serializable]
    class XiBehaviorEventOperation : XiEventApiOperation
    {
        public XiBehaviorEventOperation()
        {
            method = XiEventNetworkConst.POST;
            route = "/behavior-event";
        }
    }

    /// <summary>
    /// Sends behaviour events to the event server.
    /// </summary>
    public static class XiBehaviorEventSender
    {
        public static void Send(XiBehaviorEventModel model)
        {
            var input = new XiBehaviorEventInput { events = new List<XiBehaviorEventModel> { model } };
            new XiBehaviorEventOperation().Send(input);
        }
    }
}
