using UnityEngine;

/// <summary>
/// Sits on the canvas; popups are put under it.
/// </summary>
public class GameController : MonoBehaviour
{
	public GameObject popup;
}
