// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: showing a rewarded ad
// prints it and reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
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
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Ads] rewarded ad " + placementId + " shown");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
