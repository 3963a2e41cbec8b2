/// <summary>
/// Keeps the count of the level's enemies still standing.
/// </summary>
public class RunSneakSwitcher {
	static RunSneakSwitcher instance;
	public int EnemyCount;

	public static RunSneakSwitcher GetInstance () {
		if (instance == null)
			instance = new RunSneakSwitcher ();
		return instance;
	}
}
