// A plain stand-in for Unity Ads (namespace UnityEngine.Advertisements), an ad service that is not
// on these machines: no video plays. After Initialize a video is ready; Show logs the placement and
// calls back at once with the result that whoever plays the scene has set.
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
        /// <summary>Whether a video is ready; whoever plays the scene may make none ready.</summary>
        public static bool ready;
        /// <summary>What the next video answers.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId) { ready = true; }

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("video " + placementId + ": " + result);
            if (options != null) options.resultCallback(result);
        }
    }
}
