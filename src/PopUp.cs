using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with one button. The button's action "addreward" pays 100 Cash; any action then closes the popup.
/// </summary>
public class PopUp : MonoBehaviour
{
	public Text Title;
	public Text Message;
	public Text ButtonText;
	string Action;

	public void setPopUp(string title, string message, string button, string action)
	{
		Title.text = title;
		Message.text = message;
		ButtonText.text = button;
		Action = action;
	}

	// The button's handler.
	public void OnButton()
	{
		if (Action == "addreward") {
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + 100);
		}
		Destroy (gameObject);
	}
}
