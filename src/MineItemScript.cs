using UnityEngine;

/// <summary>
/// A mine: the damage it deals, and its return to the pool once it went off.
/// </summary>
public class MineItemScript : MonoBehaviour {
	public float Damage = 100f;

	public void onRecycle () {
		this.Recycle<MineItemScript> ();
	}
}
