// Stand-in for the OpenIAB billing library (OnePF), not a store: it answers unpaid. init reports billing
// supported, a purchase fails and a query finds no purchase, unless a test's own call has put the SKU in paid.
using System;
using System.Collections.Generic;

namespace OnePF {
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP }

	public class Options {
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
	}

	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase {
		public string Sku;
		public override string ToString () { return "purchase of " + Sku; }
	}

	public class Inventory {
		List<string> skus;
		public Inventory (IEnumerable<string> skus) { this.skus = new List<string>(skus); }
		public bool HasPurchase (string sku) { return skus.Contains(sku); }
		public override string ToString () { return "inventory of " + skus.Count + " purchases"; }
	}

	public static class OpenIABEventManager {
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class OpenIAB {
		/// <summary>Set by tests only.</summary>
		public static HashSet<string> paid = new HashSet<string>();

		public static void mapSku (string sku, string storeName, string storeSku) { }
		public static void init (Options options) { OpenIABEventManager.billingSupportedEvent?.Invoke(); }

		public static void purchaseProduct (string sku, string developerPayload) {
			if (paid.Contains(sku)) {
				OpenIABEventManager.purchaseSucceededEvent?.Invoke(new Purchase { Sku = sku });
			}
			else {
				OpenIABEventManager.purchaseFailedEvent?.Invoke("not paid: " + sku);
			}
		}

		public static void queryInventory () { OpenIABEventManager.queryInventorySucceededEvent?.Invoke(new Inventory(paid)); }
	}
}
