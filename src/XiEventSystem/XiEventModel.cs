using System;

namespace XiEventSystem
{
    /// <summary>
    /// The envelope of one behaviour event; JsonUtility writes these fields with the subclass's.
    /// </summary>
    [Serializable]
    public class XiEventModel
    {
        public string event_name;
        /// <summary>
        /// Seconds since 1970 (UTC).
        /// </summary>
        public long event_time;
    }
}
