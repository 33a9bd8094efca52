// Stand-in for the engine's static services: time, screen, log, prefs, application, touch
// input, on-screen keyboard and device settings. The host sets the input for each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// deltaTime and time are plain fields that the host writes each frame; in Unity they are
		/// read-only and advanced by the engine.
		/// </summary>
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float time;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values here; Unity reports the real screen size.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>In memory. A key holds one type; a Get of another type gives the default.</summary>
	public static class PlayerPrefs
	{
		private static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

		public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void DeleteAll() { values.Clear(); }

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		/// <summary>
		/// Only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Input
	{
		public static bool multiTouchEnabled;
	}

	public enum iPhoneTouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct iPhoneTouch
	{
		public Vector2 position;
		public iPhoneTouchPhase phase;
	}

	public static class iPhoneInput
	{
		public static iPhoneTouch[] touches = new iPhoneTouch[0];
	}

	public enum iPhoneKeyboardType { Default, ASCIICapable }

	public class iPhoneKeyboard
	{
		/// <summary>The keyboard open now (stand-in API: the host types into it).</summary>
		public static iPhoneKeyboard current;
		public string text;
		public bool done;

		/// <summary>
		/// The type argument is ignored here; Unity opens a keyboard of that type.
		/// </summary>
		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type)
		{
			Debug.Log("[keyboard] open: " + text);
			current = new iPhoneKeyboard { text = text };
			return current;
		}
	}

	public enum iPhoneScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class iPhoneSettings
	{
		private static iPhoneScreenOrientation orientation;

		public static iPhoneScreenOrientation screenOrientation
		{
			get { return orientation; }
			set { orientation = value; Debug.Log("[screen] orientation " + value); }
		}
	}
}
