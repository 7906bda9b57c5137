/*
 * Drives the menu between mission selection (menuState 0) and the weapon panel (menuState 1).
 * ContinueButton moves forward: from state 0 it opens the weapon panel, whose coroutine sets state
 * 1 after a short delay. From state 1 it sets the static loadLevels, which LoadingController reads
 * to choose between a level and the menu. SelectMissionButton goes back from state 1, or restores
 * purchases in state 0, and the button label changes to match. LockAll and UnlockAll write
 * PlayerPrefs and then redraw the trophy and weapon displays.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour {
	
	/// <summary>The values of menuState: 0 while the missions wait for a choice, 1 on the weapon panel.</summary>
	public static class MenuState {
		public const int nowWaiting = 0;
	}
	
	public GEAnim topPanel;
	public GameObject weaponPanel;
	public Camera weaponCamera;
	public WeaponSelectBuy weaponSelectBuy;
	public MenuTrophyController menuTrophyController;
	public PurchaseController purchaseController;
	public GameObject weaponUIBG;
	public MissionSelector missionSelector;
	public int menuState;
	public GameObject missionSelectButton;
	public GameObject prevWep;
	public GameObject nextWep;
	public GameObject prevEnv;
	public GameObject nextEnv;
	/// <summary>
	/// Static, so it survives scene loads into the Loading scene. Start resets it to false each
	/// time the menu loads.
	/// </summary>
	public static bool loadLevels;
	public UILabel missionSelectText;
	public GameObject black2;
	
	public GEAnim selected0;
	public GEAnim selected1;
	public GEAnim selected2;
	public GEAnim selected3;
	
	public GEAnim label0;
	public GEAnim label1;
	public GEAnim label2;
	public GEAnim label3;
	
	public GEAnim playArrowAnim;
	public GEAnim prevEnvAnim;
	public GEAnim nextEnvAnim;
	
	// Use this for initialization
	void Start () {
		loadLevels = false;
		prevEnv.SetActive(true);
		nextEnv.SetActive(true);
		prevWep.SetActive(false);
		nextWep.SetActive(false);
		weaponCamera.enabled = false;
		weaponUIBG.SetActive(false);
		menuState = MenuState.nowWaiting;
		topPanel.gameObject.SetActive(false);
		weaponPanel.gameObject.SetActive(false);
		black2.gameObject.SetActive(false);
		missionSelectText.text = "RESTORE\nPURCHASES";
	}
	
	
	/// <summary>
	/// The prefs are written before the refresh calls so those calls read the new values.
	/// AdsToUnlock is reset from weaponSelectBuy.maxAdsToUnlock, and mission completion is cleared
	/// through ResetCTable(0).
	/// </summary>
	public void LockAll() {
		PlayerPrefs.SetInt("IAPUnlocked", 0);
		PlayerPrefs.SetInt("Trophy1Unlocked", 0);
		PlayerPrefs.SetInt("Trophy2Unlocked", 0);
		PlayerPrefs.SetInt("Trophy3Unlocked", 0);
		PlayerPrefs.SetInt("Weapon1Unlocked", 0);
		PlayerPrefs.SetInt("Weapon2Unlocked", 0);
		PlayerPrefs.SetInt("Weapon3Unlocked", 0);
		PlayerPrefs.SetInt("AdsToUnlock", weaponSelectBuy.maxAdsToUnlock);
		menuTrophyController.ResetCTable(0);
		menuTrophyController.UpdateTrophies(missionSelector.envSelected);
		weaponSelectBuy.CheckWeaponLock();
	}
	
	/// <summary>
	/// ResetCTable(1) also marks all twenty missions as completed before the redraw.
	/// </summary>
	public void UnlockAll() {
		PlayerPrefs.SetInt("IAPUnlocked", 1);
		PlayerPrefs.SetInt("Trophy1Unlocked", 1);
		PlayerPrefs.SetInt("Trophy2Unlocked", 1);
		PlayerPrefs.SetInt("Trophy3Unlocked", 1);
		PlayerPrefs.SetInt("Weapon0Unlocked", 1);
		PlayerPrefs.SetInt("Weapon1Unlocked", 1);
		PlayerPrefs.SetInt("Weapon2Unlocked", 1);
		PlayerPrefs.SetInt("Weapon3Unlocked", 1);
		menuTrophyController.ResetCTable(1);
		menuTrophyController.UpdateTrophies(missionSelector.envSelected);
		weaponSelectBuy.CheckWeaponLock();
	}
	
	/// <summary>
	/// Does nothing unless PurchaseController.continueAllowed is true. In state 0 the second if
	/// does not also fire in the same call, because menuState becomes 1 only later, inside
	/// MoveInWeaponPanel. The weapon selection starts at the mission's required weapon.
	/// </summary>
	public void ContinueButton() {
		if (PurchaseController.continueAllowed) {
			if (menuState == MenuState.nowWaiting) {
				prevEnv.SetActive(false);
				nextEnv.SetActive(false);
				prevWep.SetActive(true);
				nextWep.SetActive(true);
				Debug.Log("opening weapons panel continue was allowed");
				missionSelector.ClearUIMoving();
				WeaponSelectBuy.weaponSelected = MissionParameters.requiredWeapon;
				weaponSelectBuy.UpdateWeaponSelection();
				StartCoroutine(MoveInWeaponPanel());
				missionSelectButton.SetActive(true);
				missionSelectText.text = "SELECT\nMISSION";
			}
			// Only sets loadLevels, slides the panel out and hides the weapon UI. The scene change
			// itself comes from GotoLoadScreen.
			if (menuState == 1) {
				loadLevels = true;
				StartCoroutine(MoveOutWeaponPanel());
				weaponSelectBuy.weaponInfoObject.SetActive(false);
				weaponSelectBuy.lockedObject.SetActive(false);
				weaponSelectBuy.weaponName.gameObject.SetActive(false);
				black2.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// LoadingController in this scene then picks the level or the menu from loadLevels.
	/// </summary>
	public void GotoLoadScreen() {
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// In state 1 this restores the layout that Start sets up. In state 0 the same button serves as
	/// "RESTORE PURCHASES".
	/// </summary>
	public void SelectMissionButton() {
		if (menuState == 1) {
		weaponCamera.enabled = false;
		weaponUIBG.SetActive(false);
		menuState = MenuState.nowWaiting;
		topPanel.gameObject.SetActive(false);
		weaponPanel.gameObject.SetActive(false);
		missionSelector.ShowUIMoving();
		weaponSelectBuy.playButtonText.text = "PLAY";
		missionSelectText.text = "RESTORE\nPURCHASES";
		weaponSelectBuy.playButtonText.color = Color.white;
		weaponSelectBuy.playButtonArrow.color = Color.white;
		prevEnv.SetActive(true);
		nextEnv.SetActive(true);
		prevWep.SetActive(false);
		nextWep.SetActive(false);
		}
		else if (menuState == MenuState.nowWaiting) {
			purchaseController.RestorePurchases();
		}
	}
	
	public void GlowMains() {
		StartCoroutine(GlowMainsIn());
	}
	
	/// <summary>
	/// Waits 0.01 s, then starts the MoveIn animations of the highlight, label, arrow and
	/// environment-button objects.
	/// </summary>
	IEnumerator GlowMainsIn() {
		yield return new WaitForSeconds(0.01f);
		selected0.MoveIn(eGUIMove.SelfAndChildren);
		selected1.MoveIn(eGUIMove.SelfAndChildren);
		selected1.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		selected2.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		label0.MoveIn(eGUIMove.SelfAndChildren);
		selected1.MoveIn(eGUIMove.SelfAndChildren);
		label1.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		label2.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		label3.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		prevEnvAnim.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		nextEnvAnim.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
		playArrowAnim.MoveIn(eGUIMove.SelfAndChildren);
		selected3.MoveIn(eGUIMove.SelfAndChildren);
	}
	
	public void MoveInPanel() {
		StartCoroutine(MoveInWeaponPanel());
	}
	
	/// <summary>
	/// menuState changes to 1 only here, after the delay, so it is still 0 during the frame of the
	/// press.
	/// </summary>
	IEnumerator MoveInWeaponPanel() {
		yield return new WaitForSeconds(0.01f);
		topPanel.MoveIn(eGUIMove.SelfAndChildren);
		topPanel.gameObject.SetActive(true);
		weaponPanel.gameObject.SetActive(true);
		weaponUIBG.SetActive(true);
		menuState = 1;
		weaponCamera.enabled = true;
	}
	
	/// <summary>
	/// Only animates the top panel out, and leaves menuState at 1.
	/// </summary>
	IEnumerator MoveOutWeaponPanel() {
		yield return new WaitForSeconds(0.01f);
		topPanel.MoveOut(eGUIMove.SelfAndChildren);
	}
}
