// Stand-in for Unity's Time, Application, Debug and PlayerPrefs (Unity engine): the clock the loop moves, the device's paths,
// logging, and prefs kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float s_deltaTime;
		static bool s_inFixed;

		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		/// <summary>
		/// Unity smooths smoothDeltaTime over frames, runs realtimeSinceStartup on the wall clock
		/// and restarts timeSinceLevelLoad at each scene load; here they give the last scaled step,
		/// the unscaled time Advance sums, and time, which loads leave alone.
		/// </summary>
		public static float smoothDeltaTime { get { return s_deltaTime; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time; } }

		internal static void Reset()
		{
			time = unscaledTime = unscaledDeltaTime = fixedTime = s_deltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			s_deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
			time += s_deltaTime;
		}

		internal static void BeginFixed()
		{
			s_inFixed = true;
			fixedTime += fixedDeltaTime;
		}

		internal static void EndFixed() { s_inFixed = false; }
	}

	public static class Application
	{
		static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Fixed here, where Unity returns the project's version setting.
		/// </summary>
		public static string version { get { return "1.0"; } }

		/// <summary>Set when a script calls Quit; the host ends its loop.</summary>
		public static bool quitRequested;

		/// <summary>The folder the host (or a test) chooses for the device's saved data.</summary>
		public static string persistentDataPath
		{
			get { return s_persistentDataPath; }
			// Unity's persistentDataPath is read-only; this setter also creates the folder and
			// makes PlayerPrefs reread its file on next use.
			set
			{
				s_persistentDataPath = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.Reload();
			}
		}

		static string s_dataPath;

		/// <summary>The build's Assets folder beside the program; a test may point it at a copy (null goes back).</summary>
		public static string dataPath
		{
			get { return s_dataPath ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
			set { s_dataPath = value; }
		}

		public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }

		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>Where log lines go; null keeps the console clean for the host's screen output.</summary>
		public static Action<string> logHandler = Environment.GetEnvironmentVariable("UNITY_LOG") == "1" ? new Action<string>(Console.Error.WriteLine) : null;

		public static void Log(object message) { logHandler?.Invoke(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Log("Exception: " + exception); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload() { s_values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null)
					return s_values;
				s_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
							continue;
						string key = Uri.UnescapeDataString(parts[1]);
						string value = Uri.UnescapeDataString(parts[2]);
						if (parts[0] == "i")
							s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
						else if (parts[0] == "f")
							s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
						else
							s_values[key] = value;
					}
				return s_values;
			}
		}

		/// <summary>Every key and value, for the host's `prefs` command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values; } }

		/// <summary>
		/// Each set or delete rewrites the whole file at once, where Unity holds changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, lines);
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The argument is dropped here, where Unity keeps it in the attribute's header field;
		/// TooltipAttribute and RangeAttribute below drop theirs too.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
