/*
 * Runs the Loading and Menu scenes from a fresh start and checks the splash timing, environment
 * and mission selection, the weapon panel, purchases through OpenIAB, the lock and unlock
 * commands, ads, rating requests and the back key. Each Run resets the game's static fields and
 * sets its own prefs. A new Host over the same prefs shows what a restart keeps. Do returns only
 * the output printed by its own commands, while Look returns the current screen as "scene",
 * "label" and "sprite" lines.
 */
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>The Loading and Menu scenes, driven through the host by typed commands.</summary>
public class MenuTests {
	[Fact]
	public void FirstStartRecordsFirstUseAndGoesToTheMenu () {
		var run = new Run();
		// No label shows at 0.1 seconds, and the Menu scene arrives between 2.9 and 3.2 seconds
		// after the start.
		run.Do("wait 0.1");
		Assert.DoesNotContain("label", run.Look());
		Assert.DoesNotContain("scene Menu", run.Do("wait 2.8"));
		Assert.Contains("scene Menu", run.Do("wait 0.3"));
		// The first start sets FirstUse to 1, and a later start with it already set still reaches
		// the menu by 3.1 seconds.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstUse"));
		run = new Run("FirstUse=1");
		Assert.Contains("scene Menu", run.Do("wait 3.1"));
	}

	[Fact]
	public void SplashGivesWayToTheSavedEnvironment () {
		var run = new Run("Trophy2Unlocked=1", "EnvSelectedPref=1", "MisSelectedPref=2");
		// At 3.2 seconds the screen is exactly the splash: the touch label over sprite
		// environment3.
		Assert.Contains("touchLabel moves in", run.Do("wait 3.2"));
		Assert.Equal("scene Menu\nlabel TOUCH TO START\nsprite environment3", run.Look());
		// ExitSplash shows a black sprite within 0.4 seconds, and 0.1 seconds later the saved
		// environment's titles and mission description replace the touch label.
		run.Do("ExitSplash", "wait 0.4");
		Assert.Contains("sprite black", run.Look());
		run.Do("wait 0.1");
		string look = run.Look();
		Assert.Contains("label    DEATH VALLEY\nlabel    PREDATORS\nlabel    RAPTORS!\nlabel    BLOOD LUST\nlabel Hunt 4 Pterodactyls. 5 Velociraptors.", look);
		Assert.Contains("sprite environment1", look);
		Assert.DoesNotContain("TOUCH", look);
	}

	[Fact]
	public void EnvironmentsWrapAndTheArrowsComeBack () {
		var run = new Run("EnvSelectedPref=0", "MisSelectedPref=3");
		run.Menu();
		// Going back from environment 0 wraps round to HELL ON EARTH, resets the mission to 0 and
		// hides the arrows until 0.5 seconds have passed.
		run.Do("PreviousEnvironment");
		string look = run.Look();
		Assert.Contains("label    HELL ON EARTH", look);
		Assert.DoesNotContain("sprite prevEnv", look);
		Assert.Equal(0, Run.One<MissionSelector>().misSelected);
		Assert.Contains("sprite prevEnv\nsprite nextEnv", run.Do("wait 0.5", "look"));
		// NextEnvironment from there shows PREHISTORIC SANDS and hides the next arrow again.
		run.Do("NextEnvironment");
		Assert.Contains("label    PREHISTORIC SANDS", run.Look());
		Assert.DoesNotContain("sprite nextEnv", run.Look());
	}

	[Fact]
	public void TheChosenMissionIsShownAndRestored () {
		var run = new Run();
		run.Menu();
		run.Do("selectMis1");
		Assert.Contains("label Hunt 7 Pterodactyls.", run.Look());
		Assert.Contains("sprite m1T1avail", run.Look());
		Assert.True(Run.Named("selected1").activeSelf);
		// A new Host over the same prefs and static fields still shows mission 1 and its
		// description.
		run.host = new Host();
		run.Menu();
		Assert.Contains("label Hunt 7 Pterodactyls.", run.Look());
		Assert.Equal(1, Run.One<MissionSelector>().misSelected);
	}

