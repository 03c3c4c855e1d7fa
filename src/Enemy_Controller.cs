/*
 * Runs a wave-based enemy encounter for one level. It works out the level index from a saved
 * series and the gameplay controller, turns on that level's props and passengers, and activates
 * preset enemy objects one wave at a time. Dead_EnemyCount lowers the kill counters. When a wave
 * is cleared it either starts Move_Player, which slides the player through Update and then spawns
 * the next wave, or spawns the next wave at once. When no enemies remain it triggers the win. A
 * self-restarting coroutine plays help sounds until the level is complete.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Controller : MonoBehaviour
{


	private FPSPlayer FPS;
	/// <summary>
	/// Set in Start only when no instance exists yet, and never cleared here.
	/// </summary>
	public static Enemy_Controller instance;
	[Space(2)]
	[Header("\t ENEMY SPAWN MANAGER")]

	public int LevelNo;
	public EnemyNo[] Level;
	public GameObject Cam;
	public GameObject Passenger_Hit_Msg;
	[HideInInspector]
	public int No_OfEnemies;

	public LevelLoadFade LLF;
	public AudioClip WinSound,Clappingsound, HS_Sound, Out_Ammo, PassengerHit, PassengerDied;

	public AudioClip NeedAssistance,Help1_Sound, Help2_Sound;

	public GameObject Enemy_Prefeb;
	public GameObject Player;
	public GameObject BlackScreen;


	private int SE;
	private int ME;
	private int EnemyStart_Anim;
	private int Spawned_Enemies ;
	private int Wave_No;
	private int Remaining_Enemies;
	private int Position_No;
	private bool ChangePos;
	private bool G_O;

	//Players Possition ChangeArray
	public GameObject[] PlayerPos1;
	public GameObject[] PlayerPos2;
	GamePlayController GPC;
	bool GameComplete;
	IEnumerator Help_Cycle;

	private int Total_Enemies
	{
		get{
			return TotalEnemyCount[LevelNo];
		}
	}

	[HideInInspector]
	public int[] TotalEnemyCount = new int[20]{5,6,7,8,9,10,11,12,13,14,14,14,14,14,14,14,14,14,14,14};

	void Awake()
	{
		GPC = FindObjectOfType<GamePlayController> ();

		//Checking LevelNo
		switch (PlayerPrefs.GetString("GPSeries","Primary")) {

		case "Primary":
			LevelNo = GPC.LevelNo;
			break;

		case "Secondary":
			LevelNo = GPC.LevelNo + 10;
			break;

		case "Third":
			LevelNo = GPC.LevelNo + 20;
			break;
		}


	}

	void Start()
	{
		if (instance == null) {
			
			instance = this;
		
		}

		PlayerPrefs.SetInt("HeadShots",0);

		FPS = FindObjectOfType<FPSPlayer> ();
		LLF = FindObjectOfType<LevelLoadFade> ();
		// Counts every enemy object of the level across all waves, so reaching zero in
		// Dead_EnemyCount means the level is won.
		No_OfEnemies = Level [LevelNo].Enemy.Length;
		// Wave_No is still 0 here, so the first wave is spawned.
		LevelEnemySpawner (Level [LevelNo].Waves [Wave_No]);

		if (Level [LevelNo].Props.Length > 0) {
			for (int i = 0; i < Level [LevelNo].Props.Length; i++) {
				Level [LevelNo].Props [i].SetActive (true);
			}
		}
			
		if (Level [LevelNo].Passengers.Length > 0) {
			for (int i = 0; i < Level [LevelNo].Passengers.Length; i++) {
				Level [LevelNo].Passengers [i].SetActive (true);

				// The integer Random.Range excludes its upper bound, so this picks 0, 1 or 2.
				Level [LevelNo].Passengers [i].GetComponent<Animator> ().SetInteger ("P_Animation", Random.Range (0, 3));

			}
		
		}

		Player = GameObject.Find ("FPS Player");
		Cam = GameObject.Find ("Main Camera");

		// The running enumerator is kept so it can be stopped on a win. Help_Sounds reassigns it
		// each cycle, so it always refers to the current run.
		StartCoroutine (Help_Cycle = Help_Sounds ());

	
	}

	void Update()
	{
		if (ChangePos) {
			
			// Moves at 3 units per second and stops once within 1 unit of the target, not exactly
			// on it.
			Player.transform.position = Vector3.MoveTowards (Player.transform.position, Level[LevelNo].Player_Positions[Position_No].transform.position, 3 * Time.deltaTime);

			if (Vector3.Distance (Player.transform.position, Level[LevelNo].Player_Positions[Position_No].transform.position) <= 1) {
				
				ChangePos = false;

			}

		}
	
	}

	public void Passenger_Died()
	{
		Passenger_Hit_Msg.SetActive (true);
		BlackScreen.SetActive (true); 

		StartCoroutine (Screen_Active ());

		gameObject.GetComponent<AudioSource> ().PlayOneShot (PassengerDied);
		StartCoroutine (Passenger_Died_GameFailed ());
	}

	IEnumerator Passenger_Died_GameFailed()
	{
		// The one-second delay lets the death sound and screen flash play before the player death
		// is reported.
		yield return new WaitForSeconds (1f);

		GPC.PlayerDead ();

	}


	public void LevelEnemySpawner (int Enemy_Num)
	{
	
		for (int I = 0; I <= Enemy_Num-1; I++) {

			// Spawned_Enemies runs on across waves, so each wave takes the next Enemy entries after the
			// last wave's. The Waves counts for a level must add up to no more than Enemy.Length,
			// and Paths must line up with Enemy by index.
			GameObject Current_Enemy = Level[LevelNo].Enemy[Spawned_Enemies];
			//Enemy Spawn 
			Current_Enemy.SetActive(true);
			Current_Enemy.tag = "Enemy";
			Current_Enemy.transform.parent = null;


			//Check of path avaliablity
			if (Level[LevelNo].Paths[Spawned_Enemies] != null) {
				
				// The path is set before DefineMovement_EnemyBehaviour configures the same
				// splineMove component.
				Current_Enemy.AddComponent<SWS.splineMove> ();
				Current_Enemy.GetComponent<SWS.splineMove> ().pathContainer = Level [LevelNo].Paths [Spawned_Enemies];
				DefineMovement_EnemyBehaviour(Level[LevelNo].Enemy[Spawned_Enemies]);

			} else {
				// Gives 0 or 1, choosing between the two idle animations.
				EnemyStart_Anim = Random.Range (0, 2);

				switch(EnemyStart_Anim){

				case 0:

					Current_Enemy.GetComponent<Enemy>().Anim_Check("Idle",true);
				break;

				case 1:

					Current_Enemy.GetComponent<Enemy>().Anim_Check("Idle2",true);
				break;
			
				}

			}


			Spawned_Enemies++;

			//No of Enemy in Wave
			Remaining_Enemies++;

		}
			


		// Wave_No is raised only after spawning, so from here on it holds the index of the next
		// wave. After the first wave dies it is 1, which picks Position_No = 0.
		Wave_No++;


		// Plays each time a wave spawns.
		gameObject.GetComponent<AudioSource> ().PlayOneShot (NeedAssistance);

	}

	public void Dead_EnemyCount(string EnemyType)
	{
		
		No_OfEnemies--;
		Remaining_Enemies--;


		// The outer test means enemies are still left in the level. The inner test means the
		// current wave is cleared.
		if (No_OfEnemies > 0) {

			if (Remaining_Enemies == 0) {
				
				print (LevelNo);
				// The level decides which cleared waves move the player. In level 6, clearing the
				// first wave leaves Wave_No at 1, which has no case there, so the next wave spawns
				// at once without a move. Clearing the second wave gives Position_No 0. Levels 8
				// and 10–19 allow up to four moves. Level 9, and any wave number without a case,
				// go straight to the spawn below.
				switch (LevelNo) {

				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 7:
                        switch (Wave_No)
                        {

                            case 1:

                                Position_No = 0;
                                StartCoroutine(Move_Player());
                                // Returns so the spawn below is skipped, because Move_Player
                                // spawns the next wave itself after its delay.
                                return;

                            case 2:

                                Position_No = 1;
                                StartCoroutine(Move_Player());
                                return;

                        }
				break;

				case 6:
					switch (Wave_No) {

					case 2:

						Position_No = 0;
						StartCoroutine (Move_Player ());
						return;

					case 3:

						Position_No = 1;
						StartCoroutine (Move_Player ());
						return;
					}
				
					break;

				case 8:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
                        print(Wave_No);
					switch (Wave_No) {

					case 1:

						Position_No = 0;
						StartCoroutine (Move_Player ());
						return;

					case 2:

						Position_No = 1;
						StartCoroutine (Move_Player ());
						return;

					case 3:

						Position_No = 2;
						StartCoroutine (Move_Player ());
						return;

					case 4:

						Position_No = 3;
						StartCoroutine (Move_Player ());
						return;
					}
				break;

				}
			

				LevelEnemySpawner(Level[LevelNo].Waves[Wave_No]);
			
			}
		
		
		}else{
			
			//Play The Winning Animation Of All
			if (Level [LevelNo].Passengers.Length > 0) {
				for (int i = 0; i < Level [LevelNo].Passengers.Length; i++) {

					Level [LevelNo].Passengers [i].GetComponent<Animator> ().SetBool("Won",true);

				
				}
			
			}

			StopCoroutine (Slow_Time ());
			// OnGameUp is a coroutine of the gameplay controller run on this component.
			StartCoroutine (GPC.OnGameUp ());

			BlackScreen.SetActive (true); 

			StartCoroutine (Screen_Active ());

			GameComplete = true;
			// GameComplete also stops Help_Sounds from starting itself again if it is already past
			// its last wait.
			StopCoroutine (Help_Cycle);

			gameObject.GetComponent<AudioSource> ().PlayOneShot (WinSound);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (Clappingsound);

		}

	}

	public void Out_OFAmmo_Function()
	{

		gameObject.GetComponent<AudioSource> ().PlayOneShot (Out_Ammo);
		

	}

	/// <summary>
	/// Flickers the black screen: off after 0.15 s, then back on after another 0.15 s, so it ends
	/// up shown.
	/// </summary>
	public IEnumerator Screen_Active()
	{
		yield return new WaitForSeconds (0.15f);
		BlackScreen.SetActive (false);
		yield return new WaitForSeconds (0.15f);
		BlackScreen.SetActive (true);

	}

	public IEnumerator Help_Sounds()
	{
		// Three waits of 3.5–5 s each make one cycle last about 10.5–15 s.
		yield return new WaitForSeconds (Random.Range (3.5f,5f));
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Help1_Sound);

		yield return new WaitForSeconds (Random.Range (3.5f,5f));
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Help2_Sound);

		yield return new WaitForSeconds (Random.Range (3.5f,5f));

		if (!GameComplete) {
			
			StartCoroutine (Help_Cycle = Help_Sounds ());
			
		}

	}

	public IEnumerator Slow_Time()
	{
		// After 0.1 s the player's Time_Slow flag is set, and Increase_Time clears it one second
		// later.
		yield return new WaitForSeconds (0.1f);
		FPS.Time_Slow = true;
		StartCoroutine (Increase_Time ());

	}

	public IEnumerator Increase_Time()
	{
		yield return new WaitForSeconds (1f);
		FPS.Time_Slow = false;

	}

	public IEnumerator Move_Player()
	{
		// Update starts moving the player half a second after this call. The next wave spawns one
		// second after that whether or not the player has arrived; at 3 units per second, that is
		// 3 units of travel.
		yield return new WaitForSeconds (0.5f);
		ChangePos = true;
		yield return new WaitForSeconds (1f);
		LevelEnemySpawner(Level[LevelNo].Waves[Wave_No]);

	}


	public void Passenger_hitSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (PassengerHit);
	}

	/// <summary>
	/// Switches the enemy to its run animation and Movement flag, then sets up the splineMove added
	/// by LevelEnemySpawner: a curved path, the onStart and moveToPath flags, speed 2.5, and 3D
	/// orientation along the path.
	/// </summary>
	public void DefineMovement_EnemyBehaviour(GameObject Current_Enemy)
	{
		
		Current_Enemy.GetComponent<Enemy>().Anim_Check("Run",true);
		Current_Enemy.GetComponent<Enemy>().Movement = true;
		SWS.splineMove _sm = Current_Enemy.GetComponent<SWS.splineMove>();

		_sm.pathType = Holoville.HOTween.PathType.Curved;
		_sm.onStart = true;
		_sm.moveToPath = true;
		_sm.speed = 2.5f;

		_sm.orientToPath = SWS.splineMove.OrientToPathType.to3D;

	}



}
