/*
 * Builds behaviour events for the Xi event server and keeps the player's total play time. Init
 * stamps a session start in Unix seconds, and Offline adds the elapsed session to AllGameTime and
 * clears the stamp, so a second Offline without Init adds nothing. Each Track method gets an event
 * from CreateEvent, fills in its own fields and hands it to Send. CreateEvent snapshots cash,
 * gems, levels, boost and prestige from the user data and buff controllers. The GameUtil class of
 * the same name only returns the global singleton.
 */
using GameUtil;
using IdleXGameData;
using IdleXModel;
using XiEventSystem;

/// <summary>
/// Builds the game's behaviour events: a snapshot of the player's state plus the event's own
/// fields, sent to the Xi event server. It also counts play time into AllGameTime.
/// </summary>
public class IdleXXiBehaviorTrackHelper : Singleton<IdleXXiBehaviorTrackHelper>
{
    /// <summary>
    /// Start of the running session, in seconds since 1970; 0 when none is running.
    /// </summary>
    private long mSessionStart;

    /// <summary>
    /// Starts a play session (at launch and on return from a pause).
    /// </summary>
    public void Init()
    {
        // Calling Init again while a session runs overwrites the stamp, so the time since the
        // earlier stamp never reaches AllGameTime.
        mSessionStart = TimeUtils.GetCurrentUTSeconds();
    }

    /// <summary>
    /// Ends the play session: its length is added to AllGameTime.
    /// </summary>
    public void Offline()
    {
        // A zero stamp means no session is running, either never started or already ended, so a
        // repeated Offline adds nothing.
        if (mSessionStart <= 0)
        {
            return;
        }
        long now = TimeUtils.GetCurrentUTSeconds();
        // A session stamped at 1000 and ended at 1600 adds 600 seconds to the stored total.
        Singleton<IdleXUserDataController>.Instance.GetUserCommonData().AllGameTime += now - mSessionStart;
        // Clearing the stamp keeps CreateEvent from counting this session a second time on top of
        // AllGameTime.
        mSessionStart = 0;
    }

    public void TrackBaseEvent(string name)
    {
        // Events with no fields of their own carry only the name and the state snapshot.
        Send(CreateEvent(name));
    }

    public void TrackUpgrade(string type, int level)
    {
        var model = CreateEvent("user_upgrade");
        model.type_upgrade = type;
        model.level_upgrade = level;
        Send(model);
    }

    public void TrackOpenMarketShop(int offerNum)
    {
        var model = CreateEvent("open_market_shop");
        model.num_offer = offerNum;
        Send(model);
    }

    public void TrackBuyMarketShop(string type, double num)
    {
        var model = CreateEvent("buy_market_shop");
        model.type_buy = type;
        model.num_buy = num;
        Send(model);
    }

    public void TrackUseBoost(int mul, int seconds)
    {
        var model = CreateEvent("use_boost");
        model.mul_boost = mul;
        model.time_boost = seconds;
        Send(model);
    }

    public void TrackSellManager(ManagerType type, int num, string ways, double cost)
    {
        var model = CreateEvent("sell_manager");
        // The manager type is sent by its enum name, not its number.
        model.type_manager = type.ToString();
        model.num_manager = num;
        model.ways_sell = ways;
        model.cost_sell = cost;
        Send(model);
    }

    public void TrackHireManager(ManagerType type, int num, double cost)
    {
        var model = CreateEvent("hire_manager");
        model.type_manager = type.ToString();
        model.num_manager = num;
        model.cost_hire = cost;
        Send(model);
    }

    public void TrackNewBusiness(string ways, double cost)
    {
        var model = CreateEvent("new_business");
        model.ways_unlock = ways;
        model.cost_unlock = cost;
        Send(model);
    }

    public void TrackNewProductFinish(int time, int gems, int adCount)
    {
        var model = CreateEvent("new_product_finish");
        model.time_unlock = time;
        model.gems_unlock = gems;
        model.ad_unlock = adCount;
        Send(model);
    }

    public void TrackOfflineEarning(double amount, string ways, int seconds)
    {
        var model = CreateEvent("offline_earning");
        model.offline_earning_amount = amount;
        model.ways_offline_earning = ways;
        model.time_offline = seconds;
        Send(model);
    }

    /// <summary>
    /// An event named name, filled with the player's current state.
    /// </summary>
    private XiBehaviorEventModel CreateEvent(string name)
    {
        // One clock reading serves both event_time and the running-session part of game_time, so
        // the two agree.
        long now = TimeUtils.GetCurrentUTSeconds();
        var userData = Singleton<IdleXUserDataController>.Instance;
        var commonData = userData.GetUserCommonData();
        var marketData = userData.GetUserData();
        var baseData = commonData.GetCurrentBaseData();
        var workers = marketData.WorkerDataModle.WorkerDataList;
        // layer_business is the worker count, and level_business is the last worker's level, or 0
        // when there are none. boost is 1 while BoostTime is above 0. game_time adds the running
        // session to the stored total: AllGameTime 3000 with a session stamped 200 seconds ago
        // gives 3200.
        var model = new XiBehaviorEventModel
        {
            event_name = name,
            event_time = now,
            user_cash = commonData.GetCurrentCash(),
            user_gems = commonData.SuperCash,
            user_idlecash = baseData.IdleCash,
            paid_history = commonData.StoreIapModel.purchasedNum,
            market_type = commonData.CurrentIndex.ToString(),
            level_elevator = marketData.ElevatorDataModel.ElevatorData.ElevatorLevel,
            level_sales = marketData.CustomerDataModel.CustomerData.CustomerLevel,
            layer_business = workers.Count,
            level_business = workers.Count > 0 ? workers[workers.Count - 1].WorkerLevel : 0,
            boost = baseData.BoostTime > 0 ? 1 : 0,
            ad_boost_mul = Singleton<IdleXBuffDataController>.Instance.GetADFactor(),
            ad_boost_time = (int)baseData.BoostTime,
            prestige = baseData.PrestigeLevel,
            game_time = (int)(commonData.AllGameTime + (mSessionStart > 0 ? now - mSessionStart : 0)),
            history_cash = commonData.AllGetCash
        };
        return model;
    }

    private static void Send(XiBehaviorEventModel model)
    {
        // Every event built here leaves through this one call.
        XiBehaviorEventSender.Send(model);
    }
}

namespace GameUtil
{
    /// <summary>
    /// The same tracker reached as GameUtil.IdleXXiBehaviorTrackHelper.
    /// </summary>
    public static class IdleXXiBehaviorTrackHelper
    {
        public static global::IdleXXiBehaviorTrackHelper Instance
        {
            // Each read goes through the global Singleton's Instance, so after
            // SingletonRegistry.ResetAll it returns the fresh instance.
            get { return global::IdleXXiBehaviorTrackHelper.Instance; }
        }
    }
}
