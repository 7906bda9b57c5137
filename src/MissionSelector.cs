/*
 * Drives the mission menu: it spawns the four environment objects, shows a splash once per run,
 * and lets the player step through environments and pick one of four missions in each. The choice
 * is pushed into MissionParameters, MenuTrophyController and PurchaseController. The environment
 * and mission indices are the shared state. UpdateEnvironment activates the chosen environment,
 * binds the floating buttons to the spawn points found in it, sets their titles and then calls
 * UpdateMission. UpdateMission sets at most one static selection flag, refreshes the parameters
 * and description, and saves both indices. Timers checked in Update delay the splash-to-menu
 * switch and the return of the environment arrows by half a second.
 */
using UnityEngine;
using System.Collections;

public class MissionSelector : MonoBehaviour {
	
	public MenuTrophyController menuTrophyController;

	public GameObject[] envArray;
	public GameObject envSpawn;
	public GameObject[] envArraySpawned;
	public GameObject prevButton;
	public GameObject nextButton;
		
	public Transform[] mTextSpawns;
	public UIFollowTarget[] uiButtons;
	public UILabel[] uiLabels;
	public UILabel longDesc;
	
	public GameObject black;
	public GameObject black2;
	
	public MissionParameters missionParameters;
	public PurchaseController purchaseController;
	
	/// <summary>
	/// One flag per environment letter (A to D, index 0 to 3) and mission number. UpdateMission
	/// clears them all and sets at most one, and MissionParameters.SetMissionParameters reads them.
	/// The 4 variants are only ever cleared here.
	/// </summary>
	public static bool mA0_selected;
	public static bool mA1_selected;
	public static bool mA2_selected;
	public static bool mA3_selected;
	public static bool mA4_selected;
	public static bool mB0_selected;
	public static bool mB1_selected;
	public static bool mB2_selected;
	public static bool mB3_selected;
	public static bool mB4_selected;
	public static bool mC0_selected;
	public static bool mC1_selected;
	public static bool mC2_selected;
	public static bool mC3_selected;
	public static bool mC4_selected;
	public static bool mD0_selected;
	public static bool mD1_selected;
	public static bool mD2_selected;
	public static bool mD3_selected;	
	public static bool mD4_selected;
	
	/// <summary>
	/// Mission index 0 to 3 within the current environment, and environment index 0 to 3; both are
	/// restored from and saved to PlayerPrefs.
	/// </summary>
	public int misSelected;
	public int envSelected;
	
	/// <summary>
	/// seenSplash is static, so it survives scene reloads within a run and the splash is shown only
	/// the first time Start runs.
	/// </summary>
	public static bool splash;
	public Camera splashCamera;
	public GameObject splashGUI;
	public GameObject menuGUI;
	
	public GEAnim splashTouchLabel;
	
	private float splashDelayTime;
	private bool splashDelayOnce;
	private float splashDelayReset;
	public static bool seenSplash;

	/// <summary>
	/// Time of the last environment change. Update re-shows the arrow buttons once 0.5 s have
	/// passed, and selectionOnlyOnce stops that from repeating every frame.
	/// </summary>
	private float selectionDelayReset;
	private float selectionDelayTime;
	public bool selectionOnlyOnce;
	public MenuController menuController;
	
	public GameObject selected0;
	public GameObject selected1;
	public GameObject selected2;
	public GameObject selected3;
	/// <summary>
	/// Static copy of the last long description, readable without a reference to this component.
	/// </summary>
	public static string longDescVar;
	public GameObject particles;
		
	void Start () {
	
		selectionOnlyOnce = false;

		if (seenSplash) {
			splash = false;
		} else {
			splash = true;	
		}
	
		splashDelayTime = 0.0f;
		splashDelayOnce = false;
		
		// Only MisSelectedPref is checked, since UpdateMission always writes both keys together.
		if(!PlayerPrefs.HasKey("MisSelectedPref")){
     		misSelected = 0;
			envSelected = 0;
   		} else {
			misSelected = PlayerPrefs.GetInt("MisSelectedPref");      
			envSelected = PlayerPrefs.GetInt("EnvSelectedPref");  
		}
		
		
		// All four environments are instantiated at the same spot and kept for the whole scene;
		// switching only toggles which one is active.
		envArraySpawned[0] = (GameObject)Instantiate(envArray[0], envSpawn.transform.position, Quaternion.identity);
		envArraySpawned[1] = (GameObject)Instantiate(envArray[1], envSpawn.transform.position, Quaternion.identity);
		envArraySpawned[2] = (GameObject)Instantiate(envArray[2], envSpawn.transform.position, Quaternion.identity);
		envArraySpawned[3] = (GameObject)Instantiate(envArray[3], envSpawn.transform.position, Quaternion.identity);


		// The splash uses environment 3 as its backdrop; otherwise the menu is built straight away
		// from the restored indices.
		if (splash) {
			
			StartCoroutine(StartSplash());
			splashCamera.enabled = true;
			splashGUI.SetActiveRecursively(true);
			menuGUI.SetActiveRecursively(false);
			SplashScreen();
		
		} else {
			
			splashCamera.enabled = false;
			splashGUI.SetActiveRecursively(false);
			menuGUI.SetActiveRecursively(true);
			UpdateEnvironment();
			Debug.Log("everything wsa updated");
		}
		
		black.SetActive(false);

	}
	
