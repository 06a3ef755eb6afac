// Stand-in for the Unity 4 engine (UnityEngine): cameras, rendering, animation, audio and the Android
// bridge. Nothing is rendered or played: these keep the state the scripts set and read, sounds go
// to Host.Sounds, and every call to the Java side is recorded in Host.AndroidCalls and logged.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogDensity;
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public class Light : Behaviour { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// The width and height are ignored here, and SetPixel and Apply do nothing in this stub,
		/// unlike Unity, which makes a texture of that size, stores the pixel and uploads the
		/// pixels.
		/// </summary>
		public Texture2D(int width, int height) { }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material instance;
		public bool enabled = true;
		public Material material
		{
			get { return instance ?? (instance = new Material()); }
			set { instance = value; }
		}
	}

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Mesh : Object
	{
		int[] meshTriangles = new int[0];
		Vector2[] meshUV = new Vector2[0];
		Vector3[] meshNormals = new Vector3[0];
		public int[] triangles { get { return (int[])meshTriangles.Clone(); } set { meshTriangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])meshUV.Clone(); } set { meshUV = (Vector2[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])meshNormals.Clone(); } set { meshNormals = (Vector3[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1;
		public float length { get; internal set; }
	}

	/// <summary>Keeps its clips' states and which one plays.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationClip clip;
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public void AddClip(AnimationClip clip, string name) { states[name] = new AnimationState { length = clip.length }; }
		/// <summary>
		/// Play returns true even with no clip set, and a clip stays playing until Stop or another
		/// clip. In Unity, Play without a clip returns false, and a clip that doesn't loop stops at
		/// its end.
		/// </summary>
		public bool Play() { playing = clip == null ? "" : clip.name; return true; }
		public void CrossFade(string animation) { playing = animation; }
		public void Blend(string animation) { playing = animation; }
		public void Stop() { playing = null; }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop in this stub, unlike Unity, where it turns false when a
		/// clip that doesn't loop ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			Host.Sounds.Add(clip == null ? "" : clip.name);
		}
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Host.Sounds.Add(clip == null ? "" : clip.name); }
	}

	/// <summary>The Java side of the activity is not here: calls are recorded and logged, answers are defaults.</summary>
	public class AndroidJavaObject
	{
		static readonly AndroidJavaObject activity = new AndroidJavaObject("currentActivity");
		readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Record(methodName, args); }

		/// <summary>Only GameCenter_GetIsSignedIn answers: from the sign-in and sign-out calls made before.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			if (methodName == "GameCenter_GetIsSignedIn" && typeof(T) == typeof(bool))
				return (T)(object)Host.signedIn;
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)activity;
			return default(T);
		}

		void Record(string methodName, object[] args)
		{
			if (methodName == "GameCenter_SignIn")
				Host.signedIn = true;
			if (methodName == "GameCenter_SignOut")
				Host.signedIn = false;
			Host.AndroidCalls.Add(new AndroidCall { Class = className, Method = methodName, Args = args });
			Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
