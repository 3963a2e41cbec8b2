// The engine's part of loading a scene: builds each of the game's scenes in code, with the real
// components and the fields that the scene file would set, as Unity does from its scene files.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>Where InAppHandler posts its receipts: the verification server on this machine.</summary>
	public static string receiptUrl;

	/// <summary>
	/// Chooses by name: "Menus", "LoadingScene", or a name starting with "lvl" whose rest is the
	/// level number, so "lvl7" builds Level (7); "lvlX" makes int.Parse throw, and any other name
	/// only logs an error and builds nothing.
	/// </summary>
	public static void Build (string name)
	{
		if (name == "Menus")
			Menus ();
		else if (name == "LoadingScene")
			Add<LoadingScript> ("LoadingScript");
		else if (name.StartsWith ("lvl"))
			Level (int.Parse (name.Substring (3)));
		else
			Debug.LogError ("No scene named " + name);
	}

	/// <summary>
	/// Unity's GameObject.Find skips inactive objects, so an object made with active false is
	/// reached only through the fields that hold it.
	/// </summary>
	static GameObject Make (string name, bool active = true, string tag = "Untagged")
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// Returns the new component rather than its object, so callers can set the component's fields
	/// directly.
	/// </summary>
	static T Add<T> (string name, bool active = true, string tag = "Untagged") where T : Component
	{
		return Make (name, active, tag).AddComponent<T> ();
	}

	/// <summary>
	/// Hands back the same object so placing it can be chained into AddComponent.
	/// </summary>
	static GameObject At (GameObject go, float x, float y, float z)
	{
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	/// <summary>Fills each public field still empty with a new object named after it, holding the component its type asks for.</summary>
	static T Wire<T> (T c) where T : Component
	{
		// Reads the fields of T as the caller's static type gives it, public instance fields only.
		foreach (FieldInfo f in typeof (T).GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			// Fields set before Wire are kept, which is why Screens sets cashText and coinText
			// before Wire (bar).
			if (f.GetValue (c) != null)
				continue;
			// A GameObject field gets a bare object, a Component field an object holding that
			// component, named after the field; arrays, numbers and strings stay as they are.
			if (f.FieldType == typeof (GameObject))
				f.SetValue (c, Make (f.Name));
			else if (f.FieldType == typeof (Transform))
				f.SetValue (c, Make (f.Name).transform);
			else if (typeof (Component).IsAssignableFrom (f.FieldType))
				f.SetValue (c, Make (f.Name).AddComponent (f.FieldType));
		}
		return c;
	}

	static void Menus ()
	{
		// The level select is active here, unlike in a level.
		Screens (true);
		// Wire runs before the panels are hidden, so the panels it fills exist by the time
		// SetActive is called on them.
		InAppScreenHandler store = Wire (Add<InAppScreenHandler> ("InAppScreenHandler"));
		store.cashGemSubPanel.SetActive (false);
		store.CoinsPanel.SetActive (false);
		store.CashPanel.SetActive (false);
		// Made once: it keeps itself across scene loads.
		if (Object.FindObjectOfType<InAppHandler> () == null)
			Add<InAppHandler> ("InAppHandler").receiptVerificationUrl = receiptUrl;
	}

	/// <summary>The top bar with the "Cash" and "Coin" labels, the level select, the store and the ads, in every scene.</summary>
	static TopBarScript Screens (bool inMenus)
	{
		TopBarScript bar = Add<TopBarScript> ("TopBar");
		// Made and tagged before Wire, so Wire leaves these two and fills only the bar's other
		// empty fields, such as energyText and xpLevelText.
		bar.cashText = Add<TextMesh> ("CashLabel", true, "Cash");
		bar.coinText = Add<TextMesh> ("CoinLabel", true, "Coin");
		bar.cashText.text = bar.coinText.text = "0";
		Wire (bar);
		NewStoreScript store = Add<NewStoreScript> ("NewStoreScript");
		store.EnergyWarningDialog = Make ("EnergyWarningDialog", false);
		// Active only in the menus; in a level it starts hidden.
		LevelSelection select = Add<LevelSelection> ("LevelSelection", inMenus);
		select.levels = new GameObject[20];
		select.LevelsText = new TextMesh[20];
		for (int i = 0; i < 20; i++) {
			// Five buttons a row, two units apart: i = 7 gives x = 7 % 5 * 2 = 4 and y = -(7 / 5)
			// * 2 = -2, the third button of the second row.
			select.levels [i] = At (Make ("Level" + (i + 1)), i % 5 * 2, -(i / 5) * 2, 0);
			// With a Collider on each button, a "send" command can name "Level3" as its argument
			// and pass that button's collider.
			select.levels [i].AddComponent<Collider> ();
			select.levels [i].AddComponent<tk2dSprite> ();
			select.LevelsText [i] = Add<TextMesh> ("Level" + (i + 1) + "Text", false);
			select.LevelsText [i].text = (i + 1).ToString ();
		}
		select.Dot = Make ("Dot", false);
		select.tweenTime = 0.5f;
		select.topBar = bar;
		select.store = store;
		// Level reads this object back to give the result screen the same panel.
		bar.LevelSelect = select.gameObject;
		Add<TapdaqTest> ("TapdaqTest");
		return bar;
	}

	/// <summary>lvl1 is the tutorial, lvl2 a KillTUnit mission, lvl3 a PointAtoB mission, lvl4 a Timed mission, the rest kill-all.</summary>
	static void Level (int level)
	{
		// A level reuses the shared screens with the level select hidden.
		TopBarScript bar = Screens (false);
		// Tagged "Player" so EnemyRocketScript can find the target by tag.
		PlayerScript player = At (Make ("Player", true, "Player"), 0, 1, 0).AddComponent<PlayerScript> ();
		player.gameObject.AddComponent<Collider> ();
		player.controlScript = Wire (Add<PlayerControlScript> ("PlayerControlScript"));
		player.controlScript.bloodSplat.SetActive (false);
		At (Make ("Knife", true, "Weapon"), 0, 1, 0).AddComponent<Collider> ().radius = 0.3f;

		// Tagged "Hud" so Methods.getHud finds it; switchHandler is set before Wire so Wire keeps
		// it.
		HudScript hud = Add<HudScript> ("HudScript", true, "Hud");
		hud.switchHandler = Add<ResultScreenSwitcher> ("ResultScreenSwitcher");
		Wire (hud);
		hud.cameraEffect.SetActive (false);
		hud.newUnitNotice.SetActive (false);
		hud.distanceShotBanner.SetActive (false);

		// Starts inactive; ResultScreenSwitcher.OnLevelComplete activates it when the level ends.
		LevelCompleteFailScript result = Add<LevelCompleteFailScript> ("LevelCompleteFailScript", false);
		result.hud = hud;
		result.player = player;
		result.LevelSelectionPanel = bar.LevelSelect;
		result.rateUs = Add<RateUsScript> ("RateUsScript", false);
		result.levelUpScreen = Make ("levelUpScreen", false);
		result.btnSkipLevel = Make ("btnSkipLevel", false);
		result.MainScreen = Add<AnimateTweenUsingPositionArray> ("MainScreen");
		// Position 0 is the origin, position 1 is 600 units up.
		result.MainScreen.positions = new Vector3[] { Vector3.zero, new Vector3 (0, 600, 0) };
		result.DestroySections = new GameObject[] { Make ("Section1"), Make ("Section2"), Make ("Section3") };
		result.DestroyText = new GameObject[] { Make ("SectionText1", false), Make ("SectionText2", false), Make ("SectionText3", false) };
		// Runs after the fields above are set, so it fills only the rest.
		Wire (result);
		hud.switchHandler.resultScreen = result;
		bar.LevelSelect.GetComponent<LevelSelection> ().levelCompletefail = result.gameObject;

		// Three rockets: getEnemyRocket returns null while all three are active.
		PoolHandler pool = Add<PoolHandler> ("PoolHandler");
		pool.rockets = new EnemyRocketScript[3];
		for (int i = 0; i < pool.rockets.Length; i++)
			pool.rockets [i] = Add<EnemyRocketScript> ("EnemyRocket", false);

		// What the enemies react to when it touches them; kept below the ground, out of the line of fire.
		At (Make ("A_Explosion"), 0, -50, 0).AddComponent<Collider> ();
		At (Make ("P_Explosion"), 0, -50, 0).AddComponent<Collider> ();
		At (Make ("Mine"), 0, -50, 0).AddComponent<Collider> ().gameObject.AddComponent<MineItemScript> ();

		EnemySpawnManager spawn = Add<EnemySpawnManager> ("EnemySpawnManager", true, "SpawnManager");
		spawn.missionType = level == 2 ? Constants.MissionType.KillTUnit : level == 3 ? Constants.MissionType.PointAtoB : level == 4 ? Constants.MissionType.Timed : Constants.MissionType.KillAll;
		spawn.unitToKill = LMC.UnitId.SOLDIER;
		spawn.unitsToKill = 2;
		spawn.unitsToEscape = 2;
		// The PointAtoB exit, at (40, 0, 40) with a trigger radius of 2.
		spawn.exit = At (Make (Constants.N_EXITTRIGGER), 40, 0, 40).transform;
		spawn.exit.gameObject.AddComponent<Collider> ().radius = 2;
		spawn.enemies = new EnemyScript[4];
		spawn.spawnPoints = new SpawnPoint[4];
		for (int i = 0; i < 4; i++) {
			// i = 0..3 gives x = -30, -10, 10, 30; each spawn point is at z 25 and its reach point
			// five units nearer, at z 20.
			float x = 20 * (i - 1.5f);
			spawn.spawnPoints [i] = At (Make ("SpawnPoint" + (i + 1)), x, 0, 25).AddComponent<SpawnPoint> ();
			spawn.spawnPoints [i].spawnPoint = spawn.spawnPoints [i].transform;
			spawn.spawnPoints [i].ReachPoint = At (Make ("ReachPoint" + (i + 1)), x, 0, 20).transform;
			// Matched by index, since EnemySpawnManager.Start places enemies [i] at spawnPoints
			// [i]; index 3 is the rocket enemy.
			spawn.enemies [i] = Enemy (i < 3 ? "Soldier" + (i + 1) : "RocketEnemy", i == 3);
		}
		// Only the first soldier gets a patrol point, away from its spawn point.
		spawn.enemies [0].orignalPoint = spawn.spawnPoints [0].transform;
		spawn.enemies [0].partollPoint = At (Make ("PatrolPoint"), -30, 0, 35).transform;

		// Only the tutorial level gets the intro screens.
		if (level == 1) {
			GameIntro intro = Wire (Add<GameIntro> ("GameIntro"));
			intro.screen1.SetActive (false);
			intro.screen2.SetActive (false);
			intro.screen3.SetActive (false);
			intro.rotateJoyStick.enabled = false;
			intro.fireButton.enabled = false;
		}
		Wire (Add<CheckPointGuns> ("CheckPointGuns"));
	}

	/// <summary>A pooled enemy, inactive until the spawn manager spawns it; without an agent it moves by the Simple mover.</summary>
	public static EnemyScript Enemy (string name, bool rocket, bool onNavMesh = true)
	{
		// Inactive until EnemySpawnManager activates it; the "enemy" tag lets
		// Constants.RecycleAllUnits find it while it is active.
		GameObject go = Make (name, false, "enemy");
		EnemyScript e = rocket ? go.AddComponent<EnemyCommandoScript> () : go.AddComponent<EnemyScript> ();
		go.AddComponent<Collider> ();
		go.AddComponent<Rigidbody> ();
		if (onNavMesh)
			go.AddComponent<NavMeshAgent> ();
		e.anim = go.AddComponent<SoldierAnimScript> ();
		HealthScript health = go.AddComponent<HealthScript> ();
		// The bar is set before the enemy is first activated, so HealthScript's OnEnable has a bar
		// to show at spawn.
		health.renderObject = go.AddComponent<Renderer> ();
		health.bar = Make (name + "HealthBar", false);
		e.stepsSound = go.AddComponent<AudioSource> ();
		e.deathSound = go.AddComponent<AudioSource> ();
		e.secondaryDeathSound = go.AddComponent<AudioSource> ();
		e.firePosition = go.transform;
		e.MuzzleFlash = Make (name + "MuzzleFlash", false);
		e.Head = Make (name + "Head");
		e.tUnitHalo = Make (name + "Halo", false);
		e.fireRate = 1f;
		e.fireDamage = 10f;
		e.startDelay = 0.5f;
		e.recycleDelay = 2f;
		e.rotationSpeed = 5f;
		e.moveSpeed = 3f;
		// -1 sets every bit, so the mask covers all layers.
		e.layerMask = -1;
		// The rocket enemy differs only here: COMMANDO unit, 25 damage, and a gun and a model
		// object.
		if (rocket) {
			e.unitId = LMC.UnitId.COMMANDO;
			e.fireDamage = 25f;
			((EnemyCommandoScript)e).gunObject = Make (name + "Gun");
			((EnemyCommandoScript)e).model = Make (name + "Model");
		}
		return e;
	}
}
