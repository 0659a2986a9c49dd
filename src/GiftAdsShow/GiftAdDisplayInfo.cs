/*
 * Bundles the ad style, placement and show location strings that are set through the constructor
 * but stay publicly writable.
 */
namespace GiftAdsShow
{
    /// <summary>
    /// 初始化加载广告时需要的信息
    /// </summary>
    public class GiftAdDisplayInfo
    {
        public string adStyle;

        /// <summary>
        /// 广告的位置
        /// </summary>
        public string adPlace;

        public string showPlace;
        
        /// <summary>
        /// Stores the arguments as given, with no null or empty check.
        /// </summary>
        public GiftAdDisplayInfo(string adStyle, string adPlace, string showPlace)
        {
            this.adStyle = adStyle;
            this.adPlace = adPlace;
            this.showPlace = showPlace;
        }
    }
}
