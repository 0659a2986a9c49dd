// Stand-in for GiftUnityLaunch, the studio's launch library: the app's remote config.
namespace GiftUnityLaunch
{
    /// <summary>
    /// The app config that setup fetches.
    /// </summary>
    public class AppConfig
    {
        public string FacebookId;
    }
}