	[Fact]
	public void ALockedMissionOffersThePurchaseOnlyWhenTapped () {
		var run = new Run();
		run.Menu();
		// A locked mission shows both unlock labels. Continue keeps menuState at 0, and after two
		// environment changes the purchase question is gone and continueAllowed stays false.
		run.Do("selectMis2");
		Assert.Contains("label PLEASE UNLOCK MISSION\nlabel UNLOCK THIS MISSION?", run.Look());
		run.Do("ContinueButton", "wait 0.1");
		Assert.Equal(0, Run.One<MenuController>().menuState);
		run.Do("NextEnvironment", "NextEnvironment");
		Assert.Contains("label PLEASE UNLOCK MISSION", run.Look());
		Assert.DoesNotContain("UNLOCK THIS MISSION?", run.Look());
		Assert.False(PurchaseController.continueAllowed);
	}

	[Fact]
	public void PlayGoesThroughTheWeaponPanelAndLoadingToTheLevel () {
		var run = new Run();
		run.Menu();
		// The first Continue opens the weapon panel with the hunting rifle, and the second sets
		// loadLevels and fades to black.
		run.Do("ContinueButton", "wait 0.1");
		Assert.Contains("label SELECT\\nMISSION", run.Look());
		Assert.Contains("label HUNTING RIFLE", run.Look());
		run.Do("ContinueButton");
		Assert.True(MenuController.loadLevels);
		Assert.Contains("sprite black2", run.Look());
		// GotoLoadScreen shows Loading with the first mission's description, and Level1 follows 3
		// seconds later.
		Assert.Contains("scene Loading", run.Do("GotoLoadScreen", "wait 0.1"));
		Assert.Contains("label Hunt 8 Parasaurs.", run.Look());
		Assert.Contains("scene Level1", run.Do("wait 3"));
	}

