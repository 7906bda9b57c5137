/*
 * Holds the settings of the currently chosen mission in static fields and builds its on-screen
 * description. MissionSelector calls ResetKilledandEscaped, then sets one static selection flag,
 * then calls SetMissionParameters. That method copies the flagged mission's level name, time,
 * weapon, escape allowance and required counts into the statics. UpdateLongDesc then turns the
 * non-zero required counts into the long description. The per-type arrays have eight slots indexed
 * by dinosaur type and are static, so other code can read them without a reference to this
 * component.
 */
using UnityEngine;

public class MissionParameters : MonoBehaviour {
	
	public MissionSelector missionSelector;
	public static float missionTime;
	public static int requiredWeapon;
	
	public static string missionDescShort;
	public static string missionDescLong;
	/// <summary>
	/// Required kill count per type, indexed as UpdateLongDesc names them (0 Triceratops, 1
	/// Parasaurs, 2 Spinosaurs, 3 Pterodactyls, 4 Velociraptors, 5 T-Rex, 7 Headshots); zero means
	/// the type is not part of the mission.
	/// </summary>
	public static int[] dinosRequired;
	public static int[] dinosEscaped;
	public static int[] dinosKilled;
	public static string levelName;
	public static int escapeAllowance;
	/// <summary>
	/// Filled by UpdateLongDesc in packed order: slot a holds the a-th type with a non-zero
	/// requirement, not type a itself. requiredNumbers, dot and hunt share that indexing.
	/// </summary>
	public string[] killedNames;
	public string[] requiredNumbers;
	public string[] dot;
	public string[] hunt;
	
	/// <summary>
	/// Result of UpdateLongDesc, which MissionSelector copies into its description label.
	/// </summary>
	public string longDescProper;
	
	/// <summary>
	/// Allocates the three shared arrays, which ResetKilledandEscaped and SetMissionParameters
	/// index, so this must run before MissionSelector first calls UpdateMission.
	/// </summary>
	void Start () {
		dinosRequired = new int[8];
		dinosEscaped = new int[8];
		dinosKilled = new int[8];
		ResetKilledandEscaped();
	}
	
	/// <summary>
	/// Short titles for the four menu labels of each environment. MissionSelector uses the 0 to 3
	/// variants, with the letter matching the environment index (A is 0, D is 3). The leading
	/// spaces are part of the displayed text.
	/// </summary>
	public string missionA0_short () {		
		return "   PREHISTORIC SANDS";
	}	
	public string missionA1_short () {		
		return "   HIGH ABOVE";
	}	
	public string missionA2_short () {		
		return "   TRICERATOPS RUN";
	}	
	public string missionA3_short () {		
		return "   AIRBORNE SNIPER";
	}	
	public string missionA4_short () {		
		return "blah";
	}

	public string missionB0_short () {		
		return "   DEATH VALLEY";
	}	
	public string missionB1_short () {		
		return "   PREDATORS";
	}	
	public string missionB2_short () {		
		return "   RAPTORS!";
	}	
	public string missionB3_short () {		
		return "   BLOOD LUST";
	}	
	public string missionB4_short () {		
		return "  BLAH";
	}
		
	public string missionC0_short () {		
		return "   ARCTIC RAPTORS";
	}	
	public string missionC1_short () {		
		return "   SKY HUNT";
	}	
	public string missionC2_short () {		
		return "   SILENT KILLER";
	}	
	public string missionC3_short () {		
		return "   SPINOSAUR!";
	}	
	public string missionC4_short () {		
		return "   BLAH";
	}
		
	public string missionD0_short () {		
		return "   HELL ON EARTH";
	}	
	public string missionD1_short () {		
		return "   VOLCANIC STRIKE";
	}	
	public string missionD2_short () {		
		return "   THE PEAK";
	}	
	public string missionD3_short () {		
		return "   SPINOSAUR MAYHEM";
	}	
	public string missionD4_short () {		
		return "   BLAH";
	}
	
