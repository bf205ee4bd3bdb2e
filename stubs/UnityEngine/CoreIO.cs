// Stand-in for UnityEngine's input and output: Input (set by the host before a frame), Screen,
// PlayerPrefs (in memory, Save writes a file that the next start reads back), Debug (the console),
// SystemInfo, QualitySettings, Resources, SleepTimeout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape, Space, Mouse0, Mouse1 }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>Host: presses or releases a key or mouse button (KeyCode.Mouse0 is the left button) for the next frame.</summary>
		public static void Set(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		/// <summary>Host: sets an axis such as "Mouse X" or "Mouse ScrollWheel".</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); axes.Clear(); mousePosition = Vector3.zero; touches = new Touch[0]; }

		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKeyUp(string name) { return up.Contains(Named(name)); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		public static bool GetButton(string name) { return held.Contains(Button(name)); }
		public static bool GetButtonDown(string name) { return down.Contains(Button(name)); }
		public static bool GetButtonUp(string name) { return up.Contains(Button(name)); }
		/// <summary>
		/// An axis that was never set reads as 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }

		static KeyCode Button(string name)
		{
			if (name == "Fire1") return KeyCode.Mouse0;
			if (name == "Fire2") return KeyCode.Mouse1;
			if (name == "Jump") return KeyCode.Space;
			throw new ArgumentException("Input Button " + name + " is not setup.");
		}
		static KeyCode Named(string name)
		{
			// Only names of the form "mouse N" are known here, so a name such as "space" throws in
			// this stub, while Unity accepts it.
			if (name.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(name.Substring(6));
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}

	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is a fixed 1280 by 720 that the host may overwrite, not the real window size
		/// that Unity reports.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		/// <summary>Where Save writes; the next start reads it back.</summary>
		public static string file = Path.Combine(Path.GetTempPath(), "unity-standin-playerprefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		/// <summary>Host: reads the saved file again, dropping what was not saved.</summary>
		public static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(file)) return;
			foreach (var line in File.ReadAllLines(file))
			{
				var parts = line.Split('\t');
				if (parts.Length != 3) continue;
				var text = Uri.UnescapeDataString(parts[2]);
				values[Uri.UnescapeDataString(parts[0])] = parts[1] == "i" ? int.Parse(text) : parts[1] == "f" ? float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : (object)text;
			}
		}

		/// <summary>
		/// Nothing is written except by this call, unlike Unity, which also writes the preferences
		/// when the application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(file, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}

	public static class Debug
	{
		/// <summary>Every line logged, for the host to read back.</summary>
		public static readonly List<string> lines = new List<string>();
		static void Write(string kind, object message)
		{
			var text = kind + Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture);
			lines.Add(text);
			Console.WriteLine(text);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		/// <summary>
		/// Draws nothing in this stub, while Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class SystemInfo
	{
		/// <summary>A hash of this machine's id, so the same machine gives the same id.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				var source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(source));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
		/// <summary>This machine's memory in MB unless the host sets another.</summary>
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		/// <summary>
		/// Fixed at 0 here, while Unity reports the graphics card's memory.
		/// </summary>
		public static int graphicsMemorySize = 0;
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Resources
	{
		/// <summary>
		/// Empty in this stub; Unity unloads unreferenced assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	[Flags]
	public enum HideFlags { HideAndDontSave = 13 }
}
