using UnityEngine;
using System.Collections;

/// <summary>
/// In-game HUD (tagged "Hud"): the aim, the kill-shot camera effect, the new-unit notice and the
/// distance-shot banner; it ends a lost level.
/// </summary>
public class HudScript : MonoBehaviour {
	public GameObject cameraEffect;
	public GameObject aim;
	public ResultScreenSwitcher switchHandler;
	public GameObject newUnitNotice;
	public TextMesh newUnitText;
	public GameObject distanceShotBanner;
	public float noticeTime = 2f;

	public void onNewUnitSpawn () {
		newUnitText.text = Constants.NEW_UNIT_NAME;
		StartCoroutine (showFor (newUnitNotice));
	}

	public void ShowDistanceShot () {
		StartCoroutine (showFor (distanceShotBanner));
	}

	IEnumerator showFor (GameObject shown) {
		shown.SetActive (true);
		yield return new WaitForSeconds (noticeTime);
		shown.SetActive (false);
	}

	/// <summary>
	/// The level is lost: the result screen opens on a fail.
	/// </summary>
	public void gameOver () {
		Constants.isGameOver = true;
		switchHandler.OnLevelComplete ();
	}
}
