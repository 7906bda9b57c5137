using UnityEngine;

/// <summary>
/// The weapon panel: shows the selected weapon and holds the menu back while it is locked.
/// </summary>
public class WeaponSelectBuy : MonoBehaviour {
	public static int weaponSelected;
	public int maxAdsToUnlock;
	public string[] weaponNames;
	public GameObject weaponInfoObject;
	public GameObject lockedObject;
	public UILabel weaponName;
	public UILabel playButtonText;
	public UISprite playButtonArrow;

	public void UpdateWeaponSelection () {
		weaponName.gameObject.SetActive(true);
		weaponName.text = weaponNames[weaponSelected];
		weaponInfoObject.SetActive(true);
		CheckWeaponLock();
	}

	/// <summary>
	/// Weapon 0 is never locked; the others are while their "Weapon{n}Unlocked" pref is not 1.
	/// </summary>
	public void CheckWeaponLock () {
		if (weaponSelected != 0 && PlayerPrefs.GetInt("Weapon" + weaponSelected + "Unlocked") != 1) {
			lockedObject.SetActive(true);
			playButtonText.color = Color.grey;
			playButtonArrow.color = Color.grey;
			PurchaseController.continueAllowed = false;
		}
		else {
			lockedObject.SetActive(false);
			playButtonText.text = "PLAY";
			playButtonText.color = Color.white;
			playButtonArrow.color = Color.white;
		}
	}
}
