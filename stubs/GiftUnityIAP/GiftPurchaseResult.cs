// Stand-in for GiftUnityIAP, the studio's billing library over Unity IAP (no store here).
namespace GiftUnityIAP
{
    /// <summary>
    /// The answer to one purchase.
    /// </summary>
    public class GiftPurchaseResult
    {
        /// <summary>
        /// True only when the purchase was paid.
        /// </summary>
        public bool Result;
    }
}
