using UnityEngine;

/// <summary>
/// Starts the level chosen in the level select, or asks for energy when there is none left.
/// </summary>
public class NewStoreScript : MonoBehaviour {
	public GameObject EnergyWarningDialog;

	/// <summary>
	/// Starts Constants.CurrentLevel as a retry does: the energy is consumed before the loading scene.
	/// </summary>
	public void onPlayPressed () {
		if (!EnergyHandler.Instance.isEnergyAvailable ()) {
			EnergyWarningDialog.SetActive (true);
			return;
		}
		EnergyHandler.Instance.consumeEnergyForLevel ();
		Constants.reset ();
		Constants.LevelToLoad = "lvl" + Constants.CurrentLevel;
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		Application.LoadLevel ("LoadingScene");
	}
}
