// The start: does the engine host's part for one level, "01_01", built here in code, since scenes are
// not part of the scripts. It loads the level, then reads one command a line from standard input and
// prints what the game shows:
//   wait SECONDS      run frames of 1/30 s
//   key NAME          a KeyCode pressed for one frame (Escape, Q, ...)
//   button NAME       a button pressed for one frame (Jump, Fire1)
//   axis NAME VALUE   hold an axis (Horizontal, Vertical) at a value until changed
//   click X Y         a mouse click at screen coordinates, top-left origin
//   show              the labels and textures of the last GUI pass, the level, the player, errors
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const float FrameLength = 1f / 30;

	public static void Main()
	{
		Host.LayerNames[8] = "Ground";
		Host.RegisterLevel("01_01", BuildLevel);
		Application.LoadLevel("01_01");
		Host.Frame(FrameLength);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			switch (words[0])
			{
			case "wait":
				Host.Run(Number(words[1]));
				break;
			case "key":
				Host.PressKey(Enum.Parse<KeyCode>(words[1]));
				Host.Frame(FrameLength);
				break;
			case "button":
				Host.PressButton(words[1]);
				Host.Frame(FrameLength);
				break;
			case "axis":
				Host.SetAxis(words[1], Number(words[2]));
				break;
			case "click":
				Host.Click(Number(words[1]), Number(words[2]));
				Host.Frame(FrameLength);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Show()
	{
		Console.WriteLine("level: " + Application.loadedLevelName);
		foreach (Drawn drawn in Host.Drawn)
			Console.WriteLine("  " + drawn);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Console.WriteLine("player: " + (player == null ? "none" : player.transform.position.ToString()));
		if (Host.QuitRequested)
			Console.WriteLine("quit requested");
		foreach (string error in Host.Errors)
			Console.WriteLine("error: " + error);
		Console.WriteLine("errors: " + Host.Errors.Count);
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip { name = name, length = length };
	}

	static AudioClip Sound(string name)
	{
		return new AudioClip { name = name };
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>A ground strip along z, the player at its start, three keys ahead, the exit after them and lava to the right.</summary>
	public static void BuildLevel()
	{
		Box("Ground", new Vector3(0, -0.5f, 20), new Vector3(20, 1, 80), false).layer = 8;

		GameObject sceneLoader = new GameObject("SceneLoader");
		sceneLoader.tag = "LevelLoader";
		Add<SceneLoaderEngine>(sceneLoader);

		GameObject stick = new GameObject("JoyStick");
		stick.tag = "DynamicJoyStick";
		Add<AAJoyStickController>(stick);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 1, 0);
		Animation animation = Add<Animation>(player);
		ThirdPersonControllerAdvanced controller = Add<ThirdPersonControllerAdvanced>(player);
		controller.idleAnimation = Clip("idle", 1);
		controller.walkAnimation = Clip("walk", 1);
		controller.runAnimation = Clip("run", 1);
		controller.jumpPoseAnimation = Clip("jump", 0.5f);
		controller.diePoseAnimation = Clip("die", 2);
		controller.PittyAnimationNew = Clip("pitty", 1);
		foreach (AnimationClip clip in new[] { controller.idleAnimation, controller.walkAnimation, controller.runAnimation,
			controller.jumpPoseAnimation, controller.diePoseAnimation, controller.PittyAnimationNew })
			animation.AddClip(clip, clip.name);
		GameObject projectile = Host.Prefab("Projectile");
		projectile.tag = "missile";
		Add<Rigidbody>(projectile).useGravity = false;
		Add<BoxCollider>(projectile).isTrigger = true;
		controller.FireProjecTile = projectile;
		GameObject firePivot = new GameObject("FirePivot");
		firePivot.transform.parent = player.transform;
		firePivot.transform.localPosition = new Vector3(0, 0.5f, 0.5f);
		Add<Renderer>(firePivot);
		controller.FirePivotPoint = firePivot.transform;
		Add<JoyStickController>(player);
		Add<EraSound>(player).AudioClips = new[] { Sound("bonus"), Sound("unused"), Sound("fire"), Sound("jump"), Sound("key") };
		Add<ThirdPersonCameraAdvanced>(player);
		Add<TrailRenderer>(player).enabled = false;
		GameObject foot = Box("Foot", new Vector3(0, 0.1f, 0), new Vector3(0.5f, 0.2f, 0.5f), true);
		foot.transform.parent = player.transform;
		Add<Rigidbody>(foot).isKinematic = true;
		Add<FootEffectController>(foot).Sparkles02Prefab = Host.Prefab("Sparkles");

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		Add<AudioSource>(camera);
		InGameMenuHandler menu = Add<InGameMenuHandler>(camera);
		menu.backgroundMusicClips = new[] { Sound("music") };
		menu.EndEffectPrefab = Host.Prefab("EndEffect");
		// Blank placeholder art, named after the field, so that "show" tells the screens apart.
		foreach (FieldInfo field in typeof(InGameMenuHandler).GetFields())
		{
			if (field.FieldType == typeof(Texture))
				field.SetValue(menu, new Texture2D(1, 1) { name = field.Name });
		}
		Add<CameraFade>(camera);
		Add<FacebookConnector>(camera);

		for (int i = 1; i <= 3; i++)
		{
			GameObject key = Box("Key" + i, new Vector3(0, 1, 10 * i), new Vector3(1, 2, 1), true);
			Add<ChestParticles>(key);
			Add<UniqueID>(key);
		}

		GameObject exit = Box("Exit", new Vector3(0, 1, 40), new Vector3(4, 2, 1), true);
		Add<GameEndingController>(exit).SettingsDefaultEnding.AnimationLength = 1;

		Box("Lava", new Vector3(6, 0.5f, 20), new Vector3(4, 1, 80), true).tag = "Respawn";
	}
}
