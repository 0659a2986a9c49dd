namespace GiftClient
{
    /// <summary>
    /// One real-money product of the IAP config.
    /// </summary>
    public class GiftIAPInfo
    {
        /// <summary>
        /// Matches the sku of a shop item or offer.
        /// </summary>
        public string sku;
        public string product_id;
        /// <summary>
        /// Shown as "$" + price.
        /// </summary>
        public double price;
        public bool have_bonus;
        /// <summary>
        /// Tag sprite name suffix; empty hides the tag.
        /// </summary>
        public string tag;
    }
}