	public void SplashScreen () {
		DeactivateEnvironment();
		envArraySpawned[3].SetActiveRecursively(true);
		seenSplash = true;
	}
	
	/// <summary>
	/// Starts the half-second countdown that Update watches: splashDelayReset records the start
	/// time and splashDelayOnce arms the one-time switch to the menu. The black overlay covers the
	/// transition until Update hides it.
	/// </summary>
	public void ExitSplash () {
		StartCoroutine (EndSplash());
		splashDelayOnce = true;
		Debug.Log("exiting");
		splashDelayReset = Time.time;
		black.SetActive(true);
	}
	
	/// <summary>
	/// The coroutine is started before the splash GUI is activated, so the short wait lets MoveIn
	/// run after Start has finished switching the GUI on.
	/// </summary>
	IEnumerator StartSplash () {
		yield return new WaitForSeconds(0.01f);
		splashTouchLabel.MoveIn(eGUIMove.SelfAndChildren);
	}

	IEnumerator EndSplash () {
		yield return new WaitForSeconds(0.01f);
		splashTouchLabel.MoveOut(eGUIMove.SelfAndChildren);
	}


	void Update () {
		
		// splashDelayReset stays zero until ExitSplash runs, so the time test passes early, but
		// nothing happens until splashDelayOnce is armed.
		splashDelayTime = Time.time - splashDelayReset;
		if (splashDelayTime >= 0.5f && splashDelayOnce) {
			splashDelayOnce = false;
			splashGUI.SetActiveRecursively(false);
			splashCamera.enabled = false;
			menuGUI.SetActiveRecursively(true);
			purchaseController.purchaseDialogObject.SetActive(false);
			splash = false;
			UpdateEnvironment();
			UpdateMission();
			black.SetActive(false);
			black2.SetActive(false);
			
			// A rating prompt is requested only while RatingRequested is 0 and the won-mission
			// count is exactly 3 or 7; the check runs each time the splash closes.
			if(PlayerPrefs.GetInt("RatingRequested") == 0) {
				if(PlayerPrefs.GetInt("MissionsWonForRating") == 3 || PlayerPrefs.GetInt("MissionsWonForRating") == 7 ) {
					
					purchaseController.RatingRequest();
					
				}
			}
			
		}
		
		selectionDelayTime = Time.time - selectionDelayReset;
		// The arrows come back only while the menu is in its waiting state. If the state differs
		// when 0.5 s have passed, the check simply repeats each frame until it matches.
		if (selectionDelayTime >= 0.5f && menuController.menuState == MenuController.MenuState.nowWaiting && !selectionOnlyOnce) {
			menuController.nextEnv.SetActive(true);
			menuController.prevEnv.SetActive(true);
			selectionOnlyOnce = true;
		}
		
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
	}
	
		
	/// <summary>
	/// Steps back one environment with wraparound (0 becomes 3) and resets to mission 0. It hides
	/// the arrows until Update restores them and sets envsJustChanged before rebuilding the menu.
	/// </summary>
	public void PreviousEnvironment () {
		selectionOnlyOnce = false;
		envSelected-=1;
		misSelected = 0;
		selectionDelayReset = Time.time;
		menuController.nextEnv.SetActive(false);
		menuController.prevEnv.SetActive(false);
		if (envSelected < 0) {
			envSelected = 3;
		}
		PurchaseController.envsJustChanged = true;
		UpdateEnvironment();
		
	}
	
