/*
 * Runs the end-of-level result screen for both wins and losses; Constants.isGameOver decides
 * which. OnEnable does all the work each time the screen is shown. It hides the gameplay controls
 * and HUD, stops enemy audio, saves XP, unlocks achievements, pays out rewards through setValues,
 * and may open the rate-us or level-up screens and schedule an ad. animateStats starts a LeanTween
 * chain that pops each stat and reward in turn and ends in showAdds. The buttons reset shared
 * Constants state, then either load another scene or hide this screen and raise OnContinuePressed.
 * Most state is static in Constants and PreferenceManager, so the order of reads and resets
 * matters.
 */
using UnityEngine;
using System;
using System.Collections;

public class LevelCompleteFailScript : MonoBehaviour {
	
	#region PUBLIC_FIELDS

	/// <summary>
	/// Static event raised by OnNext and OnSkipLevel; its subscribers carry the game on to level
	/// selection, and it is shared by every instance.
	/// </summary>
	public static event Action OnContinuePressed;
	public AnimateTweenUsingPositionArray MainScreen;
	public RateUsScript rateUs;
	public HudScript hud;
	public PlayerScript player;
	
	public AudioSource failSound;
	public AudioSource completeSound;
	private bool IslevelFail =true;
	
	private int Cash=200;
	private int Coins=3;
	private int PlayerHealth=100;
	private int EnemyScore=20;
	private int TankScore=3;
	private int HelicopterScore=2;
	public float tweenTime=0.5f;
	public float CountsAnimDuration=0.2f;
	public float ObjectsAnimDuration=0.2f;
	public TextMesh CashText;
	public TextMesh CoinsText;
	public TextMesh PlayerHealthText;
	public GameObject WinText;
	public GameObject FailText;
	public GameObject btnRetry;
	public GameObject btnContinue;
	public GameObject btnSkipLevel;
	private Constants.Medals MEDAL;
	
	/// <summary>
	/// Reset to 0 in OnEnable; animDone uses it as the index into DestroyText and DestroySections.
	/// </summary>
	private int counter=0;
	
	public tk2dCamera CameraLevelWinFail;
	public GameObject medalParent;
	public GameObject LevelSelectionPanel;
	public GameObject OtherRoot;
	public GameObject[] DestroySections;
	public GameObject[] DestroyText;
	
	//CR Changes
	public tk2dSpriteAnimator WinAnimation;
	public GameObject MissionCount;
	public GameObject HeadshotCount;
	public GameObject ScoreCount;
	public GameObject CoinImage;
	public GameObject CashImage;
	public GameObject CoinValueText;
	public GameObject CashValueText;
	public GameObject StatsPanel;
	public GameObject RewardsPanel;
	public TextMesh txtLevel;
	public TextMesh txtHeadshots;
	public TextMesh txtScore;

	public GameObject VictoryText;

	public GameObject levelUpScreen;
	public TextMesh txtLevelCount;
	private TopBarScript bar;
	private bool isLevelUp;
	
	public CNJoystick controller1;
	public CNJoystick controller2;
	public GameObject fireButton;
	public GameObject PlayerCam;
	public TextMesh SkipPrice;
	#endregion

	#region UNITY_CALLS
	void Start () {
	}

	protected void OnEnable(){
		// Finishing level 1 counts as completing the tutorial, which is logged and stored.
		if (Constants.CurrentLevel == 1) {
			Constants.EventStringTutorial +=":TrainingComplete";
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringTutorial);
			PreferenceManager.setGameTutorialShown();
		}
		// A fresh AsLevelManager is made on each showing. setValues asks it for the win cash, so
		// it must exist before setValues runs.
		levelManager = new AsLevelManager ();
		
		// If zoom is still on, ToggleZoom is called once to flip it.
		if (Constants.isZoom){
			player.controlScript.ToggleZoom();			
		}
		if (Constants.currentMissionType == Constants.MissionType.Timed) {
			Constants.RecycleAllUnits();	
		}
		// Spins the player camera toward Y 300 over 5 seconds, looped 10 times, behind the result
		// screen.
		LeanTween.rotateY(PlayerCam,300,5).setLoopCount(10);
		controller1.gameObject.SetActive(false);
		controller2.gameObject.SetActive(false);
		fireButton.SetActive(false);
		hud.aim.SetActive(false);

