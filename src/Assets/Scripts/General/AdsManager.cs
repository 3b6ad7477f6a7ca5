/*
 * Singleton that forwards ad calls to a provider object created in Initialize; an action passed to
 * ShowVideoAd is stored on that provider, which runs it when the ad completes.
 */
using System;

namespace ShockTheBoom.Scripts.Managers.Ads
{
    public class AdsManager
    {
        private AdsProviderBase AdsProvider;

        public static AdsManager Instance = new AdsManager();

        private event EventHandler FinalizeAd;

        private AdsManager()
        {
        }

        /// <summary>
        /// Must run before any other member, because AdsProvider stays null until it does.
        /// </summary>
        public void Initialize(AdsProvider adsProvider)
        {
            SetAdsProvider(adsProvider);
            AdsProvider.Initialize();
        }

        public void ShowVideoAd()
        {
            AdsProvider.ShowVideoAd();
        }

        public void ShowVideoAd(Action action)
        {
            // Stored before showing so the provider's result handling can find and run it.
            AdsProvider.FinalizeAd = action;
            ShowVideoAd();
        }

        public bool IsRewardedVideoAdReady()
        {
            return AdsProvider.IsRewardedVideoAdReady();
        }

        public bool IsVideoAdReady()
        {
            return AdsProvider.IsVideoAdReady();
        }

        private void SetAdsProvider(AdsProvider adsProvider)
        {
            AdsProvider = new UnityAds();
        }
    }
}
