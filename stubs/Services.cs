// Stand-ins for the ad, analytics and achievement services (AdManager, TapdaqTest, PlayServicesManager,
// GAManager): each prints what it was asked; GAManager also keeps its events in order.
using System.Collections.Generic;
using UnityEngine;

public class AdManager
{
	public static void ShowMopUbAd () { Debug.Log ("Ads: ShowMopUbAd"); }
	public static void LoadMopubAd () { Debug.Log ("Ads: LoadMopubAd"); }
	public static void ShowPHContent (string place) { Debug.Log ("Ads: ShowPHContent " + place); }
}

public class TapdaqTest : MonoBehaviour
{
	public void ShowTapdaqLevelWinFailAd () { print ("Ads: ShowTapdaqLevelWinFailAd"); }
	public void HideTapdaqLevelWinFailAd () { print ("Ads: HideTapdaqLevelWinFailAd"); }
	public void showTapDaqMainmenuAd () { print ("Ads: showTapDaqMainmenuAd"); }
	public void hideTapDaqMainmenuAd () { print ("Ads: hideTapDaqMainmenuAd"); }
}

public class PlayServicesManager
{
	public static void UnlockAchievement (string id) { Debug.Log ("Achievement: " + id); }
}

public class GAManager : SingeltonBase<GAManager>
{
	public List<string> events = new List<string> ();

	public void LogDesignEvent (string name)
	{
		events.Add (name);
		print ("GA design: " + name);
	}

	public void LogBusinessEvent (string name, string currency, int amount)
	{
		events.Add (name + " " + currency + " " + amount);
		print ("GA business: " + name + " " + currency + " " + amount);
	}
}
