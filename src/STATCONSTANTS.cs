/// <summary>
/// Experience rules: XP earned per kill and headshot, the XP needed for each XP level, and the XP level
/// that unlocks each gun.
/// </summary>
public class STATCONSTANTS {
	public const int XP_PER_KILL = 10;
	public const int XP_PER_HEADSHOT = 5;
	// Each XP level needs this much more XP than the one before: level 1 at 100, level 2 at 200.
	public const int XP_PER_LEVEL = 100;
	public static int[] GunUnlockXp = { 0, 1, 3, 5, 8 };

	public static void calculateAndSaveXp (int kills, int headshots) {
		PreferenceManager.setXp (PreferenceManager.getXp () + kills * XP_PER_KILL + headshots * XP_PER_HEADSHOT);
	}

	/// <summary>
	/// Raises the stored XP level while the stored XP reaches the next level; true when it rose.
	/// </summary>
	public static bool updateXpLevel () {
		bool rose = false;
		while (PreferenceManager.getXp () >= (PreferenceManager.getXpLevel () + 1) * XP_PER_LEVEL) {
			PreferenceManager.setXpLevel (PreferenceManager.getXpLevel () + 1);
			rose = true;
		}
		return rose;
	}
}
