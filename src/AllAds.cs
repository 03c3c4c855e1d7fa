/*
 * Drives the game's ads and analytics from one object that survives scene loads. Start sets up
 * Unity Ads, Heyzap and Google Analytics, and it prepares an AdMob banner and interstitial through
 * the Android AdMob controller before showing the banner. Other scripts reach the object through
 * the Instance property and call its show methods, and several of those return early when the
 * PlayerPrefs key "NoAds" holds "true". The random methods split requests between Unity Ads and
 * Heyzap. The rewarded paths turn each ad outcome into a popup under the scene's GameController or
 * into a call to GameUp.doubleReward.
 */
using System;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;

public class AllAds : MonoBehaviour
{
    private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    /// <summary>
    /// Static, so it outlives any single instance. It records that one AllAds has already claimed
    /// the persistent slot in Awake and is never reset here, so only the first instance to wake
    /// stays alive.
    /// </summary>
    private static bool isLoaded;

    protected static AllAds _instance;
    public GoogleMobileAdBanner banner;
    public GoogleAnalyticsV4 GA;

    /// <summary>
    /// Resolves lazily: the first read searches the loaded scenes with FindObjectOfType and caches
    /// the result, and it stays null if no AllAds exists. A cached reference to a destroyed object
    /// compares equal to null under Unity's overloaded ==, which triggers a new search.
    /// </summary>
    public static AllAds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AllAds>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Reads banner directly, so createBanner, or Start, must have assigned banner first.
    /// </summary>
    public bool isBannerOnScreen()
    {
        return banner.IsOnScreen;
    }

    /// <summary>
    /// The first instance keeps its GameObject across scene loads. Any later copy, such as one
    /// placed again in a reloaded scene, destroys its own GameObject, so the first instance stays
    /// the persistent one.
    /// </summary>
    void Awake()
    {
        if (!isLoaded)
        {
            DontDestroyOnLoad(this.gameObject);
            isLoaded = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The AdMob calls run in this order: Init with the banner unit ID, the interstitial unit ID,
    /// targeting, StartInterstitialAd, then createBanner and showBanner. Keep the controller setup
    /// ahead of the calls that use it.
    /// </summary>
    public void Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID"); // Initialize Unity Ads
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS); // Load HeyzApp Ads
        HeyzappFetch();
        // Overwrites any Inspector value. When no GoogleAnalyticsV4 exists in the scene, GA
        // becomes null and the whole analytics block is skipped.
        GA = FindObjectOfType<GoogleAnalyticsV4> ();
        if (GA != null)
        {
            // The chained assignment writes one tracking ID to all three platform fields. Product
            // name, version and bundle identifier are copied from the player settings before the
            // session starts.
            GA.androidTrackingCode = GA.otherTrackingCode = GA.IOSTrackingCode = "YOUR_GA_TRACKING_ID";
            GA.productName = Application.productName;
            GA.bundleVersion = Application.version;
            GA.bundleIdentifier = Application.bundleIdentifier;
            GA.StartSession ();
            GA.LogScreen ("Home Screen");
        }

        SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);

        SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);

        // Targeting values sent with AdMob requests: a gender, one keyword, a birthday and an
        // explicit not-child-directed flag.
        SA_Singleton<AndroidAdMobController>.instance.SetGender(GoogleGender.Male);
        SA_Singleton<AndroidAdMobController>.instance.AddKeyword("game");
        SA_Singleton<AndroidAdMobController>.instance.SetBirthday(1989, AndroidMonth.MARCH, 18);
        SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(false);

        StartInterstitialAd();

        // banner may already be set from the Inspector, and only a missing one is created.
        // showBanner still respects the NoAds flag afterwards.
        if (banner == null)
        {
            createBanner();
        }
        showBanner();


        // Keeps the device screen from dimming or locking while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Creates a smart-size AdMob banner anchored bottom-centre. The null check keeps repeated
    /// calls from creating a second banner.
    /// </summary>
    public void createBanner()
    {
        Debug.Log("createBanner Banner");

        if (banner == null)
        {
            banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter,
                GADBannerSize.SMART_BANNER);
        }
    }

    public void showBanner()
    {
        // GetString returns its default when the key is missing, so the banner shows unless
        // "NoAds" was stored as exactly "true".
        if (PlayerPrefs.GetString("NoAds") == "true")
            return;
        banner.Show();
        Debug.Log("Showing Banner");
    }

    /// <summary>
    /// Same as showBanner but without the NoAds check, so it shows the banner whatever that flag
    /// holds.
    /// </summary>
    public void showBannerNew()
    {
        banner.Show();
        Debug.Log("Showing Banner");
    }

    public void hideBanner()
    {
        Debug.Log("hideBanner Banner");
        banner.Hide();
    }

    /// <summary>
    /// Starts the controller's interstitial handling and then at once requests the first
    /// interstitial, so one can be ready when ShowInterstitialAd is first called.
    /// </summary>
    private void StartInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
        LoadInterstitialAd();
    }

    private void LoadInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        if (PlayerPrefs.GetString("NoAds") == "true")
            return;
        Debug.Log("ShowInterstial");
        SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
        // Requesting right after showing gives the following ShowInterstitialAd call an ad to
        // display.
        LoadInterstitialAd();  // Load interstitial again
    }

    public void RandomAdsShow()
    {
        // Range with int bounds excludes the upper bound, so val runs from 0 to 5. Values 1, 2 and
        // 3 pick Unity Ads, which is 3 in 6 or half the calls, while 0, 4 and 5 pick a Heyzap
        // interstitial.
        int val = UnityEngine.Random.Range(0, 6);
        if (val > 0 && val < 4)
            ShowUnityAds();
        else
            ShowHeyzApp();
    }

    public void RandomIncentivizedAdsShow()
    {
        // Same 3-in-6 split as RandomAdsShow: val 1 to 3 plays a Unity rewarded video, and val 0,
        // 4 or 5 tries a Heyzap incentivized ad.
        int val = UnityEngine.Random.Range(0, 6);
        if (val > 0 && val < 4)
            showUnityAdRewarded();
        else
            IncentivizedHeyApp();
    }

    public void ShowUnityAds()
    {
        if (PlayerPrefs.GetString("NoAds") == "true")
            return;
        Advertisement.Show();
    }

    /// <summary>
    /// Has no NoAds check. A Finished result passes "addreward" as the popup's last argument, while
    /// Skipped and Failed pass "ok".
    /// </summary>
    public void showUnityAdRewarded()
    {
        Advertisement.Show(string.Empty, new ShowOptions
        {
            resultCallback = result =>
            {
                // ShowResult is matched by the text of its enum name. Every branch needs a
                // GameController with a popup prefab in the scene, and branches differ only in
                // texts, last argument and GameObject name.
                if (result.ToString() == "Finished")
                {
                    var controller = FindObjectOfType<GameController>();
                    var go = Instantiate(controller.popup);
                    go.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE",
                        "addreward");
                    go.name = "VideoCompleted";
                    // SetParent with worldPositionStays false keeps the prefab's local layout, so
                    // the popup lands in the controller's space instead of keeping world
                    // coordinates.
                    go.gameObject.transform.SetParent(controller.gameObject.transform, false);
                }
                if (result.ToString() == "Skipped")
                {
                    var controller = FindObjectOfType<GameController>();
                    var go = Instantiate(controller.popup);
                    go.GetComponent<PopUp>().setPopUp("Video Skipped", "You have skipped the video.", "CONTINUE", "ok");
                    go.name = "VideoSkipped";
                    go.gameObject.transform.SetParent(controller.gameObject.transform, false);
                }
                if (result.ToString() == "Failed")
                {
                    var controller = FindObjectOfType<GameController>();
                    var go = Instantiate(controller.popup);
                    go.GetComponent<PopUp>().setPopUp("Connection Failure", "Check your internet connection!",
                        "CONTINUE", "ok");
                    go.name = "VideoFailure";
                    go.gameObject.transform.SetParent(controller.gameObject.transform, false);
                }
            }
        });
    }

    /// <summary>
    /// Preloads both Heyzap video kinds once from Start. Incentivized ads are fetched again at the
    /// end of IncentivizedHeyApp and doubleYourRewardHeyApp.
    /// </summary>
    public void HeyzappFetch()
    {
        HZVideoAd.Fetch();
        HZIncentivizedAd.Fetch();
    }

    public void ShowHeyzApp()
    {
        if (PlayerPrefs.GetString("NoAds") == "true")
            return;
        HZInterstitialAd.show();
    }

    /// <summary>
    /// Shows a Heyzap video only when one is already available. Otherwise it does nothing and
    /// fetches nothing.
    /// </summary>
    public void HZVidoAdsShow()
    {
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
    }

    /// <summary>
    /// When an incentivized ad is ready, it is shown and a listener is registered that turns its
    /// state strings into popups. When none is ready, the player gets a "Video Unavailable" popup
    /// instead.
    /// </summary>
    public void IncentivizedHeyApp()
    {
        if (HZIncentivizedAd.isAvailable())
        {
            HZIncentivizedAd.show();
            var listener = new HZIncentivizedAd.AdDisplayListener((adState, adTag) =>
            {
                // States other than the three matched here reach the listener with no effect.
                if (adState.Equals("fetched_failed"))
                {
                    var controller = FindObjectOfType<GameController>();
                    var go = Instantiate(controller.popup);
                    go.GetComponent<PopUp>().setPopUp("Connection Failure", "Check your internet connection!",
                        "CONTINUE", "ok");
                    go.name = "VideoFailure";
                    go.gameObject.transform.SetParent(controller.gameObject.transform, false);
                }
                if (adState.Equals("incentivized_result_complete"))
                {
                    var controller = FindObjectOfType<GameController>();
                    var go = Instantiate(controller.popup);
                    go.GetComponent<PopUp>().setPopUp("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE",
                        "addreward");
                    go.name = "VideoCompleted";
                    go.gameObject.transform.SetParent(controller.gameObject.transform, false);
                }

                if (adState.Equals("incentivized_result_incomplete"))
                {
                    var controller = FindObjectOfType<GameController>();
                    var go = Instantiate(controller.popup);
                    go.GetComponent<PopUp>().setPopUp("Video Skipped", "You have skipped the video.", "CONTINUE", "ok");
                    go.name = "VideoSkipped";
                    go.gameObject.transform.SetParent(controller.gameObject.transform, false);
                }
            });
            HZIncentivizedAd.setDisplayListener(listener);
        }
        else
        {
            var controller = FindObjectOfType<GameController>();
            var go = Instantiate(controller.popup);
            go.GetComponent<PopUp>().setPopUp("Video Unavailable", "Check your internet connection or Try again later.",
                "OK", "ok");
            go.name = "VideoNotAvailable";
            go.gameObject.transform.SetParent(controller.gameObject.transform, false);
        }
        // Runs whether or not an ad was shown, so a later request can find one available.
        HZIncentivizedAd.fetch();
    }

    /// <summary>
    /// Same flow as IncentivizedHeyApp, but outcomes go to GameUp.doubleReward as "failed",
    /// "completed" or "incomplete" instead of popups. An unavailable ad also reports "failed", and
    /// every call path needs a GameUp in the scene.
    /// </summary>
    public void doubleYourRewardHeyApp()
    {
        if (HZIncentivizedAd.isAvailable())
        {
            HZIncentivizedAd.show();
            var listener = new HZIncentivizedAd.AdDisplayListener((adState, adTag) =>
            {
                if (adState.Equals("fetched_failed"))
                {
                    FindObjectOfType<GameUp>().doubleReward("failed");
                }

                if (adState.Equals("incentivized_result_complete"))
                {
                    FindObjectOfType<GameUp>().doubleReward("completed");
                }

                if (adState.Equals("incentivized_result_incomplete"))
                {
                    FindObjectOfType<GameUp>().doubleReward("incomplete");
                }
            });
            HZIncentivizedAd.setDisplayListener(listener);
        }
        else
        {
            FindObjectOfType<GameUp>().doubleReward("failed");
        }
        HZIncentivizedAd.fetch();
    }
}
