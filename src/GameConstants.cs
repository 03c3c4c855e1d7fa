using UnityEngine;

/// <summary>
/// The soldier counters kept in PlayerPrefs.
/// </summary>
public static class GameConstants
{
	public static void setGameSoldiers()
	{
		PlayerPrefs.SetInt ("GameSoldiers", PlayerPrefs.GetInt ("GameSoldiers") + 1);
	}

	public static void setDailySoldiers(int n)
	{
		PlayerPrefs.SetInt ("DailySoldiers", PlayerPrefs.GetInt ("DailySoldiers") + n);
	}
}
