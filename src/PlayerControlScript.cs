using UnityEngine;
using System.Collections;

/// <summary>
/// The player's controls: the sniper zoom and the blood splat of a knife hit.
/// </summary>
public class PlayerControlScript : MonoBehaviour {
	public GameObject bloodSplat;
	public float splatTime = 0.5f;

	public void animateBloodSplat (Vector3 position) {
		bloodSplat.transform.position = position;
		StartCoroutine (showSplat ());
	}

	IEnumerator showSplat () {
		bloodSplat.SetActive (true);
		yield return new WaitForSeconds (splatTime);
		bloodSplat.SetActive (false);
	}

	public void ToggleZoom () {
		Constants.isZoom = !Constants.isZoom;
	}
}
