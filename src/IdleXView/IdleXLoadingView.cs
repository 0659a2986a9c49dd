/*
 * Drives the launch loading screen and the startup sequence behind it. Awake configures input,
 * frame rate and design resolution, fits the background, starts the progress bar and calls
 * GameSetup.StartSetup, with OnSetUpFinished assigned as GameSetup.WillIntoMainScene.
 * OnSetUpFinished then starts analytics, purchasing, sound and the game-data singletons, builds
 * the main view and runs the startup popup queue. Progress is shown by tweening the X scale of
 * m_ProgressTra toward successive targets of 0.4, 0.6, 0.8 and 1, and reaching full width hides
 * the container.
 */
using System;
using DG.Tweening;
using GameUtil;
using GiftUnityLaunch;
using IdleXGameData;
using IdleXRoot;

namespace IdleXView
{
    using UnityEngine;

    public class IdleXLoadingView : MonoSingleton<IdleXLoadingView>
    {
        [SerializeField] private Transform m_ProgressTra;
        [SerializeField] private GameObject m_LoadingView;

        [SerializeField] private GameObject m_ContainerObj;

        void Awake()
        {
            Input.multiTouchEnabled = false;
            Application.targetFrameRate = 60;
            WindowManager.SetDesignResolution(new Vector2(1080, 1920));
            WindowManagerV2.SetDesignResolution(new Vector2(1080, 1920));
            SetLaunchBgSize();
            // The bar begins crawling toward 40% over 5 seconds so it keeps moving while setup
            // runs; each later call retargets it from wherever it has reached.
            UpdateLoadingProgress(0.4f, 5f);

            Singleton<GiftAppLaunchControl>.Instance.LoginSuccess += () =>
            {
                Singleton<IdleXUserInfoController>.Instance.IsLoggedIn = true;
            };

            GameSetup.StartSetup();
            GameSetup.WillIntoMainScene = OnSetUpFinished;
        }

        void InitFacebookEventLogger(Action completeCallback)
        {
            FacebookEventLogger.ConfigFB(GameSetup.appConfig.FacebookId, completeCallback);
            Singleton<EventLogger>.Instance.AddEventLogger<FacebookEventLogger>();
        }

        private void OnSetUpFinished(string obj, bool loginSuccess)
        {
            // The "play_game" event is logged only when the Facebook configuration callback fires,
            // not right away.
            InitFacebookEventLogger(() => { Singleton<EventLogger>.Instance.LogEvent("play_game", "action", "start", null); });
            Singleton<IdleXPurchaseManager>.Instance.InitIap();

            InitSound();
            UpdateLoadingProgress(0.6f, 2f);

            // These singletons are initialised before PopViewQueue runs, since the queue reads
            // IsDiffentDay from IdleXGameDayManager.
            MonoSingleton<IdleXGameDataController>.Instance.Init();
            MonoSingleton<IdleXPropsSystemController>.Instance.Init();
            Singleton<IdleXGameDayManager>.Instance.Init();
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.Init();
            PlayBGM();
            Singleton<IdleXXiBehaviorTrackHelper>.Instance.TrackBaseEvent("app_launch");
            LoadingGameView();
            PopViewQueue();
        }

        private void InitSound()
        {
            HQSound.PreloadSound("IdleXToolSound");
            HQSound.PreloadMusic("IdleXBGMusic");
        }

        void PlayBGM()
        {
            // Music plays looping at volume 0.8 only when IsMusicOn is set, while the sound state
            // is applied in either case from IsSoundOn.
            if (Singleton<IdleXUserDataController>.Instance.GetUserCommonData().IsMusicOn)
            {
                HQSound.PlayMusic("IdleXBGMusic", 0.8f, true);
            }
            Singleton<IdleXUserDataController>.Instance.ChangeSoundState(Singleton<IdleXUserDataController>.Instance.GetUserCommonData().IsSoundOn);
        }

        public void ShowLoadingView()
        {
            // Resets the bar to zero width before showing the container again, so the 40% tween
            // starts from empty.
            m_ProgressTra.localScale = new Vector3(0, 1f, 1f);
            m_ContainerObj.SetActive(true);
            UpdateLoadingProgress(0.4f, 5f);
        }

        public void LoadingGameView(Action afterLoaded = null)
        {
            UpdateLoadingProgress(0.8f, 2f);

            IdleXWindowManager.Init();
            MonoSingleton<IdleXGameWindowController>.Instance.InitGameView();
            IdleXWindowManager.ShowGameUiView("MainView/IdleXMainView");
            // Both updates run in the same call, so the 1f tween kills the 0.8f one at once and
            // the bar goes to full over 2 seconds from its current scale.
            UpdateLoadingProgress(1f, 2f);
            if (afterLoaded != null)
            {
                afterLoaded();
            }
        }


        void UpdateLoadingProgress(float target, float moveTime)
        {
            // DOKill(false) stops the running tween without snapping it to its end value, so the
            // new tween starts from the current scale.
            m_ProgressTra.DOKill(false);
            m_ProgressTra.DOScaleX(target, moveTime).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // Only a target of about 1 hides the container, so intermediate targets such
                    // as 0.6 leave the loading screen up.
                    if (target > 0.99f)
                    {
                        m_ContainerObj.SetActive(false);
                    }
                });
        }

        /// <summary>
        /// 依次呈现view
        /// </summary>
        private void PopViewQueue()
        {
            // The offline reward is always queued first. Each queued action passes
            // IdleXActionQueue.Dequeue to its view as the callback, so the next view opens after
            // the current one finishes.
            IdleXActionQueue.Enqueue(() =>
            {
                Singleton<IdleXOfflineTimeController>.Instance.ShowOfflineReward(IdleXActionQueue.Dequeue);
            });
            // The delivery view is queued only on a new day and only when CheckToShowDelivery
            // agrees.
            if (Singleton<IdleXGameDayManager>.Instance.IsDiffentDay &&
                MonoSingleton<IdleXDeliveryManager>.Instance.CheckToShowDelivery())
            {
                IdleXActionQueue.Enqueue(() =>
                {
                    MonoSingleton<IdleXDeliveryManager>.Instance.ShowDelivery(
                        Singleton<IdleXGameDayManager>.Instance.CurLogTime, IdleXActionQueue.Dequeue);
                });
            }

            // This call starts the chain with the first queued view.
            IdleXActionQueue.Dequeue();
        }

        /// <summary>
        /// Scales the 1080x1920 background so that it covers the root while keeping its aspect
        /// ratio, cropping on one axis. For a 1080x1620 root (ratio 1.5 &lt; 1.78), the width
        /// becomes 1080 and the height 1920. For a 1080x2340 root, the height becomes 2340 and the
        /// width 1080*(2340/1920) ≈ 1316.
        /// </summary>
        private void SetLaunchBgSize()
        {
            Vector2 newSize = new Vector2();
            Vector2 launchBgSize = new Vector2(1080, 1920);
            Vector2 root = GetComponent<RectTransform>().sizeDelta;
            if (launchBgSize.y / launchBgSize.x > root.y / root.x)
            {
                newSize.x = root.x;
                newSize.y = launchBgSize.y * (newSize.x / launchBgSize.x);
            }
            else
            {
                newSize.y = root.y;
                newSize.x = launchBgSize.x * (newSize.y / launchBgSize.y);
            }

            m_LoadingView.GetComponent<RectTransform>().sizeDelta = newSize;
        }
    }
}
