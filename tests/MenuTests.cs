/*
 * Drives each menu screen's GUI component through the host. A component is added to a tagged main
 * camera, and one frame runs so it draws. A click or key press is fed in, and a second frame lets
 * the component react before the loaded level name, the quit flag or the drawn textures are
 * checked. Each test starts from the empty scene and settings that the base class constructor sets
 * up, so any unlock or loader state a test needs is created inside it.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Program;

public class MenuTests : TestScene
{
	/// <summary>
	/// Tags the camera MainCamera so that Camera.main, and lookups by that tag, find it.
	/// </summary>
	static GameObject MenuCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		return camera;
	}

	[Fact]
	public void MainMenuButtonsLoadTheirScreensAndEscapeQuits()
	{
		Add<MainMenuGUI>(MenuCamera());
		// A frame runs before the input so the menu has drawn once, and another runs after it so
		// the menu handles the input before the level name is read.
		Host.Frame(1f / 30);
		Host.Click(640, 388);
		Host.Frame(1f / 30);
		Assert.Equal("menu_level_selector", Application.loadedLevelName);

		Add<MainMenuGUI>(MenuCamera());
		Host.Frame(1f / 30);
		Host.Click(1205, 725);
		Host.Frame(1f / 30);
		Assert.Equal("settings", Application.loadedLevelName);

		Add<MainMenuGUI>(MenuCamera());
		Host.Frame(1f / 30);
		// On the main menu, escape is expected to ask the host to quit rather than load a level.
		Host.PressKey(KeyCode.Escape);
		Host.Frame(1f / 30);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LevelSelectorOpensALevelOnceTheOneBeforeIsUnlocked()
	{
		// Only 01_01 is unlocked. A cube counts as active when its own level or the level before
		// it is unlocked, so 01_01 and 01_02 open while 01_03 and 02_01 stay locked.
		SettingsManager.Instance.UnlockLevel("01_01");
		LevelSelectorMenuItemBehaviour[] cubes = new LevelSelectorMenuItemBehaviour[4];
		string[] names = { "Menu_Cube_01_01", "Menu_Cube_01_02", "Menu_Cube_01_03", "Menu_Cube_02_01" };
		for (int i = 0; i < names.Length; i++)
		{
			// The cube's level comes from its object name, so Menu_Cube_01_03 yields 01_03, as
			// getLevelName shows below.
			GameObject cube = new GameObject(names[i]);
			// The Renderer must exist before the behaviour so that the locked or unlocked material
			// can be set on it.
			Add<Renderer>(cube);
			cubes[i] = Add<LevelSelectorMenuItemBehaviour>(cube);
		}
		Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(cubes, c => c.getIsActive()));
		Assert.Equal("Menu_Cube_Material", cubes[1].renderer.material.name);
		Assert.Equal("Menu_Cube_Material_Locked", cubes[2].renderer.material.name);
		Assert.Equal("01_03", cubes[2].getLevelName());

		GameObject camera = MenuCamera();
		Add<LevelSelectorCameraGUI>(camera);
		ModalWindow window = Add<ModalWindow>(camera);
		Host.Frame(1f / 30);
		// Escape here closes the modal window without loading anything, so the level name stays
		// empty.
		Host.PressKey(KeyCode.Escape);
		Host.Frame(1f / 30);
		Assert.False(window.IsWindowDisplayed);
		Assert.Equal("", Application.loadedLevelName);

		// A click at these coordinates is expected to return to menu_main.
		Host.Click(1227, 747);
		Host.Frame(1f / 30);
		Assert.Equal("menu_main", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingScreenLoadsTheNewestLoadersLevelAndKeepsTheLoader()
	{
		// Both loaders carry the LevelLoader tag. The older one also has a LevelStatusEngine and
		// runs for half a second before the newer one exists.
		GameObject older = new GameObject("SceneLoader");
		older.tag = "LevelLoader";
		Add<SceneLoaderEngine>(older).setLevelNameToLoad("01_02");
		Add<LevelStatusEngine>(older);
		Host.Run(0.5f);

		GameObject newer = new GameObject("SceneLoader");
		newer.tag = "LevelLoader";
		Add<SceneLoaderEngine>(newer).levelNameToLoad = "01_03";
		GameObject camera = MenuCamera();
		// The loading screen is expected to take 01_03 from the newest loader rather than 01_02
		// from the older one. It should also destroy the older loader and its own camera, and keep
		// the newer loader.
		Add<LoadScene>(camera);
		Add<LoadSceneGUI>(camera);
		Host.Frame(1f / 30);

		Assert.Contains(Textures(), t => t != null && t.StartsWith("Arena_Still_Image_0"));
		Assert.Equal("01_03", Application.loadedLevelName);
		Assert.True(newer);
		Assert.False(older);
		Assert.False(camera);
	}

	[Fact]
	public void StorySlidesToTheFifthImageAndTheStartButtonLoadsTheFirstLevel()
	{
		// This loader is untagged and has no level set, yet the start button is expected to load
		// 01_01.
		GameObject loader = new GameObject("SceneLoader");
		Add<SceneLoaderEngine>(loader);
		Add<StoryHandler>(MenuCamera());
		Host.Run(1);
		// Four clicks, each followed by three seconds for the slide, step from the first image to
		// story_5_final.
		for (int slide = 0; slide < 4; slide++)
		{
			Host.Click(100, 100);
			Host.Run(3);
		}
		Assert.Contains("story_5_final", Textures());

		Host.Click(640, 400);
		Host.Run(0.5f);
		Assert.Equal("01_01", Application.loadedLevelName);
	}

	[Fact]
	public void ExpansionScreenIsSkippedOffAndroidAndLoadsAnExpansionFoundOnAndroid()
	{
		// Off Android, the expansion screen is expected to go to menu_main within one frame.
		Add<OBBDownloader>(MenuCamera());
		Host.Frame(1f / 30);
		Assert.Equal("menu_main", Application.loadedLevelName);

		// The expansion file goes into a temporary folder named by EXPANSION_FILE_PATH. The
		// finally block clears the variable and deletes the folder so later tests do not find
		// them.
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(folder, "main.1.game.obb"), "data");
		System.Environment.SetEnvironmentVariable("EXPANSION_FILE_PATH", folder);
		try
		{
			// The reset clears the menu_main load from above, which would otherwise satisfy the
			// wait at once.
			Host.Reset();
			Host.Platform = RuntimePlatform.Android;
			Add<OBBDownloader>(MenuCamera());
			RunUntil(() => Application.loadedLevelName == "menu_main");
			Assert.Empty(Host.Errors);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("EXPANSION_FILE_PATH", null);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ExpansionScreenOnAndroidWithoutAnExpansionWaitsForTheDownload()
	{
		// On Android with no expansion file, no level may load even after a click, and the log
		// must say that nothing is fetched.
		Host.Platform = RuntimePlatform.Android;
		Add<OBBDownloader>(MenuCamera());
		Host.Run(1);
		Host.Click(640, 400);
		Host.Run(2);
		Assert.Equal("", Application.loadedLevelName);
		Assert.Contains(Host.Log, line => line.Contains("nothing is fetched"));
	}

	[Fact]
	public void RoundCompleteScreenContinuesToTheNextLevelAndEscapeGoesToTheMenu()
	{
		// The click loads whatever NextLevelToLoad holds. The second screen leaves it unset and
		// uses escape, which is expected to go to menu_main.
		Add<RoundCompleteCameraGUI>(MenuCamera()).NextLevelToLoad = "01_02";
		Host.Frame(1f / 30);
		Host.Click(640, 400);
		Host.Frame(1f / 30);
		Assert.Equal("01_02", Application.loadedLevelName);

		Add<RoundCompleteCameraGUI>(MenuCamera());
		Host.Frame(1f / 30);
		Host.PressKey(KeyCode.Escape);
		Host.Frame(1f / 30);
		Assert.Equal("menu_main", Application.loadedLevelName);
	}
}
