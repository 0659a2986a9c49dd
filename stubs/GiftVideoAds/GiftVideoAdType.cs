// Stand-in for GiftVideoAds, the studio's rewarded-video library (no ad network here).
namespace GiftVideoAds
{
    /// <summary>
    /// The ad network that served a video.
    /// </summary>
    public enum GiftVideoAdType
    {
        StandIn
    }
}
