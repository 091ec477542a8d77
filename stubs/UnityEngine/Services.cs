// Stand-in for the Unity player's static services: Application, Time, Input (keys and the first touch
// as mouse button 0), Screen, PlayerPrefs (in memory, and in a file when the host names one), Debug,
// Resources (prefabs that the host registers by path), Physics, LayerMask and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>Raised by Quit: the host ends.</summary>
		public static event Action quitting;
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void OpenURL(string url) { Console.WriteLine("device: open " + url); }
		public static void Quit()
		{
			Console.WriteLine("device: quit");
			if (quitting != null) quitting();
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get { return Engine.deltaTime; } }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool touching, touchBegan;

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && touching; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touchBegan; }

		/// <summary>Host: the key goes down and up in the next frame, as a device's back key.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); up.Add(key); }
		/// <summary>Host: the first touch is down at this screen point.</summary>
		public static void Touch(Vector3 point)
		{
			touchBegan |= !touching;
			touching = true;
			mousePosition = point;
		}
		public static void Release() { touching = false; }
		internal static void EndFrame() { down.Clear(); up.Clear(); touchBegan = false; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static string file;

		/// <summary>Host: keeps the keys in this file (none: in memory only) and loads what it holds.</summary>
		public static void Open(string path)
		{
			ints.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int at = line.LastIndexOf('=');
				if (at > 0) ints[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
			}
		}

		public static bool HasKey(string key) { return key != null && ints.ContainsKey(key); }
		public static int GetInt(string key) { return HasKey(key) ? ints[key] : 0; }
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			if (file != null) File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message); }
	}

	public static class Resources
	{
		internal static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(StringComparer.Ordinal);

		/// <summary>Host: makes the object an asset at this path; a prefab is never awake, updated or found.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject g) foreach (GameObject part in Engine.Tree(g)) part.isPrefab = true;
			assets[path] = asset;
		}

		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static Object[] LoadAll(string path) { return assets.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value).ToArray(); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
