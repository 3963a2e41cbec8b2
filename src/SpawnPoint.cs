using UnityEngine;

/// <summary>
/// Where an enemy enters the level and the point it walks to; isUsed while an enemy holds it.
/// </summary>
public class SpawnPoint : MonoBehaviour {
	public bool isUsed;
	public Transform spawnPoint;
	public Transform ReachPoint;
}
