// Stand-in for the Unity Ads SDK: always filled unless noFill is set; a shown video finishes on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool noFill;

        public static bool IsReady()
        {
            return !noFill;
        }

        public static bool IsReady(string placementId)
        {
            // The placement is ignored here, whereas Unity Ads reports readiness per placement.
            return !noFill;
        }

        public static void Show()
        {
            Debug.Log(noFill ? "Unity Ads: nothing to show" : "Unity Ads video shown");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = noFill ? ShowResult.Failed : ShowResult.Finished;
            Debug.Log(noFill ? "Unity Ads: nothing to show" : "Unity Ads video shown: " + placementId);
            EngineHost.Later(() => options?.resultCallback?.Invoke(result));
        }
    }
}
