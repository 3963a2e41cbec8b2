using UnityEngine;

/// <summary>
/// The LoadingScene's script: loads the level that was asked for in Constants.LevelToLoad.
/// </summary>
public class LoadingScript : MonoBehaviour {
	void Start () {
		Application.LoadLevel (Constants.LevelToLoad);
	}
}
