using UnityEngine;

/// <summary>
/// The level-complete screen.
/// </summary>
public class GameUp : MonoBehaviour
{
	/// <summary>
	/// A "completed" double-reward video pays the level's score and bonus once more; any other result pays nothing.
	/// </summary>
	public void doubleReward(string result)
	{
		if (result == "completed") {
			GamePlayController GPC = FindObjectOfType<GamePlayController> ();
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + GPC.Score + GPC.Bonus);
		}
	}
}
