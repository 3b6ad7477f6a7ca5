/*
 * Provider built on the Unity Advertisements API. ShowVideoAd shows the video placement only when
 * it is ready and nothing is already showing. HandleShowResult clears the busy flag and runs the
 * stored action only after a finished view.
 */
using UnityEngine.Advertisements;

namespace ShockTheBoom.Scripts.Managers.Ads
{
    public class UnityAds : AdsProviderBase
    {
        private const string RewardedVideoId = "rewardedVideo";
        private const string VideoId = "video";

        public override void ShowVideoAd()
        {
            if (!IsVideoAdReady()) return;
            IsBeingShown = true;
            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show(VideoId, options);
        }

        public override bool IsRewardedVideoAdReady()
        {
            // IsBeingShown blocks readiness while an ad plays, so a second show cannot start
            // before the result arrives.
            return Advertisement.IsReady(RewardedVideoId) && !IsBeingShown;
        }

        public override bool IsVideoAdReady()
        {
            return Advertisement.IsReady(VideoId) && !IsBeingShown;
        }

        private void HandleShowResult(ShowResult result)
        {
            IsBeingShown = false;
            
            switch (result)
            {
                case ShowResult.Finished:
                    OnFinalizeAd();
                    break;
                // A skipped or failed view drops the action without running it.
                case ShowResult.Skipped:
                    FinalizeAd = null;
                    break;
                case ShowResult.Failed:
                    FinalizeAd = null;
                    break;
            }
        }
    }
}
