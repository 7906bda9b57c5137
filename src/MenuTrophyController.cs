/*
 * Keeps two static 5×4 tables indexed [mission, environment]. cTable holds completion flags read
 * from PlayerPrefs, and tTable holds a fixed trophy tier from 1 to 3. UpdateTrophies turns one
 * environment column into sprites. A tick marks a completed mission. Tier 1 shows its sprite
 * directly, while tiers 2 and 3 show theirs only when Trophy2Unlocked or Trophy3Unlocked is 1, and
 * otherwise show the "not available" sprite. Start has to build both tables before UpdateTrophies
 * or ResetCTable runs.
 */
using UnityEngine;

public class MenuTrophyController : MonoBehaviour {
	/// <summary>
	/// 1 means completed; the value comes from the "m&lt;env letter&gt;&lt;mission&gt;_completed"
	/// pref.
	/// </summary>
	public static int[,] cTable;
	/// <summary>
	/// Trophy tier per mission and environment, filled by UpdateTTable.
	/// </summary>
	public static int[,] tTable;
	/// <summary>
	/// Set by FindTrophyNumbers; with the current tTable the counts are 4, 8 and 8.
	/// </summary>
	public static int nTrophy1;
	public static int nTrophy2;
	public static int nTrophy3;
	public UISprite tick0;
	public UISprite tick1;
	public UISprite tick2;
	public UISprite tick3;
	public UISprite tick4;
	public UISprite m0T1avail;
	public UISprite m0T2avail;
	public UISprite m0T3avail;
	public UISprite m0Tavail_not;
	public UISprite m1T1avail;
	public UISprite m1T2avail;
	public UISprite m1T3avail;
	public UISprite m1Tavail_not;
	public UISprite m2T1avail;
	public UISprite m2T2avail;
	public UISprite m2T3avail;
	public UISprite m2Tavail_not;
	public UISprite m3T1avail;
	public UISprite m3T2avail;
	public UISprite m3T3avail;
	public UISprite m3Tavail_not;
	public static int trophyActive;
	// Use this for initialization
	void Start () {
		// Reset before counting because FindTrophyNumbers increments these static fields. Without
		// the reset, each menu load would add to the old totals.
		nTrophy1 = 0;
		nTrophy2 = 0;
		nTrophy3 = 0;
		cTable = new int[5,4];
		tTable = new int[5,4];
		UpdateCTable();
		UpdateTTable();
		FindTrophyNumbers();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// envSelected must be between 0 and 3 or the table access throws. Row 4 matches no sprite
	/// branch, so it draws nothing. With env 2 and mission 0 (tier 2), Trophy2Unlocked 1 shows
	/// m0T2avail and 0 shows m0Tavail_not.
	/// </summary>
	public void UpdateTrophies(int envSelected) {
		DeactivateTrophies();
		for (int i = 0; i<5; i++) {
			if (cTable[i,envSelected] == 1) {
				if (i == 0) {
					tick0.enabled = true;
				}
				if (i == 1) {
					tick1.enabled = true;
				}
				if (i == 2) {
					tick2.enabled = true;
				}
				if (i == 3) {
					tick3.enabled = true;
				}
			}
			if (tTable[i,envSelected] == 1) {
				if (i==0) {
					m0T1avail.enabled = true;
				}
				if (i==1) {
					m1T1avail.enabled = true;
				}
				if (i==2) {
					m2T1avail.enabled = true;
				}
				if (i == 3) {
					m3T1avail.enabled = true;
				}
			}
			else if (tTable[i,envSelected] == 2) {
				if (PlayerPrefs.GetInt("Trophy2Unlocked") == 1) {
					if (i==0) {
						m0T2avail.enabled = true;
					}
					if (i==1) {
						m1T2avail.enabled = true;
					}
					if (i==2) {
						m2T2avail.enabled = true;
					}
					if (i == 3) {
						m3T2avail.enabled = true;
					}
				}
				else if (PlayerPrefs.GetInt("Trophy2Unlocked") == 0) {
					if (i == 0) {
						m0Tavail_not.enabled = true;
					}
					if (i == 1) {
						m1Tavail_not.enabled = true;
					}
					if (i == 2) {
						m2Tavail_not.enabled = true;
					}
					if (i == 3) {
						m3Tavail_not.enabled = true;
					}
				}
			}
			else if (tTable[i,envSelected] == 3) {
				if (PlayerPrefs.GetInt("Trophy3Unlocked") == 1) {
					if (i==0) {
						m0T3avail.enabled = true;
					}
					if (i==1) {
						m1T3avail.enabled = true;
					}
					if (i==2) {
						m2T3avail.enabled = true;
					}
					if (i == 3) {
						m3T3avail.enabled = true;
					}
				}
				else if (PlayerPrefs.GetInt("Trophy3Unlocked") == 0) {
					if (i == 0) {
						m0Tavail_not.enabled = true;
					}
					if (i == 1) {
						m1Tavail_not.enabled = true;
					}
					if (i == 2) {
						m2Tavail_not.enabled = true;
					}
					if (i == 3) {
						m3Tavail_not.enabled = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called first in UpdateTrophies, so switching environment leaves no sprites from the previous
	/// column.
	/// </summary>
	public void DeactivateTrophies() {
		tick0.enabled = false;
		tick1.enabled = false;
		tick2.enabled = false;
		tick3.enabled = false;
		m0T1avail.enabled = false;
		m0T2avail.enabled = false;
		m0T3avail.enabled = false;
		m0Tavail_not.enabled = false;
		m1T1avail.enabled = false;
		m1T2avail.enabled = false;
		m1T3avail.enabled = false;
		m1Tavail_not.enabled = false;
		m2T1avail.enabled = false;
		m2T2avail.enabled = false;
		m2T3avail.enabled = false;
		m2Tavail_not.enabled = false;
		m3T1avail.enabled = false;
		m3T2avail.enabled = false;
		m3T3avail.enabled = false;
		m3Tavail_not.enabled = false;
	}
	
	/// <summary>
	/// Adds to the static counters without clearing them. A second call without Start's reset
	/// doubles them.
	/// </summary>
	public void FindTrophyNumbers() {
		for (int i = 0; i<5; i++) {
				for (int j = 0; j<4; j++) {
					if (tTable[i,j] == 1) {
						nTrophy1++;
					}
					if (tTable[i,j] == 2) {
						nTrophy2++;
					}
					if (tTable[i,j] == 3) {
						nTrophy3++;
					}
				}
			}
	}
	
	/// <summary>
	/// The letters A to D select environment columns 0 to 3, and the digit selects the mission row.
	/// A missing key reads as 0, meaning not completed.
	/// </summary>
	public static void UpdateCTable() {
		cTable[0,0] = PlayerPrefs.GetInt("mA0_completed");
		cTable[1,0] = PlayerPrefs.GetInt("mA1_completed");
		cTable[2,0] = PlayerPrefs.GetInt("mA2_completed");
		cTable[3,0] = PlayerPrefs.GetInt("mA3_completed");
		cTable[4,0] = PlayerPrefs.GetInt("mA4_completed");
		cTable[0,1] = PlayerPrefs.GetInt("mB0_completed");
		cTable[1,1] = PlayerPrefs.GetInt("mB1_completed");
		cTable[2,1] = PlayerPrefs.GetInt("mB2_completed");
		cTable[3,1] = PlayerPrefs.GetInt("mB3_completed");
		cTable[4,1] = PlayerPrefs.GetInt("mB4_completed");
		cTable[0,2] = PlayerPrefs.GetInt("mC0_completed");
		cTable[1,2] = PlayerPrefs.GetInt("mC1_completed");
		cTable[2,2] = PlayerPrefs.GetInt("mC2_completed");
		cTable[3,2] = PlayerPrefs.GetInt("mC3_completed");
		cTable[4,2] = PlayerPrefs.GetInt("mC4_completed");
		cTable[0,3] = PlayerPrefs.GetInt("mD0_completed");
		cTable[1,3] = PlayerPrefs.GetInt("mD1_completed");
		cTable[2,3] = PlayerPrefs.GetInt("mD2_completed");
		cTable[3,3] = PlayerPrefs.GetInt("mD3_completed");
		cTable[4,3] = PlayerPrefs.GetInt("mD4_completed");
	}
	
	/// <summary>
	/// Writes i to all twenty prefs, then reloads cTable so the next UpdateTrophies shows it.
	/// </summary>
	public void ResetCTable(int i) {
		PlayerPrefs.SetInt("mA0_completed", i);
		PlayerPrefs.SetInt("mA1_completed", i);
		PlayerPrefs.SetInt("mA2_completed", i);
		PlayerPrefs.SetInt("mA3_completed", i);
		PlayerPrefs.SetInt("mA4_completed", i);
		PlayerPrefs.SetInt("mB0_completed", i);
		PlayerPrefs.SetInt("mB1_completed", i);
		PlayerPrefs.SetInt("mB2_completed", i);
		PlayerPrefs.SetInt("mB3_completed", i);
		PlayerPrefs.SetInt("mB4_completed", i);
		PlayerPrefs.SetInt("mC0_completed", i);
		PlayerPrefs.SetInt("mC1_completed", i);
		PlayerPrefs.SetInt("mC2_completed", i);
		PlayerPrefs.SetInt("mC3_completed", i);
		PlayerPrefs.SetInt("mC4_completed", i);
		PlayerPrefs.SetInt("mD0_completed", i);
		PlayerPrefs.SetInt("mD1_completed", i);
		PlayerPrefs.SetInt("mD2_completed", i);
		PlayerPrefs.SetInt("mD3_completed", i);
		PlayerPrefs.SetInt("mD4_completed", i);
		UpdateCTable();
	}
	
	/// <summary>
	/// Environments 0 and 1 use tier 1 for missions 0–1 and tier 2 for missions 2–4. Environment 2
	/// uses tier 2 for missions 0–1 and tier 3 for missions 2–4. Environment 3 is tier 3
	/// throughout.
	/// </summary>
	public void UpdateTTable() {
		tTable[0,0] = 1;
		tTable[1,0] = 1;
		tTable[2,0] = 2;
		tTable[3,0] = 2;
		tTable[4,0] = 2;
		tTable[0,1] = 1;
		tTable[1,1] = 1;
		tTable[2,1] = 2;
		tTable[3,1] = 2;
		tTable[4,1] = 2;
		tTable[0,2] = 2;
		tTable[1,2] = 2;
		tTable[2,2] = 3;
		tTable[3,2] = 3;
		tTable[4,2] = 3;
		tTable[0,3] = 3;
		tTable[1,3] = 3;
		tTable[2,3] = 3;
		tTable[3,3] = 3;
		tTable[4,3] = 3;
	}
}
