/// <summary>
/// Level mission counters: the enemy unit kinds and the kill and remaining counts of the level.
/// </summary>
public class LMC {
	public enum UnitId { SOLDIER, COMMANDO }

	public static int g_enemiesKilled;
	public static int g_enemyUnitsRemaining;
}
