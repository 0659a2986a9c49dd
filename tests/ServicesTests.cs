using System.Linq;
using IdleXGameData;
using IdleXModel;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

namespace IdleX.Tests
{
    public class ServicesTests : GameTest
    {
        private readonly ITestOutputHelper mOut;
        public ServicesTests(ITestOutputHelper o) { mOut = o; }

        private void UnlockTabs()
        {
            StartGame();
            var guide = IdleXUserDataController.Instance.GetUserCommonData().GuideOnceDataModel;
            guide.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_TWO, GuideState.Complete);
            guide.SetGuidState(IDLEX_GUIDE_ONCE_KEY.IDLEX_GUIDE_ONCE_KEY_FIRST_WORKER_UNLOCK_TO_THREE, GuideState.Complete);
            IdleXUserDataController.Instance.Save();
            Restart();
            StartGame();
        }

        [Fact]
        public void Explore()
        {
            UnlockTabs();
            mOut.WriteLine(TextScreen.Dump());
            Tap("BoostTog");
            EngineLoop.Run(1);
            mOut.WriteLine(TextScreen.Dump());
            Tap("WatchBtn");
            EngineLoop.Run(1);
            mOut.WriteLine(TextScreen.Dump());
        }
    }
}
