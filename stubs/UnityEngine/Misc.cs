// Stand-in for the Unity engine: time, input, screen, immediate GUI, application, PlayerPrefs,
// animation, WWW, logging, gizmos and the attributes the scripts use. Members marked host-only are
// set by the program that plays the part of the Unity player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum KeyCode { None = 0, LeftControl = 306 }
	public enum QueueMode { CompleteOthers, PlayNow }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		static HashSet<int> held = new HashSet<int>(), before = new HashSet<int>();
		const int mouseBase = -10;

		/// <summary>Host-only: the pointer for the coming frame, in pixels from the bottom left.</summary>
		public static Vector3 mousePosition { get; set; }
		/// <summary>Host-only: holds or releases a mouse button for the coming frame.</summary>
		public static void SetMouseButton(int button, bool down) { Set(mouseBase - button, down); }
		/// <summary>Host-only: holds or releases a key for the coming frame.</summary>
		public static void SetKey(KeyCode key, bool down) { Set((int)key, down); }
		static void Set(int code, bool down) { if (down) held.Add(code); else held.Remove(code); }

		public static bool GetKey(KeyCode key) { return held.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains((int)key) && !before.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains((int)key) && before.Contains((int)key); }
		public static bool GetMouseButton(int button) { return GetKey((KeyCode)(mouseBase - button)); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown((KeyCode)(mouseBase - button)); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp((KeyCode)(mouseBase - button)); }

		internal static void EndFrame() { before = new HashSet<int>(held); }
		internal static void Reset() { held.Clear(); before.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>Settable by the host only.</summary>
		public static int width { get; set; } = 1024;
		/// <summary>Settable by the host only.</summary>
		public static int height { get; set; } = 768;
	}

	// Immediate-mode GUI: a control reacts to a press this frame inside its rect (y from the top).
	public static class GUI
	{
		static bool Pressed(Rect r)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
		}
		public static bool Button(Rect position, string text) { return Pressed(position); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			for (int i = 0; i < texts.Length; i++)
				if (Pressed(new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h))) return i;
			return selected;
		}
	}

	public static class Application
	{
		/// <summary>Settable by the host only.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".colouring") : path;
			}
		}
	}

	// Kept as lines of key, type and value in a file under persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Editor only: draws nothing in a player.
	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, float> clips = new Dictionary<string, float>();
		[NonSerialized] List<string> queue = new List<string>();
		[NonSerialized] string playing;
		[NonSerialized] float time;

		/// <summary>Host-only: adds a clip of the given length, as the imported model holds it.</summary>
		public void AddClip(string name, float length) { clips[name] = length; }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }

		public bool Play() { return Play(clips.Keys.FirstOrDefault()); }
		public bool Play(string name)
		{
			if (name == null || !clips.ContainsKey(name)) return false;
			playing = name;
			time = 0;
			queue.Clear();
			return true;
		}
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		public void CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			if (queue == QueueMode.PlayNow || playing == null) Play(name);
			else if (clips.ContainsKey(name)) this.queue.Add(name);
		}
		internal void Advance(float dt)
		{
			if (playing == null || (time += dt) < clips[playing]) return;
			playing = null;
			if (queue.Count > 0) { playing = queue[0]; queue.RemoveAt(0); time = 0; }
		}
	}

	// Loads file:// URLs at once; yield return of it resumes on the next frame.
	public class WWW
	{
		byte[] data;
		public WWW(string url) { data = File.ReadAllBytes(new Uri(url).LocalPath); }
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return data == null ? null : Texture2D.FromPNG(data); } }
	}

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
