/*
 * Base for ad providers, holding the shared busy flag and the one-shot completion action that
 * OnFinalizeAd runs after clearing the flag.
 */
using System;
using UnityEngine;

namespace ShockTheBoom.Scripts.Managers.Ads
{
    public abstract class AdsProviderBase
    {
        public Action FinalizeAd;

        protected bool IsBeingShown;

        public virtual void Initialize()
        {
            IsBeingShown = false;
        }

        public abstract void ShowVideoAd();

        public abstract bool IsVideoAdReady();
        public abstract bool IsRewardedVideoAdReady();

        public void OnFinalizeAd()
        {
            IsBeingShown = false;
            if (FinalizeAd != null)
            {
                FinalizeAd();
                // Cleared after running so a later ad does not repeat the same action.
                FinalizeAd = null;
            }
        }
    }
}