		Constants.fromLevelComplete = true;
		hud.gameObject.SetActive(false);
		Constants.Current_Scene = Constants.Android_Scene.LEVELFAILCOMPLETE;
		stopAllEnemySounds ();
		// Without this reset, animDone would start past the first section on a second showing.
		counter = 0 ;

		
		animateStats ();


		checkUntouchable ();

		// XP is saved before updateXpLevel runs, so the level-up check sees this level's kills.
		STATCONSTANTS.calculateAndSaveXp (LMC.g_enemiesKilled, 0);


		isLevelUp = STATCONSTANTS.updateXpLevel ();
		checkUnlockedGuns ();

		// The top bar is found by object name. setValues and every button handler use bar, so it
		// must be set before setValues.
		bar = GameObject.Find ("TopBar").GetComponent<TopBarScript> ();

		bar.updateBars ();


		// setValues later overwrites txtLevel and txtScore with cash earned and total cash, so
		// only txtHeadshots keeps the value set here.
		txtLevel.text = (PreferenceManager.getLevelNumber ()-1).ToString();
		// getScore reads totalEnemies and totalSpawn, so it must run before those counters are
		// cleared just below.
		txtScore.text = getScore().ToString();
		txtHeadshots.text = Constants.HeadShots.ToString();

		Constants.totalEnemies = 0;
		Constants.totalSpawn = 0;
		
		Constants.HeadShots = 0;
		Constants.isKillShot = false;
		
		setValues ();
		
		print ("Has rated us: " + PreferenceManager.HasRatedUs);	
		if(!PreferenceManager.HasRatedUs)
		{
			// The counter grows only while the player has not rated. With SHOW_RATEUS_VALUE at 3,
			// for example, the prompt opens on the 3rd, 6th and 9th result screens.
			Constants.RATEUS_COUNTER++;
			if(Constants.RATEUS_COUNTER%Constants.SHOW_RATEUS_VALUE == 0){
				rateUs.gameObject.SetActive(true);
			}
		}
		// Level Up Screen
		if (isLevelUp) {
			levelUpScreen.SetActive(true);
			// Animate Text
			int val = PreferenceManager.getXpLevel() + 1;
			
			Methods.AnimateTextRealTime(this,txtLevelCount,0,val,0.2f);
			txtLevelCount.text =""+val;
			EnergyHandler.Instance.fillFullEnergy();
			bar.updateBars();
			
			
		}
		
