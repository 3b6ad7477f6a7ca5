/*
 * Provider that reports every ad as ready and only logs instead of showing, so it never calls
 * OnFinalizeAd and a stored FinalizeAd action is not run.
 */
using UnityEngine;

namespace ShockTheBoom.Scripts.Managers.Ads
{
    public class PCBuild : AdsProviderBase
    {
        public override void Initialize()
        {
        }

        public override bool IsRewardedVideoAdReady()
        {
            return true;
        }

        public override bool IsVideoAdReady()
        {
            return true;
        }

        public override void ShowVideoAd()
        {
            Debug.Log("There will be shown video ad");
        }
    }
}
