// A stand-in for the Unity engine, not the engine itself: game time, saved settings, level loading,
// keyboard and mouse input, and the frame loop that runs the scripts and the physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return ints.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Application
	{
		// The level that LoadLevel last asked for; -1 while none was.
		public static int loadedLevel = -1;

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
		}
	}

	public enum KeyCode
	{
		Escape,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
	}

	public static class Input
	{
		// Keys by name ("w", "left", "escape", ...), as held this frame and the frame before.
		public static HashSet<string> held = new HashSet<string>();
		public static HashSet<string> heldBefore = new HashSet<string>();
		public static bool mouseHeld;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(string name)
		{
			return held.Contains(name) && !heldBefore.Contains(name);
		}

		public static bool GetKeyUp(string name)
		{
			return !held.Contains(name) && heldBefore.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKeyDown(Name(key));
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return GetKeyUp(Name(key));
		}

		static string Name(KeyCode key)
		{
			return key.ToString().Replace("Arrow", "").ToLowerInvariant();
		}
	}

	// What the engine does around the scripts: the scene's objects and its frame loop.
	public static class Engine
	{
		public const float frameTime = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		static double time;
		static double fixedTime;
		static GameObject mouseTarget;

		// An empty scene at time 0.
		public static void NewScene()
		{
			objects.Clear();
			time = fixedTime = 0;
			Time.time = 0f;
			Time.timeScale = 1f;
			Application.loadedLevel = -1;
			Input.held.Clear();
			Input.heldBefore.Clear();
			Input.mouseHeld = false;
			mouseTarget = null;
		}

		// One frame with these keys held and, where mouse is given, the mouse button held there.
		public static void Frame(IEnumerable<string> keys, Vector3? mouse)
		{
			Input.heldBefore = Input.held;
			Input.held = new HashSet<string>(keys);
			bool mouseWasHeld = Input.mouseHeld;
			Input.mouseHeld = mouse.HasValue;
			Input.mousePosition = mouse ?? Input.mousePosition;
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started).ToList())
			{
				script.started = true;
				Send(script, "Start");
			}
			double end = time + frameTime * Time.timeScale;
			Time.deltaTime = Time.fixedDeltaTime;
			while (Time.timeScale > 0f && fixedTime + Time.fixedDeltaTime <= end + 1e-9)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = (float)fixedTime;
				Broadcast("FixedUpdate");
				foreach (GameObject o in Live())
				{
					o.GetComponent<Rigidbody>()?.Step(Time.fixedDeltaTime);
				}
			}
			Time.deltaTime = (float)(end - time);
			time = end;
			Time.time = (float)time;
			SendMouseEvents(mouseWasHeld);
			Broadcast("Update");
		}

		static void SendMouseEvents(bool mouseWasHeld)
		{
			if (Input.mouseHeld && !mouseWasHeld)
			{
				mouseTarget = Live().FirstOrDefault(o => o.GetComponent<GUITexture>() is GUITexture t && t.HitTest(Input.mousePosition));
				mouseTarget?.SendMessage("OnMouseDown");
			}
			else if (Input.mouseHeld)
			{
				mouseTarget?.SendMessage("OnMouseDrag");
			}
			else if (mouseWasHeld)
			{
				mouseTarget?.SendMessage("OnMouseUp");
				mouseTarget = null;
			}
		}

		static List<GameObject> Live()
		{
			return objects.Where(o => o.active).ToList();
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			return Live().SelectMany(o => o.components.OfType<MonoBehaviour>());
		}

		static void Broadcast(string methodName)
		{
			foreach (MonoBehaviour script in Scripts().ToList())
			{
				Send(script, methodName);
			}
		}

		internal static void Send(MonoBehaviour script, string methodName)
		{
			script.GetType().GetMethod(methodName, Type.EmptyTypes)?.Invoke(script, null);
		}
	}
}
