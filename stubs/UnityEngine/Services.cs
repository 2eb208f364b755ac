// Stands in for the Unity engine: time, input, random numbers, player prefs, resources, application, screen and log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchScreenKeyboardType { }
	public enum KeyCode { None = 0, Escape = 27, Space = 32, X = 120 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum FontStyle { Bold = 1 }

	public sealed class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Time
	{
		internal static float frameTime, frameDelta, fixedTime, levelLoadTime;
		internal static bool inFixedUpdate;
		public static float time => inFixedUpdate ? fixedTime : frameTime;
		public static float timeSinceLevelLoad => frameTime - levelLoadTime;
		public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public sealed class Random
	{
		/// <summary>
		/// The fixed seed of zero repeats the same sequence on every run; Unity seeds differently
		/// at each start.
		/// </summary>
		internal static System.Random rng = new System.Random(0);
		/// <summary>
		/// NextDouble stays below 1, so max is never returned; Unity's float Range and value can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float value => (float)rng.NextDouble();
	}

	public sealed class PlayerPrefs
	{
		internal static string file;
		internal static bool dirty;
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

		static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			dirty = true;
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
		public static void SetFloat(string key, float value) => Set(key, value);
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		public static void SetString(string key, string value) => Set(key, value);
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

		public static void DeleteKey(string key)
		{
			dirty |= values.Remove(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
			dirty = true;
		}

		public static void Save()
		{
			// Until a folder is set through Engine.SetPlayerPrefsFolder, nothing is written; Unity
			// always stores prefs on the device.
			if (file != null)
			{
				File.WriteAllText(file, JsonSerializer.Serialize(values));
			}
			dirty = false;
		}

		internal static void Load()
		{
			values = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
			dirty = false;
		}
	}

	public sealed class Application
	{
		internal static int pendingLevel = -1;
		public static int loadedLevel { get; internal set; }
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability => Engine.Reachability;

		public static void Quit()
		{
			foreach (var mb in Player.behaviours.ToArray())
			{
				if (mb.awoken && mb.go.Live)
				{
					Player.Send(mb, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
			Engine.RaiseQuit();
		}

		public static void LoadLevel(int index) => pendingLevel = index;
		/// <summary>
		/// Prints the URL instead of opening it, as Unity would.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public sealed class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static int sleepTimeout { get; set; }
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static bool multiTouchEnabled { get; set; }

		internal static void Set(KeyCode key, bool pressed)
		{
			if (pressed && keys.Add(key))
			{
				keysDown.Add(key);
			}
			else if (!pressed && keys.Remove(key))
			{
				keysUp.Add(key);
			}
		}

		internal static void Clear(bool all)
		{
			keysDown.Clear();
			keysUp.Clear();
			if (all)
			{
				keys.Clear();
			}
		}
	}

	public sealed class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out var asset))
			{
				return asset;
			}
			string dir = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			string stem = Path.GetFileName(path);
			if (Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir))
				{
					if (string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase))
					{
						// Every matching file, whatever its extension, comes back as a TextAsset
						// holding its text; Unity returns the asset in its own type.
						return new TextAsset { name = stem, text = File.ReadAllText(f) };
					}
				}
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return g.GetComponent(systemTypeInstance);
			}
			if (o is Component c && systemTypeInstance == typeof(GameObject))
			{
				return c.gameObject;
			}
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = new List<Object>();
			foreach (var g in Player.objects)
			{
				if (type.IsInstanceOfType(g))
				{
					list.Add(g);
				}
				list.AddRange(g.components.FindAll(c => type.IsInstanceOfType(c)));
			}
			return list.ToArray();
		}

		/// <summary>
		/// Does nothing; Unity frees the asset's loaded data.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	public class GUI
	{
		/// <summary>
		/// Always false, so no click is ever reported; Unity returns true on the frame the button
		/// is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
	}

	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
	}
}
