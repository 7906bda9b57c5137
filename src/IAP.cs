/*
 * Connects the OpenIAB billing plugin to the game. Handlers are subscribed while the component is
 * enabled, billing is initialized in Start, and public methods start purchases of three product
 * ids. A successful purchase or a restored inventory becomes a set of PlayerPrefs flags set to 1.
 * Both paths write the same flags for each product, so a purchase and a restore leave the same
 * saved state. Other scripts read that state, such as "IAPUnlocked", which LoadingController
 * checks before showing ads. The remaining handlers only log.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
 
public class IAP : MonoBehaviour
{
    /// <summary>
    /// Store name and logical sku passed to mapSku in Start.
    /// </summary>
    private const string STORE_CUSTOM = "store";
    private const string SKU   = "sku";
 
    /// <summary>
    /// Subscribes to static events. OnDisable removes the same handlers, so a disabled or destroyed
    /// component is not called back, and re-enabling does not add duplicate handlers.
    /// </summary>
    void OnEnable() {
        // Attach OpenIAB event handlers.
        OpenIABEventManager.billingSupportedEvent             += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent          += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent      += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent         += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent            += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent               += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent     += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent        += consumePurchaseFailedEvent;
    }
 
    void OnDisable() {
        // Remove OpenIAB event handlers.
        OpenIABEventManager.billingSupportedEvent             -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent          -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent      -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent         -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent            -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent               -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent     -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent        -= consumePurchaseFailedEvent;
    }
 
    // Use this for initialization
    void Start () {
        // Map SKUs of desired store.
        OpenIAB.mapSku(SKU, OpenIAB_Android.STORE_GOOGLE, "google-play.sku");
        // Each store gets its own product id for the one logical SKU.
        OpenIAB.mapSku(SKU, STORE_CUSTOM, "onepf.sku");
       
        string key = "key";
        // Init OpenIAB.
        Options options = new Options();
        // storeKeys pairs each store name with its key. init has to run before purchaseProduct or
        // queryInventory, whose results arrive later through the events subscribed in OnEnable.
        options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
        options.storeKeys = new Dictionary<string, string> {
            { OpenIAB_Android.STORE_GOOGLE, key }
        };
        OpenIAB.init(options);
    }
    
    /// <summary>
    /// Passes an empty payload. The outcome does not come back from this call; it arrives through
    /// purchaseSucceededEvent or purchaseFailedEvent.
    /// </summary>
    public void BuyTrophy2() {
        OpenIAB.purchaseProduct("com.cyrelin.dino.trophy2", string.Empty);
    }
    public void BuyTrophy3() {
        OpenIAB.purchaseProduct("com.cyrelin.dino.trophy3", string.Empty);
    }
    public void BuyAll() {
        OpenIAB.purchaseProduct("com.cyrelin.dino.all", string.Empty);
    }
    /// <summary>
    /// The query result is handled in queryInventorySucceededEvent, which grants the flags again
    /// for every owned product. The log runs right after the request, before any result.
    /// </summary>
    public void Restore() {
        OpenIAB.queryInventory();
        Debug.Log("trying to restore");
    }

    // Event handlers.
    private void billingSupportedEvent() {
        Debug.Log("billingSupportedEvent");
    }
    private void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    /// <summary>
    /// Each product is checked on its own, so owning several grants the union of their flags.
    /// Owning only "all" sets Trophy1 to 3 and Weapon0 to 3. Flags are only ever set to 1 here and
    /// are never cleared for products that are absent.
    /// </summary>
    private void queryInventorySucceededEvent(Inventory inventory) {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        if (inventory.HasPurchase("com.cyrelin.dino.trophy2")) {
            PlayerPrefs.SetInt("IAPUnlocked", 1);
            PlayerPrefs.SetInt("Trophy2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon0Unlocked", 1);
            PlayerPrefs.SetInt("Weapon1Unlocked", 1);
            PlayerPrefs.SetInt("Weapon2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon3Unlocked", 1);
        }
        if (inventory.HasPurchase("com.cyrelin.dino.trophy3")) {
            PlayerPrefs.SetInt("IAPUnlocked", 1);
            PlayerPrefs.SetInt("Trophy3Unlocked", 1);
            PlayerPrefs.SetInt("Weapon0Unlocked", 1);
            PlayerPrefs.SetInt("Weapon1Unlocked", 1);
            PlayerPrefs.SetInt("Weapon2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon3Unlocked", 1);
        }
        if (inventory.HasPurchase("com.cyrelin.dino.all")) {
            PlayerPrefs.SetInt("IAPUnlocked", 1);
            PlayerPrefs.SetInt("Trophy1Unlocked", 1);
            PlayerPrefs.SetInt("Trophy2Unlocked", 1);
            PlayerPrefs.SetInt("Trophy3Unlocked", 1);
            PlayerPrefs.SetInt("Weapon0Unlocked", 1);
            PlayerPrefs.SetInt("Weapon1Unlocked", 1);
            PlayerPrefs.SetInt("Weapon2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon3Unlocked", 1);
        }
    }
    private void queryInventoryFailedEvent(string error) {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }
    /// <summary>
    /// Matches the exact Sku string, and an unknown sku only logs. The flag sets mirror those in
    /// queryInventorySucceededEvent, so a change to one belongs in both.
    /// </summary>
    private void purchaseSucceededEvent(Purchase purchase) {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        if (purchase.Sku == "com.cyrelin.dino.trophy2") {
            PlayerPrefs.SetInt("IAPUnlocked", 1);
            PlayerPrefs.SetInt("Trophy2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon0Unlocked", 1);
            PlayerPrefs.SetInt("Weapon1Unlocked", 1);
            PlayerPrefs.SetInt("Weapon2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon3Unlocked", 1);
            Debug.Log("Worked perfectly and unlocked t2");
        }
        if (purchase.Sku == "com.cyrelin.dino.trophy3") {
            PlayerPrefs.SetInt("IAPUnlocked", 1);
            PlayerPrefs.SetInt("Trophy3Unlocked", 1);
            PlayerPrefs.SetInt("Weapon0Unlocked", 1);
            PlayerPrefs.SetInt("Weapon1Unlocked", 1);
            PlayerPrefs.SetInt("Weapon2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon3Unlocked", 1);
            Debug.Log("Worked perfectly and unlocked t3");
        }
        if (purchase.Sku == "com.cyrelin.dino.all") {
            PlayerPrefs.SetInt("IAPUnlocked", 1);
            PlayerPrefs.SetInt("Trophy1Unlocked", 1);
            PlayerPrefs.SetInt("Trophy2Unlocked", 1);
            PlayerPrefs.SetInt("Trophy3Unlocked", 1);
            PlayerPrefs.SetInt("Weapon0Unlocked", 1);
            PlayerPrefs.SetInt("Weapon1Unlocked", 1);
            PlayerPrefs.SetInt("Weapon2Unlocked", 1);
            PlayerPrefs.SetInt("Weapon3Unlocked", 1);
            Debug.Log("Worked perfectly and unlocked all");
        }
    }
    private void purchaseFailedEvent(string error) {
        Debug.Log("purchaseFailedEvent: " + error);
    }
    private void consumePurchaseSucceededEvent(Purchase purchase) {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }
    private void consumePurchaseFailedEvent(string error) {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
}
