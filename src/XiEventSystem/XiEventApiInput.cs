using System;

namespace XiEventSystem
{
    /// <summary>
    /// The body of one request; ToString gives the text that is sent.
    /// </summary>
    [Serializable]
    public class XiEventApiInput
    {
    }
}
