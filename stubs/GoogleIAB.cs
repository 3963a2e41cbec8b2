// Stand-in for Google Play billing (namespace Prime31: GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo, Utils). It answers unpaid: a purchase fails and the inventory lists nothing bought. Only a
// test's own call to markPaid lets one purchase of a product through, which then stays owned until consumed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public override string ToString () { return "<GooglePurchase> " + productId + " " + orderId; }
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public override string ToString () { return "<GoogleSkuInfo> " + productId; }
	}

	public class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public class GoogleIAB
	{
		static HashSet<string> paid = new HashSet<string> ();
		static List<GooglePurchase> owned = new List<GooglePurchase> ();

		/// <summary>For a test only: the next purchase of this product goes through.</summary>
		public static void markPaid (string productId) { paid.Add (productId); }

		/// <summary>For a test only: nothing paid, nothing owned.</summary>
		public static void reset ()
		{
			paid.Clear ();
			owned.Clear ();
		}

		/// <summary>
		/// publicKey is ignored and billingSupportedEvent fires at once, inside this call; on a
		/// device the billing events come back later from the Play service.
		/// </summary>
		public static void init (string publicKey)
		{
			Debug.Log ("Billing: init");
			if (GoogleIABManager.billingSupportedEvent != null)
				GoogleIABManager.billingSupportedEvent ();
		}

		public static void queryInventory (string[] skus)
		{
			Debug.Log ("Billing: queryInventory " + string.Join (",", skus));
			List<GooglePurchase> found = owned.Where (p => skus.Contains (p.productId)).ToList ();
			// Every SKU asked for gets an entry with only its productId, known or not; Play
			// details only products it knows.
			List<GoogleSkuInfo> info = skus.Select (s => new GoogleSkuInfo { productId = s }).ToList ();
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent (found, info);
		}

		public static void purchaseProduct (string sku)
		{
			Debug.Log ("Billing: purchaseProduct " + sku);
			string error = owned.Exists (p => p.productId == sku) ? "Unable to buy item (response: 7:Item Already Owned)" : paid.Remove (sku) ? null : "Unable to buy item (response: 1:User canceled)";
			if (error != null) {
				if (GoogleIABManager.purchaseFailedEvent != null)
					GoogleIABManager.purchaseFailedEvent (error, error.Contains ("Owned") ? 7 : 1);
				return;
			}
			string orderId = "order." + Guid.NewGuid ().ToString ("N");
			string json = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
			// A SHA-256 digest of the JSON in Base64, not the RSA signature Google Play sends, so
			// a check against the app's public key fails.
			string signature = Convert.ToBase64String (SHA256.HashData (Encoding.UTF8.GetBytes (json)));
			owned.Add (new GooglePurchase { productId = sku, orderId = orderId });
			if (GoogleIABManager.purchaseCompleteAwaitingVerificationEvent != null)
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent (json, signature);
		}

		public static void consumeProduct (string sku)
		{
			GooglePurchase purchase = owned.FirstOrDefault (p => p.productId == sku);
			Debug.Log ("Billing: consumeProduct " + sku + (purchase == null ? " (not owned)" : ""));
			if (purchase == null) {
				if (GoogleIABManager.consumePurchaseFailedEvent != null)
					GoogleIABManager.consumePurchaseFailedEvent ("Item not owned: " + sku);
				return;
			}
			owned.Remove (purchase);
			if (GoogleIABManager.consumePurchaseSucceededEvent != null)
				GoogleIABManager.consumePurchaseSucceededEvent (purchase);
		}
	}

	public class Utils
	{
		public static void logObject (object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			Debug.Log (list == null ? obj : "[" + string.Join (", ", list.Cast<object> ()) + "]");
		}
	}
}
