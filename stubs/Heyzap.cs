// Stand-in for the Heyzap ad service, which is not rebuilt here: it keeps what was asked and answers from it.
// Nothing shows before HeyzapAds.Start; a video is available after a fetch and used up by showing it. A rewarded
// video reports its result, what the viewer did, to the display listener when the video ends.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static bool started;

        public static void Start(string publisherId, int flags) => started = true;

        internal static void Reset()
        {
            started = HZVideoAd.fetched = HZIncentivizedAd.fetched = false;
            HZInterstitialAd.shown = HZVideoAd.shown = 0;
            HZIncentivizedAd.viewer = "incentivized_result_complete";
        }
    }

    public static class HZInterstitialAd
    {
        public static int shown;
        public static void show() { if (HeyzapAds.started) shown++; }
    }

    public static class HZVideoAd
    {
        internal static bool fetched;
        public static int shown;
        public static void Fetch() => fetched = HeyzapAds.started;
        public static bool IsAvailable() => fetched;
        public static void Show() { if (fetched) { fetched = false; shown++; } }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        internal static bool fetched;
        static AdDisplayListener listener;
        /// <summary>The state the next video ends in; by default it is watched to the end.</summary>
        public static string viewer = "incentivized_result_complete";

        public static void Fetch() => fetched = HeyzapAds.started;
        public static void fetch() => Fetch();
        public static bool isAvailable() => fetched;
        public static void setDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void show()
        {
            if (!fetched) return;
            fetched = false;
            var state = viewer;
            Engine.Later(() => listener?.Invoke(state, ""));
        }
    }
}
