/*
 * Lists the ad providers that AdsManager.Initialize accepts; only one exists.
 */
namespace ShockTheBoom.Scripts.Managers.Ads
{
    public enum AdsProvider
    {
        UnityAds
    }
}
