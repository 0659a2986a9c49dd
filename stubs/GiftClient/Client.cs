// Stand-in for GiftClient's account-server client (no server here): the login always succeeds.
using System;
using GiftUnityNetwork;
using StandIns;
using UnityEngine;

namespace GiftClient
{
    /// <summary>
    /// The studio account server.
    /// </summary>
    public static class Client
    {
        /// <summary>
        /// Logs in; success is reported on the next frame, never inside this call.
        /// </summary>
        public static void Login(Action<LoginAPOutput> onSuccess, Action<NetworkError> onFail)
        {
            Debug.Log("[GiftClient stand-in] login sent");
            NextFrame.Run(() =>
            {
                Debug.Log("[GiftClient stand-in] login succeeded");
                onSuccess?.Invoke(new LoginAPOutput());
            });
        }
    }
}
