// Stand-in for the Unity 4 engine (UnityEngine): the host's side. It runs the scripts' lifecycle one
// frame at a time (Start, physics and its messages, Update, invokes and coroutines, OnGUI,
// destruction, a pending level load), takes the input for the next frame and keeps what the game
// showed: the last OnGUI pass, the log and its errors, sounds played and calls to the Android side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Drawn
	{
		public string Text;
		public string Texture;
		public Rect Rect;
		public Color Color;
		public override string ToString() { return Text != null ? "label \"" + Text + "\" " + Rect : "texture " + (Texture ?? "(none)") + " " + Rect; }
	}

	public struct AndroidCall
	{
		public string Class;
		public string Method;
		public object[] Args;
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> componentsInOrder = new List<Component>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;
		internal static string loadedLevelName = "";
		internal static bool signedIn;
		static int frameCount;

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		/// <summary>The level order of the build; LoadLevel(int) and loadedLevel use it.</summary>
		public static readonly List<string> Levels = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static readonly string[] LayerNames = new string[32];

		public static readonly List<Drawn> Drawn = new List<Drawn>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> Sounds = new List<string>();
		public static readonly List<AndroidCall> AndroidCalls = new List<AndroidCall>();
		public static bool QuitRequested;
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;

		static Host()
		{
			Reset();
		}

		/// <summary>Registers the code that builds a level's objects when it is loaded.</summary>
		public static void RegisterLevel(string name, Action builder)
		{
			Levels.Add(name);
			builders[name] = builder;
		}

		/// <summary>A game object outside the scene, as a prefab is: it only serves Instantiate.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, true);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>An empty scene at time zero, as for each test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			objects.Clear();
			componentsInOrder.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			Levels.Clear();
			builders.Clear();
			Drawn.Clear();
			Log.Clear();
			Errors.Clear();
			Sounds.Clear();
			AndroidCalls.Clear();
			Physics.Clear();
			Input.Clear();
			pendingLevel = null;
			pendingLoad = null;
			loadedLevelName = "";
			signedIn = false;
			QuitRequested = false;
			Platform = RuntimePlatform.LinuxPlayer;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			RenderSettings.fogDensity = 0;
			RenderSettings.fogColor = new Color();
			SetScreen(1280, 800);
			Array.Clear(LayerNames, 0, LayerNames.Length);
			LayerNames[0] = "Default";
			LayerNames[1] = "TransparentFX";
			LayerNames[2] = "Ignore Raycast";
			LayerNames[4] = "Water";
		}

		// Input for the next frame.
		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void HoldKey(KeyCode key, bool held) { if (held) Input.keysHeld.Add(key); else Input.keysHeld.Remove(key); }
		public static void PressButton(string name) { Input.buttonsDown.Add(name); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		/// <summary>A mouse click at a screen position, top-left origin.</summary>
		public static void Click(float x, float y)
		{
			HoldMouse(x, y, true);
			Input.mouseDown = true;
			Input.mouseReleaseAfterFrame = true;
		}
		public static void HoldMouse(float x, float y, bool held)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.mouseHeld = held;
		}
		/// <summary>Touches for the next frame, positions with a bottom-left origin as the engine gives them.</summary>
		public static void Touch(params Touch[] touches) { Input.touches = touches; }

		/// <summary>Runs frames of a thirtieth of a second for the given time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 30); i++)
				Frame(1f / 30);
		}

		public static void Frame(float seconds)
		{
			frameCount++;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && mb.awoken)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			Physics.Step();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started)
					Call(mb, "Update", null);
			}
			RunInvokes();
			RunCoroutines();

			Drawn.Clear();
			GUI.color = Color.white;
			GUI.matrix = Matrix4x4.identity;
			// OnGUI runs once a frame here, with a Repaint event only, unlike Unity, which also
			// calls it for Layout and for each input event.
			Event.current = new Event { type = EventType.Repaint };
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started)
					Call(mb, "OnGUI", null);
			}
			Event.current = null;

			foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
			{
				if (pending.Value <= Time.time)
				{
					pendingDestroys.Remove(pending);
					DestroyNow(pending.Key);
				}
			}
			if (pendingLevel != null)
				LoadPendingLevel();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (Component c in componentsInOrder.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Alive(mb) && mb.enabled)
					yield return mb;
			}
		}

		static bool Alive(Component c)
		{
			return !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			obj.OnDestroyed();
			componentsInOrder.Remove(obj as Component);
			if (obj is GameObject)
			{
				foreach (Component c in ((GameObject)obj).components)
					componentsInOrder.Remove(c);
			}
		}

		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.keptOnLoad)
					DestroyNow(go);
			}
			loadedLevelName = level;
			Action builder;
			if (builders.TryGetValue(level, out builder))
			{
				try
				{
					builder();
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
			if (pendingLoad != null)
			{
				pendingLoad.isDone = true;
				pendingLoad = null;
			}
		}

		/// <summary>Calls a script's message by name, public or not; an exception is logged as the engine does.</summary>
		internal static bool Call(object target, string name, object[] args)
		{
			int count = args == null ? 0 : args.Length;
			string key = target.GetType().FullName + "." + name + "/" + count;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && (m.GetParameters().Length == count || method == null && m.GetParameters().Length == 0))
							method = m;
					}
				}
				methods[key] = method;
			}
			if (method == null)
				return false;
			try
			{
				object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}

		static void LogException(Exception e)
		{
			string trace = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + trace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.steppedInFrame = frameCount;
			try
			{
				if (c.routine.MoveNext())
				{
					c.wait = c.routine.Current;
					WaitForSeconds seconds = c.wait as WaitForSeconds;
					if (seconds != null)
						c.until = Time.time + seconds.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e);
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.inScene)
				{
					coroutines.Remove(c);
					continue;
				}
				// A coroutine whose object is inactive only pauses here and goes on once the
				// object is active again, unlike Unity, which stops coroutines when their object
				// is deactivated.
				if (!c.owner.gameObject.activeInHierarchy || c.steppedInFrame == frameCount)
					continue;
				object wait = c.wait;
				// Only null, WaitForSeconds, AsyncOperation, WWW and Coroutine count as ready. Any
				// other yielded value, such as 0, is never ready here, so the coroutine stays
				// stuck, unlike Unity, where it resumes the next frame.
				bool ready = wait == null
					|| wait is WaitForSeconds && Time.time >= c.until
					|| wait is AsyncOperation && ((AsyncOperation)wait).isDone
					|| wait is WWW && ((WWW)wait).isDone
					|| wait is Coroutine && ((Coroutine)wait).done;
				if (ready)
					Step(c);
			}
		}

		static void RunInvokes()
		{
			foreach (Invoke invoke in invokes.ToArray())
			{
				if (invoke.owner.destroyed)
					invokes.Remove(invoke);
				else if (Time.time >= invoke.next && invoke.owner.gameObject.activeInHierarchy)
				{
					invoke.next += invoke.rate;
					Call(invoke.owner, invoke.method, null);
				}
			}
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int steppedInFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// progress is only 0 before the load and 1 after it, unlike Unity, which also reports
		/// values in between while loading.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
	}
}
