/*
 * Shows a map of 20 level slots from stored progress and starts the level the player picks.
 * OnEnable sets the analytics event string, slides the panel in and maps the stored level number
 * onto the 20 slots. Slots before it are open, its own slot carries the Dot, and later slots are
 * locked. Each level button sets Constants.CurrentLevel and calls fireGA, which logs the choice
 * and hands off to store.onPlayPressed.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {
	public GameObject[] levels;
	public TextMesh[] LevelsText;
	public float tweenTime;
	
	private int currentLevel;
	private int orignalLevel;
	private int showValue;
    
	public LevelCompleteFailScript LevelScript;

	public GameObject Dot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public TopBarScript topBar;
	public NewStoreScript store;
    
	public GameObject levelCompletefail;
	#region PROTECTED_METHODS
	void OnEnable(){
		// When the result screen is linked, the event string starts afresh; otherwise this screen
		// is appended to the existing trail.
		if (levelCompletefail != null) {
			Constants.EventStringGamePlay = "LevelScreen";
		} else {
			Constants.EventStringGamePlay +=":LevelScreen";
		}
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringGamePlay);
        Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
		Constants.prevScene = Constants.Android_Scene.MENU;
		if (Constants.LevelSwitchFromMenu) {
			// Both branches run the same slide to local Y -270.
			LeanTween.moveLocalY(gameObject,-270,tweenTime).setEase(LeanTweenType.easeOutBack);
		} else {
			LeanTween.moveLocalY (gameObject, -270, tweenTime).setEase (LeanTweenType.easeOutBack);
		}

		currentLevel = PreferenceManager.getLevelNumber ();
		orignalLevel = currentLevel;
		// Maps progress onto the 20 slots: 23 gives 3, 21 gives 1 and 20 stays 20. A multiple of
		// 20 such as 40 gives 0, which is then shown as slot 20.
		currentLevel = currentLevel > 20 ? currentLevel % 20 : currentLevel;
		if (currentLevel == 0) {
			currentLevel = 20;
		}
		// Assumes levels and LevelsText each have at least 20 entries.
		for (int i = 0; i < 20; i++) {
			// Earlier levels are shown as done, the current level gets the dot, and later levels are
			// locked.
			if (i < currentLevel - 1) {
				// The collider is turned off and back on, so completed slots stay clickable and
				// can be replayed.
				levels[i].GetComponent<Collider>().enabled = false;
				levels[i].GetComponent<tk2dSprite>().SetSprite(9);
				LevelsText[i].gameObject.SetActive(true);
				levels[i].GetComponent<Collider>().enabled = true;
			} else if (i == currentLevel - 1) {
				LevelsText[i].gameObject.SetActive(true);
				levels[i].GetComponent<Collider>().enabled = true;
				levels[i].GetComponent<tk2dSprite>().SetSprite(9);
				// The Dot is reparented to the current slot, placed on it, then moved to local Z
				// -1 so it draws in front.
				Dot.transform.parent = levels[i].transform;
				Dot.transform.position = levels[i].transform.position;
				LeanTween.moveLocalZ(Dot, -1, 0.2f);
				Dot.SetActive(true);
			} else if (i > currentLevel - 1) {
				levels[i].GetComponent<tk2dSprite>().SetSprite(1);
				// Later slots lose their collider and label, so they cannot be picked.
				levels[i].GetComponent<Collider>().enabled = false;
				LevelsText[i].gameObject.SetActive(false);
			}
		}
    }
	
	public void onBack(){
		// The panel is deactivated before the slide back up, to Y 538.4 when opened from the menu
		// or 270.4 otherwise.
		gameObject.SetActive (false);
		if (Constants.LevelSwitchFromMenu) {
			LeanTween.moveLocalY(gameObject,538.4f,tweenTime).setEase(LeanTweenType.easeOutBack);
		} else {
			LeanTween.moveLocalY(gameObject,270.4f,tweenTime).setEase(LeanTweenType.easeOutBack);
		}
	}
	#endregion
	
	#region OTHER_METHODS
	void fireGA(){
		// Appends the chosen level to the running event string. Repeated picks without another
		// OnEnable keep adding to it, since only OnEnable resets it.
		Constants.EventStringGamePlay = Constants.EventStringGamePlay + ":Level" + Constants.CurrentLevel;
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringGamePlay);
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Level" + Constants.CurrentLevel);
        store.onPlayPressed ();
		AdManager.LoadMopubAd();
    }

    /// <summary>
    /// Each button must set CurrentLevel before fireGA, because fireGA and the store read it.
    /// </summary>
    public void onLevelButton1() {
        Constants.CurrentLevel = 1;
        fireGA();
    }

    public void onLevelButton2() {
        Constants.CurrentLevel = 2;
        fireGA();
    }

    public void onLevelButton3() {
        Constants.CurrentLevel = 3;
        fireGA();
    }

    public void onLevelButton4() {
        Constants.CurrentLevel = 4;
        fireGA();
    }

    public void onLevelButton5() {
        Constants.CurrentLevel = 5;
        fireGA();
    }

    public void onLevelButton6() {
        Constants.CurrentLevel = 6;
        fireGA();
    }

    public void onLevelButton7() {
        Constants.CurrentLevel = 7;
        fireGA();
    }

    public void onLevelButton8() {
        Constants.CurrentLevel = 8;
        fireGA();
    }

    public void onLevelButton9() {
        Constants.CurrentLevel = 9;
        fireGA();
    }

    public void onLevelButton10() {
        Constants.CurrentLevel = 10;
        fireGA();
    }

    public void onLevelButton11() {
        Constants.CurrentLevel = 11;
        fireGA();
    }

    public void onLevelButton12() {
        Constants.CurrentLevel = 12;
        fireGA();
    }

    public void onLevelButton13() {
        Constants.CurrentLevel = 13;
        fireGA();
    }

    public void onLevelButton14() {
        Constants.CurrentLevel = 14;
        fireGA();
    }

    public void onLevelButton15() {
        Constants.CurrentLevel = 15;
        fireGA();
    }

    public void onLevelButton16() {
        Constants.CurrentLevel = 16;
        fireGA();
    }

    public void onLevelButton17() {
        Constants.CurrentLevel = 17;
        fireGA();
    }

    public void onLevelButton18() {
        Constants.CurrentLevel = 18;
        fireGA();
    }

    public void onLevelButton19() {
        Constants.CurrentLevel = 19;
        fireGA();
    }

    public void onLevelButton20() {
        Constants.CurrentLevel = 20;
        fireGA();
    }
	void EnergyWarningDialogYesButtonCallback(){
		// Yes starts an energy-refill purchase and closes the dialog; cancel only closes it.
		InAppHandler.Purchase_RefillEnergy ();
		store.EnergyWarningDialog.SetActive (false);
	}
	// If User Presses No
	void EnergyWarningDialogCancelButtonCallback(){
		store.EnergyWarningDialog.SetActive (false);
	}
	#endregion
}
