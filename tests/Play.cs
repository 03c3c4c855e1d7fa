using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A new start of the app on the example's scene, run until every script has started.</summary>
    public static Enemy_Controller Start(string series = "Primary", int level = 0, string noAds = "")
    {
        Engine.Reset();
        // AllAds keeps its "loaded" flag for the app's life; a new start clears it.
        typeof(AllAds).GetField("isLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        PlayerPrefs.SetString("GPSeries", series);
        PlayerPrefs.SetString("NoAds", noAds);
        Scene.Load(level);
        Engine.Run(0.1f);
        return Find<Enemy_Controller>();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static Enemy Enemy(int n) => GameObject.Find("Enemy" + n).GetComponent<Enemy>();

    /// <summary>Shoots every enemy that is up, as a weapon hit does.</summary>
    public static void KillWave(Enemy_Controller ec)
    {
        foreach (var e in ec.Level[ec.LevelNo].Enemy.Where(e => e && e.activeSelf).ToList())
            e.SendMessage("ApplyDamage", 100f);
    }

    public static bool Played(GameObject g, AudioClip clip) => g.GetComponent<AudioSource>().played.Contains(clip);
}
