// Stand-in for the ad network's rewarded ads (not rebuilt here): an ad shown is printed and
// reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ad] " + placementId + " shown and watched to the end");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
