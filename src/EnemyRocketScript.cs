using UnityEngine;

/// <summary>
/// A rocket enemy's rocket: flies to the player, hurts him on arrival and goes back to the pool.
/// </summary>
public class EnemyRocketScript : MonoBehaviour {
	public float speed = 20f;
	float damage;
	PlayerScript player;

	public void followFire (float damage) {
		this.damage = damage;
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript> ();
		Vector3 target = player.transform.position;
		transform.LookAt (target);
		LeanTween.move (gameObject, target, Vector3.Distance (transform.position, target) / speed).setOnComplete (onHit);
	}

	void onHit () {
		player.setDamage (damage, true);
		this.Recycle<EnemyRocketScript> ();
	}
}
