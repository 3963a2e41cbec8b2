using UnityEngine;

/// <summary>
/// The bar at the top of the screens (object named "TopBar"): energy, XP level, cash and coins, and the
/// level-select panel.
/// </summary>
public class TopBarScript : MonoBehaviour {
	public TextMesh energyText;
	public TextMesh xpLevelText;
	public TextMesh cashText;
	public TextMesh coinText;
	public GameObject LevelSelect;

	public void updateBars () {
		energyText.text = PreferenceManager.getEnergy () + "/" + EnergyHandler.MAX_ENERGY;
		xpLevelText.text = (PreferenceManager.getXpLevel () + 1).ToString ();
	}

	public void updateCashAndGems () {
		cashText.text = PreferenceManager.getPlayerCash ().ToString ();
		coinText.text = PreferenceManager.getPlayerCoins ().ToString ();
	}
}
