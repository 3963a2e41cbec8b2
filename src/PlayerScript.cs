using UnityEngine;

/// <summary>
/// The player (tag and name "Player"): health, hits taken, and death, which loses the level.
/// </summary>
public class PlayerScript : MonoBehaviour {
	public float MAX_HEALTH = 100f;
	public PlayerControlScript controlScript;
	float health;
	bool isDead;

	void Awake () {
		health = MAX_HEALTH;
	}

	public bool isPlayerDead () {
		return isDead;
	}

	public float getHealth () {
		return health;
	}

	public void setDamage (float damage, bool isRocketHit) {
		if (isDead)
			return;
		health -= damage;
		Constants.isGotHit = true;
		Debug.Log ((isRocketHit ? "Rocket" : "Bullet") + " hit the player: health " + health);
		if (health <= 0) {
			isDead = true;
			Methods.getHud ().gameOver ();
		}
	}
}
