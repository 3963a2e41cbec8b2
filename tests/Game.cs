// Each test starts from a fresh game: no objects, fresh preferences, billing and counters; the scenes
// are the example's. The game's state is static, so the tests run one at a time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

public static class Game
{
	static ReceiptServer server = new ReceiptServer ();

	public static void Fresh ()
	{
		Scenes.receiptUrl = server.url;
		UnityHost.Reset ();
		UnityHost.sceneBuilder = Scenes.Build;
		GoogleIAB.reset ();
		Constants.reset ();
		Constants.RATEUS_COUNTER = 0;
		Constants.EventStringGamePlay = "";
		typeof (InAppHandler).GetField ("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		InAppHandler.areAdsDisabled = false;
	}

	/// <summary>Loads the scene, as the previous scene's Application.LoadLevel would, and runs its first frame.</summary>
	public static void Load (string scene)
	{
		UnityHost.LoadLevel (scene);
		UnityHost.RunFrame (1f / 30f);
	}

	/// <summary>Runs frames, in real time, until done says so or the seconds are up; true when done.</summary>
	public static bool Until (System.Func<bool> done, float seconds = 5f)
	{
		for (System.DateTime end = System.DateTime.Now.AddSeconds (seconds); System.DateTime.Now < end; System.Threading.Thread.Sleep (5)) {
			UnityHost.RunFrame (1f / 30f);
			if (done ())
				return true;
		}
		return false;
	}

	/// <summary>The object of that name, active or not.</summary>
	public static GameObject Obj (string name) { return UnityHost.objects.First (g => g.name == name); }

	public static T Get<T> (string name) where T : Component { return Obj (name).GetComponent<T> (); }

	public static void Send (string name, string method, object arg = null) { Obj (name).SendMessage (method, arg); }

	public static List<string> Events { get { return GAManager.Instance.events; } }
}
