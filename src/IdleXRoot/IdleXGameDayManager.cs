using System;
using GameUtil;
using IdleXGameData;

namespace IdleXRoot
{
    /// <summary>
    /// Tells whether this launch falls on another (local) day than the last one, and stamps the
    /// launch time into the saved LastLogInTime.
    /// </summary>
    public class IdleXGameDayManager : Singleton<IdleXGameDayManager>
    {
        /// <summary>
        /// This launch is on another day than the last; true on the first launch.
        /// </summary>
        public bool IsDiffentDay;

        /// <summary>
        /// This launch's time, in seconds since 1970 (the clock deliveries use).
        /// </summary>
        public long CurLogTime;

        /// <summary>
        /// Needs the user data, so it runs after IdleXGameDataController.Init.
        /// </summary>
        public void Init()
        {
            var commonData = Singleton<IdleXUserDataController>.Instance.GetUserCommonData();
            CurLogTime = TimeUtils.GetCurrentUTSeconds();
            IsDiffentDay = commonData.LastLogInTime <= 0 || LocalDay(commonData.LastLogInTime) != LocalDay(CurLogTime);
            commonData.LastLogInTime = CurLogTime;
        }

        private static DateTime LocalDay(long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).ToLocalTime().Date;
        }
    }
}
