/*
 * These tests check the result screen that opens at the end of a level. Play resets the game, sets
 * the level, loads its scene and returns the screen's script; the tutorial-shown flag is left as
 * Game.Fresh set it. Lose kills one enemy by air strike and then the player with 1000 damage, and
 * requires the screen to be open straight away. The tests then check payouts, saved progress, and
 * the retry, skip and rate-us paths on the returned script.
 */
using UnityEngine;
using Xunit;

public class ResultScreenTests
{
	static LevelCompleteFailScript Play (int level)
	{
		Game.Fresh ();
		PreferenceManager.setLevelNumber (level);
		Constants.CurrentLevel = level;
		Game.Load ("lvl" + level);
		return Game.Get<LevelCompleteFailScript> ("LevelCompleteFailScript");
	}

	/// <summary>One kill by air strike, then the player dies: the result screen opens on a fail.</summary>
	static LevelCompleteFailScript Fail (int level)
	{
		return Lose (Play (level));
	}

	static LevelCompleteFailScript Lose (LevelCompleteFailScript result)
	{
		Game.Send ("Soldier1", "OnTriggerEnter", Game.Get<Collider> ("A_Explosion"));
		Game.Get<PlayerScript> ("Player").setDamage (1000f, false);
		Assert.True (result.gameObject.activeSelf);
		return result;
	}

	[Fact]
	public void WinningTheNewestLevelPaysMovesTheLevelOnAndShowsTheResult ()
	{
		LevelCompleteFailScript result = Play (5);
		foreach (string enemy in new[] { "RocketEnemy", "Soldier1", "Soldier2", "Soldier3" })
			Game.Send (enemy, "OnTriggerEnter", Game.Get<Collider> ("A_Explosion"));
		// After killing all four enemies and running 12 simulated seconds (360 frames), the win
		// must have paid 1 coin and 40 XP. Cash must be 350 plus a kill bonus of 8 to 12, the same
		// range EnemyTests checks, and the saved level must move from 5 to 6.
		UnityHost.Run (12f);
		Assert.True (result.gameObject.activeSelf);
		Assert.Equal (6, PreferenceManager.getLevelNumber ());
		Assert.Equal (1, PreferenceManager.getPlayerCoins ());
		int cash = PreferenceManager.getPlayerCash ();
		Assert.InRange (cash, 350 + 8, 350 + 12);
		Assert.Equal (40, PreferenceManager.getXp ());
		Assert.Equal (cash.ToString (), result.CashText.text);
		Assert.Equal (cash.ToString (), result.txtScore.text);
		Assert.Equal ("1", result.CoinsText.text);
		Assert.True (result.WinText.activeSelf && result.btnContinue.activeSelf);
		Assert.False (result.FailText.activeSelf || result.btnRetry.activeSelf || result.btnSkipLevel.activeSelf);
		Assert.Contains ("Level5:Success", Game.Events);
		Assert.Equal (cash.ToString (), Game.Get<TextMesh> ("CashLabel").text);
		Assert.Empty (UnityHost.errors);
	}

	[Fact]
	public void FailingPaysNoCoinKeepsTheLevelAndShowsTheSkipPrice ()
	{
		LevelCompleteFailScript result = Fail (5);
		Assert.Equal (0, PreferenceManager.getPlayerCoins ());
		Assert.Equal (5, PreferenceManager.getLevelNumber ());
		// The skip price shown for a failed level 5 is 60 coins. The two skip tests check one coin
		// short (59) and the exact price.
		Assert.Equal ("60", result.SkipPrice.text);
		Assert.True (result.btnSkipLevel.activeSelf && result.btnRetry.activeSelf && result.FailText.activeSelf);
		Assert.Contains ("Level5:Fail", Game.Events);
		Assert.Empty (UnityHost.errors);
	}

	[Fact]
	public void RetryWithoutEnergyGoesToTheMenuAndUsesNone ()
	{
		LevelCompleteFailScript result = Fail (5);
		PreferenceManager.setEnergy (0);
		result.OnRetry ();
		// With 0 energy, one frame after OnRetry the menu scene's store handler exists, and the
		// energy count stays at 0.
		UnityHost.RunFrame (1f / 30f);
		Assert.NotNull (GameObject.Find ("InAppScreenHandler"));
		Assert.Equal (0, PreferenceManager.getEnergy ());
	}

	[Fact]
	public void RetryWithEnergyConsumesItAndLoadsTheLevelAfresh ()
	{
		LevelCompleteFailScript result = Fail (5);
		PreferenceManager.setEnergy (3);
		// With 3 energy, a retry spends one, leaving 2, and reloads level 5 with a live player and
		// the game-over flag cleared.
		result.OnRetry ();
		UnityHost.Run (0.2f);
		Assert.Equal (2, PreferenceManager.getEnergy ());
		Assert.Equal ("lvl5", Constants.LevelToLoad);
		Assert.False (Constants.isGameOver);
		Assert.False (Game.Get<PlayerScript> ("Player").isPlayerDead ());
	}

	[Fact]
	public void ASkipWithTooFewCoinsChangesNothing ()
	{
		LevelCompleteFailScript result = Fail (5);
		PreferenceManager.incrementPlayerCoins (59);
		result.OnSkipLevel ();
		Assert.Equal (59, PreferenceManager.getPlayerCoins ());
		Assert.Equal (5, PreferenceManager.getLevelNumber ());
		Assert.True (result.gameObject.activeSelf);
	}

	[Fact]
	public void ASkipWithExactlyThePricePaysAndMovesTheLevelOn ()
	{
		LevelCompleteFailScript result = Fail (5);
		PreferenceManager.incrementPlayerCoins (60);
		result.OnSkipLevel ();
		Assert.Equal (0, PreferenceManager.getPlayerCoins ());
		Assert.Equal (6, PreferenceManager.getLevelNumber ());
		Assert.False (result.gameObject.activeSelf);
		Assert.True (Game.Obj ("LevelSelection").activeSelf);
	}

	[Fact]
	public void RateUsShowsOnEveryThirdScreenUntilRated ()
	{
		LevelCompleteFailScript result = Fail (5);
		// The fail already showed the screen once, so reopening it makes screens 2, 3 and 4. Only
		// the fourth shows rate-us, since Game.Fresh set the counter to 0. Once HasRatedUs is set,
		// three more openings never show it.
		for (int screen = 2; screen <= 4; screen++) {
			Assert.Equal (screen == 4, result.rateUs.gameObject.activeSelf);
			result.gameObject.SetActive (false);
			result.gameObject.SetActive (true);
		}
		result.rateUs.gameObject.SetActive (false);
		PreferenceManager.HasRatedUs = true;
		for (int screen = 5; screen <= 7; screen++) {
			result.gameObject.SetActive (false);
			result.gameObject.SetActive (true);
		}
		Assert.False (result.rateUs.gameObject.activeSelf);
	}

	[Fact]
	public void ALevelUpShowsTheNewLevelAndRefillsEnergy ()
	{
		LevelCompleteFailScript result = Play (5);
		// Starting from 95 XP, the XP the lost level pays is enough to reach player level 2. That
		// level-up refills energy from 1 to MAX_ENERGY, shown as 5/5.
		PreferenceManager.setXp (95);
		PreferenceManager.setEnergy (1);
		Lose (result);
		Assert.True (result.levelUpScreen.activeSelf);
		Assert.Equal ("2", result.txtLevelCount.text);
		Assert.Equal (EnergyHandler.MAX_ENERGY, PreferenceManager.getEnergy ());
		Assert.Equal ("5/5", Game.Get<TextMesh> ("energyText").text);
	}
}
