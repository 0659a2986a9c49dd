/*
 * Derives from Singleton<> and exposes one assignable LogNetworkEvent field; the class itself
 * never sets it.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using LitJson;
using GiftAdsShow;
using Distribution;



namespace GiftAdsShow
{
    //获得广告的事件收集与上报工具
    public class Gift3AdsShowEventHelper : Singleton<Gift3AdsShowEventHelper>
    {
        public LogNetworkEvent EventLogger;
    }
}
