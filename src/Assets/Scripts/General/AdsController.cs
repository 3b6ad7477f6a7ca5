/*
 * Decides when a video ad may be shown. A singleton counts games and measures the time since its
 * last reset. ShowVideoAdIfTimeToShow shows the ad through AdsManager only when both limits are
 * passed, then starts counting again.
 */
using System;
using ShockTheBoom.Scripts.Managers.Ads;

namespace ShockTheBoom.Scripts.General
{
    public class AdsController
    {
        private const int MandatoryGamesCount = 2;
        private TimeSpan TimeElapsed;
        private DateTime FirstDateTime;
        private TimeSpan TimeLimit = new TimeSpan(0, 0, 3, 0); // 3 minutes
        public static AdsController Instance = new AdsController();
        private int GamesCount;

        private AdsController()
        {
            GamesCount = 1;
            FirstDateTime = DateTime.Now;
        }

        public void Initialize()
        {
            GamesCount = 1;
            FirstDateTime = DateTime.Now;
        }

        /// <summary>
        /// True only when strictly more than three minutes have passed and IncreaseGamesCount has
        /// raised GamesCount from 1 to at least 2; e.g. at 3:01 with GamesCount 2 it is true, at
        /// exactly 3:00 it is false.
        /// </summary>
        public bool IsItTimeToShowAd()
        {
            TimeElapsed = DateTime.Now.Subtract(FirstDateTime);
            return TimeSpan.Compare(TimeElapsed, TimeLimit) > 0 && GamesCount >= MandatoryGamesCount;
        }

        public void IncreaseGamesCount()
        {
            GamesCount++;
        }

        public void ShowVideoAdIfTimeToShow(Action action)
        {
            if (IsItTimeToShowAd() && AdsManager.Instance.IsVideoAdReady())
            {
                // Reset before showing, so the next ad needs another full interval and another
                // game.
                FirstDateTime = DateTime.Now;
                GamesCount = 1;
                AdsManager.Instance.ShowVideoAd(action);
            }
        }
    }
}