	/// <summary>
	/// Mirror of PreviousEnvironment, where 3 wraps to 0.
	/// </summary>
	public void NextEnvironment () {
		selectionOnlyOnce = false;
		envSelected+=1;
		misSelected = 0;
		selectionDelayReset = Time.time;
		menuController.nextEnv.SetActive(false);
		menuController.prevEnv.SetActive(false);
		if (envSelected > 3) {
			envSelected = 0;
		}
		PurchaseController.envsJustChanged = true;
		UpdateEnvironment();
	}
	
	/// <summary>
	/// Rebuilds the menu for envSelected, and the order matters. The environment must be active
	/// before FindMenuSpawns, because only active spawn points are taken. The spawn entries are
	/// cleared first because FindMenuSpawns leaves an entry untouched when its tag is not found,
	/// which would otherwise keep a point from the previous environment.
	/// </summary>
	void UpdateEnvironment() {
	
		DeactivateEnvironment();
		envArraySpawned[envSelected].SetActiveRecursively(true);
		
		for (int m = 0; m<5;m++) {
			if (mTextSpawns[m] != null) {
				mTextSpawns[m] = null;
			}
		}
		
		FindMenuSpawns();
		FindMovingUI();
		menuTrophyController.UpdateTrophies(envSelected);
		// Buttons that have a spawn point follow it and get a typewriter effect on their label.
		// Buttons without one are hidden, so an environment can show fewer than four missions.
		for (int m = 0; m<4;m++) {
			if (mTextSpawns[m] != null) {
				uiButtons[m].target = mTextSpawns[m];
				uiButtons[m].enabled = true;
				uiButtons[m].gameObject.SetActive(true);
				uiLabels[m].gameObject.AddComponent<TypewriterEffect>().charsPerSecond = 40;
			}
			else if(mTextSpawns[m] == null) {
				uiButtons[m].gameObject.SetActive(false);
			}
		}

		// Titles come from MissionParameters by environment letter and are set on all four labels,
		// even for hidden buttons.
		if (envSelected == 0) {
			uiLabels[0].text = missionParameters.missionA0_short ();
			uiLabels[1].text = missionParameters.missionA1_short ();
			uiLabels[2].text = missionParameters.missionA2_short ();
			uiLabels[3].text = missionParameters.missionA3_short ();
		}
		
		if (envSelected == 1) {
			uiLabels[0].text = missionParameters.missionB0_short ();
			uiLabels[1].text = missionParameters.missionB1_short ();
			uiLabels[2].text = missionParameters.missionB2_short ();
			uiLabels[3].text = missionParameters.missionB3_short ();
		}
		
		if (envSelected == 2) {
			uiLabels[0].text = missionParameters.missionC0_short ();
			uiLabels[1].text = missionParameters.missionC1_short ();
			uiLabels[2].text = missionParameters.missionC2_short ();
			uiLabels[3].text = missionParameters.missionC3_short ();
		}
		
		if (envSelected == 3) {
			uiLabels[0].text = missionParameters.missionD0_short ();
			uiLabels[1].text = missionParameters.missionD1_short ();
			uiLabels[2].text = missionParameters.missionD2_short ();
			uiLabels[3].text = missionParameters.missionD3_short ();
		}
		
		// UpdateMission runs on every rebuild, so changing environment also re-applies mission 0.
		UpdateMission();
	}
	
	public void ClearUIMoving () {
		for (int m = 0; m<4;m++) {
			uiButtons[m].gameObject.SetActive(false);
			prevButton.SetActive(false);
			nextButton.SetActive(false);
		}
	}	
	
	public void ShowUIMoving () {
		for (int m = 0; m<4;m++) {
			UpdateEnvironment();
			prevButton.SetActive(true);
			nextButton.SetActive(true);
		}
	}	

