/*
 * Reads and writes the player's saved progress and settings through PlayerPrefs, one key for each
 * value, and each getter names the default returned when that key was never stored. Flags are kept
 * as ints through getBool and setBool. Coins and cash change by reading the stored value and
 * writing back the sum, so each change builds on whatever was last stored.
 */
using UnityEngine;

/// <summary>
/// The player's stored progress and settings, kept in PlayerPrefs.
/// </summary>
public class PreferenceManager {
	static bool getBool (string key, bool defaultValue) {
		// Only a stored 1 reads as true; any other stored int reads as false, and a missing key
		// falls back to the default.
		return PlayerPrefs.GetInt (key, defaultValue ? 1 : 0) == 1;
	}

	static void setBool (string key, bool value) {
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	public static int getSelectedGun () {
		return PlayerPrefs.GetInt ("SelectedGun", 1);
	}

	public static void setSelectedGun (int gun) {
		PlayerPrefs.SetInt ("SelectedGun", gun);
	}

	public static bool IsEnemey2 {
		get { return getBool ("IsEnemey2", false); }
		set { setBool ("IsEnemey2", value); }
	}

	/// <summary>
	/// True while the tutorial has not been finished yet.
	/// </summary>
	public static bool getGameTutorialShowin () {
		// The key defaults to true, so a fresh install reports the tutorial as still showing until
		// setGameTutorialShown stores 0.
		return getBool ("GameTutorialShowing", true);
	}

	public static void setGameTutorialShown () {
		setBool ("GameTutorialShowing", false);
	}

	/// <summary>
	/// The newest level the player may play.
	/// </summary>
	public static int getLevelNumber () {
		// A missing key gives 1, so only the first level is open at first;
		// ResultScreenSwitcher.moveLevelOn raises it by one when the newest level is won.
		return PlayerPrefs.GetInt ("LevelNumber", 1);
	}

	public static void setLevelNumber (int level) {
		PlayerPrefs.SetInt ("LevelNumber", level);
	}

	public static int getPlayerCoins () {
		return PlayerPrefs.GetInt ("PlayerCoins", 0);
	}

	public static void incrementPlayerCoins (int coins) {
		PlayerPrefs.SetInt ("PlayerCoins", getPlayerCoins () + coins);
	}

	public static void decrementPlayerCoins (int coins) {
		// Nothing stops the total going below zero: taking 8 coins from 5 stores -3.
		PlayerPrefs.SetInt ("PlayerCoins", getPlayerCoins () - coins);
	}

	public static int getPlayerCash () {
		return PlayerPrefs.GetInt ("PlayerCash", 0);
	}

	public static void incrementPlayerCash (int cash) {
		PlayerPrefs.SetInt ("PlayerCash", getPlayerCash () + cash);
	}

	public static bool AdsRemoved {
		get { return getBool ("AdsRemoved", false); }
		set { setBool ("AdsRemoved", value); }
	}

	public static bool HasRatedUs {
		get { return getBool ("HasRatedUs", false); }
		set { setBool ("HasRatedUs", value); }
	}

	public static int MissionTypeCounter {
		get { return PlayerPrefs.GetInt ("MissionTypeCounter", 0); }
		set { PlayerPrefs.SetInt ("MissionTypeCounter", value); }
	}

	public static int CurrentWeaponTryout {
		get { return PlayerPrefs.GetInt ("CurrentWeaponTryout", 0); }
		set { PlayerPrefs.SetInt ("CurrentWeaponTryout", value); }
	}

	public static int getXp () {
		return PlayerPrefs.GetInt ("Xp", 0);
	}

	public static void setXp (int xp) {
		PlayerPrefs.SetInt ("Xp", xp);
	}

	public static int getXpLevel () {
		return PlayerPrefs.GetInt ("XpLevel", 0);
	}

	public static void setXpLevel (int level) {
		PlayerPrefs.SetInt ("XpLevel", level);
	}

	public static int getEnergy () {
		// A missing key gives EnergyHandler.MAX_ENERGY, so a player who never stored energy starts
		// full at 5.
		return PlayerPrefs.GetInt ("Energy", EnergyHandler.MAX_ENERGY);
	}

	public static void setEnergy (int energy) {
		PlayerPrefs.SetInt ("Energy", energy);
	}
}
