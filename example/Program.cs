// The example: it does the engine's part for the game's scripts, on the stand-in engine in
// stubs/UnityEngine. It builds the flight scene from the real classes, writes the saved settings
// that the menu scene would, runs typed input frame by frame and prints what the game's state became.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Game
{
	/// <summary>
	/// Key words a Run line may hold. Input.GetKeyDown and GetKeyUp compare against these same
	/// lowercase words, and a KeyCode maps to left, right, up, down or escape by dropping "Arrow"
	/// and lowering its case.
	/// </summary>
	public static readonly string[] keyNames = { "w", "q", "a", "s", "f", "g", "left", "right", "up", "down", "escape" };

	/// <summary>
	/// The flight script on the body object, set in the constructor; the tests read its fields
	/// directly.
	/// </summary>
	public mustang plane;

	/// <summary>
	/// The transform of the SmoothFollowClose rig, which Status measures against the body as
	/// camdist.
	/// </summary>
	public Transform rig;

	// Frames so far on which Timer.iterate was raised.
	public int ticks;

	// Builds the scene with the settings given as Name=Value words; --keys adds keyboard control.
	public Game(string[] args)
	{
		// Defaults for every setting the menu would save; only these five names are accepted, so a
		// word such as Speed=3 throws.
		Dictionary<string, int> settings = new Dictionary<string, int> { ["Roll"] = 50, ["Pitch"] = 50, ["Yaw"] = 50, ["PhysicsSpeed"] = 80, ["ModeNumber"] = 2 };
		bool keys = false;
		foreach (string arg in args)
		{
			string[] pair = arg.Split('=');
			if (arg == "--keys")
			{
				keys = true;
			}
			else if (pair.Length == 2 && settings.ContainsKey(pair[0]) && int.TryParse(pair[1], out int value))
			{
				// A later word for the same name wins, e.g. Roll=10 Roll=20 leaves 20.
				settings[pair[0]] = value;
			}
			else
			{
				throw new FormatException("can't read '" + arg + "': give --keys and Name=Value words, Name one of " + string.Join(", ", settings.Keys));
			}
		}
		// Clears the object list, clock and input first, since each GameObject built below adds
		// itself to Engine.objects and a second Game must not inherit the first one's scene.
		// PlayerPrefs is not cleared there, but all five keys are written next, so none carries
		// over.
		Engine.NewScene();
		foreach (KeyValuePair<string, int> setting in settings)
		{
			// Written before the first frame, because a script's Start runs only inside
			// Engine.Frame, and DragControl.Start reads ModeNumber then.
			PlayerPrefs.SetInt(setting.Key, setting.Value);
		}

		GameObject body = new GameObject("mustang");
		body.AddComponent<Rigidbody>().mass = 1000f;
		plane = body.AddComponent<mustang>();
		GameObject pilotCamera = new GameObject("pilotCamera");
		pilotCamera.transform.position = new Vector3(30f, 2f, -40f);
		plane.mainCamera = pilotCamera;
		// Each stick's inset is 240 pixels square, so the left one spans 40 to 280 and is centred
		// on 160,160, the point the tests press.
		plane.leftControl = Control("leftControl", new Rect(40f, 40f, 240f, 240f), typeof(DragControlLeft));
		plane.rightControl = Control("rightControl", new Rect(680f, 40f, 240f, 240f), typeof(DragControlRight));
		Control("flapSwitch", new Rect(40f, 540f, 120f, 60f), typeof(FlapSwitch));
		Control("pauseButton", new Rect(420f, 540f, 120f, 60f), typeof(ButtonPause));
		Control("gearSwitch", new Rect(800f, 540f, 120f, 60f), typeof(GearSwitch));
		// Every other part that the inspector would hand to mustang, each an object of its own.
		Type[] partTypes = { typeof(WheelCollider), typeof(AudioSource), typeof(GUIText) };
		// Fills each public field of mustang still null after the lines above. A GameObject field
		// gets an object with a Renderer, since Status reads the prop and propblur colours through
		// renderer. A field of a listed component type gets that component on a new object of its
		// own, and fields of other types stay null.
		foreach (FieldInfo field in typeof(mustang).GetFields().Where(f => f.GetValue(plane) == null))
		{
			if (field.FieldType == typeof(GameObject))
			{
				GameObject part = new GameObject(field.Name);
				part.AddComponent<Renderer>();
				field.SetValue(plane, part);
			}
			else if (partTypes.Contains(field.FieldType))
			{
				field.SetValue(plane, new GameObject(field.Name).AddComponent(field.FieldType));
			}
		}
		plane.tailwheel.transform.localPosition = new Vector3(0f, -0.3f, 0f);

		SmoothFollowClose follow = new GameObject("cameraRig").AddComponent<SmoothFollowClose>();
		follow.target = body.transform;
		follow.mainCamera = pilotCamera.transform;
		rig = follow.transform;
		// Timer sits on its own object; Run counts the frames after which its static iterate is
		// true.
		new GameObject("timer").AddComponent<Timer>();
		if (keys)
		{
			// Keyboard control is opt-in: the mustang_keys object and keyControl are set only with
			// --keys.
			new GameObject("keys").AddComponent<mustang_keys>();
			plane.keyControl = true;
		}
	}

	/// <summary>
	/// Makes a screen control. The GUITexture's pixelInset is what Engine hit-tests on a mouse
	/// press, and the returned texture is what Status reads as sticks through its active flag.
	/// </summary>
	static GUITexture Control(string name, Rect inset, Type script)
	{
		GameObject control = new GameObject(name);
		GUITexture texture = control.AddComponent<GUITexture>();
		texture.pixelInset = inset;
		control.AddComponent(script);
		return texture;
	}

	// Runs a line "N [key ...] [mouse X Y]" and gives the status line, or null for a line it can't read.
	public string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A first word that is not a count of at least 1 rejects the line, so "0" or "-3 w" gives
		// null and Main prints the usage.
		if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 1)
		{
			return null;
		}
		List<string> keys = new List<string>();
		Vector3? mouse = null;
		for (int i = 1; i < words.Length; i++)
		{
			// mouse takes the next two words as X and Y in invariant culture, e.g. "3 w mouse 100
			// 570" gives keys [w] and a press at 100,570. A mouse without two numbers falls
			// through to the key check and rejects the line.
			if (words[i] == "mouse" && i + 2 < words.Length && float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				&& float.TryParse(words[i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
			{
				mouse = new Vector3(x, y, 0f);
				i += 2;
			}
			else if (keyNames.Contains(words[i]))
			{
				keys.Add(words[i]);
			}
			else
			{
				return null;
			}
		}
		// The same keys and mouse are held on every frame of the line, so a key's GetKeyDown fires
		// only on the first frame. A mouse given after a line without one presses on the first
		// frame and drags after that. The loop stops early once a script loads level 0.
		for (int frame = 0; frame < frames && Application.loadedLevel != 0; frame++)
		{
			Engine.Frame(keys, mouse);
			// Read after Engine.Frame returns, so ticks counts frames that end with iterate true.
			if (Timer.iterate)
			{
				ticks++;
			}
		}
		return Status();
	}

	public string Status()
	{
		Transform body = plane.transform;
		// Every number goes through F, two decimals in invariant culture; the level=0 suffix
		// appears only after level 0 is loaded.
		return "t=" + F(Time.time) + " throttle=" + F(plane.throttle) + " target=" + F(plane.throttleLag) + " speed=" + F(plane.velAir)
			+ " alt=" + F(body.position.y) + " pitch=" + F(plane.pitch) + " roll=" + F(body.eulerAngles.z)
			+ " flying=" + plane.flying + " paused=" + plane.paused + " gear=" + plane.gearDown + " flaps=" + plane.flapDown
			+ " left=" + F(plane.controlLeftX) + "," + F(plane.controlLeftY) + " right=" + F(plane.controlRightX) + "," + F(plane.controlRightY)
			+ " aileronR=" + F(plane.aileronR.transform.localRotation.x) + " elevators=" + F(plane.elevators.transform.localRotation.x)
			+ " rudder=" + F(plane.rudder.transform.localRotation.y) + " flapL=" + F(plane.flapL.transform.localRotation.x)
			+ " gearGroup=" + F(plane.tailwheelGroup.transform.localRotation.x) + " door=" + F(plane.leftwheelDoor.transform.localRotation.z)
			+ " tailwheel=" + F(plane.tailwheel.transform.localPosition.y)
			+ " prop=" + F(plane.prop.renderer.material.color.a) + " blur=" + F(plane.propblur.renderer.material.color.a)
			+ " engine=" + F(plane.audio1.pitch) + " muted=" + plane.audio1.mute + " sticks=" + plane.leftControl.active
			+ " camdist=" + F((rig.position - body.position).magnitude) + " ticks=" + ticks + (Application.loadedLevel == 0 ? " level=0" : "");
	}

	static string F(float value)
	{
		return value.ToString("F2", CultureInfo.InvariantCulture);
	}
}

public static class Program
{
	/// <summary>
	/// Returns 2 for unreadable arguments and 0 otherwise; FormatException is the only error caught
	/// here.
	/// </summary>
	public static int Main(string[] args)
	{
		Game game;
		try
		{
			game = new Game(args);
		}
		catch (FormatException e)
		{
			Console.Error.WriteLine(e.Message);
			return 2;
		}
		string line;
		// Reads lines until input ends or a script has loaded level 0; an unreadable line prints
		// the usage and the loop goes on.
		while (Application.loadedLevel != 0 && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(game.Run(line) ?? "can't read '" + line + "': give N [key ...] [mouse X Y], keys " + string.Join(" ", Game.keyNames));
		}
		return 0;
	}
}
