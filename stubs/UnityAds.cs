// Stand-in for the Unity Ads service (UnityEngine.Advertisements), an ad service that is not rebuilt here: it keeps
// what was asked and answers from it. A video shows once the service is initialised, and its result, what the
// viewer did, is reported to resultCallback when the video ends.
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
        public static bool isInitialized { get; private set; }
        /// <summary>The videos shown so far.</summary>
        public static int shown;
        /// <summary>What the viewer does with the next video; by default it is watched to the end.</summary>
        public static ShowResult viewer = ShowResult.Finished;

        public static void Initialize(string gameId) => isInitialized = true;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            var result = isInitialized ? viewer : ShowResult.Failed;
            if (isInitialized) shown++;
            if (options?.resultCallback != null) Engine.Later(() => options.resultCallback(result));
        }

        internal static void Reset()
        {
            isInitialized = false;
            shown = 0;
            viewer = ShowResult.Finished;
        }
    }
}
