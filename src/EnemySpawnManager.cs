using UnityEngine;

/// <summary>
/// The level's mission and its enemies (tagged "SpawnManager"): at the start of the level it sets the
/// mission in Constants and LMC and spawns each enemy at its spawn point.
/// </summary>
public class EnemySpawnManager : MonoBehaviour {
	public Constants.MissionType missionType;
	public LMC.UnitId unitToKill;
	public int unitsToKill;
	public int unitsToEscape;
	public Transform exit;
	public EnemyScript[] enemies;
	public SpawnPoint[] spawnPoints;
	public float enemyHealth = 100f;
	public float stopDistance = 8f;

	void Start () {
		Constants.currentMissionType = missionType;
		Constants.UnitToKill_Id = (int)unitToKill;
		Constants.Total_UnitToKill = unitsToKill;
		Constants.PAB_UnitToEscape = unitsToEscape;
		Constants.totalEnemies = enemies.Length;
		LMC.g_enemyUnitsRemaining = enemies.Length;
		RunSneakSwitcher.GetInstance ().EnemyCount = enemies.Length;
		for (int i = 0; i < enemies.Length; i++) {
			enemies[i].transform.position = spawnPoints[i].spawnPoint.position;
			enemies[i].gameObject.SetActive (true);
			bool isTUnit = missionType == Constants.MissionType.KillTUnit && enemies[i].unitId == unitToKill;
			enemies[i].onSpawn (enemyHealth, stopDistance, isTUnit, exit, spawnPoints[i]);
			if (enemies[i] is EnemyCommandoScript)
				((EnemyCommandoScript)enemies[i]).onSpawn ();
		}
	}
}
