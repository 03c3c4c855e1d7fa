using System;
using UnityEngine;

/// <summary>
/// One level's layout: its enemies, how many spawn in each wave, each enemy's path (null for none), the props and
/// passengers it shows, and where the player moves between waves.
/// </summary>
[Serializable]
public class EnemyNo
{
	public GameObject[] Enemy = new GameObject[0];
	public int[] Waves = new int[0];
	public SWS.PathManager[] Paths = new SWS.PathManager[0];
	public GameObject[] Props = new GameObject[0];
	public GameObject[] Passengers = new GameObject[0];
	public GameObject[] Player_Positions = new GameObject[0];
}
