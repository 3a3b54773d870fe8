// Stand-in for the Unity engine (UnityEngine): time, random numbers, logging, resources, saved
// preferences and network reachability. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Mathf
	{
		public static int Clamp(int value, int min, int max)
		{
			return Math.Max(min, Math.Min(max, value));
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception.Message); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string aText)
		{
			text = aText;
		}
	}

	/// <summary>Reads the game's Resources folder, copied beside the build's output.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : TextAsset
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".xml");
			return File.Exists(file) ? (T)new TextAsset(File.ReadAllText(file)) : null;
		}
	}

	/// <summary>Kept in memory, and in the file named by SavePath when there is one.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string savePath;

		/// <summary>The file the values are loaded from, if it exists, and written back to on each change.</summary>
		public static string SavePath
		{
			get { return savePath; }
			set
			{
				savePath = value;
				if (savePath != null && File.Exists(savePath))
					foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(savePath)))
						values[pair.Key] = pair.Value;
			}
		}

		static void Save()
		{
			if (savePath != null) File.WriteAllText(savePath, JsonSerializer.Serialize(values));
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { values[key] = value; Save(); }

		public static void DeleteKey(string key) { values.Remove(key); Save(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Switchable: there is no device here.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}
