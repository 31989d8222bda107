// Stand-in for the Unity player's services (Application, Time, Screen, Input, Debug, SystemInfo,
// PlayerPrefs): not Unity's code, written from what the scripts call. The screen is a 640 x 1136
// phone; PlayerPrefs live in a file under persistentDataPath; Debug.Log writes a line to stdout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese, Korean, Chinese, French, German, Spanish, Italian, Portuguese, Russian, Unknown }

	public enum KeyCode { None, Escape = 27 }

	public static class Application
	{
		public static bool runInBackground;
		public static int targetFrameRate;

		public static string persistentDataPath
		{
			get
			{
				// Unity picks this folder per platform itself; this stub takes the
				// UNITY_PERSISTENT_DATA_PATH environment variable, else a .unity-standin folder in
				// the user's home, and creates the folder on each read.
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture && culture.Parent != CultureInfo.InvariantCulture) culture = culture.Parent;
				SystemLanguage lang;
				return Enum.TryParse(culture.EnglishName.Split(' ')[0], out lang) ? lang : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) { EngineLoop.QueueLoad(name); }

		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.QueueLoad(name); }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL(" + url + ")"); }

		/// <summary>Nothing is rendered: the screenshot is a blank 1 x 1 PNG under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Texture2D.BlankPng);
			Debug.Log("Application.CaptureScreenshot(" + filename + ")");
		}
	}

	public static class Time
	{
		/// <summary>
		/// These are settable fields here, moved only by EngineLoop.RunFrame at a fixed 60 frames a
		/// second, unlike Unity's read-only Time properties, which follow real time.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float time;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// Plain settable fields here, unlike Unity, where Screen.width and height are read-only
		/// and report the real display.
		/// </summary>
		public static int width = 640;
		public static int height = 1136;
		public static bool fullScreen;
	}

	/// <summary>The start program sets the mouse state for the frames of a tap.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		/// <summary>The phone's back key is never pressed here.</summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (stand-in " + Environment.OSVersion.VersionString + ")"; } }
		public static string deviceModel { get { return "stand-in " + Environment.MachineName; } }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> _prefs;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (_prefs == null)
					_prefs = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return _prefs;
			}
		}

		internal static void Reload() { _prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void SetString(string key, string value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement v;
			return Prefs.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}
}
