/*
 * Runs the three-step tutorial intro. On enable it logs a tutorial event and, two seconds later,
 * shows the move screen with only the move joystick enabled. Leaving screen1 brings up the rotate
 * screen. setScreen3 shows the knife screen once, enables the fire button and hides the screen
 * after five seconds. Each step appends its name to Constants.EventStringTutorial and logs the
 * whole chain, for example Tutorial:JoyStickMove:JoyStickRotate.
 */
using System.Collections;
using UnityEngine;

public class GameIntro : MonoBehaviour
{

	public GameObject screen1;
	public GameObject screen2;
	public GameObject screen3;
	private bool isDone = false;
	public CNJoystick moveJoystick;
	public CNJoystick rotateJoyStick;
	public tk2dButton fireButton;
	private bool isRotateStepStarted = false;


	void Start ()
	{

	}

	
	void OnEnable ()
	{
		Constants.EventStringTutorial="Tutorial";
		GAManager.Instance.LogDesignEvent(Constants.EventStringTutorial);
		StartCoroutine (screen1Routine ());
	}

	void OnDisable ()
	{
	}

	void Update ()
	{
	
	}

	IEnumerator screen1Routine ()
	{
		yield return new WaitForSeconds (2);
		screen1.SetActive (true);
		moveJoystick.enabled=true;
		rotateJoyStick.enabled = false;
		Constants.EventStringTutorial=Constants.EventStringTutorial+":JoyStickMove";
		GAManager.Instance.LogDesignEvent(Constants.EventStringTutorial);
	}

	IEnumerator screen1RoutineFalse ()
	{
		yield return new WaitForSeconds (3);
		screen1.SetActive (false);
	}

	IEnumerator screen2Routine ()
	{
		yield return new WaitForSeconds (6);
		screen2.SetActive (true);
		screen1.SetActive (false);
	}

	IEnumerator screen2RoutineFalse ()
	{
		yield return new WaitForSeconds (3);
		screen2.SetActive (false);
	}

	IEnumerator screen3RoutineFalse ()
	{
		yield return new WaitForSeconds (5);
		screen3.SetActive (false);
	}

	/// <summary>
	/// Acts only while screen1 is showing. screen1 hides after 3 seconds and screen2 appears at 6
	/// seconds, so nothing is shown for 3 seconds in between.
	/// </summary>
	void setScreen1False ()
	{
		if (screen1.activeSelf) {
			StartCoroutine (screen1RoutineFalse ());
			// isRotateStepStarted keeps the rotate step, its event and its timer to a single run.
			if(!isRotateStepStarted){
				isRotateStepStarted = true;
				StartCoroutine (screen2Routine ());
				Constants.EventStringTutorial=Constants.EventStringTutorial+":JoyStickRotate";
				GAManager.Instance.LogDesignEvent(Constants.EventStringTutorial);
				rotateJoyStick.enabled = true;
			}
		}
	}

	void setScreen2False ()
	{
		if (screen2.activeSelf) {
			StartCoroutine (screen2RoutineFalse ());
		}
	}

	void setScreen3False ()
	{
		screen3.SetActive (false);
	}

	public void setScreen3 ()
	{
		// isDone makes the knife step, its event and its timer run only once.
		if (!isDone) {
			isDone = true;
			screen2.SetActive (false);
			screen1.SetActive (false);
			screen3.SetActive (true);
			StartCoroutine (screen3RoutineFalse ());
			fireButton.enabled = true;
			Constants.EventStringTutorial=Constants.EventStringTutorial+":UseKnife";
			GAManager.Instance.LogDesignEvent(Constants.EventStringTutorial);
		}
	}
}
