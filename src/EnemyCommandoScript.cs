/*
 * A rocket-firing enemy built on the shared enemy behaviour. When firing starts, it silences its
 * steps, records the gun's resting scale and announces its first sighting to the HUD. Each shot
 * taken while the player is within fireDistance waits 0.2 seconds, launches a pooled rocket,
 * squashes the gun and tweens it back. Half a second later the enemy returns to the idle
 * animation.
 */
using UnityEngine;
using System.Collections;

public class EnemyCommandoScript : EnemyScript
{
	const float speed = 200f;
	public GameObject gunObject;
	public GameObject model;
	Vector3 baseGunScale;
	EnemyRocketScript rocket;

	public void onSpawn(){
		Methods.playSound(this.stepsSound);
	}

	public override void OnStartingFire ()
	{
		Methods.stopSound(this.stepsSound);
		// Fire squashes the gun relative to this scale and tweens back to it, so Fire depends on
		// OnStartingFire having run first.
		baseGunScale = gunObject.transform.localScale;
		anim.setAnimState (2);
		if(!PreferenceManager.IsEnemey2){
			PreferenceManager.IsEnemey2 = true;
			Debug.Log("For 1st Time" + this.gameObject.name);
			Constants.NEW_UNIT_NAME = "Rocket Enemy";
			Methods.getHud().onNewUnitSpawn();
		}
	}

	public override void OnGunFired ()
	{
		PlayerDistance = getDistanceFromPlayer ();
		if (PlayerDistance<fireDistance) {
			base.OnGunFired ();
			StartCoroutine ("Fire");
		}
	}

	/// <summary>
	/// The base death handling (spawn-point release, death sound, kill shot) plus the rocket kill
	/// bonus.
	/// </summary>
	public override void playDeathAnimation ()
	{
		base.playDeathAnimation ();
		Constants.killBonus += Methods.getRandomNumber (8, 12);
		Constants.kill_count_rocket++;
		anim.setAnimState (3);
		Methods.stopSound(this.stepsSound);
		Constants.total_kill++;
		if(PreferenceManager.getGameTutorialShowin())
			GAManager.Instance.LogDesignEvent("Level"+(PreferenceManager.getLevelNumber().ToString())+":Enemy"+(Constants.total_kill.ToString()));
	}

	IEnumerator Fire ()
	{
		anim.setAnimState (2);
		yield return new WaitForSeconds (0.2f);
		Debug.Log ("Fire");
		rocket = PoolHandler.Instance.getEnemyRocket (firePosition.position);
		rocket.followFire (fireDamage);

		// Worked example: a resting scale of (1,1,1) becomes (0.7,1.3,1) for the recoil, then
		// grows back over 0.3 seconds.
		gunObject.transform.localScale = new Vector3 (baseGunScale.x * 0.7f, baseGunScale.y * 1.3f, baseGunScale.z);
		LeanTween.scale (gunObject, baseGunScale, 0.3f);
		StartCoroutine ("IDle");
	}

	IEnumerator IDle ()
	{
		yield return new WaitForSeconds (0.5f);
		Debug.Log ("DeFire");
		anim.setAnimState (1);
	}

	IEnumerator moveHead ()
	{
		while (true) {
			yield return new WaitForEndOfFrame ();
			Quaternion q = Quaternion.LookRotation (getTarget ().transform.position - transform.position);
			transform.rotation = Quaternion.RotateTowards (transform.rotation, q, speed * Time.deltaTime);

			yield return Methods._sync (this);
		}
	}

}
