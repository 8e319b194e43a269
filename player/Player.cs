// The player: does the engine's part for the scripts in src/. It lays out each scene's objects,
// runs frames and takes typed lines (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player {
	/// <summary>
	/// Seconds per frame before time scaling, so "wait 1" runs 50 frames.
	/// </summary>
	const float step = 0.02f;

	static Player() {
		// Seven named scenes, then Level1 to Level20, make 27 in all: Level1 sits at index 7 and
		// Level20 at 26. LoadLevel by number and the printed scene name both index this array.
		Application.levels = new[] { "Splash", "MainMenu", "LevelSelection", "BusSelection", "Evnironment Selection", "FreeMode", "TestBus" }
			.Concat(Enumerable.Range(1, 20).Select(i => "Level" + i)).ToArray();
	}

	public static void Main(string[] args) {
		// With no argument the run starts at Splash. An unknown name prints a message and ends
		// before anything is laid out.
		string first = args.Length > 0 ? args[0] : "Splash";
		if (!Application.levels.Contains(first)) {
			Console.WriteLine("unknown scene: " + first);
			return;
		}
		Open(first);
		Show();
		string line;
		// Commands are read until input ends or a script calls Application.Quit, and the visible
		// scene is printed after each one.
		while (!Application.quit && (line = Console.ReadLine()) != null) {
			Do(line);
			Show();
		}
	}

	// Loads a scene and runs its first frame.
	public static void Open(string sceneName) {
		Load(sceneName);
		Frame();
	}

	public static void Do(string line) {
		// Words are split on single spaces, so a doubled space gives an empty word: "wait  1" has
		// three words and is reported unknown.
		string[] words = line.Trim().Split(' ');
		// The frame count is rounded: "wait 0.5" gives 0.5 / 0.02 = 25 frames, "wait 0.01" rounds
		// to zero frames, and a negative wait runs none.
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds)) {
			for (int i = 0; i < Math.Round(seconds / step); i++)
				Frame();
		} else if (words[0] == "press" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) {
			// The key lasts for exactly the next frame, because Frame clears it afterwards, so
			// GetKeyDown sees it only once.
			Input.pressed = key;
			Frame();
		} else if (words.Length == 1 || words.Length == 2 && int.TryParse(words[1], out _)) {
			Click(words[0], words.Skip(1).Select(int.Parse).Cast<object>().ToArray());
		} else {
			Console.WriteLine("unknown: " + line);
		}
	}

	// Calls a public method of an active script, as a UI button would, then runs one frame.
	static void Click(string method, object[] args) {
		// Active scripts are scanned in scene order. The first one whose own class declares a
		// public method of that name and parameter count is used, so methods inherited from
		// MonoBehaviour, such as Invoke, never match.
		var target = ActiveScripts()
			.Select(b => (script: b, method: b.GetType().GetMethod(method)))
			.FirstOrDefault(t => t.method != null && t.method.DeclaringType == t.script.GetType() && t.method.GetParameters().Length == args.Length);
		if (target.method == null) {
			Console.WriteLine("unknown: " + method);
			return;
		}
		target.method.Invoke(target.script, args);
		Frame();
	}

	static IEnumerable<MonoBehaviour> ActiveScripts() {
		return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>();
	}

	static void Frame() {
		// With timeScale 0 every script gets a zero step, so its Invoke timers stop advancing too.
		Time.deltaTime = step * Time.timeScale;
		// The list is copied first because a script's update can create objects, which would
		// change the scene list in the middle of the loop.
		foreach (MonoBehaviour script in ActiveScripts().ToList())
			script.Tick();
		Input.pressed = null;
		// A load asked for during the frame takes effect only after every script has ticked. The
		// new scene's first frame then runs at once, and Load clears the request, so the recursion
		// ends unless that frame asks for another load.
		if (Application.next != null) {
			Load(Application.next);
			Frame();
		}
	}

	static void Show() {
		// An active object without an Image is always listed, and one with a disabled Image, such
		// as Loading, is left out. Objects with Text print their text in quotes.
		var shown = GameObject.scene.Where(g => g.activeInHierarchy && g.GetComponent<Image>()?.enabled != false)
			.Select(g => g.GetComponent<Text>() is Text t ? g.name + " \"" + t.text + "\"" : g.name);
		Console.WriteLine(Application.levels[Application.loadedLevel] + " | " + string.Join(", ", shown));
	}

	static void Load(string sceneName) {
		// The scene must be cleared before Lay, since every new GameObject adds itself to the
		// list.
		Application.next = null;
		Application.loadedLevel = Array.IndexOf(Application.levels, sceneName);
		GameObject.scene.Clear();
		Lay(sceneName);
	}

	// Each scene's objects, with the values the inspector gives; what the scripts show later starts hidden.
	static void Lay(string sceneName) {
		// Script fields are set by the object initializer before the GameObject constructor calls
		// Awake, so Awake already sees them. The helper objects made in the initializer are listed
		// before the object that holds the script.
		switch (sceneName) {
		case "Splash":
			new GameObject("Splash", new splash());
			break;
		case "MainMenu":
			new GameObject("MainMenu", new MainMenuScriptNew {
				MainMenuButtons = Obj("MainMenuButtons"), ads = Obj("ads", false),
				RateUsDialog = Obj("RateUsDialog", false), ExitDialog = Obj("ExitDialog", false) });
			break;
		case "LevelSelection":
			new GameObject("LevelSelection", new LevelSelectionScript {
				locks = Enumerable.Range(1, 20).Select(i => Obj("Lock" + i)).ToArray(),
				upButton = Obj("UpButton"), downButton = Obj("DownButton", false), Page1 = Obj("Page1"), page2 = Obj("Page2", false) });
			Sound("buttonclick");
			Loading();
			break;
		case "BusSelection":
			new GameObject("BusSelection", new BusSelectionScriptNew {
				cashText = Label("Cash"), BuyButton = Obj("BuyButton", false), Locked = Obj("Locked", false),
				busPrices = new[] { 5000, 10000, 15000 }, BusPriceText = Label("BusPrice"),
				BuyDialog = Obj("BuyDialog", false), NotEnoughCashDialog = Obj("NotEnoughCashDialog", false),
				leftButton = Obj("LeftButton"), rightButton = Obj("RightButton"),
				Bus1 = Obj("Bus1", false), Bus2 = Obj("Bus2", false), Bus3 = Obj("Bus3", false), Bus4 = Obj("Bus4", false),
				Lifter1 = Obj("Lifter1"), Lifter2 = Obj("Lifter2") });
			Loading();
			break;
		case "TestBus":
			new GameObject("TestBus", new TestBusScriptHandler {
				locked = Obj("Locked"), BuyDialog = Obj("BuyDialog", false), cashText = Label("Cash"),
				NotEnoughCashDialog = Obj("NotEnoughCashDialog", false), videoButton = Obj("VideoButton") });
			Label("BusPrice").text = "Xp 10000";
			break;
		case "Evnironment Selection":
			// This scene is laid out empty, so only the scene name is printed.
			break;
		default:
			// FreeMode and Level1 to Level20.
			new GameObject("Gameplay", new GameplayScript {
				GameButtons = new[] { Obj("LeftArrow"), Obj("RightArrow"), Obj("SteeringWheel") },
				TimeText = Label("Time"), LevelTime = 65,
				GameCompleteDialog = Obj("GameCompleteDialog", false), GameFailDialog = Obj("GameFailDialog", false) },
				new GameCompleteScript());
			Sound("LevelFailSound");
			Sound("LevelCompleteSound");
			break;
		}
	}

	/// <summary>
	/// An inactive object still sits in the scene list and can be switched on later, but Find and
	/// Show skip it until then.
	/// </summary>
	static GameObject Obj(string name, bool active = true) {
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(active);
		return gameObject;
	}

	static Text Label(string name) {
		return new GameObject(name, new Text()).GetComponent<Text>();
	}

	static void Sound(string name) {
		new GameObject(name, new AudioSource());
	}

	static void Loading() {
		new GameObject("Loading", new Image { enabled = false });
	}
}