		ShowTapdaq ();
		
	}
	
	
	
	public void ShowTapdaq() {
		// Only levels 6, 9 and 12 get the result-screen ad.
		if (Constants.CurrentLevel == 6 || Constants.CurrentLevel == 9 || Constants.CurrentLevel == 12) {
			StartCoroutine(ShowLevelWinFailTapdaq());
		}
		
	}
	
	public void HideWinFailTapdaq() {
		FindObjectOfType<TapdaqTest>().HideTapdaqLevelWinFailAd();
	}
	
	IEnumerator ShowLevelWinFailTapdaq() {
		// WaitForSeconds runs on scaled time, unlike the tweens here that use estimated time;
		// while Time.timeScale is 0 this wait would not end.
		yield return new WaitForSeconds (1.5f);
		FindObjectOfType<TapdaqTest>().ShowTapdaqLevelWinFailAd();
		MainScreen.MoveToPostion(0,false,0.5f);
	}
	
	IEnumerator ShowCompleteTapdaq() {
		yield return new WaitForSeconds (1.5f);
		MainScreen.MoveToPostion(0,false,0.5f);
		FindObjectOfType<TapdaqTest>().showTapDaqMainmenuAd();
		
	}
	public void HideMainMenuTapdaq(){
		FindObjectOfType<TapdaqTest>().hideTapDaqMainmenuAd();
	}
	



	#endregion

	#region PRIVATE_METHODS
	/// <summary>
	/// Medal bounds are fractions of the time for all kills, rounded up. With 10 enemies and a
	/// TIME_PER_KILL of 6, the total is 60, so up to 30 s is gold, up to 48 s is silver and
	/// anything slower is bronze.
	/// </summary>
	private Constants.Medals calculateMedals(float levelTime){
		float timeForAllKills = Constants.totalEnemies * Constants.TIME_PER_KILL;
		float min50val = Mathf.Ceil (timeForAllKills * 0.5f);
		float min80val = Mathf.Ceil (timeForAllKills * 0.8f);
		if(levelTime <= min50val)
			return Constants.Medals.GOLD;
		if(levelTime <= min80val)
			return Constants.Medals.SILVER;
		
		return Constants.Medals.BRONZE;
		
			
	}
	AsLevelManager levelManager;
	/// <summary>
	/// Unlocks an achievement by stored level number, only for 2, 16 and 31; any other level does
	/// nothing.
	/// </summary>
	private void checkUntouchable () {
		int level = PreferenceManager.getLevelNumber();
		switch (level) {
		case 2: //BABY STEPS
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_BABY_STEPS");
			break;
		case 16: // WORST GUEST
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_WORST_GUEST");
			break;
		case 31: // LOADED GUN
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_LOADED_GUN");
			break;

		}
	}
	private void checkUnlockedGuns () {
		int LVL = PreferenceManager.getXpLevel ();
		for(int i=1;i<4;i++) {
			if (LVL >= STATCONSTANTS.GunUnlockXp[i])
			{
			}
		}
	}
	/// <summary>
	/// Each kill is worth 50 points. Timed missions count total_kill; others count enemies minus
	/// those remaining, so 12 enemies with 2 left scores 500.
	/// </summary>
	private int getScore () {
		if(Constants.currentMissionType == Constants.MissionType.Timed){
			print("Total : "+ Constants.totalSpawn);
			print("Remaining : "+Constants.total_kill);
			return Constants.total_kill * 50;
		}else{
			print("Total : "+ Constants.totalEnemies);
			print("Remaining : "+LMC.g_enemyUnitsRemaining);
			return (Constants.totalEnemies - LMC.g_enemyUnitsRemaining) * 50;
		}
	}
	// Sliding
	private void animateStats(){	
		
		// Start of the result chain: OtherRoot slides in, then MissionCountAnim, then
		// MissionCount, HeadshotCount and ScoreCount pop in turn, then CoinAnim, which leads to
		// CashAnim and showAdds. Estimated time keeps it running while gameplay time is paused.
		LeanTween.moveLocalY(OtherRoot,-65,0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true).setOnComplete(MissionCountAnim);
	}
	
	private void MissionCountAnim(){
		// On a loss the victory text and win animation are skipped, but the stat pops still run.
		if (!Constants.isGameOver) {
			LeanTween.moveLocalY(VictoryText,-600,0.7f).setUseEstimatedTime(true).setOnComplete(PlayWinAnimation);
		}
		StartCoroutine (StatAnimate ());
	}

	IEnumerator StatAnimate() {

		yield return new WaitForSeconds (0.5F);

		
		// Each pop scales to double size and back, each half lasting CountsAnimDuration, so the
		// default 0.2 gives 0.4 s per stat.
		LeanTween.scale(MissionCount,Vector3.one*2,CountsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(MissionCount,Vector3.one,CountsAnimDuration).setOnComplete(HeadshotCountAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
		
	}



	private void PlayWinAnimation(){
		WinAnimation.Play();

	}
	private void HeadshotCountAnim(){

		LeanTween.scale(HeadshotCount,Vector3.one*2,CountsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(HeadshotCount,Vector3.one,CountsAnimDuration).setOnComplete(ScoreCountAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
		
	}
	private void ScoreCountAnim(){

		LeanTween.scale(ScoreCount,Vector3.one*2,CountsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(ScoreCount,Vector3.one,CountsAnimDuration).setOnComplete(CoinAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
		
	}

	private void CashAnim(){
		LeanTween.scale(CashImage,Vector3.one*2,ObjectsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(CashImage,Vector3.one,ObjectsAnimDuration).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);

		LeanTween.scale(CashValueText,Vector3.one*2,ObjectsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(CashValueText,Vector3.one,ObjectsAnimDuration).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
	}

	private void CoinAnim(){

		LeanTween.scale(CoinImage,Vector3.one*2,ObjectsAnimDuration).setOnComplete(()=>{
			// The coin image and coin text tweens run side by side. The image's shrink starts
			// CashAnim and the text's shrink starts showAdds, so cash and the ad request begin at
			// about the same moment.
			LeanTween.scale(CoinImage,Vector3.one,ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(CashAnim);
		}).setUseEstimatedTime(true);

		LeanTween.scale(CoinValueText,Vector3.one*2,ObjectsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(CoinValueText,Vector3.one,ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(showAdds);
		}).setUseEstimatedTime(true);

	}




	private void animDone(){
		// DestroyText and DestroySections need more entries than the number of animDone calls
		// since the last reset, or the index goes out of range.
		DestroyText[counter].SetActive(true);
		LeanTween.scale(DestroySections[counter], new Vector3(1, 1, 1), 0.1f).setUseEstimatedTime(true);
		counter++;
	}
	
	private void showAdds(){
        print("****************Mopub-LevelWinFail");
		AdManager.ShowPHContent("level_complete");
	}
	
	private void setValues(){
		float playerHealth = player.getHealth ();

		spawnManager = GameObject.FindGameObjectWithTag ("SpawnManager").GetComponent<EnemySpawnManager>();
		
		
		// Cash is killBonus plus stage-completion cash on a win, and killBonus alone on a loss;
		// coins are 1 on a win and 0 on a loss. A killBonus of 150 and completion cash of 300 pay
		// 450.
		int cashPoints = Constants.killBonus + (Constants.isGameOver ? 0 : levelManager.calculateStageCompletionCash ()); // Store bonus + Win Bonus
		int coinPoints =  (Constants.isGameOver ? 0 : 1);
		
		CashText.text = cashPoints.ToString ();
		CoinsText.text = coinPoints.ToString ();
		if(playerHealth < 0)
			playerHealth =0;
		Debug.Log ("ConstantGameOver=="+Constants.isGameOver);
		if(Constants.isGameOver)
		{
			// The skip price grows with level as base times level plus one, so a base of 10 on
			// level 5 costs 60 coins.
			Constants.SkipPrice = Constants.SkipBasePrice + (Constants.CurrentLevel * Constants.SkipBasePrice);
			PlayServicesManager.UnlockAchievement ("YOUR_ACHIEVEMENT_ID_NOT_CLEVER_ENOUGH"); // Not Clever Enough

			Constants.isGameLost=true;
			Constants.EventStringGamePlay +=":LevelFail";
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringGamePlay);
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Level"+Constants.CurrentLevel+":Fail");
			Methods.playSound(failSound);
			coinPoints = 0;
			WinText.SetActive(false);
			btnRetry.SetActive(true);
			btnContinue.SetActive(false);
			SkipPrice.text = Constants.SkipPrice.ToString();
			btnSkipLevel.SetActive(true);
			FailText.SetActive(true);
			CoinsText.text = coinPoints.ToString();
			
			
		}else{
			Constants.EventStringGamePlay +=":LevelComplete";
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringGamePlay);
			
			Constants.isGameLost=false;
			PreferenceManager.MissionTypeCounter++;
			// A weapon tried out for one level is swapped back to the previously selected gun only
			// after a win, and the try-out count goes up.
			if(Constants.isWeaponTryOut)
			{
				Constants.isWeaponTryOut = false;
				PreferenceManager.setSelectedGun(Constants.PrevWeaponId);
				PreferenceManager.CurrentWeaponTryout++;
			}
			
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Level"+Constants.CurrentLevel+":Success");
			Methods.playSound(completeSound);
			WinText.SetActive(true);
			FailText.SetActive(false);
			btnRetry.SetActive(false);
			btnContinue.SetActive(true);
			btnSkipLevel.SetActive(false);
		}
		// The payout is stored on both outcomes, so a loss still banks its kill bonus.
		PreferenceManager.incrementPlayerCoins(coinPoints);
		PreferenceManager.incrementPlayerCash(cashPoints);
		
		// The level and score labels are reused here to show cash earned and the new cash total.
		txtLevel.text = cashPoints.ToString();
		txtScore.text = PreferenceManager.getPlayerCash().ToString();
		
		// Redrawn after the increments so the bar shows the new balances.
		bar.updateCashAndGems ();

	}
	

	#endregion
	
	#region BUTTON_CLICKS
	public void OnRetry(){

		HideWinFailTapdaq ();
		AdManager.ShowMopUbAd();

		// Without energy the player goes back to the menu and no energy is used; otherwise one
		// level's energy is spent before the reload.
		if(!EnergyHandler.Instance.isEnergyAvailable()){
			print("Not Enough Energy");
			Constants.Current_Scene = Constants.Android_Scene.MENU;
			Application.LoadLevel("Menus");
			return;
		}
        EnergyHandler.Instance.consumeEnergyForLevel();
		LeanTween.moveLocalY(VictoryText,120,0.1f).setUseEstimatedTime(true);
		
		LeanTween.moveY(medalParent,240,0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
		
		Constants.isGotHit = false;
		// Shared state is reset and the game resumed before the loading scene starts, which
		// reloads the same level from "lvl" plus its number.
		Constants.reset();
		Methods.resumeGame();
		Methods.stopSound(failSound);
		Constants.LevelToLoad = "lvl"+Constants.CurrentLevel;
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		AdManager.LoadMopubAd();
		Application.LoadLevel("LoadingScene");
	}
	
	public void OnHome(){

		HideWinFailTapdaq ();
		AdManager.ShowMopUbAd();
		//Animate
		LeanTween.moveY(medalParent,240,0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
		
		Constants.isGotHit = false;
		Constants.reset();
		Methods.resumeGame();
		
		
		
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		
		Application.LoadLevel("Menus");
		// Cleared after the scene load is requested, so the flag set in OnEnable does not carry
		// into later menu visits.
		Constants.fromLevelComplete = false;
	}
	
	public void onLevelSelection(){

		HideWinFailTapdaq ();
		AdManager.ShowMopUbAd();

		
		// Stays in this scene: it shows the bar and level selection panel and hides the result
		// root, without Constants.reset or a scene load.
		bar.gameObject.SetActive(true);
		
		LeanTween.moveLocalY(VictoryText,150,0.1f).setUseEstimatedTime(true);
		
		
		Constants.LevelSwitchFromMenu = false;
		
		LevelSelectionPanel.SetActive(true);
		Methods.stopSound(completeSound);
		OtherRoot.SetActive(false);
		Constants.UNITS_IN_SCENE = 0;
	}
	
	public void OnNext(){ //Continue to Next Level	
		AdManager.ShowMopUbAd();
        
        LeanTween.moveY(medalParent,240,0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
		
		Constants.isGotHit = false;

        
        // The scene marker changes only when a subscriber is present; the level-select bar opens
        // and this screen hides either way.
        if (OnContinuePressed != null) {
			
			Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
            OnContinuePressed ();
			
		}
		bar.LevelSelect.SetActive(true);
		
		// Back To Level Selection Panel if came from there
		Methods.stopSound(completeSound);
		gameObject.SetActive(false);
	}
	
	void animateText(TextMesh txt,float val){
		
		// Counts the label from 0 to val over 2 s after a 1 s delay, passing the label to
		// valueChanged as the update parameter.
		LeanTween.value(this.gameObject,valueChanged,0,val,2).setUseEstimatedTime(true).setOnUpdateParam(txt).setDelay(1);
		
	}
    public void OnSkipLevel() {

        // A balance that covers the price pays for the skip, which moves the stored level on as a
        // win does; a failed check changes nothing.
        if (PreferenceManager.getPlayerCoins() >= Constants.SkipPrice) {
            PreferenceManager.decrementPlayerCoins(Constants.SkipPrice);
            ResultScreenSwitcher.moveLevelOn();
        } else {
            return;
        }

        // After a paid skip the screen closes the same way as OnNext, without showing an ad.
        LeanTween.moveY(medalParent, 240, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);

        Constants.isGotHit = false;
        // Contiue to Perform Level Select
        if (OnContinuePressed != null) {
            Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
            OnContinuePressed();
        }
        bar.LevelSelect.SetActive(true);

        // Back To Level Selection Panel if came from there
        Methods.stopSound(completeSound);
        gameObject.SetActive(false);
    }
	#endregion


	EnemySpawnManager spawnManager;
	void valueChanged(float val,object obj){
		TextMesh txt = (TextMesh)obj;
		// The tweened float is truncated toward zero before display.
		txt.text = ((int)val).ToString();
	}
	void stopAllEnemySounds() {
		// Stops every AudioSource on all objects tagged "enemy", so enemy sounds do not keep
		// playing under the result screen.
		GameObject[] ens = GameObject.FindGameObjectsWithTag("enemy");

		for(int i=0;i<ens.Length;i++) {
			AudioSource[] audios = ens[i].GetComponents<AudioSource>();
			for(int j=0;j<audios.Length;j++) {
				Methods.stopSound(audios[j]);
			}
		}


	}
}
