using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the level's number, score and bonus, and shows the level-failed and level-complete screens.
/// </summary>
public class GamePlayController : MonoBehaviour
{
	public int LevelNo;
	public int Score;
	public int Bonus;

	public GameObject LevelFailed;
	// Holds GameUp.
	public GameObject LevelComplete;

	public void addScoreBonus(int score, int bonus)
	{
		Score += score;
		Bonus += bonus;
	}

	public void PlayerDead()
	{
		LevelFailed.SetActive (true);
	}

	public IEnumerator OnGameUp()
	{
		// A moment for the win sounds before the screen comes up.
		yield return new WaitForSeconds (1f);
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + Score + Bonus);
		LevelComplete.SetActive (true);
	}
}
