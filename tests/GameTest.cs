using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EazyTools.SoundManager;
using GameUtil;
using GiftUnityIAP;
using GiftVideoAds;
using IdleXView;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IdleX.Tests
{
    /// <summary>
    /// Each test plays on its own save folder; Restart drops what a process restart drops.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "idlex-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Restart();
        }

        /// <summary>The scene, the singletons, the listeners and the sound device start anew on the same save folder.</summary>
        protected void Restart()
        {
            EngineLoop.Unload();
            SingletonRegistry.ResetAll();
            Messenger.Cleanup();
            SoundManager.Reset();
            GiftIAPManager.TestPays = false;
            GiftVideoAdsHelper.TestNoVideoReady = false;
            var queue = typeof(IdleXActionQueue).GetField("mActionQueue", BindingFlags.NonPublic | BindingFlags.Static);
            ((Queue<Action>)queue.GetValue(null)).Clear();
            Directory.CreateDirectory(SaveDir);
            Application.persistentDataPath = SaveDir;
        }

        /// <summary>The host's start: the launch view, then the loop until the main view is up.</summary>
        protected static void StartGame()
        {
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("IdleXLaunch"));
            EngineLoop.Run(5);
        }

        /// <summary>A manager on the first floor, the elevator and the market, so the market earns while away.</summary>
        protected static void HireManagers()
        {
            var data = IdleXGameData.IdleXUserDataController.Instance;
            data.ChangeCash(true, 1e6);
            data.HireManager(IdleXModel.ManagerType.Worker);
            data.HireManager(IdleXModel.ManagerType.Elevator);
            data.HireManager(IdleXModel.ManagerType.Customer);
            var managers = data.GetUserData().ManagerDataModel;
            data.ChangeWorkerManager(true, managers.HiredWorkerManagerData[0], 1);
            data.ChangeElevatorManager(true, managers.HiredElevatorManagerData[0]);
            data.ChangeCustomerManager(true, managers.HiredCustomerManagerData[0]);
            Assert.True(data.GetUserCommonData().GetCurrentBaseData().IdleCash > 0);
        }

        /// <summary>A tap on the screen, then one frame.</summary>
        protected static void Tap(string path)
        {
            Assert.True(TextScreen.Tap(path), "nothing to tap at " + path + "\n" + TextScreen.Dump());
            EngineLoop.Step();
        }

        /// <summary>The text of the active object at that path, as the screen shows it.</summary>
        protected static string TextAt(string path)
        {
            foreach (string line in TextScreen.Dump().Split('\n'))
            {
                int quote = line.IndexOf(" \"");
                if (quote > 0 && line.Substring(0, quote).EndsWith(path))
                {
                    return line.Substring(quote + 2).TrimEnd('"');
                }
            }
            return null;
        }

        public void Dispose()
        {
            EngineLoop.Unload();
            SingletonRegistry.ResetAll();
            Messenger.Cleanup();
            Directory.Delete(SaveDir, true);
        }
    }
}
