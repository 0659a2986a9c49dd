/// <summary>
/// Attribution fields of one AppsFlyer conversion payload.
/// </summary>
public class AppsFlyerConversionInfo
{
    public string UserCategory;
    public string AFChannel;
    public string MediaSource;
    public string CampaignID;
    public string AFSiteId;
}

/// <summary>
/// Raised when the user's attribution channel is known or has changed.
/// </summary>
public delegate void UserChannelDidConfirmed();
