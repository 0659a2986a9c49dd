using System;
using System.Collections.Generic;

namespace GiftClient
{
    /// <summary>
    /// The store's categories, read from local_shop_config. The JSON names categories, items and
    /// offers by string; the enum fields are filled from those strings on first lookup.
    /// </summary>
    public class GiftShopConfig
    {
        public List<GiftStoreCategory> categories;

        private bool mTypesResolved;

        /// <summary>
        /// The category of that type, or null when the config has none.
        /// </summary>
        public GiftStoreCategory GetCategory(StoreCategoryType type)
        {
            ResolveTypes();
            foreach (var category in categories)
            {
                if (category.CategoryType == type)
                {
                    return category;
                }
            }
            return null;
        }

        private void ResolveTypes()
        {
            if (mTypesResolved)
            {
                return;
            }
            mTypesResolved = true;
            foreach (var category in categories)
            {
                Enum.TryParse(category.category, out category.CategoryType);
                ResolveItems(category.items);
                if (category.offers != null)
                {
                    foreach (var offer in category.offers)
                    {
                        Enum.TryParse(offer.offer, out offer.OfferType);
                        ResolveItems(offer.items);
                    }
                }
            }
        }

        private static void ResolveItems(List<GiftStoreItem> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                Enum.TryParse(item.item, out item.ItemType);
            }
        }
    }
}
