/*
 * Checks, inside the Menu scene, how the mission description text, the trophy and tick sprites and
 * the weapon lock respond to PlayerPrefs and menu commands. Each test seeds prefs through Run's
 * constructor, enters the menu with Menu(), then types commands and compares text, sprites or
 * static flags. A pref changed midway with PlayerPrefs.SetInt is checked after the next selection
 * command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the menu rests on, through the scripts' own code in the Menu scene.</summary>
public class MenuRulesTests {
	[Fact]
	public void DescriptionListsKindsInTypeOrderAndAsksToUnlockALockedTrophy () {
		var run = new Run("Trophy2Unlocked=1", "EnvSelectedPref=1", "MisSelectedPref=0");
		run.Menu();
		// Environment 1 with mission 0 lists Triceratops before Parasaurs.
		Assert.Equal("Hunt 3 Triceratops. 6 Parasaurs.", Run.One<MissionSelector>().longDesc.text.Trim());
		run.Do("PreviousEnvironment", "selectMis3");
		Assert.Equal("Practice 6 Headshots.", MissionSelector.longDescVar.Trim());
		MissionParameters parameters = Run.One<MissionParameters>();
		// Setting the required count at index 1 to 2 and calling UpdateLongDesc rebuilds the text,
		// so the Parasaurs line now comes before the Headshots one.
		MissionParameters.dinosRequired[1] = 2;
		parameters.UpdateLongDesc();
		Assert.Equal("Hunt 2 Parasaurs. 6 Headshots.", parameters.longDescProper.Trim());
		// In the previous environment the same mission slot shows only the unlock request.
		run.Do("PreviousEnvironment");
		Assert.Equal("PLEASE UNLOCK MISSION", MissionSelector.longDescVar);
	}

	[Fact]
	public void TrophySpritesFollowTheTablesAndTheUnlocks () {
		var run = new Run("mA0_completed=1", "mA2_completed=1");
		run.Menu();
		// With missions 0 and 2 completed, ticks show for those two, and missions 2 and 3 show as
		// not available until Trophy2Unlocked is set.
		Assert.Equal(new[] { "tick0", "tick2", "m0T1avail", "m1T1avail", "m2Tavail_not", "m3Tavail_not" }, Sprites(run));
		PlayerPrefs.SetInt("Trophy2Unlocked", 1);
		run.Do("selectMis1");
		Assert.Equal(new[] { "tick0", "tick2", "m0T1avail", "m1T1avail", "m2T2avail", "m3T2avail" }, Sprites(run));
		// In the previous environment every mission sprite shows as not available, and no tick
		// appears.
		run.Do("PreviousEnvironment");
		Assert.Equal(new[] { "m0Tavail_not", "m1Tavail_not", "m2Tavail_not", "m3Tavail_not" }, Sprites(run));
	}

	[Fact]
	public void ALockedWeaponHoldsThePlayerBack () {
		var run = new Run("Trophy2Unlocked=1");
		run.Menu();
		run.Do("selectMis2", "ContinueButton", "wait 0.1");
		WeaponSelectBuy weapons = Run.One<WeaponSelectBuy>();
		Assert.Equal("SHOTGUN", weapons.weaponName.text);
		// The locked shotgun shows its lock and greys the play arrow, and Continue then leaves
		// loadLevels false.
		Assert.True(weapons.lockedObject.activeSelf);
		Assert.Equal(Color.grey, weapons.playButtonArrow.color);
		run.Do("ContinueButton");
		Assert.False(MenuController.loadLevels);
		PlayerPrefs.SetInt("Weapon1Unlocked", 1);
		run.Do("SelectMissionButton", "selectMis2", "ContinueButton", "wait 0.1");
		Assert.False(weapons.lockedObject.activeSelf);
		// After LockAll, mission 0 still gets through the weapon panel and sets loadLevels.
		run.Do("LockAll", "SelectMissionButton", "selectMis0", "ContinueButton", "wait 0.1", "ContinueButton");
		Assert.True(MenuController.loadLevels);
	}

	static string[] Sprites (Run run) {
		// Keeps only the mission and tick sprite lines; Substring(7) drops the "sprite " prefix.
		return System.Array.FindAll(run.Look().Split('\n'), l => l.StartsWith("sprite m") || l.StartsWith("sprite tick")).Select(l => l.Substring(7)).ToArray();
	}
}
