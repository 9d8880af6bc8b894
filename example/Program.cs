// The engine's part for the game's scripts: builds the scenes with what the editor would hold, runs
// the frames, and turns typed lines into the player's input. `dotnet run --project example`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
	/// <summary>
	/// Reads commands until input ends or a script calls Application.Quit. A line with a bad
	/// number, a missing word or an unknown key name is reported and skipped. Errors inside game
	/// methods are already printed by Engine.Call.
	/// </summary>
	static void Main()
	{
		Start();
		string line;
		// Quit is checked before reading, so the line after a quit is never read.
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			try { Run(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
	}

	/// <summary>
	/// Starts the engine with the scenes in build order and loads the first.
	/// </summary>
	public static void Start()
	{
		// Boot wipes scenes, objects, routines, saved values, time scale and volume, so each call
		// to Start begins a fresh run.
		Engine.Boot();
		// Registration order is the build order that LoadLevel(int) indexes, so MainMenu is 0 and
		// MainScene 4; LevelSelection builds nothing.
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("InAppPurchase", InAppPurchase);
		Engine.AddScene("LevelSelection", () => { });
		Engine.AddScene("Loading", () => Make("Loading").AddComponent<Loading>());
		Engine.AddScene("MainScene", MainScene);
		// LoadLevel only records the name; LoadPending builds the scene and runs Awake before any
		// frame passes.
		Application.LoadLevel("MainMenu");
		Engine.LoadPending();
	}

	/// <summary>
	/// One typed command; see the README.
	/// </summary>
	public static void Run(string line)
	{
		// Runs of spaces give no empty words, and a blank line does nothing.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		switch (w[0])
		{
			case "set":
				// A missing word throws IndexOutOfRangeException and a non-number throws
				// FormatException; Main reports both as unreadable.
				PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
				break;
			case "load":
				Application.LoadLevel(w[1]);
				break;
			case "wait":
				// Seconds become whole frames: "wait 0.1" is 0.1 / 0.02 = 5 frames. The count
				// ignores Time.timeScale, so while a script has slowed time, each frame advances
				// game time by far less than FrameLength.
				for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.FrameLength); i > 0 && !Application.quit; i--)
					Engine.Frame();
				break;
			case "click":
				Click(w[1]);
				Engine.Frame();
				break;
			case "key":
				// The key is down for exactly this one frame, so GetKeyDown sees it once; a name
				// outside KeyCode throws ArgumentException.
				Input.down.Add(Enum.Parse<KeyCode>(w[1]));
				Engine.Frame();
				Input.down.Clear();
				break;
			case "enter":
			case "hit":
				// "enter A B" sends trigger messages and "hit A B" sends collision messages, each
				// way round.
				Touch(w[0] == "enter", w[1], w[2]);
				Engine.Frame();
				break;
			case "show":
				Show(w.Skip(1));
				break;
			default:
				Console.WriteLine("unknown command " + w[0]);
				break;
		}
		// A scene asked for by this command, or by a method it called, is built and woken now, so
		// "load MainScene" needs no wait.
		Engine.LoadPending();
	}

	// What a button wired to Type.Method does: that public method on the active component of the type.
	static void Click(string target)
	{
		// "GameStart.PlayLevel" names the type GameStart, looked up by full name in the game's
		// assembly, and its method PlayLevel; a target without a dot throws
		// IndexOutOfRangeException.
		var p = target.Split('.');
		var type = typeof(GameStart).Assembly.GetType(p[0]);
		// Only a component on an active object is found, the first if there are several. GetMethod
		// without flags sees public methods only, so a non-public method counts as missing even
		// though Engine.Call could invoke it.
		var c = type != null && type.IsSubclassOf(typeof(Component)) ? Object.FindObjectOfType(type) : null;
		if (c == null || type.GetMethod(p[1]) == null)
			Console.WriteLine("no active " + target);
		else
			Engine.Call(c, p[1]);
	}

	static void Touch(bool trigger, string a, string b)
	{
		// Both objects must exist and be active; Find has already printed why not.
		GameObject one = Find(a, true), two = Find(b, true);
		if (one == null || two == null)
			return;
		if (trigger)
		{
			// Each side gets the other's first Collider, with a CapsuleCollider counting as one,
			// or null if it has none.
			Engine.Send(one, "OnTriggerEnter", two.GetComponent<Collider>());
			Engine.Send(two, "OnTriggerEnter", one.GetComponent<Collider>());
		}
		else
		{
			Engine.Send(one, "OnCollisionEnter", new Collision { gameObject = two });
			Engine.Send(two, "OnCollisionEnter", new Collision { gameObject = one });
		}
	}

	static GameObject Find(string name, bool active)
	{
		// Unlike GameObject.Find, this also returns inactive objects, the first of that name in
		// creation order, so show can report them; for a touch an inactive object counts as
		// absent.
		var o = Engine.Objects.Find(g => g.name == name);
		if (o == null)
			Console.WriteLine("no " + name + " here");
		else if (active && !o.activeInHierarchy)
		{
			Console.WriteLine(name + " is not active");
			return null;
		}
		return o;
	}

	static void Show(IEnumerable<string> names)
	{
		if (!names.Any())
		{
			// The time scale is printed unrounded rather than through F, so 1E-05 and 0.0001 stay
			// distinct instead of both showing 0; saved values come in key order from the sorted
			// dictionary.
			Console.WriteLine("scene " + Application.loadedLevelName + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ", volume " + F(AudioListener.volume));
			Console.WriteLine("saved " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
		}
		foreach (var o in names.Select(n => Find(n, false)).Where(o => o != null))
		{
			var t = o.transform;
			// Scale is shown only when it differs from (1, 1, 1).
			var parts = new List<string> { (o.activeInHierarchy ? "active" : "inactive") + " at " + V(t.position) + " facing " + V(t.forward) + (t.localScale == Vector3.One ? "" : " scale " + V(t.localScale)) };
			parts.AddRange(o.GetComponents<Component>().Select(Describe).Where(d => d != null));
			Console.WriteLine(o.name + ": " + string.Join("; ", parts));
		}
	}

	static string Describe(Component c)
	{
		// Types not listed, such as Transform, Collider, Canvas, Button and AudioSource, give null
		// and are left out. Animator gets no on/off mark and shows "-" until a state is played.
		// Rigidbody shows its constraints by enum name, such as FreezeAll.
		switch (c)
		{
			case Text t: return "Text" + Off(t) + " \"" + t.text + "\"";
			case Image i: return "Image" + Off(i) + " fill " + F(i.fillAmount) + (i.sprite == null ? "" : " sprite " + i.sprite.name);
			case Camera m: return "Camera" + Off(m) + " fov " + F(m.fieldOfView);
			case Animator a: return "Animator " + (a.state ?? "-");
			case NavMeshAgent n: return "NavMeshAgent" + Off(n) + " to " + V(n.destination);
			case Rigidbody r: return "Rigidbody " + r.constraints;
			case MonoBehaviour b: return b.GetType().Name + Off(b) + Fields(b);
			default: return null;
		}
	}

	static string Off(Behaviour b)
	{
		return b.enabled ? "" : " (off)";
	}

	// The behaviour's public number, flag, text and object fields.
	static string Fields(MonoBehaviour b)
	{
		// DeclaredOnly leaves out inherited fields. A null field matches none of the type tests
		// and is skipped, as are arrays. An Object shows its name, a float goes through F, and a
		// bool prints True or False.
		return string.Concat(b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Select(f => (f.Name, value: f.GetValue(b)))
			.Where(f => f.value is int || f.value is float || f.value is bool || f.value is string || f.value is Object)
			.Select(f => " " + f.Name + "=" + (f.value is Object o ? o.name : f.value is float x ? F(x) : f.value)));
	}

	static string F(float x)
	{
		// The float is widened to double and rounded to three places, so 0.8f prints 0.8 and
		// 0.9578 prints 0.958. Adding 0.0 turns the negative zero from rounding a tiny negative
		// into 0.
		return (Math.Round(x, 3) + 0.0).ToString(CultureInfo.InvariantCulture);
	}

	static string V(Vector3 v)
	{
		return "(" + F(v.X) + ", " + F(v.Y) + ", " + F(v.Z) + ")";
	}

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true, float x = 0, float z = 0)
	{
		// Make runs during a scene build, so SetActive(false) wakes nothing and only marks the
		// object to start inactive; every object starts at height 0.
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.transform.position = new Vector3(x, 0, z);
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, string tag = "Untagged", bool active = true) where T : Component, new()
	{
		return Make(name, parent, tag, active).AddComponent<T>();
	}

	static void MainMenu()
	{
		// Sprites and clips exist only as named objects, so show can say which sprite the volume
		// button holds.
		var cam = Add<Camera>("MainCamera", tag: "MainCamera");
		cam.gameObject.AddComponent<camraMoveForword>();
		var menu = Add<GameStart>("Menu");
		menu.cam = cam;
		menu.RateWind = Make("RateWindow", active: false);
		menu.ExitWind = Make("ExitWindow");
		menu.Scoretxt = Add<Text>("ScoreLabel");
		menu.VolumeOnB = new Sprite { name = "VolumeOnB" };
		menu.VolumeOff = new Sprite { name = "VolumeOff" };
		menu.vol = Add<Button>("VolumeButton");
		// The button field and the game object field point to one object, which also gets the
		// Image that show reports.
		menu.VolumeButton = menu.vol.gameObject;
		menu.VolumeButton.AddComponent<Image>().sprite = menu.VolumeOnB;
		menu.rate = Add<Button>("RateButton");
		menu.mor = Add<Button>("MoreButton");
		menu.Sound_Touch = new AudioClip { name = "Touch" };
	}

	static void InAppPurchase()
	{
		Make("Store").AddComponent<Purchase>();
		var bus = Make("Bus");
		var cam = Add<Camera>("StoreCamera", tag: "MainCamera");
		// The camera starts 10 back and 3 up from the bus at the origin, which CameraRotate gets
		// as its target.
		cam.transform.position = new Vector3(0, 3, -10);
		cam.gameObject.AddComponent<CameraRotate>().target = bus.transform;
	}

	// Three levels: level 1 has one pick-up stop, levels 2 and 3 two. The student groups are
	// GameController's _Levels and _Students alike; a level's group holds the students of all its
	// stops, the last of each stop tagged LastCivilian, and a second stop shows the next group.
	static void MainScene()
	{
		var carCamera = Add<Camera>("CarCamera", tag: "MainCamera");
		var frontCamera = Add<Camera>("FrontCamera");
		var ramp = Make("Ramp");
		var crash = Add<Canvas>("CrashLabel");
		var health = Add<Image>("HealthBar");
		var parking = Add<Image>("ParkingBar");
		var levelUp = Add<Canvas>("LevelUpScreen");
		var levelFail = Add<Canvas>("LevelFailScreen");

		var selection = Add<BusSelection>("BusSelection");
		var starts = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Start spots lie 100 apart along x at z -20, each turned a further quarter turn about
			// the up axis: Start2 at (100, 0, -20) faces (1, 0, 0).
			starts[i] = Make("Start" + (i + 1), x: 100 * i, z: -20);
			starts[i].transform.rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitY, MathF.PI / 2 * i);
		}
		// Both buses share the cameras, bars, canvases and start spots; BusSelection holds them by
		// index.
		selection.Bus = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			var bus = Add<BsController>("Bus" + (i + 1), tag: "Player");
			bus.gameObject.AddComponent<Rigidbody>();
			bus.gameObject.AddComponent<RCC_CarControllerV3>();
			bus.gameObject.AddComponent<Collider>();
			bus.rccCam = carCamera;
			bus.frontCam = frontCamera;
			bus._busPos = starts;
			bus._HomeToVisit = new[] { 1, 2, 2 };
			bus.ramp = ramp;
			bus.colusionScore = crash;
			bus.hBar = health;
			bus.pBar = parking;
			bus.pbarImage = parking.gameObject;
			bus.LevelFailCanvas = levelFail;
			selection.Bus[i] = bus.gameObject;
		}

		var game = Add<GameController>("GameController");
		// Group 1 has two students and groups 2 to 4 have four, named a to d. Students b and d get
		// LastCivilian, so in group 2 Student2b closes the first stop and Student2d the second.
		game._Students = new GameObject[4];
		for (int g = 0; g < 4; g++)
		{
			game._Students[g] = Make("Students" + (g + 1));
			for (int s = 0; s < (g == 0 ? 2 : 4); s++)
			{
				var student = Add<CevillionControl>("Student" + (g + 1) + "abcd"[s], game._Students[g], s % 2 == 1 ? "LastCivilian" : "Untagged");
				student.gameObject.AddComponent<Animator>();
				student.gameObject.AddComponent<NavMeshAgent>();
				student.gameObject.AddComponent<CapsuleCollider>();
			}
		}
		// Both fields refer to one array, so a change through either shows in the other.
		game._Levels = game._Students;
		game._Child_Celebrating = Enumerable.Range(1, 3).Select(i => Make("Celebrating" + i, active: false)).ToArray();
		game.HintWindow = Make("HintWindow");
		// Only the first three of the four hint texts get a message, so Hint4 stays empty.
		game.AlignText = Enumerable.Range(1, 4).Select(i => Add<Text>("Hint" + i, game.HintWindow)).ToArray();
		for (int i = 0; i < 3; i++)
			game.AlignText[i].text = "Level " + (i + 1) + ": pick up the students and take them to school.";
		game.TimeHint = Make("TimeHint");
		// These are seconds per level; level 2's 90 reads 01:29 after the first 0.1 s.
		game.mytime = new[] { 60, 90, 120 };
		game.timeText = Add<Text>("Timer");
		game.scoreMenu = Add<Text>("Score");
		game.LevelUpCanvas = levelUp;
		game.lavelUpScore = Add<Text>("LevelUpScore", levelUp.gameObject);
		game.LevelFailCanvas = levelFail;
		game.levelFailScore = Add<Text>("LevelFailScore", levelFail.gameObject);
		game.rcc_cam = carCamera.gameObject.AddComponent<RCC_Camera>();

		var bay = Add<door>("Door");
		bay.gameObject.AddComponent<Animator>();
		bay.gameObject.AddComponent<AudioSource>();
		bay.hydrolic = new AudioClip { name = "Hydraulic" };
		// InsideTarget at (0, 0, 2) is where a boarding student's NavMeshAgent is sent; touching
		// DoorTrigger, tagged InTarget, takes the student in.
		Add<targetReached>("DoorTrigger", tag: "InTarget").gameObject.AddComponent<Collider>();
		Make("InsideTarget", z: 2);

		// Each drop zone that the arrow shows holds the drop spot that the bus enters.
		var arrow = Add<LookAt>("Arrow");
		// Pick-up spots stand at x 50, 100, 150 and 200, z 50; seen from the arrow at the origin,
		// Pickup2 at (100, 0, 50) gives the facing (0.894, 0, 0.447).
		arrow._PickParkings = Enumerable.Range(1, 4).Select(i => Make("Pickup" + i, tag: "parking", x: 50 * i, z: 50).AddComponent<Collider>().transform).ToArray();
		arrow._DropParkings = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			var zone = Make("DropZone" + (i + 1), x: 100 * (i + 1), z: 300);
			// Each drop spot is its zone's child at the same position, so turning a zone off also
			// hides its drop spot.
			Make("Drop" + (i + 1), zone, "Drop", x: 100 * (i + 1), z: 300).AddComponent<Collider>();
			arrow._DropParkings[i] = zone.transform;
		}

		var drop = Add<DropChrecterController>("DropOff");
		drop.dropChrecters = Enumerable.Range(1, 5).Select(i => Make("DropKid" + i, tag: "DropCivilian")).ToArray();
		foreach (var kid in drop.dropChrecters)
		{
			kid.AddComponent<Animator>();
			kid.AddComponent<NavMeshAgent>();
		}
		// The first drop target shares DropTarget1's spot at (100, 0, 320).
		drop.dropTargts = Enumerable.Range(1, 3).Select(i => Make("DropTarget" + i, x: 100 * i, z: 320)).ToArray();
		drop.firstTarget = Make("DropCivillianTarget", x: 100, z: 320);

		// Only the wall carries the Walls tag; a hit on the untagged tree leaves the score as it
		// was.
		Make("Wall", tag: "Walls").AddComponent<Collider>();
		Make("Tree").AddComponent<Collider>();

		var gui = Add<GuiControl>("Gui");
		gui.btn_Sound = new AudioClip { name = "Click" };
		gui.pausWindow = Make("PauseWindow", active: false);
		// The GUI holds the same hint objects as the controller, so closing them from either side
		// hides the same objects.
		gui.hintWindow = game.HintWindow;
		gui.TimeHint = game.TimeHint;
		Make("LevelManager").AddComponent<LavelManager>();
		Make("Analytics").AddComponent<firebase>();
	}
}
