/// <summary>
/// The player's energy, stored in PlayerPrefs: a level costs some, a refill fills it.
/// </summary>
public class EnergyHandler : SingeltonBase<EnergyHandler> {
	public const int MAX_ENERGY = 5;
	public const int ENERGY_PER_LEVEL = 1;

	public void fillFullEnergy () {
		PreferenceManager.setEnergy (MAX_ENERGY);
	}

	public bool isEnergyAvailable () {
		return PreferenceManager.getEnergy () >= ENERGY_PER_LEVEL;
	}

	public void consumeEnergyForLevel () {
		PreferenceManager.setEnergy (PreferenceManager.getEnergy () - ENERGY_PER_LEVEL);
	}
}
