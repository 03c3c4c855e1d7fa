// Stand-in for the Google Analytics plugin, an analytics service that is not rebuilt here: it keeps its settings,
// whether a session runs, and the screens logged in it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string androidTrackingCode, IOSTrackingCode, otherTrackingCode, productName, bundleVersion, bundleIdentifier;
    public bool sessionStarted;
    public readonly List<string> screens = new List<string>();

    public void StartSession() => sessionStarted = true;
    public void LogScreen(string title) { if (sessionStarted) screens.Add(title); }
}
