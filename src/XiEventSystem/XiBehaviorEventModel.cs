/*
 * Holds one behavior event as a flat set of public fields on top of those inherited from
 * XiEventModel, grouped into user state, business levels, ad boosts, prestige, upgrades, managers,
 * selling, offers, purchases, boosts, offline earnings and unlocks.
 */
using System;
using UnityEngine;

namespace XiEventSystem
{
    /// <summary>
    /// Marked Serializable with public fields so Unity's JsonUtility can write and read it; a field
    /// an event does not set keeps its default of zero, or null for strings.
    /// </summary>
    [Serializable]
    public class XiBehaviorEventModel : XiEventModel
    {
        // user
        public double user_cash;
        public int user_gems;
        public double user_idlecash;
        public double paid_history;
        public string market_type;

        // Business
        public int level_elevator;
        public int level_sales;
        public int layer_business;
        public int level_business;

        // ad_boost
        public int boost;
        public float ad_boost_mul;
        public int ad_boost_time;

        // prestige
        public int prestige;
        public int game_time;
        public double history_cash;

        // upgrade
        public string type_upgrade;
        public int level_upgrade;

        // manager
        public string type_manager;
        public int num_manager;
        public double cost_hire;

        // sell
        public string ways_sell;
        public double cost_sell;

        // offer
        public int num_offer;

        // buy
        public string type_buy;
        public double num_buy;

        // boost
        public int mul_boost;
        public int time_boost;

        // offline_earning
        public double offline_earning_amount;
        public string ways_offline_earning;
        public int time_offline;

        // unlock
        public int time_unlock;
        public int gems_unlock;
        public int ad_unlock;
        public string ways_unlock;
        public double cost_unlock;
    }
}
