using Facebook.Unity;
using FyberPlugin;
using FyberPlugin.LitJson;
using GiftClient;
using UnityEngine;
using Object = System.Object;

public class IdleXLocalConfigController : Singleton<IdleXLocalConfigController>
{
    public GiftIAPConfig GetLocalIapConfig()
    {
        string dir = "Android";
#if UNITY_IOS
        dir = "IOS";
#endif
        var jsonFile = Resources.Load("Data/" + dir + "/local_iap_config") as TextAsset;
        if (jsonFile != null)
        {
            var localConfig = JsonMapper.ToObject<GiftIAPConfig>(jsonFile.text);
            return localConfig;
        }
        else
        {
            return null;
        }
    }

    public GiftUIParamsConfig GetLocalUiParamsConfig()
    {
        string dir = "Android";
#if UNITY_IOS
        dir = "IOS";
#endif
        var jsonFile = Resources.Load("Data/" + dir + "/local_iap_ui_param") as TextAsset;
        if (jsonFile != null)
        {
            var localConfig = JsonMapper.ToObject<GiftUIParamsConfig>(jsonFile.text);
            return localConfig;
        }
        else
        {
            return null;
        }
    }

    public GiftShopConfig GetLocalShopConfig()
    {
        string dir = "Android";
#if UNITY_IOS
        dir = "IOS";
#endif
        var jsonFile = Resources.Load("Data/" + dir + "/local_shop_config") as TextAsset;
        if (jsonFile != null)
        {
            var localConfig = JsonMapper.ToObject<GiftShopConfig>(jsonFile.text);
            return localConfig;
        }
        else
        {
            return null;
        }
    }
}
