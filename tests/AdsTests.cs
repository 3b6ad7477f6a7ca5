/*
 * Checks the ad code against the stubbed Advertisement, whose NextResult and Ready fields let a
 * test make the next ad skipped or report no ad loaded. The first test expects the action to run
 * only for an ad watched to the end. The second expects AdsController to hold an ad back until
 * over three minutes have passed and a second game is counted, and to show one only when ready,
 * then wait again. The time is set through reflection on the controller's private FirstDateTime
 * field.
 */
using System;
using System.Reflection;
using ShockTheBoom.Scripts.General;
using ShockTheBoom.Scripts.Managers.Ads;
using UnityEngine.Advertisements;
using Xunit;

// The game keeps static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this count starts at 0 in each test.
    /// </summary>
    int watched;

    [Fact]
    public void VideoAdRunsTheActionOnlyWhenWatchedToTheEnd()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        AdsManager.Instance.ShowVideoAd(() => watched++);
        Assert.Equal(1, watched);
        Advertisement.NextResult = ShowResult.Skipped;
        AdsManager.Instance.ShowVideoAd(() => watched++);
        Assert.Equal(1, watched);
        AdsManager.Instance.ShowVideoAd();
        Assert.Equal(1, watched);
    }

    [Fact]
    public void AdsControllerWaitsForThreeMinutesAndTwoGames()
    {
        var controller = AdsController.Instance;
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        controller.Initialize();
        controller.IncreaseGamesCount();
        controller.ShowVideoAdIfTimeToShow(() => watched++);
        Assert.Equal(0, watched);
        controller.Initialize();
        typeof(AdsController).GetField("FirstDateTime", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(controller, DateTime.Now.AddMinutes(-3.1));
        controller.ShowVideoAdIfTimeToShow(() => watched++);
        Assert.Equal(0, watched);
        controller.IncreaseGamesCount();
        Advertisement.Ready = false;
        controller.ShowVideoAdIfTimeToShow(() => watched++);
        Advertisement.Ready = true;
        Assert.True(controller.IsItTimeToShowAd());
        controller.ShowVideoAdIfTimeToShow(() => watched++);
        Assert.Equal(1, watched);
        Assert.False(controller.IsItTimeToShowAd());
    }
}
