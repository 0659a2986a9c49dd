// Stand-in for GiftUnityLaunch, the studio's launch library (config, SDK set-up and login; no server here).
using System;
using StandIns;
using UnityEngine;

namespace GiftUnityLaunch
{
    /// <summary>
    /// App start-up. Setup finishes on the next frame, never inside StartSetup: the login
    /// succeeds, then WillIntoMainScene hears (scene, loginSuccess).
    /// </summary>
    public static class GameSetup
    {
        public static Action<string, bool> WillIntoMainScene;

        public static AppConfig appConfig = new AppConfig { FacebookId = "stand-in" };

        public static void StartSetup()
        {
            Debug.Log("[GiftUnityLaunch stand-in] setup started");
            NextFrame.Run(() =>
            {
                Debug.Log("[GiftUnityLaunch stand-in] setup finished, login succeeded");
                GiftAppLaunchControl.ReportLoginSuccess();
                WillIntoMainScene?.Invoke(string.Empty, true);
            });
        }
    }
}
