/*
 * This test plays the tutorial in level 1 without the tutorial-shown flag set. It advances
 * simulated time through the timed hint screens, sends each step's message twice so that a step
 * runs only once, and checks the controls each step enables and the ordered Tutorial events
 * logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TutorialStepsRunInOrderOnceEachWithTheirScreensAndControls ()
	{
		Game.Fresh ();
		Game.Load ("lvl1");
		GameIntro intro = Game.Get<GameIntro> ("GameIntro");
		Assert.False (intro.screen1.activeSelf);
		// Screen 1 appears only after about 2 seconds, with the move joystick on and rotate still
		// off.
		UnityHost.Run (2.1f);
		Assert.True (intro.screen1.activeSelf);
		Assert.True (intro.moveJoystick.enabled);
		Assert.False (intro.rotateJoyStick.enabled);

		Game.Send ("GameIntro", "setScreen1False");
		Game.Send ("GameIntro", "setScreen1False");
		Assert.True (intro.rotateJoyStick.enabled);
		UnityHost.Run (3.1f);
		Assert.False (intro.screen1.activeSelf);
		UnityHost.Run (3f);
		Assert.True (intro.screen2.activeSelf);
		Game.Send ("GameIntro", "setScreen2False");
		UnityHost.Run (3.1f);
		Assert.False (intro.screen2.activeSelf);

		Assert.False (intro.fireButton.enabled);
		// setScreen3 is sent twice, but the logged events must show UseKnife once.
		Game.Send ("GameIntro", "setScreen3");
		Game.Send ("GameIntro", "setScreen3");
		Assert.True (intro.screen3.activeSelf);
		Assert.True (intro.fireButton.enabled);
		UnityHost.Run (5.1f);
		Assert.False (intro.screen3.activeSelf);
		Assert.Equal (new[] { "Tutorial", "Tutorial:JoyStickMove", "Tutorial:JoyStickMove:JoyStickRotate", "Tutorial:JoyStickMove:JoyStickRotate:UseKnife" },
			Game.Events.Where (e => e.StartsWith ("Tutorial")));

		Game.Send ("GameIntro", "setScreen3");
		// Sent after the tutorial has finished, setScreen3False still hides screen 3.
		Game.Send ("GameIntro", "setScreen3False");
		Assert.False (intro.screen3.activeSelf);
	}
}
