/*
 * Drives the store panel where the player buys coins, cash, an energy refill or ad removal. Start
 * initialises InAppHandler and fills the two balance labels from PreferenceManager. OnEnable and
 * OnDisable attach and detach this panel's handlers on InAppHandler's static events and on the two
 * tk2d buttons, and set Constants.Current_Scene. A completed purchase raises CashPurchased, which
 * rereads the stored balances. Each OfferNSelected starts one InAppHandler purchase, logs an
 * analytics design event and keeps a matching event string in Constants.EventStringIAPStore.
 */
using UnityEngine;

public class InAppScreenHandler : MonoBehaviour {
	void Start () {
		InAppHandler.initialize ();
		reloadCash ();
	}
	
	/// <summary>
	/// Stored-balance labels; reloadCash writes to them only when both are assigned, so a panel
	/// missing either label shows neither.
	/// </summary>
	public TextMesh coinCurrency;
	public TextMesh cashCurrency;
	
	/// <summary>
	/// These four panels are switched by OnBuyCoinClicked without null checks, so all must be
	/// assigned in the scene.
	/// </summary>
	public GameObject cashGemPanel;
	public GameObject cashGemSubPanel;
	public GameObject CoinsPanel;
	public GameObject CashPanel;
	
	public tk2dUIItem btnBuyCash;
	public tk2dUIItem btnBuyCoin;


	/// <summary>
	/// Every subscription here has a matching removal in OnDisable. Because InAppHandler's events
	/// are static, a disabled or destroyed panel would otherwise keep receiving purchase callbacks.
	/// The buttons are null-checked so the panel still works without them.
	/// </summary>
	protected  void OnEnable(){
		Constants.Current_Scene = Constants.Android_Scene.STORE_CASHGEM_PANEL;
		InAppHandler.AdStatusRecieved += AdStatus;
		InAppHandler.CashPurchased += updateCash;
		if (btnBuyCash != null) 
		    btnBuyCash.OnClick += OnBuyCashClicked;
		
		if (btnBuyCoin != null) 
		    btnBuyCoin.OnClick += OnBuyCoinClicked;
	}
	
	protected  void OnDisable(){
		// Leaving the store always sets the scene marker to MENU, whichever screen opened the
		// panel.
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		InAppHandler.AdStatusRecieved -= AdStatus;
		InAppHandler.CashPurchased -= updateCash;
		
		if (btnBuyCash != null) 
		    btnBuyCash.OnClick -= OnBuyCashClicked;
		
		if (btnBuyCoin != null) 
		    btnBuyCoin.OnClick -= OnBuyCoinClicked;
	}
	

	/// <summary>
	/// The amount is only printed. The labels are refreshed by rereading full balances from
	/// PreferenceManager, so they match storage whatever the purchase added.
	/// </summary>
	private void updateCash(int amount){
		MonoBehaviour.print ("Coins bought" + amount);
		reloadCash ();

	}
	
	private void reloadCash(){
		if (coinCurrency != null && cashCurrency != null) {
			// Concatenating with string.Empty turns the stored int into label text.
			coinCurrency.text = string.Empty + PreferenceManager.getPlayerCoins ();
			cashCurrency.text = string.Empty + PreferenceManager.getPlayerCash ();
		}
	}
	
	private void AdStatus(bool status){
		MonoBehaviour.print ("Ad Status = " + status);
		// A false status leaves AdsRemoved as it is; this handler can set the flag but never
		// clears it.
		if (status) {
			PreferenceManager.AdsRemoved = true;
		}

	}
	
