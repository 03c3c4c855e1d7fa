/*
 * Checks the ad layer after a fresh start through Play.Start, which resets the engine, clears
 * AllAds' loaded flag and sets the GPSeries and NoAds prefs before the scene loads. Each test
 * drives AllAds.Instance and reads the stub services' counters, the AdMob controller and the Cash
 * pref. Rewarded results are set beforehand through each service's static viewer field, and
 * Engine.Run advances time so that popups and coroutines can act.
 */
using System;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    static AndroidAdMobController AdMob => SA_Singleton<AndroidAdMobController>.instance;

    [Fact]
    public void AdsStartEveryServiceOnceAndShowTheBanner()
    {
        Play.Start();
        var ga = Play.Find<GoogleAnalyticsV4>();
        Assert.True(Advertisement.isInitialized && HZIncentivizedAd.isAvailable() && HZVideoAd.IsAvailable());
        Assert.Equal(new[] { "Home Screen" }, ga.screens);
        Assert.Equal((GoogleGender.Male, "game", false), (AdMob.gender, AdMob.keywords[0], AdMob.childDirected));
        Assert.True(AdMob.interstitialLoaded && AllAds.Instance.isBannerOnScreen());
        // A second AllAds must be destroyed within a frame while the first stays; Unity's
        // overloaded bool reads false for a destroyed object.
        var second = new GameObject("AllAds").AddComponent<AllAds>();
        Engine.Run(0.1f);
        Assert.False(second);
        Assert.True(AllAds.Instance);
    }

    // Only NoAds "true", which a purchase sets, keeps the banner and interstitials away; showBannerNew ignores it.
    [Theory]
    [InlineData("true", false)]
    [InlineData("yes", true)]
    public void NoAdsGatesTheBanner(string noAds, bool shown)
    {
        Play.Start("Primary", 0, noAds);
        var ads = AllAds.Instance;
        Assert.Equal(shown, ads.isBannerOnScreen());
        ads.showBanner();
        Assert.Equal(shown, ads.isBannerOnScreen());
        ads.hideBanner();
        Assert.False(ads.isBannerOnScreen());
        ads.showBannerNew();
        Assert.True(ads.isBannerOnScreen());
    }

    [Theory]
    [InlineData("true", 0)]
    [InlineData("", 1)]
    public void NoAdsGatesTheInterstitials(string noAds, int shown)
    {
        Play.Start("Primary", 0, noAds);
        var ads = AllAds.Instance;
        // With NoAds "" each call shows one ad on its own service, and with "true" none of them
        // does.
        ads.ShowInterstitialAd();
        ads.ShowUnityAds();
        ads.ShowHeyzApp();
        Assert.Equal((shown, shown, shown), (AdMob.interstitialsShown, Advertisement.shown, HZInterstitialAd.shown));
        // Gating skips the show, not the load, so the AdMob interstitial stays loaded.
        Assert.True(AdMob.interstitialLoaded);
        ads.RandomAdsShow();
        // RandomAdsShow shows on Unity or Heyzap, so the sum grows from 2 to 3 when ads are
        // allowed and stays 0 when they are gated.
        Assert.Equal(3 * shown, Advertisement.shown + HZInterstitialAd.shown);
        ads.HZVidoAdsShow();
        // Video ads are not gated, so one shows in both cases.
        Assert.Equal(1, HZVideoAd.shown);
    }

    // Every result of a rewarded video opens its popup; only the reward's button pays, and once.
    [Theory]
    [InlineData("unity", "Finished", "VideoCompleted", 100)]
    [InlineData("unity", "Skipped", "VideoSkipped", 0)]
    [InlineData("unity", "Failed", "VideoFailure", 0)]
    [InlineData("heyzap", "incentivized_result_complete", "VideoCompleted", 100)]
    [InlineData("heyzap", "incentivized_result_incomplete", "VideoSkipped", 0)]
    [InlineData("heyzap", "fetched_failed", "VideoFailure", 0)]
    [InlineData("heyzap", "unavailable", "VideoNotAvailable", 0)]
    [InlineData("random", "", "VideoCompleted", 100)]
    public void ARewardedVideoOpensThePopupForItsResult(string service, string result, string popup, int cash)
    {
        Play.Start();
        var ads = AllAds.Instance;
        if (service == "random") ads.RandomIncentivizedAdsShow();
        else if (service == "unity")
        {
            Advertisement.viewer = Enum.Parse<ShowResult>(result);
            ads.showUnityAdRewarded();
        }
        else
        {
            HZIncentivizedAd.viewer = result;
            // In the unavailable case the ad is shown once before IncentivizedHeyApp is called,
            // and the popup expected is VideoNotAvailable.
            if (result == "unavailable") HZIncentivizedAd.show();
            ads.IncentivizedHeyApp();
        }
        Engine.Run(0.1f);
        var shown = GameObject.Find(popup);
        Assert.Equal(Play.Find<GameController>().transform, shown.transform.parent);
        Assert.NotEqual("", shown.GetComponent<PopUp>().Title.text);
        // The button is pressed twice, and the null-conditional call covers a popup that is
        // already gone; Cash must still show a single payment.
        GameObject.Find(popup)?.SendMessage("OnButton");
        GameObject.Find(popup)?.SendMessage("OnButton");
        Assert.Equal(cash, PlayerPrefs.GetInt("Cash"));
    }

    [Theory]
    [InlineData("incentivized_result_complete", 2)]
    [InlineData("fetched_failed", 1)]
    public void OnlyACompletedVideoDoublesTheReward(string result, int times)
    {
        // addScoreBonus(100, 10) and OnGameUp bank 100 + 10 = 110 Cash within 1.1 s; a completed
        // video then makes it 220, while a failed fetch leaves it at 110.
        var ec = Play.Start();
        var gpc = Play.Find<GamePlayController>();
        gpc.addScoreBonus(100, 10);
        ec.StartCoroutine(gpc.OnGameUp());
        Engine.Run(1.1f);
        Assert.Equal(110, PlayerPrefs.GetInt("Cash"));
        HZIncentivizedAd.viewer = result;
        AllAds.Instance.doubleYourRewardHeyApp();
        Engine.Run(0.1f);
        Assert.Equal(110 * times, PlayerPrefs.GetInt("Cash"));
    }
}
