using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EazyTools.SoundManager;
using GameUtil;
using IdleXView;
using UnityEngine;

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
            var queue = typeof(IdleXActionQueue).GetField("mActionQueue", BindingFlags.NonPublic | BindingFlags.Static);
            ((Queue<Action>)queue.GetValue(null)).Clear();
            Directory.CreateDirectory(SaveDir);
            Application.persistentDataPath = SaveDir;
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
