using UnityEngine;

/// <summary>
/// Switches from play to the level result screen when a level ends.
/// </summary>
public class ResultScreenSwitcher : MonoBehaviour {
	public LevelCompleteFailScript resultScreen;

	/// <summary>
	/// On a win the stored level moves on first, when the level won is the newest one, so the result
	/// screen shows the level just finished and the next level unlocks.
	/// </summary>
	public void OnLevelComplete () {
		if (!Constants.isGameOver)
			moveLevelOn ();
		resultScreen.gameObject.SetActive (true);
	}

	public static void moveLevelOn () {
		if (Constants.CurrentLevel == PreferenceManager.getLevelNumber ())
			PreferenceManager.setLevelNumber (Constants.CurrentLevel + 1);
	}
}
