/*
 * Saves and loads store purchase state under fixed keys that carry no index, so one copy is shared
 * by every layer. The constructor calls Load, and Save writes the same six values back.
 * IdleXStoreDelivery is a plain record stored as the values of StoreDeliveries, keyed by string.
 */
using System.Collections.Generic;
using GameUtil;

namespace IdleXModel
{
    public class IdleXStoreIapModel : IdleXSaveableData
    {
        /// <summary>
        /// Strings recorded for purchases; this class does nothing to stop duplicates.
        /// </summary>
        public List<string> StoreIapRecord;
        public Dictionary<string, IdleXStoreDelivery> StoreDeliveries;
        public bool HasGotPurchaseBonus;
        public int IncomeOfferMul; //incomeoffer的倍数
        public int IdleCashOfferMul;//idlecashoffer的倍数

        /// <summary>
        /// Read and written as a double; the default is cast to double so the generic Load infers
        /// the same type that Save stores.
        /// </summary>
        public double purchasedNum;

        public IdleXStoreIapModel()
        {
            Load();
        }
        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_STORE_IAP_RECORD", StoreIapRecord);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_STORE_DELIVERY", StoreDeliveries);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_STORE_INCOME_OFFER", IncomeOfferMul);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_STORE_IDLECASH_OFFER", IdleCashOfferMul);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_STORE_HAS_GOT_BONUS", HasGotPurchaseBonus);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_STORE_PURCHASED_NUM", purchasedNum);
        }

        protected override void Load()
        {
            StoreIapRecord = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_STORE_IAP_RECORD", new List<string>());
            StoreDeliveries = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_STORE_DELIVERY", new Dictionary<string, IdleXStoreDelivery>());
            // Both multipliers default to 1, the neutral multiple, when nothing has been saved
            // yet.
            IncomeOfferMul = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_STORE_INCOME_OFFER", 1);
            IdleCashOfferMul= Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_STORE_IDLECASH_OFFER", 1);
            HasGotPurchaseBonus = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_STORE_HAS_GOT_BONUS", false);
            purchasedNum = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_STORE_PURCHASED_NUM", (double)0);
        }


    }

    /// <summary>
    /// Has only fields and no logic; it is saved as part of the StoreDeliveries dictionary.
    /// </summary>
    public class IdleXStoreDelivery
    {
        public long DeliveryEndTime;
        public long DeliveryStartTime;
        public int RewardEachDay;
        public string DeliveryName;
    }
}
