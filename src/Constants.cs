using UnityEngine;

/// <summary>
/// Game-wide state and tuning values shared by the scenes: the current level and its mission, per-level
/// counters and flags, and the analytics event strings.
/// </summary>
public class Constants {
	public enum Android_Scene { MENU, LEVELSELECT, STORE_CASHGEM_PANEL, STORE_CASHGEM_BUY, LOADING, LEVELFAILCOMPLETE }
	public enum MissionType { KillAll, Timed, PointAtoB, KillTUnit }
	public enum Medals { GOLD, SILVER, BRONZE }

	public static Android_Scene Current_Scene = Android_Scene.MENU;
	public static Android_Scene prevScene = Android_Scene.MENU;
	public static bool LevelSwitchFromMenu = true;
	public static int CurrentLevel = 1;
	public static string LevelToLoad = "";

	public static string EventStringTutorial = "Tutorial";
	public static string EventStringGamePlay = "";
	public static string EventStringStore = "";
	public static string EventStringIAPStore = "IAPStore:";

	// Mission of the level being played, set by the EnemySpawnManager.
	public static MissionType currentMissionType = MissionType.KillAll;
	public static int UnitToKill_Id;
	public static int Total_UnitToKill;
	public static int PAB_UnitToEscape;
	// The name of a PointAtoB level's exit trigger.
	public const string N_EXITTRIGGER = "ExitTrigger";

	public const float AIRSTRIKE_DAMAGE = 100f;
	public const float LASER_DAMAGE = 60f;
	public const int TIME_PER_KILL = 4;
	public const int SHOW_RATEUS_VALUE = 3;
	public const int SkipBasePrice = 10;
	public static int SkipPrice;
	public static int RATEUS_COUNTER;
	public static string NEW_UNIT_NAME = "";
	public static bool soundBool = true;
	public static bool isWeaponTryOut;
	public static int PrevWeaponId = 1;
	public static bool fromLevelComplete;

	// Per-level counters and flags, set back by reset ().
	public static int UNITS_IN_SCENE;
	public static int totalSpawn;
	public static int totalEnemies;
	public static int total_kill;
	public static int kill_count_rocket;
	public static int killBonus;
	public static int HeadShots;
	public static int UnitToKill_Count;
	public static int PAB_CurrentEscapeCount;
	public static bool hasGameplayStopped;
	public static bool isKillShot;
	public static bool isGameOver;
	public static bool isGameLost;
	public static bool isGotHit;
	public static bool isZoom;

	public static void reset () {
		UNITS_IN_SCENE = 0;
		totalSpawn = 0;
		totalEnemies = 0;
		total_kill = 0;
		kill_count_rocket = 0;
		killBonus = 0;
		HeadShots = 0;
		UnitToKill_Count = 0;
		PAB_CurrentEscapeCount = 0;
		hasGameplayStopped = false;
		isKillShot = false;
		isGameOver = false;
		isGameLost = false;
		isGotHit = false;
		isZoom = false;
		LMC.g_enemiesKilled = 0;
		LMC.g_enemyUnitsRemaining = 0;
	}

	/// <summary>
	/// Sends every active enemy back to its pool.
	/// </summary>
	public static void RecycleAllUnits () {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy");
		for (int i = 0; i < enemies.Length; i++) {
			enemies[i].GetComponent<EnemyScript> ().Recycle<EnemyScript> ();
		}
	}
}
