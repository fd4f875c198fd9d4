// The start: does Unity's part for the game in src/ on the stand-in engine in stubs/. It builds
// scene 0, scene 1 and the Resources prefabs in code (art and sound are blank placeholders named by
// what they are), starts scene 0, and reads the player's commands from standard input.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	static void Main()
	{
		// Each setting comes from an environment variable and is read before any scene is
		// registered or loaded. Enum.Parse matches the platform name case-sensitively and throws
		// on an unknown one.
		Player.PrefsPath = Setting("GAME_PREFS", "game.prefs");
		Player.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("GAME_PLATFORM", "WindowsPlayer"));
		// Without the variable, the bundle identifier keeps whatever value Player already holds.
		Player.BundleIdentifier = Setting("GAME_BUNDLE", Player.BundleIdentifier);

		// Registering only stores the builders, and nothing is built until a scene or resource is
		// asked for. Scene 0 is one object carrying LoadingScript, and scene 1 is built by
		// Scene.Build.
		Player.RegisterScene(0, () => new GameObject("loading").AddComponent<LoadingScript>());
		Player.RegisterScene(1, Scene.Build);
		for (int n = 1; n <= 20; n++) {
			// Each lambda needs its own copy of the number. If the loop variable were captured
			// instead, all twenty lambdas would see its final value of 21, and every "lev_" prefab
			// would be Level.Build(21).
			int level = n;
			Player.RegisterResource("lev_" + n, () => Level.Build(level));
		}
		Player.RegisterResource("plane_707", Plane.Build);
		Player.RegisterResource("radarsphere", () => Make.Mesh("radarsphere", null, Vector3.zero, "radar_dot"));
		Player.RegisterResource("missile", Plane.Missile);
		Player.RegisterResource("startthing", () => Make.Mesh("startthing", null, Vector3.zero, "start_marker"));
		Player.RegisterResource("endthing", () => Make.Mesh("endthing", null, Vector3.zero, "end_marker"));
		Player.RegisterResource("jeep", Plane.Jeep);
		Player.RegisterResource("mat_magistral_black", () => Make.Mat("mat_magistral_black"));
		// Scene 0 loads only after every builder is registered, so any resource it asks for
		// already exists.
		Player.LoadScene(0);

		string line;
		// The loop ends at the end of input or once a command sets Quitting, and Stop runs in
		// either case.
		while (!Player.Quitting && (line = Console.ReadLine()) != null) {
			// Splitting on spaces and dropping empty entries means runs of spaces count as one,
			// and blank lines are skipped.
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0) {
				Command(w, line.Trim());
			}
		}
		Player.Stop();
	}

	static string Setting(string name, string fallback)
	{
		string v = Environment.GetEnvironmentVariable(name);
		// An empty variable counts as unset.
		return string.IsNullOrEmpty(v) ? fallback : v;
	}

	static void Frames(int n)
	{
		// A run of frames stops early once something sets Quitting.
		for (int i = 0; i < n && !Player.Quitting; i++) {
			Player.Frame();
		}
	}

	static void Command(string[] w, string line)
	{
		// The argument is the rest of the trimmed line after the first word, so a name with spaces
		// survives: "click Main Camera" gives "Main Camera".
		string arg = w.Length > 1 ? line.Substring(w[0].Length).Trim() : string.Empty;
		switch (w[0]) {
		case "frames": Frames(int.Parse(arg)); break;
		// "press" holds the key for exactly one frame, then releases it without running another
		// frame.
		case "press": Player.SetKey(Key(arg), true); Frames(1); Player.SetKey(Key(arg), false); break;
		case "hold": Player.SetKey(Key(arg), true); break;
		case "release": Player.SetKey(Key(arg), false); break;
		// "mouse" takes two numbers in screen pixels, read from the second and third words.
		case "mouse": Mouse(new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0)); break;
		case "down": Button(true); break;
		case "up": Button(false); break;
		case "click": Click(arg); break;
		case "screen": Screen(); break;
		case "show": Show(arg); break;
		case "prefs": Console.Write(Player.PrefsText()); break;
		case "quit": Player.Quitting = true; break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Whether a simulated touch is held; it carries over between commands.
	/// </summary>
	static bool touching;

	/// <summary>
	/// On a phone a held touch moves with the mouse.
	/// </summary>
	static void Mouse(Vector3 p)
	{
		Player.SetMouse(p);
		if (touching) {
			// While held, the touch follows the mouse with phase Stationary.
			Player.SetTouches(new Touch { position = p, phase = TouchPhase.Stationary });
		}
	}

	/// <summary>
	/// The mouse button, or on a phone one touch at the mouse position.
	/// </summary>
	static void Button(bool held)
	{
		if (!Persistent.isMobile()) {
			Player.SetMouseButton(0, held);
		} else if (held != touching) {
			touching = held;
			Player.SetTouches(held ? new[] { new Touch { position = Input.mousePosition, phase = TouchPhase.Began } } : new Touch[0]);
		}
	}

	static KeyCode Key(string name)
	{
		// The key name must match a KeyCode member exactly, or Enum.Parse throws.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name);
	}

	static IEnumerable<GameObject> Live(bool activeOnly)
	{
		List<Transform> todo = new List<Transform>();
		foreach (GameObject root in Player.Roots()) {
			todo.Add(root.transform);
		}
		for (int i = 0; i < todo.Count; i++) {
			GameObject go = todo[i].gameObject;
			if (activeOnly && !go.activeInHierarchy) {
				continue;
			}
			yield return go;
			foreach (Transform child in todo[i]) {
				todo.Add(child);
			}
		}
	}

	static GameObject Find(string name)
	{
		// Find prefers an active object with the name and falls back to an inactive one. Either
		// way it takes the first in breadth-first order.
		foreach (GameObject go in Live(true)) {
			if (go.name == name) {
				return go;
			}
		}
		foreach (GameObject go in Live(false)) {
			if (go.name == name) {
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// Mouse over the object, button down, button up, a frame each; on a phone a touch begins over
	/// it and lifts.
	/// </summary>
	static void Click(string name)
	{
		GameObject go = Find(name);
		if (go == null || !go.activeInHierarchy) {
			Console.WriteLine("no active object named " + name);
			return;
		}
		Vector3 p;
		if (go.guiTexture != null) {
			Rect r = go.guiTexture.pixelInset;
			Vector3 t = go.transform.position;
			// The texture's centre is its screen fraction times the screen size plus the middle of
			// its pixel inset. For example, x 0.5 on an 800-wide screen with inset x -60 and width
			// 120 gives 400 - 60 + 60 = 400.
			p = new Vector3(t.x * UnityEngine.Screen.width + r.x + r.width / 2, t.y * UnityEngine.Screen.height + r.y + r.height / 2, 0);
		} else if (Camera.main == null) {
			Console.WriteLine("can't click " + name + " now: no main camera shows it");
			return;
		} else {
			p = Camera.main.WorldToScreenPoint(go.collider.bounds.center);
		}
		// The hover, press and release each get their own frame, so scripts polling once a frame
		// see all three.
		Mouse(p);
		Frames(1);
		Button(true);
		Frames(1);
		Button(false);
		Frames(1);
	}

	static void Screen()
	{
		// Only enabled texts and textures on active objects are listed. Newlines are escaped so
		// each prints on one line.
		foreach (GameObject go in Live(true)) {
			if (go.guiText != null && go.guiText.enabled) {
				Console.WriteLine("text " + go.name + ": " + go.guiText.text.Replace("\n", "\\n"));
			}
			if (go.guiTexture != null && go.guiTexture.enabled) {
				Console.WriteLine("texture " + go.name);
			}
		}
	}

	static void Show(string name)
	{
		GameObject go = Find(name);
		if (go == null) {
			Console.WriteLine("no object named " + name);
			return;
		}
		string s = name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles;
		if (go.renderer != null) {
			s += ", renderer " + go.renderer.enabled + ", material " + (go.renderer.material ? go.renderer.material.name : "none");
		}
		if (go.collider != null) {
			s += ", collider " + go.collider.enabled;
		}
		if (go.guiText != null) {
			s += ", text " + go.guiText.text.Replace("\n", "\\n");
		}
		Console.WriteLine(s);
	}
}
