// Starts the game outside Unity and does the engine's part: loads "Menus", then reads the player's
// taps, hits and waits from standard input, one command a line, and runs the frames.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		ReceiptServer server = new ReceiptServer ();
		Scenes.receiptUrl = server.url;
		UnityHost.sceneBuilder = Scenes.Build;
		UnityHost.LoadLevel ("Menus");
		UnityHost.RunFrame (1f / 30f);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words [0].StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line);
			try {
				Run (words);
			} catch (Exception e) {
				Console.WriteLine ("Exception: " + e.Message);
			}
		}
		server.Stop ();
	}

	static void Run (string[] words)
	{
		switch (words [0]) {
		case "send":
			GameObject target = GameObject.Find (words [1]);
			if (target == null)
				Console.WriteLine ("No active object named " + words [1]);
			else
				target.SendMessage (words [2], words.Length > 3 ? Argument (words [3]) : null);
			break;
		case "wait":
			// As Unity does, the frames keep to the clock: a thirtieth of a second each, until that much real time has passed.
			float seconds = float.Parse (words [1], CultureInfo.InvariantCulture);
			Stopwatch clock = Stopwatch.StartNew ();
			for (int frame = 1; clock.Elapsed.TotalSeconds < seconds; frame++) {
				UnityHost.RunFrame (1f / 30f);
				Thread.Sleep (Math.Max (0, (int)(frame * 1000L / 30 - clock.ElapsedMilliseconds)));
			}
			break;
		case "show":
			foreach (GameObject go in UnityHost.objects.Where (g => g.name == words [1]).ToList ())
				Console.WriteLine (Describe (go));
			break;
		case "load":
			Application.LoadLevel (words [1]);
			UnityHost.RunFrame (1f / 30f);
			break;
		default:
			Console.WriteLine ("Commands: send OBJECT METHOD [ARG], wait SECONDS, show OBJECT, load SCENE");
			break;
		}
	}

	/// <summary>A number passes as a float, an object's name passes its Collider, any other word as a string.</summary>
	static object Argument (string word)
	{
		float number;
		if (float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			return number;
		GameObject go = GameObject.Find (word);
		return go != null && go.collider != null ? (object)go.collider : word;
	}

	static string Describe (GameObject go)
	{
		string text = go.name + ": " + (go.activeSelf ? "active" : "inactive") + " at " + go.transform.position;
		TextMesh label = go.GetComponent<TextMesh> ();
		tk2dSprite sprite = go.GetComponent<tk2dSprite> ();
		if (label != null)
			text += ", text \"" + label.text + "\"";
		if (sprite != null)
			text += ", sprite " + sprite.spriteId;
		if (go.collider != null)
			text += ", collider " + (go.collider.enabled ? "on" : "off");
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour> ())
			text += ", " + b.GetType ().Name + (b.enabled ? " enabled" : " disabled");
		return text;
	}
}
