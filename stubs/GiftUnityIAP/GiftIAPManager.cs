// Stand-in for GiftUnityIAP, the studio's billing library over Unity IAP (no store here).
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GiftUnityIAP
{
    /// <summary>
    /// The billing store. It answers unpaid: every purchase fails and grants nothing, unless a
    /// test has set TestPays.
    /// </summary>
    public class GiftIAPManager
    {
        /// <summary>
        /// Test-only: set by a test's own call to make purchases pay. Nothing else sets it.
        /// </summary>
        public static bool TestPays;

        private static GiftIAPManager sInstance;

        private readonly HashSet<string> mProductIds = new HashSet<string>();

        public static GiftIAPManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new GiftIAPManager();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Registers the products the game sells.
        /// </summary>
        public void InitProducts(IEnumerable<string> productIds)
        {
            foreach (var id in productIds)
            {
                mProductIds.Add(id);
            }
            Debug.Log("[GiftUnityIAP stand-in] products registered: " + string.Join(",", productIds));
        }

        /// <summary>
        /// Whether the product was registered.
        /// </summary>
        public bool HasProduct(string productId)
        {
            return productId != null && mProductIds.Contains(productId);
        }

        /// <summary>
        /// Buys a product; the answer comes on the next frame, never inside this call.
        /// </summary>
        public void Purchase(string productId, string payload, Action<GiftPurchaseResult, Product> callback)
        {
            bool paid = TestPays && HasProduct(productId);
            Debug.Log("[GiftUnityIAP stand-in] purchase sent: " + productId);
            NextFrame.Run(() =>
            {
                Debug.Log("[GiftUnityIAP stand-in] purchase " + productId + (paid ? " paid" : " failed (unpaid)"));
                callback?.Invoke(new GiftPurchaseResult { Result = paid }, null);
            });
        }
    }
}