	[Fact]
	public void SelectMissionGoesBackOrRestoresNothingUnpaid () {
		var run = new Run("Trophy2Unlocked=1");
		run.Menu();
		// With mission 2 chosen, SelectMissionButton goes back to menuState 0 and shows RESTORE
		// and PLAY; pressing it again tries a restore, which sets no unlock while nothing is paid.
		run.Do("selectMis2", "ContinueButton", "wait 0.1", "SelectMissionButton");
		Assert.Equal(0, Run.One<MenuController>().menuState);
		Assert.Contains("label RESTORE\\nPURCHASES\nlabel PLAY", run.Look());
		Assert.Equal(Color.white, Run.One<WeaponSelectBuy>().playButtonText.color);
		Assert.Contains("trying to restore", run.Do("SelectMissionButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("IAPUnlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("Trophy3Unlocked"));
	}

	[Fact]
	public void PurchasesUnlockOnlyWhatWasPaid () {
		var run = new Run();
		run.Menu();
		// With OpenIAB.paid empty, each of the three buys fails and every unlock pref stays at 0.
		Assert.Equal(3, Count(run.Do("BuyTrophy2", "BuyTrophy3", "BuyAll"), "purchaseFailedEvent"));
		Assert.Equal(0, PlayerPrefs.GetInt("Trophy2Unlocked") + PlayerPrefs.GetInt("Trophy3Unlocked") + PlayerPrefs.GetInt("Weapon1Unlocked") + PlayerPrefs.GetInt("IAPUnlocked"));
		// Paying for the trophy3 product unlocks trophy 3 and weapon 3, but not trophies 1 or 2.
		OpenIAB.paid.Add("com.cyrelin.dino.trophy3");
		run.Do("BuyTrophy3");
		Assert.Equal((1, 1, 0, 0), (PlayerPrefs.GetInt("Trophy3Unlocked"), PlayerPrefs.GetInt("Weapon3Unlocked"), PlayerPrefs.GetInt("Trophy2Unlocked"), PlayerPrefs.GetInt("Trophy1Unlocked")));
		// After the prefs are cleared, Restore brings back trophy 3 and IAPUnlocked from the paid
		// list.
		PlayerPrefs.Load(null);
		run.Do("Restore");
		Assert.Equal((1, 1, 0, 0), (PlayerPrefs.GetInt("Trophy3Unlocked"), PlayerPrefs.GetInt("IAPUnlocked"), PlayerPrefs.GetInt("Trophy2Unlocked"), PlayerPrefs.GetInt("Trophy1Unlocked")));
	}

	[Fact]
	public void LockAllAndUnlockAllSetThePrefsAndTheScreen () {
		var run = new Run();
		run.Menu();
		// UnlockAll ticks all four missions and sets the IAP, weapon and completion prefs; LockAll
		// clears those prefs and ticks, and mission 2 asks to be unlocked again.
		run.Do("UnlockAll", "selectMis2");
		Assert.Contains("sprite tick0\nsprite tick1\nsprite tick2\nsprite tick3\nsprite m0T1avail\nsprite m1T1avail\nsprite m2T2avail", run.Look());
		Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("IAPUnlocked"), PlayerPrefs.GetInt("Weapon3Unlocked"), PlayerPrefs.GetInt("mD4_completed")));
		run.Do("LockAll", "selectMis2");
		Assert.DoesNotContain("tick", run.Look());
		Assert.Contains("PLEASE UNLOCK MISSION", run.Look());
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("IAPUnlocked"), PlayerPrefs.GetInt("Weapon3Unlocked"), PlayerPrefs.GetInt("mD4_completed")));
	}

	[Theory]
	[InlineData("", "not showing an ad")]
	[InlineData("AdPref1=1", "ad shown: defaultZone")]
	[InlineData("AdPref1=1 AdPref2=1", "ad shown: noSkip")]
	[InlineData("AdPref1=1 IAPUnlocked=1", "")]
	public void EverySecondLevelLoadShowsAnAdToAPlayerWhoHasNotPaid (string prefs, string ad) {
		// RemoveEmptyEntries turns the empty prefs case into no prefs at all.
		var run = new Run(prefs.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
		run.Menu();
		string log = run.Play();
		// Exactly one "ad shown" line appears when an ad is expected. In the paid case the empty
		// text always matches, and no ad may appear.
		Assert.Equal(ad.StartsWith("ad shown") ? 1 : 0, Count(log, "ad shown"));
		Assert.Contains(ad, log);
	}

	[Theory]
	[InlineData("MissionsWonForRating=3", true)]
	[InlineData("MissionsWonForRating=7", true)]
	[InlineData("MissionsWonForRating=4", false)]
	[InlineData("MissionsWonForRating=3 RatingRequested=1", false)]
	public void TheRatingIsAskedAfterTheThirdAndSeventhWin (string prefs, bool asked) {
		var run = new Run(prefs.Split(' '));
		// Entering the menu opens the rating URL after 3 or 7 wins, but not after 4 or when
		// RatingRequested is already set; opening it sets RatingRequested to 1.
		Assert.Equal(asked, run.Menu().Contains("OpenURL market://"));
		Assert.Equal(asked || prefs.Contains("RatingRequested") ? 1 : 0, PlayerPrefs.GetInt("RatingRequested"));
	}

	[Fact]
	public void TheBackButtonQuits () {
		var run = new Run();
		run.Menu();
		// Escape in the menu sets Engine.quit.
		run.Do("key Escape");
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// Counts the lines that contain the word, not how many times it occurs.
	/// </summary>
	static int Count (string log, string word) {
		return System.Array.FindAll(log.Split('\n'), l => l.Contains(word)).Length;
	}
}
