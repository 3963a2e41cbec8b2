using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by the scripts: sounds, the frame sync of the game loops, random numbers, the HUD and
/// counting labels.
/// </summary>
public class Methods {
	public static void playSound (AudioSource sound) {
		if (sound != null)
			sound.Play ();
	}

	public static void stopSound (AudioSource sound) {
		if (sound != null)
			sound.Stop ();
	}

	/// <summary>
	/// What a loop yields to go on next frame; while the game is paused (time scale 0) it waits.
	/// </summary>
	public static Coroutine _sync (MonoBehaviour owner) {
		return owner.StartCoroutine (waitWhilePaused ());
	}

	static IEnumerator waitWhilePaused () {
		while (Time.timeScale == 0)
			yield return null;
	}

	public static void resumeGame () {
		Time.timeScale = 1f;
	}

	/// <summary>
	/// A whole number from min to max, both included.
	/// </summary>
	public static int getRandomNumber (int min, int max) {
		return Random.Range (min, max + 1);
	}

	public static HudScript getHud () {
		return GameObject.FindGameObjectWithTag ("Hud").GetComponent<HudScript> ();
	}

	/// <summary>
	/// Counts the label up from one value to another over that many seconds of game time.
	/// </summary>
	public static void AnimateText (MonoBehaviour owner, TextMesh label, int from, int to, float seconds) {
		owner.StartCoroutine (countText (label, from, to, seconds, false));
	}

	/// <summary>
	/// As AnimateText, on real time, so it runs while the game is slowed or paused.
	/// </summary>
	public static void AnimateTextRealTime (MonoBehaviour owner, TextMesh label, int from, int to, float seconds) {
		owner.StartCoroutine (countText (label, from, to, seconds, true));
	}

	static IEnumerator countText (TextMesh label, int from, int to, float seconds, bool realTime) {
		float start = realTime ? Time.realtimeSinceStartup : Time.time;
		float passed = 0;
		while (passed < seconds) {
			label.text = ((int)(from + (to - from) * passed / seconds)).ToString ();
			yield return null;
			passed = (realTime ? Time.realtimeSinceStartup : Time.time) - start;
		}
		label.text = to.ToString ();
	}
}
