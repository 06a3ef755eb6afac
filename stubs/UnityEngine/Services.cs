// Stand-in for the Unity 4 engine (UnityEngine): time, screen, input, application and levels, log,
// resources, player preferences, WWW and the immediate-mode GUI, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 800 unless the host changes it, where Unity reports the size of the
		/// real screen or window.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 800;
	}

	public enum KeyCode { Escape, Menu, Q, LeftShift, RightShift }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseDown, mouseHeld, mouseReleaseAfterFrame, reset;

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return !reset && keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return !reset && (keysHeld.Contains(key) || keysDown.Contains(key)); }
		public static bool GetButtonDown(string name) { return !reset && buttonsDown.Contains(name); }
		public static float GetAxisRaw(string name)
		{
			float value;
			return !reset && axes.TryGetValue(name, out value) ? value : 0;
		}
		/// <summary>
		/// Only button 0 is ever reported, while Unity also reports the right and middle buttons (1
		/// and 2).
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		/// <summary>Input reads as released for the rest of this frame.</summary>
		public static void ResetInputAxes() { reset = true; }

		internal static void EndFrame()
		{
			keysDown.Clear();
			buttonsDown.Clear();
			mouseDown = reset = false;
			if (mouseReleaseAfterFrame)
				mouseHeld = mouseReleaseAfterFrame = false;
			touches = new Touch[0];
		}

		internal static void Clear()
		{
			EndFrame();
			keysHeld.Clear();
			axes.Clear();
			mouseHeld = false;
			mousePosition = Vector3.zero;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(Host.Levels[index]); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			Host.pendingLoad = new AsyncOperation();
			return Host.pendingLoad;
		}
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		public static int loadedLevel { get { return Host.Levels.IndexOf(Host.loadedLevelName); } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log.Add("" + message); }
		public static void LogWarning(object message) { Host.Log.Add("Warning: " + message); }
		public static void LogError(object message)
		{
			Host.Log.Add("Error: " + message);
			Host.Errors.Add("" + message);
		}
	}

	/// <summary>Loads a blank asset for a file under the Resources folder beside the game, by its path without the extension.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// Only .png, .mat and .ttf files give an asset, as an empty Texture2D, Material or Font
		/// named after the path; any other file, or a type the blank asset is not, gives null,
		/// whereas Unity loads the asset's real contents.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder))
				return null;
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
					continue;
				Object asset = null;
				switch (Path.GetExtension(file))
				{
				case ".png": asset = new Texture2D(1, 1); break;
				case ".mat": asset = new Material(); break;
				case ".ttf": asset = new Font(); break;
				}
				if (asset != null && type.IsInstanceOfType(asset))
				{
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}
	}

	/// <summary>Kept in memory and written through to playerprefs.json in the folder PLAYERPREFS_DIR names, if set.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
				return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "playerprefs.json");
			}
		}

		static Store Values
		{
			get
			{
				if (store == null)
					store = FilePath != null && File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		static void Save()
		{
			if (FilePath == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}

		static void Set<T>(Dictionary<string, T> values, string key, T value)
		{
			Values.Ints.Remove(key);
			Values.Floats.Remove(key);
			Values.Strings.Remove(key);
			values[key] = value;
			Save();
		}

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
		{
			T value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue) { return Get(Values.Ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(Values.Floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(Values.Strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(Values.Ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Values.Floats, key, value); }
		public static void SetString(string key, string value) { Set(Values.Strings, key, value); }

		public static void DeleteAll()
		{
			store = new Store();
			Save();
		}
	}

	/// <summary>A download in the background: http through HttpClient (which honours http_proxy), file:// from the disk.</summary>
	public class WWW
	{
		readonly Task<string> download;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
				download = Task.Run(() => File.ReadAllText(url.Substring("file://".Length)));
			else
				download = new HttpClient().GetStringAsync(url);
		}

		/// <summary>
		/// The version is ignored and nothing is cached: each call starts a new download, unlike
		/// Unity, which keeps asset bundles in a cache by version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return download.IsCompleted; } }
		public string text { get { return download.IsCompletedSuccessfully ? download.Result : ""; } }
		public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = new Color(0, 0, 0, 1);
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool stretchWidth, stretchHeight, richText;
		public ImagePosition imagePosition;
	}

	public class GUISkin : Object { }
	public class Font : Object { }

	public enum EventType { Repaint }

	/// <summary>The GUI event being handled: one repaint event a frame, set by the host while OnGUI runs and null otherwise.</summary>
	public sealed class Event
	{
		public EventType type;
		public static Event current { get; internal set; }
	}

	/// <summary>Draws nothing: each call is kept in Host.Drawn, a label with its style's text colour.
	/// As in the engine, a call outside OnGUI throws.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;

		public static void Label(Rect position, string text) { Label(position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style)
		{
			CheckOnGUI();
			Host.Drawn.Add(new Drawn { Text = text, Rect = position, Color = style == null ? color : style.normal.textColor });
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			CheckOnGUI();
			Host.Drawn.Add(new Drawn { Texture = image == null ? null : image.name, Rect = position, Color = color });
		}

		static void CheckOnGUI()
		{
			if (Event.current == null)
				throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			float radians = angle * Mathf.Deg2Rad, cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
			Matrix4x4 r = Matrix4x4.identity;
			r.m00 = cos; r.m01 = -sin; r.m10 = sin; r.m11 = cos;
			r.m03 = pivot.x - cos * pivot.x + sin * pivot.y;
			r.m13 = pivot.y - sin * pivot.x - cos * pivot.y;
			GUI.matrix = r * GUI.matrix;
		}
	}
}