	/// <summary>
	/// Requires every entry of envArraySpawned to be filled, which Start does for indices 0 to 3.
	/// </summary>
	void DeactivateEnvironment () {
		for (int i = 0; i < envArraySpawned.Length; i++) {
			envArraySpawned[i].SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Button handlers for the four missions. They clear envsJustChanged, which the environment
	/// handlers set to true.
	/// </summary>
	public void selectMis0 () {
		misSelected = 0;
		PurchaseController.envsJustChanged = false;
		UpdateMission();
	}
	
	public void selectMis1 () {
		misSelected = 1;
		PurchaseController.envsJustChanged = false;
		UpdateMission();
	}
	
	public void selectMis2 () {
		misSelected = 2;
		PurchaseController.envsJustChanged = false;
		UpdateMission();
	}
	
	public void selectMis3 () {
		misSelected = 3;
		PurchaseController.envsJustChanged = false;
		UpdateMission();
	}
	
	/// <summary>
	/// Applies misSelected in the current environment in a fixed order. Counts are reset and all
	/// flags cleared, then the highlight and particle burst are placed on the chosen spawn point.
	/// That tagged spawn point must exist and be active. Next one flag and trophyActive are set,
	/// and only then does MissionParameters read them.
	/// </summary>
	public void UpdateMission () {
		
		PurchaseController.continueAllowed = true;

		missionParameters.ResetKilledandEscaped();
		UnselectMissions();
		
		if (misSelected == 0) {
			selected0.SetActive(true);
			Instantiate(particles, GameObject.FindGameObjectWithTag("MenuM0Spawn").GetComponent<Transform>().position, Quaternion.identity);
		}
		
		if (misSelected == 1) {
			selected1.SetActive(true);
			Instantiate(particles, GameObject.FindGameObjectWithTag("MenuM1Spawn").GetComponent<Transform>().position, Quaternion.identity);
		}
		
		if (misSelected == 2) {
			selected2.SetActive(true);
			Instantiate(particles, GameObject.FindGameObjectWithTag("MenuM2Spawn").GetComponent<Transform>().position, Quaternion.identity);
		}
		
		if (misSelected == 3) {
			selected3.SetActive(true);
			Instantiate(particles, GameObject.FindGameObjectWithTag("MenuM3Spawn").GetComponent<Transform>().position, Quaternion.identity);
		}

		// tTable is indexed [mission, environment] and is refreshed before being read; for
		// example, environment 2, mission 1 reads tTable[1,2].
		menuTrophyController.UpdateTTable();
		
		if (envSelected == 0 && misSelected == 0) {
			mA0_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[0,0];
			Debug.Log("selected mA0");
		}
		if (envSelected == 0 && misSelected == 1) {
			mA1_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[1,0];
			Debug.Log("selected mA1");
		}
		if (envSelected == 0 && misSelected == 2) {
			mA2_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[2,0];
			Debug.Log("selected mA2");
		}
		if (envSelected == 0 && misSelected == 3) {
			mA3_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[3,0];
			Debug.Log("selected mA3");
		}
		if (envSelected == 1 && misSelected == 0) {
			mB0_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[0,1];
			Debug.Log("selected mB0");
		}
		if (envSelected == 1 && misSelected == 1) {
			mB1_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[1,1];
			Debug.Log("selected mB1");
		}
		if (envSelected == 1 && misSelected == 2) {
			mB2_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[2,1];
			Debug.Log("selected mB2");
		}
		if (envSelected == 1 && misSelected == 3) {
			mB3_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[3,1];
			Debug.Log("selected mB3");
		}
		if (envSelected == 2 && misSelected == 0) {
			mC0_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[0,2];
			Debug.Log("selected mC0");
		}
		if (envSelected == 2 && misSelected == 1) {
			mC1_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[1,2];
			Debug.Log("selected mC1");
		}
		if (envSelected == 2 && misSelected == 2) {
			mC2_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[2,2];
			Debug.Log("selected mC2");
		}
		if (envSelected == 2 && misSelected == 3) {
			mC3_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[3,2];
			Debug.Log("selected mC3");
		}
		if (envSelected == 3 && misSelected == 0) {
			mD0_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[0,3];
			Debug.Log("selected mD0");
		}
		if (envSelected == 3 && misSelected == 1) {
			mD1_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[1,3];
			Debug.Log("selected mD1");
		}
		if (envSelected == 3 && misSelected == 2) {
			mD2_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[2,3];
			Debug.Log("selected mD2");
		}
		if (envSelected == 3 && misSelected == 3) {
			mD3_selected = true;
			MenuTrophyController.trophyActive = MenuTrophyController.tTable[3,3];
			Debug.Log("selected mD3");
		}

		// Must follow the flag and trophyActive assignments, since SetMissionParameters reads the
		// flags and UpdateLongDesc reads trophyActive.
		missionParameters.SetMissionParameters();
		
		missionParameters.UpdateLongDesc();		

		longDesc.text = missionParameters.longDescProper;
		longDescVar = missionParameters.longDescProper;
		// A new typewriter component is added to the description label on each update, set to 100
		// characters per second.
		TypewriterEffect typewriter = longDesc.gameObject.AddComponent<TypewriterEffect>();
		typewriter.charsPerSecond = 100;

		menuTrophyController.UpdateTrophies(envSelected);
		
		// The purchase dialog is hidden first, then CheckPurchaseReq runs for the newly selected
		// mission.
		purchaseController.purchaseDialogAnim.enabled = false;
		purchaseController.purchaseDialogObject.SetActive(false);
		purchaseController.CheckPurchaseReq();
		
		Debug.Log (MenuTrophyController.trophyActive);
		
		menuController.GlowMains();
		
		// Saving on every selection means Start restores the last choice next time.
		PlayerPrefs.SetInt("MisSelectedPref",misSelected);
		PlayerPrefs.SetInt("EnvSelectedPref",envSelected);
		 
	}
	
	/// <summary>
	/// Clears all twenty flags, including the 4 variants, and hides the four highlight objects.
	/// </summary>
	void UnselectMissions () {
		
		mA0_selected = false;
		mA1_selected = false;
		mA2_selected = false;
		mA3_selected = false;
		mA4_selected = false;
		mB0_selected = false;
		mB1_selected = false;
		mB2_selected = false;
		mB3_selected = false;
		mB4_selected = false;
		mC0_selected = false;
		mC1_selected = false;
		mC2_selected = false;
		mC3_selected = false;
		mC4_selected = false;
		mD0_selected = false;
		mD1_selected = false;
		mD2_selected = false;
		mD3_selected = false;
		mD4_selected = false;
		
		selected0.SetActive(false);
		selected1.SetActive(false);
		selected2.SetActive(false);
		selected3.SetActive(false);
		
	}
	
	/// <summary>
	/// Stores the transform of each tagged spawn point that is found and active. Entries whose tag
	/// is not found keep their current value, which is why UpdateEnvironment clears them first.
	/// </summary>
	public void FindMenuSpawns () {

		if (GameObject.FindGameObjectWithTag("MenuM0Spawn") != null) {
			if (GameObject.FindGameObjectWithTag("MenuM0Spawn").activeInHierarchy) {
			mTextSpawns[0] = GameObject.FindGameObjectWithTag("MenuM0Spawn").GetComponent<Transform>();
			}
		}
				
		if (GameObject.FindGameObjectWithTag("MenuM1Spawn") != null) {
			if (GameObject.FindGameObjectWithTag("MenuM1Spawn").activeInHierarchy) {
			mTextSpawns[1] = GameObject.FindGameObjectWithTag("MenuM1Spawn").GetComponent<Transform>();
			}
		}
				
		if (GameObject.FindGameObjectWithTag("MenuM2Spawn") != null) {
			if (GameObject.FindGameObjectWithTag("MenuM2Spawn").activeInHierarchy) {
			mTextSpawns[2] = GameObject.FindGameObjectWithTag("MenuM2Spawn").GetComponent<Transform>();
			}
		}

		if (GameObject.FindGameObjectWithTag("MenuM3Spawn") != null) {
			if (GameObject.FindGameObjectWithTag("MenuM3Spawn").activeInHierarchy) {
			mTextSpawns[3] = GameObject.FindGameObjectWithTag("MenuM3Spawn").GetComponent<Transform>();
			}
		}
	}

	/// <summary>
	/// Looks up the button and label pair for each slot by tag. A label is fetched only when its
	/// button is found, and its label tag is then expected to exist too.
	/// </summary>
	public void FindMovingUI () {
				
		if (GameObject.FindGameObjectWithTag("UIFButton0") != null) {
			uiButtons[0] = GameObject.FindGameObjectWithTag("UIFButton0").GetComponent<UIFollowTarget>();
			uiLabels[0] = GameObject.FindGameObjectWithTag("UIFLabel0").GetComponent<UILabel>();
		}
		
		if (GameObject.FindGameObjectWithTag("UIFButton1") != null) {
			uiButtons[1] = GameObject.FindGameObjectWithTag("UIFButton1").GetComponent<UIFollowTarget>();
			uiLabels[1] = GameObject.FindGameObjectWithTag("UIFLabel1").GetComponent<UILabel>();
		}

		if (GameObject.FindGameObjectWithTag("UIFButton2") != null) {
			uiButtons[2] = GameObject.FindGameObjectWithTag("UIFButton2").GetComponent<UIFollowTarget>();
			uiLabels[2] = GameObject.FindGameObjectWithTag("UIFLabel2").GetComponent<UILabel>();
		}

		if (GameObject.FindGameObjectWithTag("UIFButton3") != null) {
			uiButtons[3] = GameObject.FindGameObjectWithTag("UIFButton3").GetComponent<UIFollowTarget>();
			uiLabels[3] = GameObject.FindGameObjectWithTag("UIFLabel3").GetComponent<UILabel>();
		}
	}
	
}
