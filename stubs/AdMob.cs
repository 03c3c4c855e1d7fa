// Stand-in for the AdMob plugin (SA_Singleton, AndroidAdMobController, GoogleMobileAdBanner and their enums), an ad
// service that is not rebuilt here: it keeps what was asked (unit IDs, targeting, the interstitial and the banner)
// and answers from it. Nothing loads or shows before Init.
using System.Collections.Generic;
using UnityEngine;

public enum GoogleGender { Male }
public enum AndroidMonth { MARCH }
public enum GADBannerSize { SMART_BANNER }

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return _instance;
        }
    }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public string bannerUnitId, interstitialUnitId;
    public GoogleGender gender;
    public readonly List<string> keywords = new List<string>();
    public (int year, AndroidMonth month, int day) birthday;
    public bool childDirected, interstitialStarted, interstitialLoaded;
    public int interstitialsShown;

    public void Init(string adUnitId) => bannerUnitId = adUnitId;
    public void SetInterstisialsUnitID(string adUnitId) => interstitialUnitId = adUnitId;
    public void SetGender(GoogleGender value) => gender = value;
    public void AddKeyword(string keyword) => keywords.Add(keyword);
    public void SetBirthday(int year, AndroidMonth month, int day) => birthday = (year, month, day);
    public void TagForChildDirectedTreatment(bool value) => childDirected = value;
    public void StartInterstitialAd() => interstitialStarted = bannerUnitId != null;
    public void LoadInterstitialAd() => interstitialLoaded = interstitialStarted;

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        interstitialsShown++;
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) =>
        new GoogleMobileAdBanner { started = bannerUnitId != null };
}

public class GoogleMobileAdBanner
{
    internal bool started;
    public bool IsOnScreen { get; private set; }
    public void Show() => IsOnScreen = started;
    public void Hide() => IsOnScreen = false;
}
