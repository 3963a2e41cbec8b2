/*
 * Drives one pooled enemy through each life. onSpawn resets its state, then startMovement runs a
 * mover that walks it toward the player, or toward the exit in PointAtoB missions. Reaching
 * stopDistance, being seen by the player, or an alert calls startFiring, which runs the startFire
 * loop and the OnStartingFire and OnGunFired hooks that subclasses override. setDamage ends the
 * life once: it updates the shared Constants and LMC counters, stops the coroutines, plays the
 * death handling and recycles the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyScript : MonoBehaviour
{

	/// <summary>
	/// Compared with Constants.UnitToKill_Id in OnTUnitDeath, and selects the COMMANDO branch of
	/// startFire.
	/// </summary>
	public LMC.UnitId unitId;
	/// <summary>
	/// Raised from setDamage after each death's handling; being static, its subscribers hear about
	/// every enemy.
	/// </summary>
	public static event System.Action OnEnemyKilled;

	#region VARIABLE

	/// <summary>
	/// The spawn health and the divisor for the health bar fraction, so setHealthBar relies on
	/// onSpawn having run.
	/// </summary>
	private float MAX_HEALTH;
	public Canon gun;
	public float rotationSpeed;
	public float moveSpeed;
	private GameObject target;
	public float health;
	/// <summary>
	/// Distance to targetTransform at which the movers stop walking and start firing.
	/// </summary>
	private float stopDistance;
	private Bullet hitBullet;


	private PlayerScript playerScript;

	/// <summary>
	/// Set by startFiring and cleared by stopFiring; the movers and sight checks read it so they do
	/// not start a second fire loop.
	/// </summary>
	private bool isFiring = false;

	private bool isAlive;
	private Transform targetTransform;
	private NavMeshAgent agent;
	/// <summary>
	/// In PointAtoB missions, coming within this many units of the exit counts as an escape.
	/// </summary>
	const float EXIT_DISTANCE_OFFSET = 5.0f;
	private float distance;
	public float fireRate;
	public float fireDamage;
	public float startDelay;
	private RaycastHit hit;
	public Transform firePosition;
	public GameObject MuzzleFlash;
	public GameObject fireComponent;
	public GameObject Head;
	public float recycleDelay;
	public AudioSource deathSound;
	public AudioSource secondaryDeathSound;
	public HudScript hud;
	/// <summary>
	/// Flips sign every frame in the movers, so the enemy is nudged a millionth of a unit to
	/// alternating sides.
	/// </summary>
	private float offsetForShake = -1f;
	public bool isRocket = false;
	/// <summary>
	/// While true, setDamage skips the health loss but still shows the bar and clears the first-hit
	/// state.
	/// </summary>
	private bool isInVul = false;
	public HealthScript healthScript;
	public bool isPlane;
	public bool isTank;
	public bool isCopter;
	public float planeFireDistance;
	public float planeReturnDistance;
	public float planeLookBackTime;
	public float movementSpeed;
	public AudioSource stepsSound;
	private bool isTUnit;
	public GameObject tUnitHalo;

	public SoldierAnimScript anim;

	private float orignalStopDistance;

	/// <summary>
	/// The spawn point this enemy holds; it is marked used on spawn and freed at death outside the
	/// tutorial.
	/// </summary>
	private SpawnPoint _point;

	public LayerMask layerMask;

	public float PlayerDistance;

	public bool Invulnerable { get { return isInVul; } set { isInVul = value; } }


	#endregion


	void Start ()
	{

	}

	public void onSpawn (float pHealth, float pStopDistamce, bool pTUnit, Transform exitTransform, SpawnPoint point)
	{
		Constants.UNITS_IN_SCENE++;
		// Sets the idle animation and silences the steps left over from a previous life.
		OnPositionReached ();
		// Pooled objects keep their field values between lives, so the per-life flags are reset
		// here.
		isFirstTime = true;
		Constants.totalSpawn++;
		isAttacked = false;
		if (point != null) {
			_point = point;
			point.isUsed = true;
		}
		healthScript = this.gameObject.GetComponent<HealthScript> ();

		// Example: a pHealth of 100 gives health and MAX_HEALTH of 100, so after 30 damage the bar
		// shows 70/100 = 0.7.
		MAX_HEALTH = health = pHealth;
		isAlive = true;
		isFiring = false;
		orignalStopDistance = pStopDistamce;


		if (agent == null)
			agent = gameObject.GetComponent<NavMeshAgent> ();

		// Death turns the agent off; a new life turns it back on, so the movers can walk it.
		if (agent != null)
			agent.enabled = true;

		// OnTriggerEnter, startFire and the PAB routines read playerScript in every mission; in a
		// PointAtoB mission the target is the exit.
		target = GameObject.FindGameObjectWithTag ("Player");
		targetTransform = target.transform;
		playerScript = target.GetComponent< PlayerScript> ();
		if (Constants.currentMissionType == Constants.MissionType.PointAtoB)
			targetTransform = exitTransform;
		stopDistance = pStopDistamce;
		// Death disables the collider; it is turned back on here so hits and triggers register
		// again.
		this.gameObject.collider.enabled = true;
		isTUnit = pTUnit;

		if (isTUnit && tUnitHalo != null)
			tUnitHalo.SetActive (true);

		if (Head != null)
			Head.SetActive (true);

		hud = GameObject.FindGameObjectWithTag ("Hud").GetComponent<HudScript> ();

		// Captured here because animateMuzzle shrinks the flash to zero, and each flash restarts
		// from this scale.
		if (MuzzleFlash != null)
			MuzzleScale = MuzzleFlash.transform.localScale;

		// With a patrol point, the enemy walks back and forth between partollPoint and
		// orignalPoint through pointReached and patrolReachedOrigin. This continues until sight,
		// an alert or damage cancels the tween.
		if (partollPoint != null) {
			anim.setAnimState (0);
			// The tween time equals the distance, so the walk runs at one unit per second; for
			// example, 8 units take 8 seconds.
			LeanTween.move (this.gameObject, partollPoint.position, Vector3.Distance (partollPoint.position, transform.position)).setOnComplete (pointReached);
		}
		// The bar stays hidden until the first damage, when setHealthBar turns it on.
		healthScript.enabled = false;

		// Outside the tutorial, the mover starts after 0.1 seconds instead of the configured
		// delay.
		if (!PreferenceManager.getGameTutorialShowin ()) {
			movementTime = 0.1f;
		}
		StartCoroutine ("startMovement");
	}

	/// <summary>
	/// After movementTime the mover starts by name: the plane's, the PointAtoB one or the plain one,
	/// NavMesh or Simple as stopMovement tells them apart.
	/// </summary>
	IEnumerator startMovement ()
	{
		yield return new WaitForSeconds (movementTime);
		// An enemy killed during the delay never starts moving.
		if (!isAlive)
			yield break;
		string mover = agent != null ? "NavMesh" : "Simple";
		if (isPlane)
			StartCoroutine ("planeStraightRoutine");
		else if (Constants.currentMissionType == Constants.MissionType.PointAtoB)
			StartCoroutine ("PABmoveToTarget" + mover);
		else
			StartCoroutine ("moveToTarget" + mover);
	}

	/// <summary>
	/// Runs at partollPoint: faces the origin using yaw only and, after a one-second pause, tweens
	/// back at one unit per second.
	/// </summary>
	void pointReached ()
	{
		transform.LookAt (orignalPoint.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		LeanTween.cancel (this.gameObject);
		LeanTween.move (this.gameObject, orignalPoint.position, Vector3.Distance (orignalPoint.position, transform.position)).setOnComplete (patrolReachedOrigin).setDelay (1);
	}

	void patrolReachedOrigin ()
	{
		transform.LookAt (partollPoint.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		LeanTween.move (this.gameObject, partollPoint.position, Vector3.Distance (partollPoint.position, transform.position)).setOnComplete (pointReached).setDelay (1);
	}

	/// <summary>
	/// Places the enemy at the spawn point, faces the reach point on the level plane, and after
	/// half a second walks there at one unit per second, going idle on arrival.
	/// </summary>
	void SetPositionAndMovement (SpawnPoint ThisPoint)
	{
		this.transform.position = ThisPoint.spawnPoint.position;
		this.transform.LookAt (ThisPoint.ReachPoint.position);
		this.transform.eulerAngles = new Vector3 (0, this.transform.eulerAngles.y, 0);
		LeanTween.move (this.gameObject, ThisPoint.ReachPoint.position, Vector3.Distance (ThisPoint.spawnPoint.position, ThisPoint.ReachPoint.position)).setOnComplete (OnPositionReached).setDelay (0.5f);
	}


	void OnPositionReached ()
	{
		anim.setAnimState (1);
		Methods.stopSound (stepsSound);
	}

	/// <summary>
	/// Each frame, while the player lives and gameplay runs, beyond stopDistance the agent is
	/// steered to the target. Within it, the enemy faces the target (tanks excepted) and starts
	/// firing once. If the player dies or gameplay stops, firing stops but the loop continues.
	/// </summary>
	IEnumerator moveToTargetNavMesh ()
	{
		while (true) {
			yield return new WaitForEndOfFrame ();
			offsetForShake *= -1f;
			anim.setAnimState (0);
			transform.Translate (0.000001f * offsetForShake, 0f, 0f);

			if (target != null) {
				if (!playerScript.isPlayerDead () && !Constants.hasGameplayStopped) {
					distance = Vector3.Distance (targetTransform.position, transform.position);

					if (distance > stopDistance) {
						if (PreferenceManager.getGameTutorialShowin ()) {
							
							anim.setAnimState (0);
						}
						if (gameObject.activeSelf && agent.enabled) {
							agent.destination = targetTransform.position;
						}
					} else {
						anim.setAnimState (1);
						if (!PreferenceManager.getGameTutorialShowin ()) {
							// Nothing in this loop turns the agent back on, so outside the
							// tutorial the enemy stays where it stopped for the rest of this life.
							agent.enabled = false;
						}
						if (!isFiring) {
							if (!isTank) {
								transform.LookAt (targetTransform.position);
							}
							startFiring ();
						}
					}
				} else {
					stopFiring ();
				}
			}

			yield return Methods._sync (this);
		}
	}

	private Vector3 MuzzleScale;
	/// <summary>
	/// The mover used without an agent: it turns toward the player at rotationSpeed and moves
	/// forward at moveSpeed per second until within stopDistance.
	/// </summary>
	IEnumerator moveToTargetSimple () {
		customLookAt ();
		while (true) {
			yield return new WaitForEndOfFrame ();
			offsetForShake *= -1f;
			
			transform.Translate (0.000001f * offsetForShake, 0f, 0f);
			if (target != null) {
				if (!playerScript.isPlayerDead () && !Constants.hasGameplayStopped) {
					distance = Vector3.Distance (targetTransform.position, transform.position);
					if (distance > stopDistance) {
						transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - transform.position), rotationSpeed * Time.deltaTime);
						transform.position += transform.forward * moveSpeed * Time.deltaTime;
						// The height is reset to 55 every frame, whatever the tilt of the forward
						// vector.
						transform.position = new Vector3 (transform.position.x, 55, transform.position.z);

					} else if (!isFiring) {
						startFiring ();
						// stopMovement stops this coroutine by name, so the enemy does not resume
						// walking if the player later moves away.
						stopMovement ();
					}
				} else {
					if (isFiring) {
						stopFiring ();
					}
				}
			}          
			yield return Methods._sync (this);
		}
	}

	/// <summary>
	/// Flies straight along its heading at movementSpeed. The first time it comes inside
	/// planeFireDistance it starts firing. Once it is past planeReturnDistance after that, it turns
	/// 180 degrees over planeLookBackTime and faces the player for another pass.
	/// </summary>
	IEnumerator planeStraightRoutine ()
	{
		customLookAt ();
		float distance = Vector3.Distance (transform.position, target.transform.position);
		bool hasFired = false;

		while (true) {
			yield return null;
			transform.position += transform.forward * movementSpeed * Time.deltaTime;
			distance = Vector3.Distance (transform.position, target.transform.position);
			if (!hasFired) {
				if (distance < planeFireDistance) {
					hasFired = true;
					if (!isFiring)
						startFiring ();
				}
			} else {
				
				if (distance > planeReturnDistance) {
					// hasFired is cleared at once so the turn starts only once. On later passes
					// isFiring is still true, so the existing startFire loop simply carries on.
					LeanTween.rotateY (gameObject, transform.eulerAngles.y + 180f, planeLookBackTime).setOnComplete (OnRotationComplete);
					hasFired = false;
				}
			}
			yield return Methods._sync (this);
		}
	}

	public void OnRotationComplete () {
		Debug.Log ("OnRotationComplete");
		customLookAt ();
	}

	/// <summary>
	/// Faces the player, then zeroes pitch and roll so only the heading changes.
	/// </summary>
	void customLookAt ()
	{
		transform.LookAt (target.transform.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}

	void stopFiring ()
	{
		isFiring = false;
		// Stopping by name ends every startFire run on this behaviour.
		StopCoroutine ("startFire");
	}

	void startFiring ()
	{
		isFiring = true;
		// OnStartingFire runs before the loop, so subclass setup is in place before the first
		// shot.
		OnStartingFire ();
		StartCoroutine ("startFire");
	}

	public bool isAttacked = false;
	void OnTriggerEnter (Collider collider)
	{
		// A weapon hit counts only within 3 units of the player, and it disables that weapon
		// collider after one hit.
		if (collider.tag.Equals ("Weapon") && Vector3.Distance (transform.position, playerScript.transform.position) < 3f) {
			setDamage (50f);
			isAttacked = true;
			collider.enabled = false;
			playerScript.controlScript.animateBloodSplat (collider.transform.position);
		} else if (collider.name.Equals ("A_Explosion")) {
			if (!PreferenceManager.getGameTutorialShowin ())
				Invulnerable = false;
			setDamage (Constants.AIRSTRIKE_DAMAGE);

		} else if (collider.name.Equals ("Mine")) {
			MineItemScript mineCompo = collider.GetComponent<MineItemScript> ();
			setDamage (mineCompo.Damage);
			if (mineCompo != null)
				mineCompo.onRecycle ();
		} else if (collider.name.Equals ("P_Explosion")) {
			setDamage (Constants.LASER_DAMAGE);
		}

		if (Constants.currentMissionType == Constants.MissionType.PointAtoB && collider.name.Equals (Constants.N_EXITTRIGGER)) {
			PABRecycle ();
		}

	}

	public Transform partollPoint;

	public Transform orignalPoint;

	/// <summary>
	/// The player counts as seen when the angle from this enemy's forward is under half of
	/// fieldOfViewAngle and the enemy's model is visible on screen. For example, 54 degrees against
	/// 110/2 = 55 is seen.
	/// </summary>
	void OnTriggerStay (Collider other)
	{

		if (other.gameObject.name.Equals ("Player")) {
			Vector3 vector = other.transform.position - transform.position;
			float angle = Vector3.Angle (vector, transform.forward);
			if (angle < (fieldOfViewAngle * 0.5f)) {
				if (healthScript.renderObject.renderer.isVisible) {
					// Seeing the player ends the patrol walk.
					if (LeanTween.isTweening (gameObject)) {
						LeanTween.cancel (gameObject);
						OnPositionReached ();
					}
					transform.LookAt (targetTransform.position);
					// A knifed enemy does not restart firing from sight, nor does one already firing.
					if (!isAttacked && !isFiring) {
						startFiring ();
					}
				}
			}
		}
	}


	public float fireDistance = 10.0f;
	public float movementTime = 10.0f;
	/// <summary>
	/// The full width of the sight cone, in degrees.
	/// </summary>
	public float fieldOfViewAngle = 110f;

	/// <summary>
	/// Shows the bar and sets it to the remaining fraction of MAX_HEALTH; after death it does
	/// nothing.
	/// </summary>
	void setHealthBar ()
	{
		if (!isAlive)
			return;

		healthScript.enabled = true;
		healthScript.setHealth (health / MAX_HEALTH);
	}

	/// <summary>
	/// Shared by getAlert and setDamage, so whichever runs first cancels the patrol; after that,
	/// getAlert does nothing.
	/// </summary>
	bool isFirstTime = true;

	public void getAlert ()
	{
		if (isFirstTime) {
			isFirstTime = false;
			transform.LookAt (targetTransform.position);
			// The first shot of startFire then comes 1 to 3 seconds after the alert.
			startDelay = Random.Range (1f, 3f);
			if (LeanTween.isTweening (gameObject)) {
				LeanTween.cancel (gameObject);
				OnPositionReached ();
			}
			startFiring ();
		}
	}

	public void setDamage (float damage)
	{
		if (!Invulnerable)
			health -= damage;
		setHealthBar ();

		if (isFirstTime) {
			isFirstTime = false;
			if (LeanTween.isTweening (gameObject)) {
				LeanTween.cancel (gameObject);
				OnPositionReached ();
			}
		}

		if (health <= 0) {

			// The isAlive check makes the death handling run only once, even if more damage
			// arrives before recycling.
			if (isAlive) {
				RunSneakSwitcher.GetInstance ().EnemyCount--;
				LMC.g_enemiesKilled++;
				LMC.g_enemyUnitsRemaining--;
				Constants.UNITS_IN_SCENE--;
				healthScript.enabled = false;
				if (Head != null)
					Head.SetActive (false);
				isAlive = false;
				transform.collider.enabled = false;
				stopFiring ();
				stopMovement ();
				if (agent != null) {
					agent.enabled = false;
				}
				// Example: a kill from 40 units away is more than 35, so the HUD shows the
				// distance-shot notice.
				float FiredDist = Vector3.Distance (playerScript.gameObject.transform.position, this.gameObject.transform.position);
				if (FiredDist > 35f) {
					hud.ShowDistanceShot ();
				}
				playDeathAnimation ();
				LeanTween.cancel (this.gameObject);
				if (Constants.currentMissionType == Constants.MissionType.KillTUnit) {
					OnTUnitDeath ();

				}
				if (EnemyScript.OnEnemyKilled != null) {
					EnemyScript.OnEnemyKilled ();
				}
				StartCoroutine ("recycleSelf");
			}

		} else {
			// A non-lethal hit sets animation state 4, and recover restores state 1 after 0.4
			// seconds.
			anim.setAnimState (4);
			StartCoroutine ("recover");
		}
	}

	IEnumerator recover ()
	{
		yield return new WaitForSeconds (0.4f);
		anim.setAnimState (1);
	}

	/// <summary>
	/// Stops the plane mover and the ground mover that matches the agent's presence; the PointAtoB
	/// movers end through their own loop conditions.
	/// </summary>
	void stopMovement ()
	{
		StopCoroutine ("planeStraightRoutine");
		if (agent != null) {
			StopCoroutine ("moveToTargetNavMesh");
		} else {
			StopCoroutine ("moveToTargetSimple");
		}
	}

	IEnumerator recycleSelf ()
	{
		// The wait gives the death sound and animation time before the object returns to the pool.
		yield return new WaitForSeconds (recycleDelay);
		this.Recycle<EnemyScript> ();
	}

	public virtual void playDeathAnimation ()
	{
		if (_point != null && !PreferenceManager.getGameTutorialShowin ())
			_point.isUsed = false;
		// Soldier deaths alternate between the two sounds through the shared Constants.soundBool,
		// so two soldiers dying in a row use different clips.
		if (this.name.Contains ("Soldier")) {
			if (Constants.soundBool) {
				Methods.playSound (deathSound);
				Constants.soundBool = false;
			} else {
				Methods.playSound (secondaryDeathSound);
				Constants.soundBool = true;
			}
		} else {
			Methods.playSound (deathSound);
		}


		// setDamage decrements the remaining count before calling this method, so a value below 1
		// means this was the last enemy.
		if (LMC.g_enemyUnitsRemaining < 1) {
			StartCoroutine (PlayKillShot ());

		}
	}

	/// <summary>
	/// After 0.3 seconds, stops gameplay, slows time to a tenth and spins the HUD camera effect;
	/// onComplete then restores time and completes the level.
	/// </summary>
	IEnumerator PlayKillShot ()
	{
		yield return new WaitForSeconds (0.3f);
		Constants.hasGameplayStopped = true;
		Time.timeScale = 0.1f;
		hud.cameraEffect.SetActive (true);
		LeanTween.rotateY (hud.cameraEffect, -400f, 1f).setOnComplete (onComplete);
	}

	void onComplete ()
	{
		Time.timeScale = 1f;
		hud.switchHandler.OnLevelComplete ();
	}




	/// <summary>
	/// After 1.2 seconds, sets the kill-shot flag if exactly one enemy remains.
	/// </summary>
	IEnumerator setkillShot ()
	{
		yield return new WaitForSeconds (1.2f);
		if (LMC.g_enemyUnitsRemaining == 1) {
			Constants.isKillShot = true;
		}
	}

	/// <summary>
	/// Runs until the player dies or stopFiring stops it. For non-Commando units, a ray is cast
	/// forward from 1.5 units above the enemy's origin, and any hit on layerMask counts as a shot.
	/// The player takes damage when the hit object's name contains Player, or when the player is
	/// above y 3 and this enemy is on screen. Commando units skip the ray and leave the shot to
	/// OnGunFired.
	/// </summary>
	IEnumerator startFire ()
	{
		anim.setAnimState (1);
		yield return new WaitForSeconds (startDelay);
		while (!playerScript.isPlayerDead()) {
			lookAtPlayer ();
			PlayerDistance = getDistanceFromPlayer ();


			if (PlayerDistance < fireDistance) {

				if (unitId != LMC.UnitId.COMMANDO) {
					Vector3 firePos = new Vector3 (this.transform.position.x, this.transform.position.y + 1.5f, this.transform.position.z);
					Debug.DrawRay (firePos, this.transform.forward * 500, Color.red,10);

					if (Physics.Raycast (firePos, transform.forward, out hit, 5000, layerMask)) {
						Debug.Log ("ColliderObject" + hit.collider.gameObject);
						OnGunFired ();
						if (hit.collider.gameObject.name.Contains ("Player")) {
							transform.LookAt (targetTransform.position);
							playerScript.setDamage (fireDamage, false);
						} else {
							if (playerScript.gameObject.transform.position.y > 3 && healthScript.renderObject.renderer.isVisible) {
								transform.LookAt (targetTransform.position);
								playerScript.setDamage (fireDamage, false);
							}
						}
					}
				} else if (unitId == LMC.UnitId.COMMANDO) {
					OnGunFired ();
					
				}
			} else {
				Debug.Log("Distance" + PlayerDistance);
			}
			// Each try waits fireRate seconds, including tries made out of range.
			yield return new WaitForSeconds (fireRate);
		}
	}

	void Update ()
	{
		// Keeps the rigidbody awake every frame; a sleeping rigidbody can stop trigger callbacks
		// such as OnTriggerStay.
		this.rigidbody.WakeUp ();
	}

	public float getDistanceFromPlayer ()
	{
		return Vector3.Distance (this.transform.position, playerScript.gameObject.transform.position);
	}

	public virtual void OnGunFired ()
	{
	}

	public virtual void OnStartingFire ()
	{
	}

	/// <summary>
	/// Shows the flash at its spawn-time scale, shrinks it to zero over 0.1 seconds, then hides it.
	/// </summary>
	public void animateMuzzle ()
	{
		MuzzleFlash.SetActive (true);
		MuzzleFlash.transform.localScale = MuzzleScale;
		LeanTween.scale (MuzzleFlash, Vector3.zero, 0.1f).setOnComplete (onMuzzleComplete);
	}

	void onMuzzleComplete ()
	{
		MuzzleFlash.SetActive (false);
	}

	public GameObject getTarget ()
	{
		return target;
	}

	/// <summary>
	/// Counts deaths of the unit type the mission names. When the count reaches Total_UnitToKill
	/// (for example, the third of 3), gameplay stops and the level completes. Returning early once
	/// gameplay has stopped keeps a later death from completing the level twice.
	/// </summary>
	public void OnTUnitDeath ()
	{
		if (Constants.hasGameplayStopped)
			return;

		if ((int)unitId == Constants.UnitToKill_Id) {
			Constants.UnitToKill_Count++;

			if (tUnitHalo != null)
				tUnitHalo.SetActive (false);
			if (Constants.UnitToKill_Count == Constants.Total_UnitToKill) {
				Constants.hasGameplayStopped = true;
				hud.switchHandler.OnLevelComplete ();
			}
		}
	}

	#region PointAToB

	/// <summary>
	/// distance is updated after the check, so each frame's escape test uses the previous frame's
	/// value. Once the loop ends through death, player death or stopped gameplay, the agent is
	/// stopped.
	/// </summary>
	IEnumerator PABmoveToTargetNavMesh ()
	{
		float distance = Vector3.Distance(this.transform.position, targetTransform.position);
		while (!playerScript.isPlayerDead () && isAlive && !Constants.hasGameplayStopped) {
			yield return new WaitForEndOfFrame ();
			agent.destination = targetTransform.position;
			if (distance <= EXIT_DISTANCE_OFFSET) {
				PABRecycle ();
			}
			distance = Vector3.Distance (this.transform.position, targetTransform.position);
			yield return Methods._sync (this);
		}
		agent.Stop ();
	}

	/// <summary>
	/// Walks straight at the exit without an agent, turning at rotationSpeed, and counts an escape
	/// within EXIT_DISTANCE_OFFSET.
	/// </summary>
	IEnumerator PABmoveToTargetSimple () {
		float distance = Vector3.Distance(this.transform.position, targetTransform.position);

		while (!playerScript.isPlayerDead () && isAlive && !Constants.hasGameplayStopped) {
			yield return new WaitForEndOfFrame ();

			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (targetTransform.position - transform.position), rotationSpeed * Time.deltaTime);
			transform.position += transform.forward * moveSpeed * Time.deltaTime;

			if (distance <= EXIT_DISTANCE_OFFSET) {
				PABRecycle ();
			}
			distance = Vector3.Distance(this.transform.position, targetTransform.position);

			yield return Methods._sync (this);
		}
	}

	/// <summary>
	/// Each escape counts toward Constants.PAB_UnitToEscape; reaching it stops gameplay and shows
	/// game over. The enemy returns to the pool in either case.
	/// </summary>
	void PABRecycle ()
	{
		Constants.PAB_CurrentEscapeCount++;
		if (Constants.PAB_CurrentEscapeCount >= Constants.PAB_UnitToEscape) {
			Constants.hasGameplayStopped = true;
			hud.gameOver ();
		}

		this.Recycle<EnemyScript> ();
	}

	#endregion
	#region TUTORIAL

	public void lookAtPlayer ()
	{
		transform.LookAt (playerScript.transform.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}

	/// <summary>
	/// Alerts every object tagged enemy, each of which must carry an EnemyScript; the isFirstTime
	/// flag in getAlert makes repeated alerts do nothing.
	/// </summary>
	void AlertAllUnits ()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy");
		for (int i = 0; i < enemies.Length; i++) {
			enemies [i].GetComponent<EnemyScript> ().getAlert ();
		}
	}

	Transform OriginalPointTutorial;

	/// <summary>
	/// Walks to partollPoint at one unit per second, then faces orignalPoint and idles; unlike the
	/// patrol loop, it does not walk back.
	/// </summary>
	public void AnimateTutorialMovement (Transform partollPoint, Transform orignalPoint) {
		OriginalPointTutorial = orignalPoint;
		anim.setAnimState (0);
		LeanTween.move (this.gameObject, partollPoint.position, Vector3.Distance (partollPoint.position, transform.position)).setOnComplete (AnimatePointReachedInTutorial);
	}

	void AnimatePointReachedInTutorial () {
		transform.LookAt (OriginalPointTutorial.position);
		anim.setAnimState (1);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		LeanTween.cancel (this.gameObject);
	}
	#endregion

}
