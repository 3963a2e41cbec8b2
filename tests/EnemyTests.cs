/*
 * These tests check enemy behaviour in the level scenes through the Game helpers. Play resets all
 * game state, sets the saved level and the tutorial flag, loads the level scene and runs its first
 * frame. The tests then advance simulated frames through UnityHost. A hit is faked by sending
 * OnTriggerEnter to an enemy's object, with another object's collider as the argument. Outcomes
 * are read back from static state in Constants, LMC, PreferenceManager and RunSneakSwitcher, which
 * Game.Fresh resets at the start of each test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// The level goes both into preferences and into Constants.CurrentLevel before the scene loads.
	/// With tutorialDone false, the tutorial-shown preference stays as Game.Fresh left it.
	/// </summary>
	static PlayerScript Play (int level, bool tutorialDone = true)
	{
		Game.Fresh ();
		if (tutorialDone)
			PreferenceManager.setGameTutorialShown ();
		PreferenceManager.setLevelNumber (level);
		Constants.CurrentLevel = level;
		Game.Load ("lvl" + level);
		return Game.Get<PlayerScript> ("Player");
	}

	/// <summary>
	/// Game.Send finds the first object with the enemy's name, active or not, and delivers
	/// OnTriggerEnter with the collider of the object named by.
	/// </summary>
	static void Hit (string enemy, string by) { Game.Send (enemy, "OnTriggerEnter", Game.Get<Collider> (by)); }

	/// <summary>
	/// RunUntil steps fixed 1/30 s frames, so 15 seconds is 450 frames, unlike Game.Until, which
	/// runs on the wall clock. done is checked only after each frame, so a condition that is
	/// already true still costs one frame.
	/// </summary>
	static bool RunUntil (Func<bool> done, float seconds)
	{
		for (int frame = 0; frame < seconds * 30; frame++) {
			UnityHost.RunFrame (1f / 30f);
			if (done ())
				return true;
		}
		return false;
	}

	static LevelCompleteFailScript Result { get { return Game.Get<LevelCompleteFailScript> ("LevelCompleteFailScript"); } }

	[Fact]
	public void EnemiesWalkUpFireTakeEveryKindOfHitAndTheLastKillEndsTheLevel ()
	{
		PlayerScript player = Play (5);
		EnemyScript soldier = Game.Get<EnemyScript> ("Soldier2");
		UnityHost.Run (7f);
		// After 7 simulated seconds (210 frames), Soldier2 must have closed in and stopped 7 to
		// 8.2 units from the player. By then it has also fired at least once.
		Assert.InRange (Vector3.Distance (soldier.transform.position, player.transform.position), 7f, 8.2f);
		Assert.True (player.getHealth () < 100);

		soldier.transform.position = new Vector3 (0, 0, 2);
		// The knife halves Soldier2 to 50 health but does not kill it. The knife's collider is
		// switched off after the hit.
		Hit ("Soldier2", "Knife");
		Assert.Equal (50, soldier.health);
		Assert.False (Game.Get<Collider> ("Knife").enabled);
		Assert.True (Game.Obj ("bloodSplat").activeSelf && soldier.healthScript.enabled);
		// A second, stronger hit leaves Soldier2 with its collider disabled, which the test treats
		// as the mark of a dead enemy.
		Hit ("Soldier2", "A_Explosion");
		Assert.False (soldier.collider.enabled);
		Hit ("Soldier3", "Mine");
		Assert.False (Game.Obj ("Mine").activeSelf);
		Hit ("Soldier1", "P_Explosion");
		Assert.Equal (4, Game.Get<SoldierAnimScript> ("Soldier1").state);
		Assert.Equal (0.4f, Game.Obj ("Soldier1HealthBar").transform.localScale.x, 3);
		Hit ("Soldier1", "A_Explosion");
		Hit ("RocketEnemy", "A_Explosion");
		// All four enemies in level 5 have now been hit, so the result screen must open within 450
		// frames. It must be a win, with 4 kills counted and every spawn point freed.
		Assert.True (RunUntil (() => Result.gameObject.activeSelf, 15f));
		Assert.False (Constants.isGameOver);
		Assert.Equal (4, LMC.g_enemiesKilled);
		Assert.Equal (0, RunSneakSwitcher.GetInstance ().EnemyCount);
		Assert.DoesNotContain (Game.Get<EnemySpawnManager> ("EnemySpawnManager").spawnPoints, p => p.isUsed);
		Assert.Empty (UnityHost.errors);
	}

	[Fact]
	public void TheRocketEnemyAnnouncesItselfOnceFiresRocketsThatHurtAndPaysABonus ()
	{
		PlayerScript player = Play (5);
		EnemyCommandoScript rocketEnemy = Game.Get<EnemyCommandoScript> ("RocketEnemy");
		Assert.True (rocketEnemy.stepsSound.isPlaying);
		foreach (string soldier in new[] { "Soldier1", "Soldier2", "Soldier3" })
			Hit (soldier, "A_Explosion");
		Assert.True (RunUntil (() => player.getHealth () < 100, 15f));
		Assert.Equal (75, player.getHealth ());
		Assert.True (PreferenceManager.IsEnemey2);
		HudScript hud = Game.Get<HudScript> ("HudScript");
		Assert.True (hud.newUnitNotice.activeSelf);
		Assert.Equal ("Rocket Enemy", hud.newUnitText.text);
		hud.newUnitNotice.SetActive (false);
		rocketEnemy.OnStartingFire ();
		Assert.False (hud.newUnitNotice.activeSelf);

		Hit ("RocketEnemy", "A_Explosion");
		Assert.InRange (Constants.killBonus, 8, 12);
		Assert.Equal (1, Constants.kill_count_rocket);
	}

	[Fact]
	public void AfterMovementTimeEachEnemyStartsItsMover ()
	{
		Game.Fresh ();
		PreferenceManager.setGameTutorialShown ();
		UnityHost.LoadLevel ("lvl5");
		EnemySpawnManager spawn = Game.Get<EnemySpawnManager> ("EnemySpawnManager");
		// enemies[1] is turned into a plane at 10 units per second. Over 1.1 s (33 frames) it can
		// cover at most about 11 units, which bounds the asserted distance of 4 to 10.1.
		EnemyScript plane = spawn.enemies [1];
		plane.isPlane = true;
		plane.movementSpeed = 10f;
		plane.planeFireDistance = 20f;
		plane.fireDistance = 30f;
		plane.planeReturnDistance = 1000f;
		// The extra Walker is paired with a second entry for spawnPoints[2], so two enemies share
		// one point. The test expects the Walker to stay at height 55.
		spawn.enemies = spawn.enemies.Append (Scenes.Enemy ("Walker", false, false)).ToArray ();
		spawn.spawnPoints = spawn.spawnPoints.Append (spawn.spawnPoints [2]).ToArray ();
		UnityHost.Run (1.1f);
		EnemyScript soldier = Game.Get<EnemyScript> ("Soldier3");
		Assert.True (soldier.GetComponent<NavMeshAgent> ().enabled);
		Assert.InRange (Vector3.Distance (soldier.transform.position, new Vector3 (10, 0, 25)), 3f, 3.6f);
		Assert.InRange (Vector3.Distance (plane.transform.position, new Vector3 (-10, 0, 25)), 4f, 10.1f);
		Assert.Equal (0, plane.transform.position.y);
		Assert.Equal (55, Game.Obj ("Walker").transform.position.y);

		// A plane shot down before it came within firing distance flies and fires no more.
		plane.setDamage (1000f);
		UnityHost.Run (1.5f);
		// After the plane is shot down, the player must still be at 100 health 1.5 s (45 frames)
		// later.
		Assert.Equal (100, Game.Get<PlayerScript> ("Player").getHealth ());
	}

	[Fact]
	public void AnEnemyInSightStartsOneFiringLoop ()
	{
		PlayerScript player = Play (5, false);
		EnemyScript soldier = Game.Get<EnemyScript> ("Soldier2");
		soldier.transform.position = new Vector3 (0, 0, 6);
		soldier.transform.LookAt (player.transform.position);
		// OnTriggerStay arrives on five frames in a row. If each call started its own firing loop,
		// one simulated second would cost more than the single 10 points asserted below.
		for (int frame = 0; frame < 5; frame++) {
			Game.Send ("Soldier2", "OnTriggerStay", player.collider);
			UnityHost.RunFrame (1f / 30f);
		}
		UnityHost.Run (1f);
		Assert.Equal (90, player.getHealth ());
	}

	[Fact]
	public void DeathIsCountedOnceAsOneKill ()
	{
		Play (5);
		Assert.Equal (0, LMC.g_enemiesKilled);
		Hit ("Soldier2", "A_Explosion");
		Hit ("Soldier2", "A_Explosion");
		// The second explosion on an already dead soldier must not add a kill. Level 5 starts with
		// four enemies, so 3 remain.
		Assert.Equal (1, LMC.g_enemiesKilled);
		Assert.Equal (3, RunSneakSwitcher.GetInstance ().EnemyCount);
		Assert.Equal (3, LMC.g_enemyUnitsRemaining);
	}

	[Fact]
	public void KillingTheTargetUnitsCompletesATUnitLevel ()
	{
		Play (2);
		// In level 2, only the target units carry an active halo. Killing the two targets,
		// Soldier1 and Soldier2, wins the level and saves level 3.
		Assert.True (Game.Obj ("Soldier1Halo").activeSelf);
		Assert.False (Game.Obj ("RocketEnemyHalo").activeSelf);
		Hit ("Soldier1", "A_Explosion");
		Assert.False (Result.gameObject.activeSelf);
		Hit ("Soldier2", "A_Explosion");
		Assert.True (Result.gameObject.activeSelf);
		Assert.False (Constants.isGameOver);
		Assert.Equal (3, PreferenceManager.getLevelNumber ());
	}

	[Fact]
	public void EnemiesHeadForTheExitAndEnoughEscapesLoseAPointAToBLevel ()
	{
		Play (3);
		Transform exit = Game.Obj (Constants.N_EXITTRIGGER).transform;
		EnemyScript rocketEnemy = Game.Get<EnemyScript> ("RocketEnemy");
		float before = Vector3.Distance (rocketEnemy.transform.position, exit.position);
		UnityHost.Run (1f);
		// In level 3 the rocket enemy heads for the exit trigger and must gain more than 2 units
		// on it within one second. Two escapes then end the level as lost, and the saved level
		// stays 3.
		Assert.True (Vector3.Distance (rocketEnemy.transform.position, exit.position) < before - 2);
		Assert.True (RunUntil (() => Result.gameObject.activeSelf, 20f));
		Assert.True (Constants.isGameOver);
		Assert.Equal (2, Constants.PAB_CurrentEscapeCount);
		Assert.Equal (3, PreferenceManager.getLevelNumber ());
	}
}