	/// <summary>
	/// Offer numbers do not match purchase numbers: Offer0 buys Coins6 and Offer1 to Offer5 buy
	/// Coins1 to Coins5. The stored event string keeps a trailing colon that the logged name lacks.
	/// </summary>
	void Offer0Selected(){
		InAppHandler.Purchase_Coins6 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds:Diamond14");
		Constants.EventStringIAPStore = "IAPStore:AddDiamonds:Diamond14:";
	}
	void Offer1Selected(){
		Debug.Log ("Gold 28");
		InAppHandler.Purchase_Coins1 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds:Diamond28");
		Constants.EventStringIAPStore = "IAPStore:AddDiamonds:Diamond28:";
	}
	void Offer2Selected(){
		InAppHandler.Purchase_Coins2 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds:Diamond75");
		Constants.EventStringIAPStore = "IAPStore:AddDiamonds:Diamond75:";
	}
	void Offer3Selected(){
		InAppHandler.Purchase_Coins3 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds:Diamond175");
		Constants.EventStringIAPStore = "IAPStore:AddDiamonds:Diamond175:";
	}
	void Offer4Selected(){
		InAppHandler.Purchase_Coins4 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds:Gold395");
		Constants.EventStringIAPStore = "IAPStore:AddDiamonds:Gold395:";
	}
	void Offer5Selected(){
		InAppHandler.Purchase_Coins5 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds:Diamond890");
		Constants.EventStringIAPStore = "IAPStore:AddDiamonds:Diamond890:";
	}
	/// <summary>
	/// The cash offers follow the same shift: Offer01 buys Cash6 and Offer6 to Offer10 buy Cash1 to
	/// Cash5.
	/// </summary>
	void Offer01Selected(){
		InAppHandler.Purchase_Cash6 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddCash:Cash20000");
		Constants.EventStringIAPStore = "IAPStore:AddCash:Cash20000:";
	}
	void Offer6Selected(){
		InAppHandler.Purchase_Cash1 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddCash:Cash40000");
		Constants.EventStringIAPStore = "IAPStore:AddCash:Cash40000:";
	}
	void Offer7Selected(){
		InAppHandler.Purchase_Cash2 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddCash:Cash120000");
		Constants.EventStringIAPStore = "IAPStore:AddCash:Cash120000:";
	}
	void Offer8Selected(){
		InAppHandler.Purchase_Cash3 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddCash:Cash280000");
		Constants.EventStringIAPStore = "IAPStore:AddCash:Cash280000:";
	}
	void Offer9Selected(){
		InAppHandler.Purchase_Cash4 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddCash:Cash632000");
		Constants.EventStringIAPStore = "IAPStore:AddCash:Cash632000:";
	}
	void Offer10Selected(){
		InAppHandler.Purchase_Cash5 ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddCash:Cash1264000");
		Constants.EventStringIAPStore = "IAPStore:AddCash:Cash1264000:";
	}
	/// <summary>
	/// Ad removal logs a per-level event and leaves EventStringIAPStore unchanged.
	/// </summary>
	void removeAdsSelected(){
		InAppHandler.Purchase_AdRemoval ();
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("Level"+Constants.CurrentLevel+":Store:RemoveAds");
	}
	
	#region Button Press
	/// <summary>
	/// Starts an energy-refill purchase straight away, with no panel change.
	/// </summary>
	public void OnBuyCashClicked(){
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:RefillEnergy");
		InAppHandler.Purchase_RefillEnergy ();
	}

	/// <summary>
	/// Opens the coin sub-panel and hides the cash views, and marks the scene as the buy screen so
	/// scene-based handling can tell it from the panel root.
	/// </summary>
	public void OnBuyCoinClicked(){
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("IAPStore:AddDiamonds");
		Constants.Current_Scene = Constants.Android_Scene.STORE_CASHGEM_BUY;
		cashGemSubPanel.SetActive (true);
		cashGemPanel.SetActive (false);
		CoinsPanel.SetActive (true);
		CashPanel.SetActive (false);
	}

	/// <summary>
	/// Deactivating runs OnDisable, which unsubscribes the handlers and resets the scene marker.
	/// </summary>
	public void OnClosePressed(){
		gameObject.SetActive (false);
	}
	#endregion
}
