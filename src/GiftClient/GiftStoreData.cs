using UnityEngine;
using System.Collections.Generic;

namespace GiftClient
{
    /// <summary>
    /// 礼品商店类别, 一般类别目录
    /// </summary>
    public class GiftStoreCategory
    {
        /// <summary>
        /// Left unset, this is Starter_Value_Pack, the enum's zero value.
        /// </summary>
        public StoreCategoryType CategoryType;     //类别类型
        public string category;                     //类别标识
        public string title;
        /// <summary>
        /// Neither list has an initializer, so both are null until assigned.
        /// </summary>
        public List<GiftStoreItem> items;
        public List<GiftStoreOfferInfo> offers;
    }

    /// <summary>
    ///  商店物品, 一般物品目录中包含的物品数据模型, 例如:金币奖励, 道具英雄使用时间, 广告奖励等等
    /// </summary>
    public class GiftStoreItem
    {
        /// <summary>
        /// Left unset, this is Cash_Booster, the enum's zero value.
        /// </summary>
        public StoreItemType ItemType;              //物品类型
        public string item;                         //标识物品
        public int active_time_seconds;             //激活时间
        public int income_increase_factor;
        public int diamonds_cost;
        public int diamonds_per_day;
        public int days;
        public int count;                      //数量
        public string sku;
        public string sale_tag;
        public int idle_increase_factor;
        public int instant_cash_time;
        public int instant_cash_icon;
    }

    /// <summary>
    /// 礼品商店offer数据模型
    /// </summary>
    public class GiftStoreOfferInfo
    {
        /// <summary>
        /// Left unset, this is Main_Offer, the enum's zero value.
        /// </summary>
        public StoreOfferType OfferType;            //商店offer类型
        public string offer;                        //标识
        public string title;                        //标题
        public string sku;                          //购买需要的编码
        public int value_factor;                    //价值因素
        /// <summary>
        /// Null until assigned; there is no initializer.
        /// </summary>
        public List<GiftStoreItem> items;           //物品列表
    }

    /// <summary>
    /// 礼包类型
    /// </summary>
    public enum StoreCategoryType
    {
        /// <summary>
        /// Later members number on from here in declaration order (Value_Pack = 1 …
        /// Daily_Deal_24h_Special_Packs = 5), so inserting or reordering members shifts every
        /// stored number after it.
        /// </summary>
        Starter_Value_Pack = 0,         //超值礼包
        Value_Pack,                     //超值包
        Income_Pack,                    //收入包
        Delivery_Packs,                 //每日发放包
        Test_Pack,                      //测试包
        Daily_Deal_24h_Special_Packs,   //每日优惠特别活动包
        Diamonds,
        DailyDelivery,
        Offers,
        Boosts,
        InstantCash,
        FirstPurchase50xBonus,
    }

    /// <summary>
    /// 一般类别商品类型
    /// </summary>
    public enum StoreItemType
    {
        /// <summary>
        /// Implicit values start at 0 and follow declaration order; reordering changes the number
        /// behind each member.
        /// </summary>
        Cash_Booster,
        Idle_Booster,
        Bank_Capacity,
        Instant_Cash,
        Boost,
        DeliveryDiamond,
        Diamonds,
        DoubleIdleCash,
        DoubleCash,
    }

    /// <summary>
    /// 商店offer类型
    /// </summary>
    public enum StoreOfferType
    {
        /// <summary>
        /// Implicit values start at 0 and follow declaration order; reordering changes the number
        /// behind each member.
        /// </summary>
        Main_Offer,         //主要优惠
        Bonus_Offer,        //奖励优惠
        Double_Offer,       //收入双倍奖励
        Multi_Offer,        //收入多重奖励
    }

    /// <summary>
    /// IAP回调界面参数
    /// </summary>
    public class GiftStoreIapUIParams
    {
        public string Sku;
    }

    /// <summary>
    /// 银行礼包数据
    /// </summary>
    public class GiftStoreCashInfo
    {
        public int Days;                            //持续时间（天）
        public int Price;                           //钻石价格
    }

    /// <summary>
    /// 收入增益数据
    /// </summary>
    public class GiftStoreIncomeInfo
    {
        public string TypeOfProp;                   //道具类型
        public int Count;                           //增益倍数
        public int UseTime;                         //使用时间
        public int Price;                           //钻石价格
        public string TimeFormat;                   //时间显示格式
    }

    /// <summary>
    /// 礼品商店offer数据
    /// </summary>
    public class GiftStoreOffer
    {
        public string Name;
        public string Sku;                          //购买需要的编码
        public int IncomeOfferMul;                  //优惠收入增益
        public int IdleCashOfferMul;                //优惠闲置增益
    }

    /// <summary>
    /// 每日发放包数据
    /// </summary>
    public class GiftStoreDelivery
    {
        public string Name;
        public string Sku;
        public int DiamondNumEachDay;               //每日钻石数量
        public int DaysNum;                         //天数
        public int DiamondNumImmediate;             //立即获得的钻石数量
    }

    /// <summary>
    /// 奖励数据
    /// </summary>
    public class GiftStoreBonus
    {
        public string PropType;                     //道具类型
        public int Time;                            //时间
        public int Count;                           //数量
    }
}
