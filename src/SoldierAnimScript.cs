using UnityEngine;

/// <summary>
/// An enemy's animation state: 0 run, 1 idle, 2 fire, 3 die, 4 hit.
/// </summary>
public class SoldierAnimScript : MonoBehaviour {
	public int state;

	public void setAnimState (int state) {
		this.state = state;
	}
}
