using UnityEngine;

/// <summary>
/// Holds the menu back from a mission whose trophy is not bought, offers the purchase, restores
/// purchases and asks for a rating.
/// </summary>
public class PurchaseController : MonoBehaviour {
	public static bool continueAllowed;
	public static bool envsJustChanged;
	public GameObject purchaseDialogObject;
	public Behaviour purchaseDialogAnim;
	public IAP iap;

	/// <summary>
	/// The lock of MissionParameters.UpdateLongDesc. The dialog is not shown when an environment
	/// switch picked the mission.
	/// </summary>
	public void CheckPurchaseReq () {
		if ((PlayerPrefs.GetInt("Trophy2Unlocked") == 0)&& (MenuTrophyController.trophyActive == 2) || (PlayerPrefs.GetInt("Trophy3Unlocked") == 0)&& (MenuTrophyController.trophyActive == 3)) {
			continueAllowed = false;
			if (!envsJustChanged) {
				purchaseDialogObject.SetActive(true);
				purchaseDialogAnim.enabled = true;
			}
		}
	}

	public void RestorePurchases () {
		iap.Restore();
	}

	public void RatingRequest () {
		PlayerPrefs.SetInt("RatingRequested", 1);
		Application.OpenURL("market://details?id=com.cyrelin.dino");
	}
}