	/// <summary>
	/// Zeroes all eight slots of the killed, required and escaped counts. SetMissionParameters
	/// writes only the non-zero requirements of the selected mission, so without this reset the
	/// requirements of an earlier selection would remain and appear in the long description.
	/// </summary>
	public void ResetKilledandEscaped () {
				
		dinosKilled[0] = 0;
		dinosKilled[1] = 0;
		dinosKilled[2] = 0;
		dinosKilled[3] = 0;
		dinosKilled[4] = 0;
		dinosKilled[5] = 0;
		dinosKilled[6] = 0;
		dinosKilled[7] = 0;
		
		dinosRequired[0] = 0;
		dinosRequired[1] = 0;
		dinosRequired[2] = 0;
		dinosRequired[3] = 0;
		dinosRequired[4] = 0;
		dinosRequired[5] = 0;
		dinosRequired[6] = 0;
		dinosRequired[7] = 0;	
		
		dinosEscaped[0] = 0;
		dinosEscaped[1] = 0;
		dinosEscaped[2] = 0;
		dinosEscaped[3] = 0;
		dinosEscaped[4] = 0;
		dinosEscaped[5] = 0;
		dinosEscaped[6] = 0;
		dinosEscaped[7] = 0;
			
	}

	/// <summary>
	/// Rebuilds the long description; fresh arrays are allocated on each call so that no names from
	/// the previous mission survive.
	/// </summary>
	public void UpdateLongDesc () {
		
		killedNames = new string[8];
		requiredNumbers = new string[8];
		hunt = new string[8];
		dot = new string[8];
		int a = 0;
		
				
		// Walks the eight types in order and packs each required one into the next free slot a.
		// For mB0 (type 0 needs 3, type 1 needs 6) this gives slot 0 = 3 Triceratops and slot 1 =
		// 6 Parasaurs, and a ends at 2.
		for (int i =0; i < dinosKilled.Length; i++) {
			if (dinosRequired[i] != 0) {
				dot[a] = "."; hunt[a] = "Hunt";
				if (i == 0) {killedNames[a] = "Triceratops";}
				if (i == 1) {killedNames[a] = "Parasaurs";}
				if (i == 2) {killedNames[a] = "Spinosaurs";}
				if (i == 3) {killedNames[a] = "Pterodactyls";}
				if (i == 4) {killedNames[a] = "Velociraptors";}
				if (i == 5) {killedNames[a] = "T-Rex";}	
				// Type 7 replaces the verb with Practice. Because only hunt[0] is used below, the
				// verb comes from the first required type alone.
				if (i == 7) {killedNames[a] = "Headshots"; hunt[a] = "Practice";}			
				requiredNumbers[a] = dinosRequired[i].ToString();
				a++;
			}
		}
		
		// Unused slots are null, which concatenate as empty strings. The mB0 example therefore
		// yields "Hunt 3 Triceratops. 6 Parasaurs. " followed by two spaces for each empty slot.
		longDescProper = hunt[0] + " " + requiredNumbers[0]+ " " + killedNames[0] + dot[0] + " " + 
							   requiredNumbers[1]+ " " + killedNames[1] + dot[1] + " " +
							   requiredNumbers[2]+ " " + killedNames[2] + dot[2] + " " +
							   requiredNumbers[3]+ " " + killedNames[3] + dot[3] + " " + 
							   requiredNumbers[4]+ " " + killedNames[4] + dot[4] + " " +
							   requiredNumbers[5]+ " " + killedNames[5] + dot[5] + " " +
							   requiredNumbers[6]+ " " + killedNames[6] + dot[6] + " " +
							   requiredNumbers[7]+ " " + killedNames[7] + dot[7] + " ";
		
		
		Debug.Log (dinosRequired[1]);
		
		Debug.Log(longDescProper);
		
		// && binds tighter than ||, so the text is replaced when trophy 2 is active but not
		// unlocked, or when trophy 3 is active but not unlocked. trophyActive must already have
		// been set by MissionSelector.UpdateMission.
		if ((PlayerPrefs.GetInt("Trophy2Unlocked") == 0)&& (MenuTrophyController.trophyActive == 2) || (PlayerPrefs.GetInt("Trophy3Unlocked") == 0)&& (MenuTrophyController.trophyActive == 3)) {
			longDescProper = "PLEASE UNLOCK MISSION";
		}
		
	}
	
