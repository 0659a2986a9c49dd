using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Analytics back end over Facebook app events.
/// </summary>
public class FacebookEventLogger : IEventLogger
{
    /// <summary>
    /// Starts the Facebook SDK for the app id; onComplete runs once it is ready.
    /// </summary>
    public static void ConfigFB(string facebookAppId, Action onComplete)
    {
        FB.Init(facebookAppId, () =>
        {
            FB.ActivateApp();
            onComplete?.Invoke();
        });
    }

    /// <summary>
    /// The category is the event name; the action names the label's parameter.
    /// </summary>
    public void LogEvent(string category, string action, string label, string value)
    {
        var parameters = new Dictionary<string, object> { { action, label } };
        if (value != null)
        {
            parameters.Add("value", value);
        }
        FB.LogAppEvent(category, null, parameters);
    }

    public void OnGameBuy(string item, int number, int price)
    {
        FB.LogAppEvent("game_buy", price, new Dictionary<string, object> { { "item", item }, { "number", number } });
    }
}
