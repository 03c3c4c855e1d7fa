// The start: loads the level scene for SERIES LEVEL, then reads the player's input line by line. "wait SECONDS"
// runs frames; "send OBJECT METHOD [ARG]" sends a message to an active object, as a weapon hit or a button would.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.SetString("GPSeries", args.Length > 0 ? args[0] : "Primary");
        Scene.Load(args.Length > 1 ? int.Parse(args[1]) : 0);
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w.Length == 2 && w[0] == "wait") Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                else if (w.Length >= 3 && w[0] == "send" && GameObject.Find(w[1]) is GameObject g)
                    g.SendMessage(w[2], w.Length > 3 ? Argument(w[3]) : null);
                else Console.WriteLine("wait SECONDS | send ACTIVE_OBJECT METHOD [ARG]");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine(Status());
        }
    }

    static object Argument(string s) =>
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : s;

    static string Status()
    {
        var ec = UnityEngine.Object.FindObjectOfType<Enemy_Controller>();
        var gpc = UnityEngine.Object.FindObjectOfType<GamePlayController>();
        var wave = typeof(Enemy_Controller).GetField("Wave_No", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ec);
        return $"t={Time.time:0.00}s wave={wave} enemies left={ec.No_OfEnemies} score={gpc.Score} bonus={gpc.Bonus} " +
            $"hp={UnityEngine.Object.FindObjectOfType<FPSPlayer>().hitPoints} cash={PlayerPrefs.GetInt("Cash")} " +
            $"soldiers={PlayerPrefs.GetInt("GameSoldiers")}" +
            (gpc.LevelComplete.activeSelf ? " LEVEL COMPLETE" : "") + (gpc.LevelFailed.activeSelf ? " LEVEL FAILED" : "");
    }
}
