/*
 * Runs the loading scene. It shows the mission objective, may play a Unity Ads video, and after
 * three seconds loads either the chosen level or the menu, depending on the static
 * MenuController.loadLevels. On the first pass bound for the menu it writes "FirstUse".
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class LoadingController : MonoBehaviour {
	private float sceneTime;
	private float sceneTimeReset;
	
	private bool loadingScene;
	public UILabel objectiveLabel;
	public int justOpened;

	void Start () {
		objectiveLabel.gameObject.SetActive(true);
		objectiveLabel.text = MissionSelector.longDescVar;
		sceneTimeReset = Time.time;
		loadingScene = false;
		// Both branches hide the label whenever loadLevels is false, whatever the value of
		// FirstUse. The objective therefore shows only before a level.
		if (!MenuController.loadLevels && PlayerPrefs.HasKey("FirstUse")) {
			objectiveLabel.gameObject.SetActive(false);
		}
		else if (!MenuController.loadLevels && !PlayerPrefs.HasKey("FirstUse")) {
			objectiveLabel.gameObject.SetActive(false);
		}
		// The counters persist in PlayerPrefs. AdPref1 going 1, 2, 3, 4 gives: no ad, skippable
		// (AdPref2 is 1), no ad, non-skippable (AdPref2 is 2). If the zone is not ready, no ad
		// plays but the counters still advance.
		if (PlayerPrefs.GetInt("IAPUnlocked") == 0 && (MenuController.loadLevels == true)) {
			PlayerPrefs.SetInt("AdPref1", PlayerPrefs.GetInt("AdPref1") + 1);
			if ((PlayerPrefs.GetInt("AdPref1") % 2) == 0) {
				PlayerPrefs.SetInt("AdPref2", PlayerPrefs.GetInt("AdPref2") + 1);
				if ((PlayerPrefs.GetInt("AdPref2") % 2) != 0) {
					Debug.Log("showing skippable ad");
					if (Advertisement.isReady("defaultZone")) {
						Advertisement.Show("defaultZone", new ShowOptions {
							resultCallback = result => {
								Debug.Log(result.ToString());
							}
						});
					}
				}
				else if ((PlayerPrefs.GetInt("AdPref2") % 2) == 0) {
					Debug.Log("showing non-skippable ad");
					if (Advertisement.isReady("noSkip")) {
						Advertisement.Show("noSkip", new ShowOptions {
							resultCallback = result => {
								Debug.Log(result.ToString());
							}
						});
					}
				}
			}
			else if ((PlayerPrefs.GetInt("AdPref1") % 2) != 0) {
				Debug.Log("not showing an ad");
			}
		}
	}
	
	void Update () {
		sceneTime = Time.time - sceneTimeReset;
		// loadingScene makes LoadRequiredScene run once, because Update keeps firing until the new
		// scene replaces this one.
		if (sceneTime >= 3f && loadingScene == false) {
			LoadRequiredScene();
		}
	}
	
	public void LoadRequiredScene() {
		loadingScene = true;
		if (MenuController.loadLevels) {
			Application.LoadLevel(MissionParameters.levelName);
		}
		else if (!MenuController.loadLevels && PlayerPrefs.HasKey("FirstUse")) {
			objectiveLabel.gameObject.SetActive(false);
			Application.LoadLevel("Menu");
		}
		else if (!MenuController.loadLevels && !PlayerPrefs.HasKey("FirstUse")) {
			objectiveLabel.gameObject.SetActive(false);
			PlayerPrefs.SetInt("FirstUse", 1);
			Application.LoadLevel("Menu");
		}
	}
}
