/*
 * Request and response types for posting ad events: the input's ToString yields its raw data
 * string, the operation targets POST /in-app-ad, and the output carries a status code and message.
 */
using System;

namespace XiEventSystem
{
    [Serializable]
    class XiAdSDKInternalEventInput : XiEventApiInput
    {
        public string data;

        public override string ToString()
        {
            return data;
        }
    }

    [Serializable]
    class XiAdSDKInternalEventOperation : XiEventApiOperation
    {
        public XiAdSDKInternalEventOperation()
        {
            method = XiEventNetworkConst.POST;
            route = "/in-app-ad";
        }
    }

    [Serializable]
    class XiAdSDKInternalEventOutput
    {
        public int status;
        public string msg;
    }
}
