/*
 * These tests check the Menus scene: level select buttons and progress, the energy check on
 * starting a level, the store panels, and which checkpoint gun the level 5 scene shows. Each test
 * resets with Game.Fresh and seeds preferences before loading the scene.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LevelSelectShowsProgressAndStartsTheChosenLevelThroughTheStore ()
	{
		Game.Fresh ();
		PreferenceManager.setLevelNumber (25);
		Game.Load ("Menus");
		for (int i = 1; i <= 20; i++) {
			// The saved level is 25, yet only buttons 1 to 5 show sprite 9 and take taps. The
			// progress dot sits on Level5.
			Assert.Equal (i <= 5 ? 9 : 1, Game.Get<tk2dSprite> ("Level" + i).spriteId);
			Assert.Equal (i <= 5, Game.Get<Collider> ("Level" + i).enabled);
		}
		Assert.True (Game.Obj ("Dot").activeSelf);
		Assert.Equal (Game.Obj ("Level5").transform, Game.Obj ("Dot").transform.parent);

		Game.Send ("LevelSelection", "onLevelButton3");
		Assert.Contains (":LevelScreen:Level3", Game.Events);
		Assert.Contains ("Level3", Game.Events);
		// Starting level 3 logs both events and spends exactly one energy. After 0.2 s (6 frames),
		// the level scene has replaced the menu.
		Assert.Equal (EnergyHandler.MAX_ENERGY - 1, PreferenceManager.getEnergy ());
		UnityHost.Run (0.2f);
		Assert.Equal ("lvl3", Constants.LevelToLoad);
		Assert.Equal (Constants.MissionType.PointAtoB, Constants.currentMissionType);
		Assert.NotNull (GameObject.Find ("EnemySpawnManager"));
	}

	[Fact]
	public void WithoutEnergyALevelButtonOpensTheEnergyDialog ()
	{
		Game.Fresh ();
		PreferenceManager.setEnergy (0);
		Game.Load ("Menus");
		Game.Send ("LevelSelection", "onLevelButton1");
		UnityHost.Run (0.2f);
		// With 0 energy, the tap opens the warning dialog instead, and the menu stays loaded.
		Assert.True (Game.Obj ("EnergyWarningDialog").activeSelf);
		Assert.NotNull (GameObject.Find ("LevelSelection"));
		Assert.Equal (0, PreferenceManager.getEnergy ());
	}

	[Fact]
	public void StoreScreenShowsBalancesSwapsToCoinsAndClosesToTheMenu ()
	{
		Game.Fresh ();
		PreferenceManager.incrementPlayerCoins (7);
		PreferenceManager.incrementPlayerCash (300);
		Game.Load ("Menus");
		InAppScreenHandler store = Game.Get<InAppScreenHandler> ("InAppScreenHandler");
		Assert.Equal ("7", store.coinCurrency.text);
		Assert.Equal ("300", store.cashCurrency.text);

		Game.Send ("btnBuyCoin", "Tap");
		// The coin button switches to the cash-and-gem buy screen with only the coins panel shown.
		// Closing returns to the menu.
		Assert.Equal (Constants.Android_Scene.STORE_CASHGEM_BUY, Constants.Current_Scene);
		Assert.True (store.cashGemSubPanel.activeSelf && store.CoinsPanel.activeSelf);
		Assert.False (store.cashGemPanel.activeSelf || store.CashPanel.activeSelf);

		store.OnClosePressed ();
		Assert.False (store.gameObject.activeSelf);
		Assert.Equal (Constants.Android_Scene.MENU, Constants.Current_Scene);
	}

	[Fact]
	public void CheckPointGunsShowTheSelectedGunAloneUntilHidden ()
	{
		Game.Fresh ();
		PreferenceManager.setSelectedGun (3);
		Game.Load ("lvl5");
		// Only the gun matching the selected index, 3, is active, and HideCheckPointGun turns it
		// off.
		for (int i = 1; i <= 5; i++)
			Assert.Equal (i == 3, Game.Obj ("Gun" + i).activeSelf);
		Game.Send ("CheckPointGuns", "HideCheckPointGun");
		Assert.False (Game.Obj ("Gun3").activeSelf);
	}
}
