// Stand-in for Unity IAP (UnityEngine.Purchasing): only the product type that purchase callbacks carry.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// A store product; the stand-in never hands one out (callbacks get null).
    /// </summary>
    public class Product
    {
    }
}
