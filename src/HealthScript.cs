using UnityEngine;

/// <summary>
/// An enemy's health bar, shown while this script is enabled; renderObject says whether the enemy is on
/// screen.
/// </summary>
public class HealthScript : MonoBehaviour {
	public Renderer renderObject;
	public GameObject bar;

	void OnEnable () {
		bar.SetActive (true);
	}

	void OnDisable () {
		bar.SetActive (false);
	}

	public void setHealth (float fraction) {
		bar.transform.localScale = new Vector3 (fraction, 1, 1);
	}
}
