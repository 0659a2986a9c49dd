// Stand-in for GiftUnityLaunch, the studio's launch library: the login notice.
using System;

namespace GiftUnityLaunch
{
    /// <summary>
    /// Tells listeners that the studio login succeeded. The game reaches it through its own
    /// Singleton, so setup reports to the instance made last.
    /// </summary>
    public class GiftAppLaunchControl
    {
        private static GiftAppLaunchControl sLatest;

        public event Action LoginSuccess;

        public GiftAppLaunchControl()
        {
            sLatest = this;
        }

        internal static void ReportLoginSuccess()
        {
            sLatest?.LoginSuccess?.Invoke();
        }
    }
}