	/// <summary>
	/// Copies the settings of whichever mission's static flag is set. Each block writes only its
	/// own non-zero requirements and relies on ResetKilledandEscaped having zeroed the rest. If no
	/// flag is set, every static field keeps its previous value.
	/// </summary>
	public void SetMissionParameters () {
		if (MissionSelector.mA0_selected) {
			levelName = "Level1";
			missionTime = 3000;
			requiredWeapon = 0;
			dinosRequired[1] = 8; // required of type x
			escapeAllowance = 6;
		}
		
		if (MissionSelector.mA1_selected) {
			levelName = "Level2";
			missionTime = 3000;
			requiredWeapon = 0;
			dinosRequired[3] = 7; // required of type x
			escapeAllowance = 9;
		}
		
		if (MissionSelector.mA2_selected) {
			levelName = "Level3";
			missionTime = 3000;
			requiredWeapon = 1;
			dinosRequired[0] = 10; // required of type x
			escapeAllowance = 5;
		}
				
		if (MissionSelector.mA3_selected) {
			levelName = "Level4";
			missionTime = 3000;
			requiredWeapon = 2;
			dinosRequired[7] = 6; // required of type x
			escapeAllowance = 10;
		}
		
		//MISSIONS > 5
		
		if (MissionSelector.mB0_selected) {
			levelName = "Level5";
			missionTime = 99;
			requiredWeapon = 1;
			dinosRequired[0] = 3; // required of type x
			dinosRequired[1] = 6; // required of type x
			escapeAllowance = 4;
		}
		
		if (MissionSelector.mB1_selected) {
			levelName = "Level6";
			missionTime = 3000;
			requiredWeapon = 1;
			dinosRequired[0] = 5; // required of type x
			dinosRequired[1] = 8; // required of type x
			escapeAllowance = 1;
		}
		
		if (MissionSelector.mB2_selected) {
			levelName = "Level7";
			missionTime = 3000;
			requiredWeapon = 1;
			dinosRequired[3] = 4; // required of type x
			dinosRequired[4] = 5; // required of type x
			escapeAllowance = 8;
		}
				
		if (MissionSelector.mB3_selected) {
			levelName = "Level8";
			missionTime = 3000;
			requiredWeapon = 2;
			dinosRequired[7] = 3; // required of type x
			escapeAllowance = 4;
		}
		
		//MISSIONS > 10
		
		if (MissionSelector.mC0_selected) {
			levelName = "Level9";
			missionTime = 3000;
			requiredWeapon = 3;
			dinosRequired[4] = 18; // required of type x
			escapeAllowance = 4;
		}
		
		if (MissionSelector.mC1_selected) {
			levelName = "Level10";
			missionTime = 3000;
			requiredWeapon = 2;
			dinosRequired[7] = 4; // required of type x
			escapeAllowance = 5;
		}
		
		if (MissionSelector.mC2_selected) {
			levelName = "Level11";
			missionTime = 3000;
			requiredWeapon = 2;
			dinosRequired[7] = 7; // required of type x
			escapeAllowance = 4;
		}
				
		if (MissionSelector.mC3_selected) {
			levelName = "Level12";
			missionTime = 3000;
			requiredWeapon = 3;
			// Three required types, so UpdateLongDesc produces "Hunt 6 Triceratops. 7 Parasaurs. 4
			// Pterodactyls." followed by spaces.
			dinosRequired[0] = 6; // required of type x
			dinosRequired[1] = 7; // required of type x
			dinosRequired[3] = 4; // required of type x
			escapeAllowance = 5;
		}
		
		//MISSIONS > 15
		
		if (MissionSelector.mD0_selected) {
			levelName = "Level13";
			missionTime = 3000;
			requiredWeapon = 3;
			dinosRequired[4] = 12; // required of type x
			escapeAllowance = 5;
		}
		
		if (MissionSelector.mD1_selected) {
			levelName = "Level14";
			missionTime = 3000;
			requiredWeapon = 2;
			dinosRequired[7] = 6; // required of type x
			escapeAllowance = 3;
		}
		
		if (MissionSelector.mD2_selected) {
			levelName = "Level15";
			missionTime = 3000;
			requiredWeapon = 3;
			dinosRequired[3] = 10; // required of type x
			escapeAllowance = 3;
		}
				
		if (MissionSelector.mD3_selected) {
			levelName = "Level16";
			missionTime = 3000;
			requiredWeapon = 3;
			dinosRequired[2] = 2; // required of type x
			escapeAllowance = 0;
		}				
		
	
	}
	

}
