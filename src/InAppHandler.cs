/*
 * Runs Google Play in-app billing for the game through the Prime31 GoogleIAB plugin. Each static
 * Purchase_ method records the product in packageId and starts a purchase. The billing callbacks
 * subscribed in OnEnable handle the rest: a completed purchase's data and signature are posted as
 * JSON to receiptVerificationUrl, and only a reply with status_code "001" makes
 * updateLocalCurrency consume the product, credit it, log analytics and raise CashPurchased.
 * Inventory queries credit items that are already owned and report ad status through
 * AdStatusRecieved. packageId holds a single pending id, so each new purchase call replaces the
 * previous one.
 */
using Prime31;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;


/// <summary>
/// Start calls DontDestroyOnLoad, so the instance and its billing subscriptions stay alive across
/// scene loads.
/// </summary>
public class InAppHandler : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty lambda, so invoking it with no listeners is harmless. purchaseFailedEvent
    /// resets it to this empty lambda after raising it, which removes every subscriber after one
    /// failure; listeners have to subscribe again for each purchase attempt.
    /// </summary>
    public static event System.Action InAppCanceled = (() => { });
    /// <summary>
    /// Raised with true when ad removal is found owned or is bought. It is raised with false after
    /// an inventory query that neither found it nor had already seen it.
    /// </summary>
    public static event System.Action<bool> AdStatusRecieved;
    /// <summary>
    /// Carries the amount just credited, for both the coin and the cash packs, so listeners cannot
    /// tell the currency from the value alone.
    /// </summary>
    public static event System.Action<int> CashPurchased;
    public static event System.Action ContinuePurchased;
    public static event System.Action AirstrikePurchased;


    /// <summary>
    /// Static and process-wide. Set true when ad removal is seen, and nothing here sets it back to
    /// false. It suppresses the AdStatusRecieved(false) reports.
    /// </summary>
    public static bool areAdsDisabled = false;
	public const string InAppID_AdRemoval = "ena.noads";

    
    /// <summary>
    /// Product ids sent to GoogleIAB. updateLocalCurrency pairs each InAppID_CoinsN or
    /// InAppID_CashN with the CoinsN or CashN constant of the same number.
    /// </summary>
    public const string InAppID_ENERGY_REFILL = "ena.refil";
    public const string InAppID_Coins1 = "nb0001";
    public const string InAppID_Coins2 = "nb0002";
    public const string InAppID_Coins3 = "nb0003";
    public const string InAppID_Coins4 = "nb0004";
    public const string InAppID_Coins5 = "nb0005";
    public const string InAppID_Coins6 = "nb00011";
    public const string InAppID_Cash1 = "nb0006";
    public const string InAppID_Cash2 = "nb0007";
    public const string InAppID_Cash3 = "nb0008";
    public const string InAppID_Cash4 = "nb0009";
    public const string InAppID_Cash5 = "nb00010";
    public const string InAppID_Cash6 = "nb00012";
    /// <summary>
    /// Amounts credited per pack. Coins6 is declared first but is the smallest coin pack, at 14.
    /// </summary>
    public const int Coins6 = 14;
    public const int Coins1 = 28;
    public const int Coins2 = 75;
    public const int Coins3 = 175;
    public const int Coins4 = 395;
    public const int Coins5 = 890;
    public const int Cash6 = 20000;
    public const int Cash1 = 40000;
    public const int Cash2 = 120000;
    public const int Cash3 = 280000;
    public const int Cash4 = 632000;
    public const int Cash5 = 1264000;

    /// <summary>
    /// Static guard so GoogleIAB.init runs once per process, even if more than one handler runs
    /// Start.
    /// </summary>
    private static bool initialized = false;

    /// <summary>
    /// Public and serialized by Unity, so a value set in the inspector replaces this initializer.
    /// </summary>
    public string receiptVerificationUrl = "http://203.0.113.10/inapp/index.php/api/inapp/verify";

    private bool doneInit;
    private bool shownOnce;

    public void Start()
    {
        // Keeping the object across scenes matters because the verification coroutine started by
        // verifyReceiptForAndroid runs on this MonoBehaviour. Destroying the object would stop
        // that coroutine.
        DontDestroyOnLoad(this);
        initialize();
    }

    private static System.Action rs;
    private static System.Action rt;

    /// <summary>
    /// Static, so other code may call it before any instance starts. A second call only logs.
    /// </summary>
    public static void initialize() {
        if (!initialized)
        {
			string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			GoogleIAB.init(key);
            
			Debug.Log("after init");

            // The flag is set only after init returns, so an exception inside init leaves it false
            // and a later call tries again.
            initialized = true;
         }
         else
		{
            Debug.Log("InApp Already initialized.");


        }
    }

    /// <summary>
    /// Subscribes with method groups that OnDisable removes with -=. Disabling and re-enabling the
    /// component therefore leaves exactly one subscription per event.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;

        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

    }

    void AdStatus(bool status)
    {
        print("Ad Status = " + status);
    }

    /// <summary>
    /// Mirrors OnEnable line for line; an event added there but missing here would keep a handler
    /// on a disabled object.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }


    void OnDestroy()
    {
    }

    void itemDataRequestFailedEvent()
    {
        Debug.Log("itemDataRequestFailedEvent");
    }


    void purchaseUpdatesRequestFailedEvent()
    {
        Debug.Log("purchaseUpdatesRequestFailedEvent");
    }

    void onSdkAvailableEvent(bool isTestMode)
    {
        Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
    }

    void onGetUserIdResponseEvent(string userId)
    {
        Debug.Log("onGetUserIdResponseEvent: " + userId);
    }

    #region billing events

    /// <summary>
    /// Once the plugin reports that billing works, it queries ownership of ad removal only. The
    /// answer comes back in queryInventorySucceededEvent or queryInventoryFailedEvent.
    /// </summary>
    void billingSupportedEvent()
    {

        Debug.Log("billingSupportedEvent");

        string[] productIds = { InAppID_AdRemoval };
        GoogleIAB.queryInventory(productIds);

    }


    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }




    /// <summary>
    /// Handles inventory results. It first logs the store design event with the current
    /// EventStringStore, then resets that string; for example, CurrentLevel 3 gives
    /// "Level3:Store:". Every owned purchase in the list is credited right here, not through
    /// WaitForRequest, and the cash and coin labels are refreshed at the end.
    /// </summary>
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringStore + "Success");
        Constants.EventStringStore = "Level" + Constants.CurrentLevel + ":" + "Store" + ":";
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);

        for (var i = 0; i < purchases.Count; i++)
        {
            GooglePurchase purchase = purchases[i];

            // Ad removal is never consumed, so it stays owned and every later query reports it
            // again. That is how RestorePurchases brings it back.
            if (purchase.productId.Equals(InAppID_AdRemoval))
            {
                AdStatusRecieved(true);
                areAdsDisabled = true;
            }
            else if (purchase.productId.Equals(InAppID_ENERGY_REFILL))
            {
                // Consuming the product lets it be bought again. The energy is filled at once,
                // without waiting for consumePurchaseSucceededEvent.
                GoogleIAB.consumeProduct(InAppID_ENERGY_REFILL);
                EnergyHandler.Instance.fillFullEnergy();
            }
            else if (purchase.productId.Equals(InAppID_Coins1))
            {
                GoogleIAB.consumeProduct(InAppID_Coins1);
                PreferenceManager.incrementPlayerCoins(Coins1);
                CashPurchased(Coins1);
            }
            else if (purchase.productId.Equals(InAppID_Coins2))
            {
                GoogleIAB.consumeProduct(InAppID_Coins2);
                PreferenceManager.incrementPlayerCoins(Coins2);
                CashPurchased(Coins2);
            }
            else if (purchase.productId.Equals(InAppID_Coins3))
            {
                GoogleIAB.consumeProduct(InAppID_Coins3);
                PreferenceManager.incrementPlayerCoins(Coins3);
                CashPurchased(Coins3);
            }
            else if (purchase.productId.Equals(InAppID_Coins4))
            {
                GoogleIAB.consumeProduct(InAppID_Coins4);
                PreferenceManager.incrementPlayerCoins(Coins4);
                CashPurchased(Coins4);
            }
            else if (purchase.productId.Equals(InAppID_Coins5))
            {
                GoogleIAB.consumeProduct(InAppID_Coins5);
                PreferenceManager.incrementPlayerCoins(Coins5);
                CashPurchased(Coins5);
            }

            else if (purchase.productId.Equals(InAppID_Cash1))
            {
                GoogleIAB.consumeProduct(InAppID_Cash1);
                PreferenceManager.incrementPlayerCash(Cash1);
                CashPurchased(Cash1);
            }
            else if (purchase.productId.Equals(InAppID_Cash2))
            {
                GoogleIAB.consumeProduct(InAppID_Cash2);
                PreferenceManager.incrementPlayerCash(Cash2);
                CashPurchased(Cash2);
            }
            else if (purchase.productId.Equals(InAppID_Cash3))
            {
                GoogleIAB.consumeProduct(InAppID_Cash3);
                PreferenceManager.incrementPlayerCash(Cash3);
                CashPurchased(Cash3);
            }
            else if (purchase.productId.Equals(InAppID_Cash4))
            {
                GoogleIAB.consumeProduct(InAppID_Cash4);
                PreferenceManager.incrementPlayerCash(Cash4);
                CashPurchased(Cash4);
            }
            else if (purchase.productId.Equals(InAppID_Cash5))
            {
                GoogleIAB.consumeProduct(InAppID_Cash5);
                PreferenceManager.incrementPlayerCash(Cash5);
                CashPurchased(Cash5);
            }
        }

        // Runs after the loop, so false is reported only when no purchase in the list was ad
        // removal and no earlier query or purchase had set the flag.
        if (!areAdsDisabled)
        {
            AdStatusRecieved(false);
        }

        // Needs scene objects tagged Cash and Coin; see updateCashAndGems.
        updateCashAndGems();
    }

    /// <summary>
    /// A failed query keeps ads on unless ad removal was already recorded earlier in this process.
    /// </summary>
    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
        if (!areAdsDisabled)
            AdStatusRecieved(false);
            
    }

    /// <summary>
    /// The plugin raises this with the raw purchase JSON and its signature. Crediting is deferred
    /// until the verification server answers in WaitForRequest.
    /// </summary>
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        // Kick off server validation here
        verifyReceiptForAndroid(purchaseData, signature);
    }

    /// <summary>
    /// Builds the request body by string concatenation. It holds the uppercase MD5 hex of
    /// purchaseData as hash, the signature inserted as given, and the URL-escaped purchaseData as
    /// signed_data. It starts WaitForRequest on the request and returns the same WWW object so a
    /// caller can also watch it.
    /// </summary>
    public WWW verifyReceiptForAndroid(string purchaseData, string signature)
    {
        string hashStr = CalculateMD5Hash(purchaseData);
        string purS = WWW.EscapeURL(purchaseData);
        string jsonStr = "\"api_key\" : " + "\"YOUR_API_KEY\"" + ", \"game_package\" : " + "\"com.example.game\"" +
            " , \"hash\" : " + "\"" + hashStr + "\"" + " , \"signature\" : " + "\"" + signature + "\"" + " , \"signed_data\" : " + "\"" + purS + "\"";

        // Doubled braces in a format string are literal, so "{{{0}}}" wraps the pairs in one set
        // of braces, turning "\"api_key\" : ..." into "{\"api_key\" : ...}".
        jsonStr = string.Format("{{{0}}}", jsonStr);
        Debug.LogError("verifyReceipt: " + purS + "end of json string");



        Hashtable headers = new Hashtable();
        // Marks the body as JSON for the server; the headers travel with the WWW request below.
        headers.Add("Content-Type", "application/json");

        var encoding = new System.Text.UTF8Encoding();
        // Passing body bytes makes WWW send a POST to receiptVerificationUrl.
        WWW api = new WWW(receiptVerificationUrl, encoding.GetBytes(jsonStr), headers);
        StartCoroutine(WaitForRequest(api));
        return api;
    }

    /// <summary>
    /// Hashes the ASCII bytes of the input; .NET's ASCII encoder turns any non-ASCII character into
    /// '?' first. "X2" writes each of the 16 hash bytes as two uppercase hex digits, for example 10
    /// becomes "0A", which gives a 32-character string.
    /// </summary>
    public string CalculateMD5Hash(string input)
    {
        // step 1, calculate MD5 hash from input
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // step 2, convert byte array to hex string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    private System.Collections.IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
        Debug.Log("++++++++***********++    " + www.error);
        // check for errors
        if (www.error == null)
        {
            string response = www.text;
            Debug.Log("+++++++++++++++++++++++++++    " + response);

            System.Collections.IDictionary search = (System.Collections.IDictionary)MiniJSON_InAPP.jsonDecode(response);

            Debug.Log("Debugging for dictionary    " + search["status_code"]);

            // The direct cast requires status_code to be a JSON string such as "001"; a numeric
            // value would not cast to string.
            string statusCode = (string)search["status_code"];



            // Compared as text, so only the exact three characters "001" count as verified. Any
            // other code is only logged, and the product is not credited.
            if (statusCode.Equals("001"))
            {
                Debug.Log("Purchase successful with Product_id: " + packageId);
                // The product credited comes from packageId, not from the server reply or
                // purchaseData, so it is whichever Purchase_ method ran last.
                updateLocalCurrency(packageId);
                // Cleared so a later "001" reply credits nothing: an empty id matches no branch in
                // updateLocalCurrency, although that method still logs its leading design event.
                packageId = string.Empty;
            }
            else
            {
                Debug.Log("Fake Purchase");
            }
        }
    }

    /// <summary>
    /// Only logs. Crediting happens through the verification path, not here.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
    }

    /// <summary>
    /// Credits one verified product. It first logs the store design event and resets
    /// EventStringStore, as the inventory handler does. The matching branch then consumes the
    /// product (except ad removal), adds its amount through PreferenceManager, logs a design event
    /// naming the amount, logs a business event with a fixed per-product figure, and raises
    /// CashPurchased. For InAppID_Coins2 the design event is
    /// "IAPStore:AddDiamonds:Diamonds75:Success".
    /// </summary>
    void updateLocalCurrency(string productId){
        SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringStore + "Success");
        Constants.EventStringStore = "Level" + Constants.CurrentLevel + ":" + "Store" + ":";

        // Ad removal is persisted through PreferenceManager.AdsRemoved and is not consumed, so it
        // stays owned on the store side.
        if (productId.Equals(InAppID_AdRemoval))
        {
            PreferenceManager.AdsRemoved = true;
			AdStatusRecieved(true);
            areAdsDisabled = true;
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AdsRemove:Sucsess");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 99);
        }
        else if (productId.Equals(InAppID_ENERGY_REFILL))
        {
            GoogleIAB.consumeProduct(InAppID_ENERGY_REFILL);
            EnergyHandler.Instance.fillFullEnergy();
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:RefillEnergy:Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 99);
        }
        else if (productId.Equals(InAppID_Coins1))
        {
            GoogleIAB.consumeProduct(InAppID_Coins1);
            PreferenceManager.incrementPlayerCoins(Coins1);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddDiamonds:Diamonds" + Coins1 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 199);
            CashPurchased(Coins1);
        }
        else if (productId.Equals(InAppID_Coins2))
        {
            GoogleIAB.consumeProduct(InAppID_Coins2);
            PreferenceManager.incrementPlayerCoins(Coins2);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddDiamonds:Diamonds" + Coins2 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 499);
            CashPurchased(Coins2);
        }
        else if (productId.Equals(InAppID_Coins3))
        {
            GoogleIAB.consumeProduct(InAppID_Coins3);
            PreferenceManager.incrementPlayerCoins(Coins3);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddDiamonds:Diamonds" + Coins3 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 999);
            CashPurchased(Coins3);
        }
        else if (productId.Equals(InAppID_Coins4))
        {
            GoogleIAB.consumeProduct(InAppID_Coins4);
            PreferenceManager.incrementPlayerCoins(Coins4);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddDiamonds:Diamonds" + Coins4 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 1499);
            CashPurchased(Coins4);
        }
        else if (productId.Equals(InAppID_Coins5))
        {
            GoogleIAB.consumeProduct(InAppID_Coins5);
            PreferenceManager.incrementPlayerCoins(Coins5);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddDiamonds:Diamonds" + Coins5 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 1999);
            CashPurchased(Coins5);
        }

        else if (productId.Equals(InAppID_Coins6))
        {
            GoogleIAB.consumeProduct(InAppID_Coins6);
            PreferenceManager.incrementPlayerCoins(Coins6);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddDiamonds:Diamonds" + Coins6 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 99);
            CashPurchased(Coins6);
        }
        else if (productId.Equals(InAppID_Cash1))
        {
            GoogleIAB.consumeProduct(InAppID_Cash1);
            PreferenceManager.incrementPlayerCash(Cash1);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash:Cash" + Cash1 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 199);
            CashPurchased(Cash1);
        }
        else if (productId.Equals(InAppID_Cash2))
        {
            GoogleIAB.consumeProduct(InAppID_Cash2);
            PreferenceManager.incrementPlayerCash(Cash2);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash:Cash" + Cash2 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 499);
            CashPurchased(Cash2);
        }
        else if (productId.Equals(InAppID_Cash3))
        {
            GoogleIAB.consumeProduct(InAppID_Cash3);
            PreferenceManager.incrementPlayerCash(Cash3);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash:Cash" + Cash3 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 999);
            CashPurchased(Cash3);
        }
        else if (productId.Equals(InAppID_Cash4))
        {
            GoogleIAB.consumeProduct(InAppID_Cash4);
            PreferenceManager.incrementPlayerCash(Cash4);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash:Cash" + Cash4 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 1499);
            CashPurchased(Cash4);
        }
        else if (productId.Equals(InAppID_Cash5))
        {
            GoogleIAB.consumeProduct(InAppID_Cash5);
            PreferenceManager.incrementPlayerCash(Cash5);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash:Cash" + Cash5 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 2999);
            CashPurchased(Cash5);
        }
        else if (productId.Equals(InAppID_Cash6))
        {
            GoogleIAB.consumeProduct(InAppID_Cash6);
            PreferenceManager.incrementPlayerCash(Cash6);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("IAPStore:AddCash:Cash" + Cash6 + ":Success");
            SingeltonBase<GAManager>.Instance.LogBusinessEvent("Store:IAP:Success:", "USD", 99);
            CashPurchased(Cash6);

		}
        // Runs for every id, including an unmatched or empty one, so purchaseFailedEvent later
        // logs under "IAPStore:".
        Constants.EventStringIAPStore = "IAPStore" + ":";
    }

    /// <summary>
    /// Animates the tagged Cash and Coin labels from the number they show now to the stored totals
    /// over one second. It needs both tagged objects in the scene with a TextMesh each, and their
    /// text must parse as a whole number for Convert.ToInt32.
    /// </summary>
    public void updateCashAndGems()
    {
        TextMesh cashTextMesh = GameObject.FindGameObjectWithTag("Cash").GetComponent<TextMesh>();
        TextMesh coinTextMesh = GameObject.FindGameObjectWithTag("Coin").GetComponent<TextMesh>();

        Methods.AnimateText(this, cashTextMesh, Convert.ToInt32(cashTextMesh.text), PreferenceManager.getPlayerCash(), 1f);
        Methods.AnimateText(this, coinTextMesh, Convert.ToInt32(coinTextMesh.text), PreferenceManager.getPlayerCoins(), 1f);

        // The text is also set to the final totals straight away, right after the animation
        // starts.
        cashTextMesh.text = PreferenceManager.getPlayerCash().ToString();
        coinTextMesh.text = PreferenceManager.getPlayerCoins().ToString();

    }

    /// <summary>
    /// On an "Item Already Owned" error, the handler queries inventory for ad removal and every
    /// coin and cash id, so queryInventorySucceededEvent can consume and credit what is still held.
    /// Any other error is treated as a cancel: InAppCanceled is raised, a failure is logged, and
    /// the store event prefix is reset.
    /// </summary>
    void purchaseFailedEvent(string error, int errorCode)
    {
        Debug.Log("purchaseFailedEvent: " + error);

        // Matches a substring of the plugin's error text, so a change in that wording sends the
        // case to the cancel branch.
        if (error.Contains("Item Already Owned"))
        {
            Debug.Log("Item Already Owned, now querying");
            GoogleIAB.queryInventory(new string[] { InAppID_AdRemoval, InAppID_Coins1, InAppID_Coins2, InAppID_Coins3, InAppID_Coins4, InAppID_Coins5,InAppID_Coins6, InAppID_Cash1, InAppID_Cash2, InAppID_Cash3, InAppID_Cash4, InAppID_Cash5, InAppID_Cash6 });

        }
        else
        {
            
            InAppCanceled();
            // With EventStringIAPStore at "IAPStore:", as updateLocalCurrency sets it, the logged
            // event is "IAPStore::Fail".
            SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.EventStringIAPStore + ":" + "Fail");
            Constants.EventStringStore = "IAPStore" + ":";
            // Raising first and resetting afterwards means current listeners hear this one failure
            // and are then dropped.
            InAppCanceled = (() => { });
        }

    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }

    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    #endregion


    /// <summary>
    /// Each Purchase_ method stores its id in the shared packageId, which WaitForRequest credits
    /// after a "001" reply. Ad removal sets it after calling purchaseProduct, while the others set
    /// it before.
    /// </summary>
    public static void Purchase_AdRemoval()
    {
        Debug.Log("Purchasing ad removal");
        GoogleIAB.purchaseProduct(InAppID_AdRemoval);
        packageId = InAppID_AdRemoval;
    }

    public static void Purchase_RefillEnergy()
    {
        packageId = InAppID_ENERGY_REFILL;
        GoogleIAB.purchaseProduct(InAppID_ENERGY_REFILL);
    }

    public static void Purchase_Cash1()
    {
        packageId = InAppID_Cash1;
        GoogleIAB.purchaseProduct(InAppID_Cash1);
    }

    public static void Purchase_Cash2()
    {
        packageId = InAppID_Cash2;
        GoogleIAB.purchaseProduct(InAppID_Cash2);
    }

    public static void Purchase_Cash3()
    {
        packageId = InAppID_Cash3;
        GoogleIAB.purchaseProduct(InAppID_Cash3);
    }

    public static void Purchase_Cash4()
    {
        packageId = InAppID_Cash4;
        GoogleIAB.purchaseProduct(InAppID_Cash4);
    }

    public static void Purchase_Cash5()
    {
        packageId = InAppID_Cash5;
        GoogleIAB.purchaseProduct(InAppID_Cash5);
    }

    public static void Purchase_Cash6()
    {
        packageId = InAppID_Cash6;
        GoogleIAB.purchaseProduct(InAppID_Cash6);
    }

    public static void Purchase_Coins1()
    {
        packageId = InAppID_Coins1;
        GoogleIAB.purchaseProduct(InAppID_Coins1);
    }

    public static void Purchase_Coins2()
    {
        packageId = InAppID_Coins2;
        GoogleIAB.purchaseProduct(InAppID_Coins2);
    }

    public static void Purchase_Coins3()
    {
        packageId = InAppID_Coins3;
        GoogleIAB.purchaseProduct(InAppID_Coins3);
    }

    public static void Purchase_Coins4()
    {
        packageId = InAppID_Coins4;
        GoogleIAB.purchaseProduct(InAppID_Coins4);
    }

    public static void Purchase_Coins5()
    {
        packageId = InAppID_Coins5;
        GoogleIAB.purchaseProduct(InAppID_Coins5);
    }

    public static void Purchase_Coins6()
    {
        packageId = InAppID_Coins6;
        GoogleIAB.purchaseProduct(InAppID_Coins6);
    }

    /// <summary>
    /// Only ad removal is queried. Owned consumables are picked up by the wider query in
    /// purchaseFailedEvent.
    /// </summary>
    public static void RestorePurchases()
    {
        GoogleIAB.queryInventory(new string[] { InAppID_AdRemoval });
    }

    /// <summary>
    /// Maps a product id to its amount and raises the events only. Unlike updateLocalCurrency, it
    /// neither consumes the product nor changes stored balances.
    /// </summary>
    void purchaseSuccessfulEvent_iOS(string productID)
    {
        Debug.Log("*****purchaseSuccessfulEvent: " + productID);
        if (productID.Equals(InAppID_AdRemoval))
        {
			AdStatusRecieved(true);
            areAdsDisabled = true;
                        
        }
        else if (productID.Equals(InAppID_Coins1))
        {
            CashPurchased(Coins1);
        }
        else if (productID.Equals(InAppID_Coins2))
        {
            CashPurchased(Coins2);
        }
        else if (productID.Equals(InAppID_Coins3))
        {
            CashPurchased(Coins3);
        }
        else if (productID.Equals(InAppID_Coins4))
        {
            CashPurchased(Coins4);
        }
        else if (productID.Equals(InAppID_Coins5))
        {
            CashPurchased(Coins5);
        }
        else if (productID.Equals(InAppID_Cash1))
        {
            CashPurchased(Cash1);
        }
        else if (productID.Equals(InAppID_Cash2))
        {
            CashPurchased(Cash2);
        }
        else if (productID.Equals(InAppID_Cash3))
        {
            CashPurchased(Cash3);
        }
        else if (productID.Equals(InAppID_Cash4))
        {
            CashPurchased(Cash4);
        }
        else if (productID.Equals(InAppID_Cash5))
        {
            CashPurchased(Cash5);
        }
    }

    /// <summary>
    /// Consumes ad removal on the store side so it can be bought again. It does not reset
    /// areAdsDisabled or PreferenceManager.AdsRemoved.
    /// </summary>
    public static void consumeTestAd()
    {
        Debug.Log("Consumed In App");
        GoogleIAB.consumeProduct(InAppID_AdRemoval);
    }

    /// <summary>
    /// Logs only. It raises neither InAppCanceled nor any other event.
    /// </summary>
    void purchaseFailureEvent_iOS(string productID)
    {
        Debug.Log("IOS: ******Store purchase fail");

    }

    /// <summary>
    /// Static, so it is shared by the static Purchase_ methods and the instance coroutine
    /// WaitForRequest. It stays null until the first purchase call.
    /// </summary>
    public static string packageId;

}
