/*
 * Runs one enemy soldier's combat loop in a Unity scene. Start reads the level number and scene
 * objects, then Alert begins a repeating cycle: Fire waits a few seconds, then picks a pause or
 * cover move from CurrentState and Cover, and ends by calling Call_Fire, which starts Fire again.
 * Update applies per-frame movement from the direction flags that these coroutines set.
 * ApplyDamage either sends the enemy into the hit reaction and alerts it, or credits score once
 * and stops every coroutine through DeadEnemy. All animation passes through Anim_Check and
 * Anim_Check_Count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {

	Enemy_Controller EC;

	[Space(5)]
	[Header ("\t ENEMY STATES")]
	public AttackingState CurrentState;

	[Space(5)]
	public bool Alert_Check;
    public Animator Enemy_Enim;
	
	[Space(5)]
	public SWS.splineMove SPM;
	bool Check;
	bool KillCheck;
	bool LeftCheck;
	bool RightCheck;
	bool FirstTimeCheck;
	bool ForwardCheck;
	bool BackwardCheck;
	bool FireCheck;

	/// <summary>
	/// Compared with "Right", "Left", "Forward" and "Backward"; any other text gives a Hide enemy
	/// no movement in Fire or Stop_Movement.
	/// </summary>
	public string Cover;
	public bool Movement;
	public bool Roll;
	int Hide_Value;
	int Firing_T;
	public int Hide_Type;

	float Health = 50;
	float Move_Speed = 1f;

	public GameObject Player;
	public GameObject Muzzle;
	GameObject HealthBox;
	public LeanColliderDamage LCD;
	AudioClip FireSound;
	public AudioClip[] EnemySounds;
	public Image HealthBar;

	public int Score;
	public int Bonus;

	public enum AttackingState {
		Idle,
		Crouch,
		Hide,
		Move_Forward,
		Move_Back
	}

	void Awake ()
	{
		Enemy_Enim = this.gameObject.GetComponent<Animator> ();
	}
	void Start ()
	{
		Enemy_Enim = this.gameObject.GetComponent<Animator> ();
		SPM = this.gameObject.GetComponent<SWS.splineMove> ();

		EC = GameObject.Find ("SceneController").GetComponent<Enemy_Controller> ();
		LCD = FindObjectOfType<LeanColliderDamage> ();

		// These add to the Inspector values. With LevelNo 2, Score gains 150 and Bonus gains 15.
		Score += 50 * (EC.LevelNo + 1);
		Bonus += 5 * (EC.LevelNo + 1);

		// The bar and its box stay hidden until the first Fire or the first non-lethal hit.
		HealthBar = this.gameObject.transform.FindChild ("Health").gameObject.transform.FindChild ("HealthBox").gameObject.transform.FindChild ("H").gameObject.GetComponent<Image> ();
		HealthBox = this.gameObject.transform.FindChild ("Health").gameObject;
		HealthBar.enabled = false;
		HealthBox.SetActive (false);

		Player = GameObject.Find ("FPS Player");
		if (!Movement) {
			Anim_Check ("Run", false);
		}

		// The int overload excludes the upper bound, so the clip comes from index 3, 4 or 5.
		FireSound = EnemySounds [Random.Range (3, 6)];

		Alert_Enemy ();
	}

	public void Alert_Enemy ()
	{
		// Only enemies without a spline mover alert on a 3 to 5 second timer. Spline enemies alert
		// when Update sees them reach waypoint 2.
		if (this.gameObject.GetComponent<SWS.splineMove> () == null) {
			Invoke ("Alert", Random.Range (3, 6));
		}
	}

	void Update ()
	{
		if (!Alert_Check && Movement) {
			// Waypoint 1 starts the dive when Roll is set. Waypoint 2 starts the alert.
			switch (SPM.currentPoint) {
				case 1: 
					if (Roll) { 
						Anim_Check ("Dive", true);
					}
					break;
				case 2: 	
					Alert ();
					break;
			}
		}

		if (LeftCheck) {
			// Hide value 2 is the moving pose. It is set only when the value differs, so the
			// parameter is not rewritten every frame.
			if (Enemy_Enim.GetInteger ("Hide") != 2) { Anim_Check_Count ("Hide", true, 2); }
			// Translate uses local axes, and Move_Speed is in units per second because it is
			// scaled by frame time.
			this.gameObject.transform.Translate (Vector3.left * Time.deltaTime * Move_Speed);
		}
		if (RightCheck) {
			if (Enemy_Enim.GetInteger ("Hide") != 2) { Anim_Check_Count ("Hide", true, 2); }
			this.gameObject.transform.Translate (Vector3.right * Time.deltaTime * Move_Speed);
		}

		if (ForwardCheck) {
			if (!Enemy_Enim.GetBool ("Run_Fwd")) {
				Anim_Check ("Run_Fwd", true);
			}
			this.gameObject.transform.Translate (Vector3.forward * Time.deltaTime * Move_Speed); 
		}
		if (BackwardCheck) {
			if (!Enemy_Enim.GetBool ("Run_Back")) {
				Anim_Check ("Run_Back", true);
			}
			this.gameObject.transform.Translate (Vector3.back * Time.deltaTime * Move_Speed);
		}
	}

	public void Alert ()
	{
		// A hit, the Invoke and waypoint 2 may each call this; only the first starts the fire loop.
		if (Alert_Check) return;
		Alert_Check = true;
		Turn_off_StartAnimations ();
		this.gameObject.transform.LookAt (Player.transform.position);
		Anim_Check ("Attack", true);
		FireCheck = true;
		StartCoroutine (FiringSound ());
		Attack_Defend ();
		StartCoroutine (AttackOnPlayer ());

		Muzzle.SetActive (true);
		// Gives 2 or 3 whole seconds of fire per burst.
		Firing_T = Random.Range (2, 4);
		StartCoroutine (Fire ());
	}
		
	/// <summary>
	/// After the burst, each state branch ends by calling Call_Fire, which restarts this coroutine
	/// and keeps the cycle going until DeadEnemy stops all coroutines. The Move_Forward and
	/// Move_Back states have no branch here, so they fire only once.
	/// </summary>
	IEnumerator Fire ()
	{
		HealthBar.enabled = true;
		HealthBox.SetActive (true);
		yield return new WaitForSeconds (Firing_T);
		Anim_Check ("Attack", false);
		FireCheck = false;
		switch (CurrentState) {
			case (AttackingState.Idle):
				StartCoroutine (Stop_Idle ());
				break;
			case (AttackingState.Crouch):
				StartCoroutine (Stop_Crouch ());
				break;
			case (AttackingState.Hide):
				switch (Cover) {
					case ("Right"):
						RightCheck = true;
						break;
					case ("Left"):
						LeftCheck = true;
						break;
					case ("Forward"):
						// Hide values 3 and 4 are the poses that Attack_Defend applies while
						// running forward or back.
						Hide_Value = 3;
						ForwardCheck = true;
						Move_Speed = 0.5f;
						Anim_Check ("Run_Fwd", true);
						break;
					case ("Backward"):
						Hide_Value = 4;
						BackwardCheck = true;
						Move_Speed = 0.5f;
						Anim_Check ("Run_Back", true);
						break;
				}
				StartCoroutine (Stop_Movement ());
				break;
		}
		Muzzle.SetActive (false);
		Attack_Defend ();
	}
	IEnumerator Stop_Idle ()
	{
		yield return new WaitForSeconds (Random.Range (2f, 3f));
		Anim_Check ("Idle2", false);
		Call_Fire ();
	}
	IEnumerator Stop_Crouch ()
	{
		yield return new WaitForSeconds (Random.Range (2f, 3f));
		Anim_Check ("Crouch", false);
		Call_Fire ();
	}
	void Call_Fire ()
	{
		Anim_Check ("Attack", true);
		FireCheck = true;
		Muzzle.SetActive (true);
		StartCoroutine (AttackOnPlayer ());
		StartCoroutine (Fire ());
		StartCoroutine (FiringSound ());
	}
	IEnumerator FiringSound ()
	{
		// Reschedules itself every 0.15 seconds while FireCheck is true, so setting FireCheck
		// false ends the sound loop after one more shot.
		yield return new WaitForSeconds (.15f);
		this.gameObject.GetComponent<AudioSource> ().PlayOneShot (FireSound);
		this.gameObject.GetComponent<AudioSource> ().volume = .45f;
		if (FireCheck) {
			StartCoroutine (FiringSound ());
		}
	}
	IEnumerator Stop_Movement ()
	{
		// The same t times both the move out and the move back, so a Left or Right enemy returns
		// to about where it started.
		float t = Random.Range (0.5f, 1f);
		yield return new WaitForSeconds (t);
		Stop_LeftRight ();
		Anim_Check_Count ("Hide", true, 1);
		Muzzle.SetActive (false);

		yield return new WaitForSeconds (1.5f);
		switch (Cover) {
			case ("Right"): 
				LeftCheck = true;
				Anim_Check_Count ("Hide", true, 2);
				break;
			case ("Left"): 
				RightCheck = true;
				Anim_Check_Count ("Hide", true, 2);
				break;
			case ("Forward"):
				yield return new WaitForSeconds (1);
				Anim_Check ("Run_Fwd", false);
				// Swapping Cover makes the next cycle move in the opposite direction.
				Cover = "Backward";
				ForwardCheck = false;
				break;
			case ("Backward"):
				yield return new WaitForSeconds (1);
				Anim_Check ("Run_Back", false);
				Cover = "Forward";
				BackwardCheck = false;
				break;
		}

		yield return new WaitForSeconds (t);
		Stop_LeftRight ();
		// Hide value 5 is the pose set just before firing resumes.
		Anim_Check_Count ("Hide", true, 5);
		Call_Fire ();
	}
	void Stop_LeftRight ()
	{
		LeftCheck = false;
		RightCheck = false;
	}
	void Attack_Defend ()
	{
		Anim_Check ("Alert", false);
		switch (CurrentState) {
			case (AttackingState.Idle):
				Anim_Check ("Idle2", true);
				break;
			case (AttackingState.Hide):
				Anim_Check_Count ("Hide", true, Hide_Value);
				break;
			case (AttackingState.Crouch):
				Anim_Check ("Crouch", true);
				break;
			case (AttackingState.Move_Forward):
				Anim_Check ("Run_Fwd", true);
				break;
			case (AttackingState.Move_Back):
				Anim_Check ("Run_Back", true);
				break;
		}
	}
	void Turn_off_StartAnimations ()
	{
		Anim_Check ("Idle", false);
		Anim_Check ("Idle2", false);
		Anim_Check ("Dive", false);
		Anim_Check ("Run", false);
	}
	/// <summary>
    /// This method will trigger the enemy damage.  This is how the enemy will take damage when the user trigger
    /// on the enemy.  
    /// </summary>
    /// <param name="Damage">Damage.</param>
	public void ApplyDamage (float Damage)
	{
		this.gameObject.GetComponent<AudioSource> ().volume = 1f;
		FireCheck = false;
		// The hit is lethal when Damage + 1 exceeds the remaining Health. For example, with 50
		// health, a 49.5 hit gives 50.5 > 50, which kills, while a 49 hit does not.
		if (Damage + 1 > Health) {
			// KillCheck makes sure the score, the dead count and the death sound happen once, even
			// if lethal hits keep arriving during the 5 seconds before the object is destroyed.
			if (!KillCheck) {
				FindObjectOfType<GamePlayController> ().addScoreBonus (Score, Bonus);
				EC.Dead_EnemyCount (this.gameObject.tag);
				DeadEnemy ();
				HealthBox.SetActive (false);
				KillCheck = true;
				this.gameObject.GetComponent<AudioSource> ().PlayOneShot (EnemySounds [2]);

				// Cancels a pending timed Alert so a dead enemy does not wake up.
				CancelInvoke ("Alert");
			}
		} else {
			HealthBar.enabled = true;
			HealthBox.SetActive (true);
			Health -= Damage;
			Move_Speed = 0.25f;
			// Each surviving hit removes a fixed fifth of the bar, whatever the damage.
			HealthBar.fillAmount -= 0.2f;
			Anim_Check ("Attack", false);
			// Picks hit reaction 0 or 1. Attack_Again sets it to 2 after a second.
			Anim_Check_Count ("Hit", true, Random.Range (0, 2)); 

			if (Movement) {
				this.gameObject.GetComponent<SWS.splineMove> ().Stop ();
				StopCoroutine (Stop_Movement ());
				StopCoroutine (Fire ());
			}
			// Alert returns early once Alert_Check is set, so this only alerts an enemy that was
			// shot before any other trigger reached it.
			if (!FirstTimeCheck) {
				Alert ();
				FirstTimeCheck = true;
			}
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (EnemySounds [1]);
			StartCoroutine (Attack_Again ());
		}
	}
	void DeadEnemy ()
	{
		// Stopping all coroutines ends the fire cycle and the sound loop. The collider is then
		// disabled so no further hits register.
		this.StopAllCoroutines ();
		Anim_Check ("Attack", false);
		LeftCheck = false;
		RightCheck = false;
		this.gameObject.GetComponent<BoxCollider> ().enabled = false;
		FireCheck = false;
		Anim_Check ("Attack", false);

		Anim_Check_Count ("Hit", true, 2);
		Anim_Check_Count ("Death", true, Random.Range (0, 2));
		if (Movement) {
			this.gameObject.GetComponent<SWS.splineMove> ().Stop ();
		}
		GameConstants.setGameSoldiers ();
		GameConstants.setDailySoldiers (1);
		Muzzle.SetActive (false);
		// The 5 second delay lets the death animation play before the object is removed.
		Destroy (this.gameObject, 5f);
	}
	IEnumerator Attack_Again ()
	{
		yield return new WaitForSeconds (1);
		Anim_Check ("Attack", true);
		Anim_Check_Count ("Hit", true, 2);
	}
	public void Anim_Check (string Check, bool Y_N)
	{
		switch (Y_N.ToString ()) {
			case ("True"):
				Enemy_Enim.SetBool (Check, true);
				break;
			case ("False"):
				Enemy_Enim.SetBool (Check, false);
				break;
		}
	}
	IEnumerator AttackOnPlayer ()
	{
		yield return new WaitForSeconds (.5f);
		// The player damage depends on the stored "GPSeries" value, with "Primary" as the default.
		// Any other stored value deals no damage.
		switch(PlayerPrefs.GetString("GPSeries", "Primary")){
		case "Primary" :
			LCD.ApplyDamage (5);
			break;
		case "Secondary" :
			LCD.ApplyDamage (6.5f);
			break;
		case "Third" :
			LCD.ApplyDamage (5);
			break;
		}
	}
	/// <summary>
	/// When Y_N is false, Value is ignored and the parameter is set to 0.
	/// </summary>
	public void Anim_Check_Count (string Check, bool Y_N, int Value)
	{
		switch (Y_N.ToString ()) {
			case ("True"):
				Enemy_Enim.SetInteger (Check, Value);
				break;
			case ("False"):
				Enemy_Enim.SetInteger (Check, 0);
				break;
		}
	}
}
