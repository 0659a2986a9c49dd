/*
 * Keeps the user's attribution details. They are restored at construction from a string saved in
 * PlayerPrefs and replaced whenever new conversion JSON arrives. Both paths parse through
 * buildConversionInfo, which starts from defaults and copies only the keys present. A new payload
 * is written back to PlayerPrefs, so the next construction starts from it. Listeners get a changed
 * event only when the category differs, and a loaded event for every non-null payload.
 */
using LitJson;
using System.Collections;
using System;
using UnityEngine;

public class AppsFlyerDataManager : Singleton<AppsFlyerDataManager>
{
    public event UserChannelDidConfirmed CategoryChangedCallBack;
    public event UserChannelDidConfirmed CategoryLoadedCallBack;

    private AppsFlyerConversionInfo conversionInfo;
    public string AppsFlyerKey;
    public string iOSAppId;

    /// <summary>
    /// These getters read conversionInfo, which the constructor fills before any caller can reach
    /// them.
    /// </summary>
    public string UserCategory { get { return conversionInfo.UserCategory; } }
    public string AFChannel { get { return conversionInfo.AFChannel; } }
    public string CampaignID { get { return conversionInfo.CampaignID; } }
    public string MediaSource { get { return conversionInfo.MediaSource; } }
    public string AFSiteId { get { return conversionInfo.AFSiteId; } }

    public AppsFlyerDataManager()
    {
        populateConversionInfo();
    }

    public void ConfigureAppsFlyer(string key, string iOSAppId = "")
    {
        this.AppsFlyerKey = key;
        this.iOSAppId = iOSAppId;
    }
    public void onConversionDataReceived(string conversionData)
    {
        Debug.Log("Did Received Apps Flyer Data: " + conversionData);
        if (conversionData == null)
        {
            return;
        }
        AppsFlyerConversionInfo newConversionInfo = buildConversionInfo(conversionData);
        // Compared before the assignment below, since afterwards the old category is gone; e.g. a
        // stored "Organic" against any other af_status gives true and fires both events, while an
        // equal category fires only CategoryLoadedCallBack.
        bool changed = newConversionInfo.UserCategory != conversionInfo.UserCategory;
        conversionInfo = newConversionInfo;
        saveConversionData(conversionData);
        if (changed && CategoryChangedCallBack != null)
        {
            CategoryChangedCallBack();
        }
        if(CategoryLoadedCallBack != null)
        {
            CategoryLoadedCallBack();
        }
    }

    private void populateConversionInfo()
    {
        // Reads the raw JSON that saveConversionData stores under the same key.
        string conversionData = PlayerPrefs.GetString("unity_apps_flyer_conversion_data");
        Debug.Log("Populate Data: " + conversionData);
        conversionInfo = buildConversionInfo(conversionData);
    }
    private void saveConversionData(string conversionData)
    {
        if (conversionData == null)
        {
            return;
        }
        Debug.Log("Did Save Conversion Data: " + conversionData);
        // Stores the raw string rather than the parsed fields, so a later parse rebuilds every
        // field buildConversionInfo reads.
        PlayerPrefs.SetString("unity_apps_flyer_conversion_data", conversionData);
        PlayerPrefs.Save();
    }
    private AppsFlyerConversionInfo buildConversionInfo(string conversionData)
    {
        AppsFlyerConversionInfo conversionInfo = defaultConversionInfo();
        if (conversionData == null)
        {
            return conversionInfo;
        }
        IDictionary data = JsonMapper.ToObject<JsonData>(conversionData);
        if (data == null)
        {
            return conversionInfo;
        }

        // Each field keeps its default unless its key is present, so a payload without af_status
        // leaves the user "Organic".
        if (data.Contains("af_status"))
        {
            conversionInfo.UserCategory = data["af_status"].ToString();
        }
        if (data.Contains("af_channel"))
        {
            conversionInfo.AFChannel = data["af_channel"].ToString();
        }
        if (data.Contains("media_source"))
        {
            conversionInfo.MediaSource = data["media_source"].ToString();
        }
        if (data.Contains("campaign_id"))
        {
            conversionInfo.CampaignID = data["campaign_id"].ToString();
        }
        if (data.Contains("af_siteid"))
        {
            conversionInfo.AFSiteId = data["af_siteid"].ToString();
        }
        return conversionInfo;
    }
    private AppsFlyerConversionInfo defaultConversionInfo()
    {
        // Every field starts non-null, so the getters return strings even before any payload
        // arrives.
        return new AppsFlyerConversionInfo()
        {
            UserCategory = "Organic",
            AFChannel = String.Empty,
            MediaSource = String.Empty,
            CampaignID = String.Empty,
            AFSiteId = String.Empty
        };
    }
}
