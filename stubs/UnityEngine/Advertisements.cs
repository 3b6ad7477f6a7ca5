// Stands in for the Unity Ads service, which is not available here: every placement is ready,
// and showing an ad prints its placement and reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult
{
    Failed,
    Skipped,
    Finished
}

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    // Only a test sets another result, for the next Show, or no ad loaded.
    internal static ShowResult NextResult = ShowResult.Finished;
    internal static bool Ready = true;

    public static bool IsReady(string placementId) => Ready;

    public static void Show(string placementId, ShowOptions options)
    {
        var result = NextResult;
        NextResult = ShowResult.Finished;
        Console.WriteLine($"Ad {placementId}: {result}");
        // The result is reported inside Show; Unity Ads reports it only after the ad closes.
        options.resultCallback?.Invoke(result);
    }
}
