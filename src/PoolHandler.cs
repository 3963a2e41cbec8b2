using UnityEngine;

/// <summary>
/// The level's pool of enemy rockets.
/// </summary>
public class PoolHandler : MonoBehaviour {
	public static PoolHandler Instance;
	public EnemyRocketScript[] rockets;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// An unused rocket of the pool, placed there and activated.
	/// </summary>
	public EnemyRocketScript getEnemyRocket (Vector3 position) {
		for (int i = 0; i < rockets.Length; i++) {
			if (!rockets[i].gameObject.activeSelf) {
				rockets[i].transform.position = position;
				rockets[i].gameObject.SetActive (true);
				return rockets[i];
			}
		}
		return null;
	}
}
