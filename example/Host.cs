// The host: does the part of the Unity engine that starts the game, not Unity itself. It builds each
// scene that Application.LoadLevel names from GameObjects that carry the real scripts, wired as the
// scenes wire them, runs frames with a fixed step and takes typed commands (README.md lists them).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public partial class Host {
	/// <summary>
	/// Every frame advances game time by this fixed step of one thirtieth of a second, whatever the
	/// wall clock does, so "wait 1" runs Math.Round(1 / step) = 30 frames.
	/// </summary>
	public const float step = 1f / 30;
	public string scene;

	/// <summary>
	/// Prefs are loaded from a file in the user's home folder before the host is built, since the
	/// Loading scene's scripts may read them. Commands then run one line at a time until input ends
	/// or Engine.quit is set by a command or a script.
	/// </summary>
	public static void Main () {
		PlayerPrefs.Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hunt-prefs"));
		var host = new Host();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			host.Command(line);
		}
	}

	/// <summary>Starts at the Loading scene, where the game starts.</summary>
	public Host () {
		// Engine.quit is static, so a host built after an earlier quit would otherwise stop before
		// its first command.
		Engine.quit = false;
		Load("Loading");
	}

	public void Command (string line) {
		// RemoveEmptyEntries lets extra spaces pass, and a blank line yields no words and runs no
		// frame.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		switch (words[0]) {
			case "wait":
				// Seconds become whole frames by rounding. "wait 0.5" runs 15 frames, and "wait
				// 0.01" rounds 0.3 down to 0 and runs none. The loop also stops at the frame in
				// which something quits.
				for (int n = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / step); n > 0 && !Engine.quit; n--) {
					Frame();
				}
				break;
			case "key":
				// Input.GetKeyDown sees the key in this one frame only, because Engine.Frame
				// clears the set at its end.
				Engine.keys.Add(Enum.Parse<KeyCode>(words[1]));
				Frame();
				break;
			case "look":
				// Look runs no frame, so it can be repeated without advancing the game.
				Console.WriteLine(Look());
				break;
			case "quit":
				Engine.quit = true;
				break;
			default:
				// Any other first word is taken as a method name. One frame follows the call so
				// that its effects, such as a LoadLevel, take hold.
				Tap(words);
				Frame();
				break;
		}
	}

	/// <summary>Calls the public method on every active component that has it, as a tapped button would.</summary>
	void Tap (string[] words) {
		// GetMethods finds public methods only, inherited ones included. For each component it
		// takes the first method with that name and as many parameters as words follow it. A
		// component with no such method is left out.
		var calls = Engine.Active<MonoBehaviour>().Select(c => (c, m: c.GetType().GetMethods().FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1)))
			.Where(call => call.m != null).ToList();
		if (calls.Count == 0) {
			// Nothing is called, yet Command still runs its frame afterwards.
			Console.WriteLine("nothing here answers " + words[0]);
		}
		foreach (var (c, m) in calls) {
			// Each word after the name is parsed as a double and converted to the first
			// parameter's type. A word "2" reaches an int parameter as 2, and "2.6" would be
			// rounded to 3.
			m.Invoke(c, words.Skip(1).Select(w => Convert.ChangeType(double.Parse(w, CultureInfo.InvariantCulture), m.GetParameters()[0].ParameterType)).ToArray());
		}
	}

	public string Look () {
		var live = Engine.Active<MonoBehaviour>();
		// The result has one line per item: the scene name, then the text of every label on an
		// active object with its line breaks written as \n, then the object name of each enabled
		// sprite. Labels are listed even when the label component itself is disabled.
		return string.Join("\n", new[] { "scene " + scene }
			.Concat(live.OfType<UILabel>().Select(l => "label " + l.text.Replace("\n", "\\n")))
			.Concat(live.OfType<UISprite>().Where(s => s.enabled).Select(s => "sprite " + s.gameObject.name)));
	}

	public void Frame () {
		Engine.Frame(step);
		// If a script called Application.LoadLevel during the frame, the scene is swapped only
		// now, after the frame has run to its end. The Unload inside Load clears Engine.level
		// again.
		if (Engine.level != null) {
			Load(Engine.level);
		}
	}

	void Load (string name) {
		// Unloading comes first so that OnDisable runs on the old behaviours and Engine.objects is
		// emptied before the new scene's GameObjects register themselves on construction. In the
		// other order the new scene would be cleared along with the old.
		Engine.Unload();
		scene = name;
		Console.WriteLine("scene " + name);
		if (name == "Loading") {
			Loading();
		}
		else if (name == "Menu") {
			Menu();
		}
		else {
			// Any other name must be "Level" followed by an integer, so "Level7" gives Level(7).
			Level(int.Parse(name.Substring("Level".Length)));
		}
	}

	/// <summary>
	/// Constructing the GameObject registers it in Engine.objects, so it takes part from the next
	/// frame on.
	/// </summary>
	static GameObject Go (string name, GameObject parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		return g;
	}

	/// <summary>
	/// Each component gets an object of its own, so components that a script expects to find
	/// together must be added to one object by hand, as Creature and Level do.
	/// </summary>
	static T Add<T> (string name, GameObject parent = null, string tag = "Untagged") where T : Component, new() {
		return Go(name, parent, tag).AddComponent<T>();
	}

	static UILabel Label (string name, GameObject parent, string text, string tag = "Untagged") {
		UILabel label = Add<UILabel>(name, parent, tag);
		label.text = text;
		return label;
	}

	/// <summary>Keeps an object and its children out of the scene until they are instantiated.</summary>
	static GameObject Prefab (GameObject g) {
		// Each object registered itself when it was built, so each child must be removed as well.
		// The hierarchy stays whole and can still be copied by Object.Instantiate, which registers
		// the copies.
		Engine.objects.Remove(g);
		for (int i = 0; i < g.transform.childCount; i++) {
			Prefab(g.transform.GetChild(i).gameObject);
		}
		return g;
	}

	void Loading () {
		Add<LoadingController>("LoadingController").objectiveLabel = Label("objective", null, "");
	}

	void Menu () {
		GameObject menuGUI = Go("menuGUI"), splashGUI = Go("splashGUI"), weaponPanel = Go("weaponPanel");
		var selector = Add<MissionSelector>("MissionSelector");
		var menu = Add<MenuController>("MenuController");
		var trophies = Add<MenuTrophyController>("MenuTrophyController");
		var parameters = Add<MissionParameters>("MissionParameters");
		var purchase = Add<PurchaseController>("PurchaseController");
		var weapons = Add<WeaponSelectBuy>("WeaponSelectBuy");
		purchase.iap = Add<IAP>("IAP");
		// Every public UISprite field of MenuTrophyController gets its own disabled sprite under
		// menuGUI, named after the field. Look therefore lists it only once a script enables it.
		foreach (FieldInfo f in typeof(MenuTrophyController).GetFields().Where(f => f.FieldType == typeof(UISprite))) {
			UISprite sprite = Add<UISprite>(f.Name, menuGUI);
			sprite.enabled = false;
			f.SetValue(trophies, sprite);
		}
		// This loop must run before the lines below that read menu.topPanel and menu.selected0 to
		// selected3, which nothing else here sets.
		foreach (FieldInfo f in typeof(MenuController).GetFields().Where(f => f.FieldType == typeof(GEAnim))) {
			f.SetValue(menu, Add<GEAnim>(f.Name, menuGUI));
		}
		// Under weaponPanel, the top panel is active only while weaponPanel is, since
		// activeInHierarchy checks the parent chain.
		menu.topPanel.transform.parent = weaponPanel.transform;
		menu.weaponPanel = weaponPanel;
		menu.weaponCamera = Add<Camera>("weaponCamera");
		menu.weaponUIBG = Add<UISprite>("weaponUIBG").gameObject;
		menu.weaponSelectBuy = weapons;
		menu.menuTrophyController = trophies;
		menu.purchaseController = purchase;
		menu.missionSelector = selector;
		menu.prevWep = Add<UISprite>("prevWep").gameObject;
		menu.nextWep = Add<UISprite>("nextWep").gameObject;
		// One object serves as both the menu's and the selector's previous-environment button, and
		// the next line does the same for the next button.
		menu.prevEnv = selector.prevButton = Add<UISprite>("prevEnv", menuGUI).gameObject;
		menu.nextEnv = selector.nextButton = Add<UISprite>("nextEnv", menuGUI).gameObject;
		menu.missionSelectButton = Go("missionSelectButton", menuGUI);
		menu.missionSelectText = Label("missionSelectText", menu.missionSelectButton, "");
		menu.black2 = selector.black2 = Add<UISprite>("black2").gameObject;

		weapons.maxAdsToUnlock = 3;
		// These names are indexed by WeaponSelectBuy.weaponSelected, so that value must stay
		// within 0 to 3.
		weapons.weaponNames = new[] { "HUNTING RIFLE", "SHOTGUN", "SNIPER RIFLE", "ASSAULT RIFLE" };
		weapons.weaponName = Label("weaponName", weaponPanel, "");
		weapons.weaponInfoObject = Add<UISprite>("weaponInfo", weaponPanel).gameObject;
		weapons.lockedObject = Add<UISprite>("locked", weaponPanel).gameObject;
		weapons.playButtonText = Label("playButtonText", menuGUI, "PLAY");
		weapons.playButtonArrow = Add<UISprite>("playButtonArrow", menuGUI);

		selector.menuTrophyController = trophies;
		selector.missionParameters = parameters;
		selector.purchaseController = purchase;
		selector.menuController = menu;
		selector.envSpawn = Go("envSpawn");
		selector.envArray = new GameObject[4];
		for (int e = 0; e < 4; e++) {
			GameObject env = Add<UISprite>("environment" + e).gameObject;
			for (int m = 0; m < 4; m++) {
				// Each environment holds four spawn points tagged MenuM0Spawn to MenuM3Spawn. They
				// sit at x = m * 10 - 15, which gives -15, -5, 5 and 15, all at z 20.
				Go("spawn" + m, env, "MenuM" + m + "Spawn").transform.position = new Vector3(m * 10 - 15, 0, 20);
			}
			// Prefab runs after the spawn points are attached, so the whole environment leaves the
			// scene together.
			selector.envArray[e] = Prefab(env);
		}
		selector.envArraySpawned = new GameObject[4];
		selector.mTextSpawns = new Transform[5];
		selector.uiButtons = new UIFollowTarget[4];
		selector.uiLabels = new UILabel[4];
		for (int m = 0; m < 4; m++) {
			// Four buttons are built under menuGUI, tagged UIFButton0 to UIFButton3, each with a
			// child label tagged UIFLabel0 to UIFLabel3.
			Label("missionLabel" + m, Add<UIFollowTarget>("missionButton" + m, menuGUI, "UIFButton" + m).gameObject, "", "UIFLabel" + m);
		}
		selector.longDesc = Label("longDesc", menuGUI, "");
		selector.black = Add<UISprite>("black").gameObject;
		selector.splashCamera = Add<Camera>("splashCamera");
		selector.splashGUI = splashGUI;
		selector.menuGUI = menuGUI;
		// The touch label's GEAnim is added to the label's own object.
		selector.splashTouchLabel = Label("touchLabel", splashGUI, "TOUCH TO START").gameObject.AddComponent<GEAnim>();
		selector.selected0 = menu.selected0.gameObject;
		selector.selected1 = menu.selected1.gameObject;
		selector.selected2 = menu.selected2.gameObject;
		selector.selected3 = menu.selected3.gameObject;
		selector.particles = Prefab(Go("particles"));
		parameters.missionSelector = selector;
		purchase.purchaseDialogObject = Label("purchaseDialog", menuGUI, "UNLOCK THIS MISSION?").gameObject;
		// The Animation is stored as a Behaviour, so PurchaseController can switch it on through
		// enabled.
		purchase.purchaseDialogAnim = purchase.purchaseDialogObject.AddComponent<Animation>();
	}
}
