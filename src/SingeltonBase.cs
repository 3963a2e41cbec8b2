using UnityEngine;

/// <summary>
/// The one T of the game, made on first use and kept across scene loads.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject (typeof (T).Name);
				instance = go.AddComponent<T> ();
				DontDestroyOnLoad (go);
			}
			return instance;
		}
	}
}
