// Stands in for the Unity engine (UnityEngine): Application, Time, Screen, Input, Debug, PlayerPrefs and the other engine-wide settings.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.DataFolder; } }
		public static string dataPath { get { return Path.Combine(EngineHost.DataFolder, "Data"); } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return EngineHost.loadedLevelName; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }

		// The load happens at the start of the next frame.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation operation = new AsyncOperation();
			EngineHost.pendingLoads.Add((levelName, operation));
			return operation;
		}

		public static void LoadLevel(string levelName)
		{
			LoadLevelAsync(levelName);
		}

		public static void OpenURL(string url)
		{
			// The URL is only recorded for the host and nothing opens, unlike Unity, which opens
			// it in the browser.
			EngineHost.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			// The process keeps running: Quit only raises the host's flag and at once sends
			// OnApplicationQuit, whereas a Unity player closes.
			EngineHost.QuitRequested = true;
			EngineHost.SendToAll("OnApplicationQuit", new object[0]);
		}
	}

	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew();
		static double lastFrame;
		static float scaledTime;
		static float delta;
		static int frames;

		public static float time { get { return scaledTime; } }
		public static float deltaTime { get { return delta; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		// A frame's time step follows the clock, at most a third of a second as Unity's maximumDeltaTime.
		internal static void Advance()
		{
			double now = clock.Elapsed.TotalSeconds;
			delta = (float)Math.Min(now - lastFrame, 1.0 / 3.0) * timeScale;
			lastFrame = now;
			scaledTime += delta;
			frames++;
		}

		internal static void Restart()
		{
			clock.Restart();
			lastFrame = 0;
			scaledTime = 0f;
			delta = 0f;
			frames = 0;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 640 by 1136 screen, where Unity reports the device's real size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; }

		public static bool CleanCache()
		{
			// Reports success without removing anything, unlike Unity, which empties the
			// asset-bundle cache.
			return true;
		}
	}

	// No touches, keys or mouse buttons unless a host sets them; a button held since the last frame is down in this one.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static HashSet<int> mouseButtonsHeld = new HashSet<int>();
		static HashSet<int> heldLastFrame = new HashSet<int>();
		static HashSet<int> pressedThisFrame = new HashSet<int>();

		public static string compositionString { get { return ""; } }
		public static Vector2 compositionCursorPos { get; set; }
		public static IMECompositionMode imeCompositionMode { get; set; }

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return mouseButtonsHeld.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return pressedThisFrame.Contains(button);
		}

		internal static void Advance()
		{
			pressedThisFrame = new HashSet<int>(mouseButtonsHeld);
			pressedThisFrame.ExceptWith(heldLastFrame);
			heldLastFrame = new HashSet<int>(mouseButtonsHeld);
		}
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public class TouchScreenKeyboard
	{
		public string text;
		public bool active;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			return new TouchScreenKeyboard { text = text, active = true };
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			// Multiline and secure are ignored, and no keyboard appears, unlike Unity on a device.
			return Open(text, keyboardType, autocorrection);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message)
		{
			Console.Out.WriteLine("Log: " + message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + exception);
		}

		/// <summary>
		/// Does nothing here; in the Unity editor it pauses play.
		/// </summary>
		public static void Break()
		{
		}
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace()
		{
			return new StackTrace(1, true).ToString();
		}
	}

	// Kept in a file of the host's data folder, written on every change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
						{
							prefs[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : (object)pair.Value.GetString();
						}
					}
				}
				return prefs;
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Directory.CreateDirectory(EngineHost.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}
	}
}
