/*
 * Owns the single game view instance and tears it down for two kinds of reload: switching to
 * another map and doing a prestige. Both show the loading view, clear the windows, destroy the
 * game view and save user data before changing it. They then ask the loading view to load the game
 * view again.
 */
using IdleXGameData;
using IdleXModel;
using IdleXRoot;
using UnityEngine;

namespace IdleXView
{
    public class IdleXGameWindowController : MonoSingleton<IdleXGameWindowController>
    {
        [SerializeField] private GameObject m_GameViewPrefabObj;
        private GameObject m_GameViewObj;

        public void InitGameView()
        {
            m_GameViewObj = Instantiate(m_GameViewPrefabObj, transform);
        }

        public void ChangeToOtherMap(int targetIndex)
        {
            MonoSingleton<IdleXLoadingView>.Instance.ShowLoadingView();
            IdleXWindowManager.ClearAllWindow();
            Destroy(m_GameViewObj);
            Singleton<IdleXUserDataController>.Instance.Save();
            // Saving happens before the market index changes, so the progress is stored under the
            // map being left.
            Singleton<IdleXUserDataController>.Instance.ChangeMarketIndex(targetIndex);
            MonoSingleton<IdleXGameDataController>.Instance.ReinitUserData();
            MonoSingleton<IdleXLoadingView>.Instance.LoadingGameView();
        }

        public void DoPrestige()
        {
            MonoSingleton<IdleXLoadingView>.Instance.ShowLoadingView();
            Singleton<IdleXUserDataController>.Instance.Save();
            Singleton<IdleXUserDataController>.Instance.DoPrestige();
            IdleXWindowManager.ClearAllWindow();
            Destroy(m_GameViewObj);
            MonoSingleton<IdleXLoadingView>.Instance.LoadingGameView(()=> IdleXRewardViewController.ShowPrestigeSuccessfulView());
        }
    }
}
