// Stand-in of the Unity engine (not the engine): time, screen, application, saved preferences, log and input,
// written from what the game's scripts call. The host sets and reads these through Host.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
}

public static class Screen {
	public static int width = 960;
	public static int height = 640;
	public static int sleepTimeout;
}

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static void LoadLevel(int index) { Host.pendingLevel = index; }
	/// <summary>
	/// This only records the call and the program goes on; Unity closes the player.
	/// </summary>
	public static void Quit() { Host.Record("quit"); }
	/// <summary>
	/// This only records the address; Unity opens it.
	/// </summary>
	public static void OpenURL(string url) { Host.Record("open " + url); }
}

public static class Debug {
	public static void Log(object message) { Host.Record("log " + message); }
}

// Kept in the file named by UNITY_PLAYERPREFS (default: PlayerPrefs.txt in the working folder),
// one "key<TAB>type<TAB>value" line each, written on every change.
public static class PlayerPrefs {
	static Dictionary<string, object> values;

	internal static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

	internal static void Load() {
		values = new Dictionary<string, object>();
		if (!File.Exists(FilePath)) return;
		foreach (string line in File.ReadAllLines(FilePath)) {
			string[] p = line.Split('\t');
			if (p.Length != 3) continue;
			string key = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
			values[key] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
		}
	}
	static void Set(string key, object value) {
		if (values == null) Load();
		values[key] = value;
		File.WriteAllLines(FilePath, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" +
			(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
			Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
	}
	static T Get<T>(string key, T defaultValue) {
		if (values == null) Load();
		object v;
		return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
	}
	public static void SetInt(string key, int value) { Set(key, value); }
	public static void SetFloat(string key, float value) { Set(key, value); }
	public static void SetString(string key, string value) { Set(key, value); }
	public static int GetInt(string key) { return Get(key, 0); }
	public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
	public static float GetFloat(string key) { return Get(key, 0f); }
	public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
	public static string GetString(string key) { return Get(key, ""); }
	public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
}

public enum KeyCode { Escape }
public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch {
	public int fingerId;
	public Vector2 position;
	public TouchPhase phase;
}

public static class Input {
	internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
	internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
	public static Vector3 mousePosition;
	public static Touch[] touches = new Touch[0];
	public static bool multiTouchEnabled;
	public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	public static bool GetMouseButton(int button) { return held[button]; }
	public static bool GetMouseButtonDown(int button) { return down[button]; }
	public static bool GetMouseButtonUp(int button) { return up[button]; }
}
}
