// Stand-in for Unity's runtime services: Time, Application, Screen, Input, Debug, PlayerPrefs, Resources,
// SystemInfo, the on-screen keyboard, the attributes, and the asset types (all blank: nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Time
	{
		static float levelStart;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This value is not smoothed: it equals deltaTime each frame, while Unity averages recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance()
		{
			// Each frame lasts exactly 1/targetFrameRate, so at 60 a frame is about 0.0167 seconds
			// whatever wall time passed. realtimeSinceStartup counts these frames too, unlike
			// Unity, which measures real time.
			unscaledDeltaTime = 1f / Application.targetFrameRate;
			realtimeSinceStartup += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
		}
		internal static void LevelLoaded() { levelStart = time; }
		internal static void Reset() { time = 0; deltaTime = 0; realtimeSinceStartup = 0; levelStart = 0; timeScale = 1; }
	}

	public sealed class Application
	{
		static int frameRate = 60;
		/// <summary>
		/// Defaults to 60 and turns 0 or a negative value into 60, whereas Unity's default is -1,
		/// meaning the platform's own rate.
		/// </summary>
		public static int targetFrameRate { get { return frameRate; } set { frameRate = value > 0 ? value : 60; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";

		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { Engine.LoadScene(levelName); return new AsyncOperation(); }
		public static void Quit() { Engine.quit = true; }
	}

	public enum SystemLanguage { English = 10, Korean = 23, Unknown = 42 }

	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

	public sealed class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>No mouse: the host's input is typed.</summary>
		public static bool GetMouseButton(int button) { return false; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		/// <summary>Host: holds an axis at a value until set again.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>Host: the key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { axes.Clear(); down.Clear(); }
	}

	public enum TouchScreenKeyboardType { Default = 0 }

	public sealed class TouchScreenKeyboard
	{
		/// <summary>The keyboard that is open now, if any.</summary>
		public static TouchScreenKeyboard current { get; private set; }
		public string text { get; set; }
		public bool done { get; private set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			current = new TouchScreenKeyboard { text = text };
			return current;
		}
		/// <summary>Host: the open keyboard finishes with this text.</summary>
		public static bool Finish(string text)
		{
			if (current == null) return false;
			current.text = text; current.done = true; current = null;
			return true;
		}
	}

	public sealed class Debug
	{
		/// <summary>Where log lines go (the console unless the host changes it).</summary>
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { output("Warning: " + message); }
		public static void LogError(object message) { output("Error: " + message); }
		public static void LogException(Exception e) { output("Exception: " + e); }
	}

	/// <summary>Saved as JSON in a file in the working directory, so a second run continues the game.</summary>
	public sealed class PlayerPrefs
	{
		public static string path = "PlayerPrefs.json";
		static Dictionary<string, string> data;

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				return data;
			}
		}
		/// <summary>
		/// The whole file is rewritten after every change, whereas Unity writes to disk on quit or
		/// on PlayerPrefs.Save, which this stub does not offer.
		/// </summary>
		static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Data)); }
		/// <summary>Forgets what was read, so the next call reads the file again (as a new run).</summary>
		public static void Reload() { data = null; }

		public static void SetString(string key, string value) { Data[key] = "s" + value; Save(); }
		public static void SetInt(string key, int value) { Data[key] = "i" + value; Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v; return Data.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; return Data.TryGetValue(key, out v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public sealed class Resources
	{
		/// <summary>The folder beside the program that holds src/Resources.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (type.IsAssignableFrom(typeof(GameObject)) && Engine.prefabs.TryGetValue(path, out prefab)) return prefab;
			if (type == typeof(GameObject)) return null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				if (type == typeof(TextAsset)) return null;
			}
			// Art that is not shipped: a blank placeholder of the asked type (a texture when untyped).
			Type art = type == typeof(Object) ? typeof(Texture) : type;
			// Unity gives null when no asset exists at the path, but here a missing asset that is
			// neither a prefab nor asked for as text still comes back as a blank object.
			if (art.IsAbstract || art.GetConstructor(Type.EmptyTypes) == null || typeof(Component).IsAssignableFrom(art)) return null;
			Object o = (Object)Activator.CreateInstance(art);
			o.name = Path.GetFileName(path);
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.TrimEnd('/') + "/";
			return Engine.prefabs.Where(p => p.Key.StartsWith(prefix)).OrderBy(p => p.Key, StringComparer.Ordinal)
				.Select(p => p.Value as T).Where(o => o != null).ToArray();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public class Texture : Object { }

	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1;
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader named as asked, where Unity gives null for a shader it can't
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public sealed class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
