/*
 * Plays the game inside levels through the host: it sends key presses, axes and clicks at screen
 * coordinates, advances time and reads what was drawn through Labels, Textures and Host.Drawn. It
 * covers the HUD, the pause menu, the death and time-up screens, the intro camera flight, keys and
 * the exit, and the final ending. Some tests register their own builder for level 01_01 that calls
 * Program.BuildLevel and then adds objects or sets fields before the level starts; others reach
 * into private state by reflection.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Program;

public class InGameTests : TestScene
{
	[Fact]
	public void HudShowsTimeAndKeysAndThePauseMenuContinuesRestartsAndLeaves()
	{
		LoadExampleLevel();
		Host.Run(1);
		Assert.Empty(Host.Errors);
		// With no saved score the HUD shows N/A, and no key has been picked up yet out of the
		// level's three.
		Assert.Contains("Time Left", Labels());
		Assert.Contains("HighScore:  N/A", Labels());
		Assert.Contains("Founded Keys: 0 / 3", Labels());

		Host.PressKey(KeyCode.Escape);
		Host.Run(1.5f);
		// The pause buttons are drawn in this order at y 150, 220 and 290, which the clicks below
		// rely on; the pause also sets timeScale to 0.
		Assert.Equal(new[] { "Continue", "Restart", "Main Menu" }, Labels().FindAll(l => l == "Continue" || l == "Restart" || l == "Main Menu"));
		Assert.Equal(0, Time.timeScale);
		// Continue: the HUD comes back, timeScale returns to 1 and the camera's music plays again.
		Host.Click(50, 150);
		Host.Run(0.1f);
		Assert.Contains("Founded Keys: 0 / 3", Labels());
		Assert.Equal(1, Time.timeScale);
		Assert.True(Camera.main.audio.isPlaying);

		InGameMenuHandler before = Menu;
		Host.PressKey(KeyCode.Escape);
		Host.Run(1.5f);
		// Restart reloads the same level, so a new InGameMenuHandler takes over while the level
		// name stays 01_01.
		Host.Click(50, 220);
		Host.Run(0.1f);
		Assert.NotSame(before, Menu);
		Assert.Equal("01_01", Application.loadedLevelName);

		Host.PressKey(KeyCode.Escape);
		Host.Run(1.5f);
		// Main Menu loads the level selector within one frame.
		Host.Click(50, 290);
		Host.Frame(1f / 30);
		Assert.Equal("menu_level_selector", Application.loadedLevelName);
	}

	[Fact]
	public void ScriptsAddedToBareObjectsRunAsTheSerializerLeavesThem()
	{
		// Scripts go onto empty objects, and the test checks that they add the Camera and
		// BoxCollider they need and find serialized fields as Unity's serializer leaves them: an
		// empty string and an empty array, not null.
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.BackgroundSoundsEnabled, false);
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		Add<InGameMenuHandler>(camera);
		GameEndingController exit = Add<GameEndingController>(new GameObject("Exit"));
		Add<ThirdPersonControllerAdvanced>(new GameObject("Walker"));
		Host.Run(1);
		Assert.Empty(Host.Errors);
		Assert.NotNull(camera.GetComponent<Camera>());
		Assert.NotNull(exit.GetComponent<BoxCollider>());
		Assert.Equal("", exit.SettingsStoryEnding.LoadScene);
		Assert.Empty(exit.enableGOSimpleFinish);
	}

	[Fact]
	public void LavaShowsTheDeathScreenAfterTheDieClipAndTimeRunningOutShowsTimeUp()
	{
		LoadExampleLevel();
		// Holding right for 2.5 seconds walks the player into the lava; the death screen must not
		// be there yet, and exactly one coroutine owned by the controller must be pending, found
		// through the host's private coroutines list and each entry's owner field.
		Host.SetAxis("Horizontal", 1);
		Host.Run(2.5f);
		Assert.DoesNotContain("diedTextTexture", Textures());
		ThirdPersonControllerAdvanced controller = Player.GetComponent<ThirdPersonControllerAdvanced>();
		IList coroutines = (IList)typeof(Host).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Single(coroutines.Cast<object>(), c => ReferenceEquals(Field(c, "owner"), controller));
		Host.Run(2.5f);
		// After the die clip the death screen shows Restart and Main Menu but no Continue.
		Assert.Contains("diedTextTexture", Textures());
		Assert.Equal(new[] { "Restart", "Main Menu" }, Labels().FindAll(l => l == "Continue" || l == "Restart" || l == "Main Menu"));

		NewGame();
		LoadExampleLevel();
		// The round lasts about 180 seconds: nothing at 179, the time-up screen by 181; Escape
		// must not hide it, and the failure is recorded only once.
		Host.Run(179);
		Assert.DoesNotContain("timeUpTexture", Textures());
		Host.Run(2);
		Assert.Contains("timeUpTexture", Textures());
		Host.PressKey(KeyCode.Escape);
		Host.Run(1);
		Assert.Contains("timeUpTexture", Textures());
		Assert.Single((IList)Field(AchievementController.Instance, "LevelsFailed"));
	}

	[Fact]
	public void ADeathAtMinus38OrFasterCountsAsAFallFromTheHighestPlace()
	{
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAchievements, true);
		LoadExampleLevel();
		// A fall at exactly -38 counts as one from the highest place and unlocks
		// FlyWithoutParachute.
		Menu.setDied(DeathTypeEnum.FallToHigh, -38);
		Assert.Equal(1, PlayerPrefs.GetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + "FlyWithoutParachute", 0));

		NewGame();
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAchievements, true);
		LoadExampleLevel();
		// -37.9 is slower than the limit, and the -50 that follows is ignored because the player
		// has already died, so the achievement stays locked and Climber counts one fall only.
		Menu.setDied(DeathTypeEnum.FallToHigh, -37.9f);
		Menu.setDied(DeathTypeEnum.FallToHigh, -50);
		Assert.Equal(0, PlayerPrefs.GetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + "FlyWithoutParachute", 0));
		Assert.Equal(1, PlayerPrefs.GetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + "Climber", 0));
	}

	[Fact]
	public void IntroFlightTakesTheCameraAlongTheTargetsToThePlayerThenReleasesIt()
	{
		GameObject hidden = null;
		// Replaces the 01_01 builder: two CameraAnimationTarget points at height 20 (Target2 at z
		// 30, Target1 at z 20), a CameraAnimationLookTo point at z 20, a bloom on the camera and
		// an object to hide while the flight runs.
		Host.RegisterLevel("01_01", () =>
		{
			Program.BuildLevel();
			Add<FastBloom>(Camera.main.gameObject);
			Menu.StartCameraAnimationSpeed = 3;
			hidden = new GameObject("Hidden");
			Menu.StartCameraAnimationHideObjects = new[] { hidden.transform };
			string[] targets = { "Target2", "Target1" };
			for (int i = 0; i < targets.Length; i++)
			{
				GameObject target = new GameObject(targets[i]);
				target.tag = "CameraAnimationTarget";
				target.transform.position = new Vector3(0, 20, 30 - 10 * i);
			}
			GameObject look = new GameObject("LookTo");
			look.tag = "CameraAnimationLookTo";
			look.transform.position = new Vector3(0, 0, 20);
		});
		Application.LoadLevel("01_01");
		// One second in, the flight is under way: the hidden object is off, the bloom's intensity
		// lies in 0.6 to 2.4 and the camera is still high.
		Host.Run(1);
		Assert.False(hidden.activeSelf);
		Assert.InRange(Camera.main.GetComponent<FastBloom>().intensity, 0.6f, 2.4f);
		Assert.True(Camera.main.transform.position.y > 10);

		// By 3.5 seconds the flight is over: the object is back, the time slider is almost full
		// width (over 245), the bloom has been removed and the camera sits 7 units behind the
		// player in z, within one decimal.
		Host.Run(2.5f);
		Assert.True(hidden.activeSelf);
		Assert.True(Host.Drawn.Find(d => d.Texture == "guiTextureCurrentTimeSlider").Rect.width > 245);
		Assert.Null(Camera.main.GetComponent<FastBloom>());
		Assert.Equal(Player.transform.position.z - 7, Camera.main.transform.position.z, 1);
	}

	[Fact]
	public void WalkingOverTheKeysIntoTheExitCompletesTheRoundWithAScoreAndUnlocksTheLevel()
	{
		LoadExampleLevel();
		Host.SetAxis("Vertical", 1);
		// Walking forward picks up the first key and goes on to the exit; up to 30 frames are
		// allowed for the result screen to appear.
		Host.Run(4);
		Assert.Contains("Founded Keys: 1 / 3", Labels());
		FramesUntil(() => Labels().Contains("New Highscore"), 30);

		int score = ScoreHandler.Instance.GetHighScoreForLevel("01_01").HighScore;
		// The score must lie between the values CalculateScore gives for 180 with 20 and with 5;
		// it is also saved under highscore_01_01 and shown on screen.
		Assert.InRange(score, ScoreHandler.CalculateScore(180, 20), ScoreHandler.CalculateScore(180, 5));
		Assert.Equal(score, PlayerPrefs.GetInt("highscore_01_01", 0));
		Assert.Contains(score.ToString(), Labels());
		Drawn title = Host.Drawn.Find(d => d.Text == "New Highscore");
		// Compared as text, so only the colour as ToString prints it has to match.
		Assert.Equal(new Color(1, 0.47f, 0.03f, 1).ToString(), title.Color.ToString());
		Assert.True(SettingsManager.Instance.IsLevelUnlocked("01_01"));
		Assert.Null(GameObject.Find("Key1"));
		Assert.False(Player.GetComponent<JoyStickController>().GetCurrentJumpPad().enabled);
	}

	[Fact]
	public void AKeyCountsOnceAndTheExitNeedsEveryKey()
	{
		LoadExampleLevel();
		Host.SetAxis("Vertical", 1);
		// After the first key is picked up, the player is set back to z 5 and walks over the same
		// spot again; the count must stay at one.
		FramesUntil(() => Labels().Contains("Founded Keys: 1 / 3"), 10);
		Player.transform.position = new Vector3(0, 1, 5);
		FramesUntil(() => Player.transform.position.z >= 12, 20);
		Assert.Contains("Founded Keys: 1 / 3", Labels());

		Host.SetAxis("Vertical", 0);
		// Standing at the exit with only one key completes nothing: the level stays locked and no
		// highscore screen appears.
		Player.transform.position = new Vector3(0, 1, 40);
		Host.Run(2);
		Assert.False(SettingsManager.Instance.IsLevelUnlocked("01_01"));
		Assert.DoesNotContain("New Highscore", Labels());
		// Each key's UniqueID is 32 upper-case hex digits, and two keys get different ids.
		Assert.Matches("^[0-9A-F]{32}$", GameObject.Find("Key2").GetComponent<UniqueID>().GetID());
		Assert.NotEqual(GameObject.Find("Key2").GetComponent<UniqueID>().GetID(), GameObject.Find("Key3").GetComponent<UniqueID>().GetID());
	}

	[Fact]
	public void FinalEndingPlaysTheEndingClipStartsTheFogAndLoadsTheEndScene()
	{
		// Makes the exit the final ending: it loads story_end, has an inactive explosion to show
		// and a wall to destroy, and the camera gets a fog controller and the player an ending
		// animator.
		Host.RegisterLevel("01_01", () =>
		{
			Program.BuildLevel();
			GameEndingController ending = GameObject.Find("Exit").GetComponent<GameEndingController>();
			ending.IsFinalLevelGroupEnding = true;
			ending.SettingsStoryEnding.LoadScene = "story_end";
			ending.SettingsStoryEnding.ExitDoorExplosion = new GameObject("Explosion").transform;
			ending.SettingsStoryEnding.ExitDoorToDistroy = new GameObject("Wall").transform;
			ending.SettingsStoryEnding.ExitDoorExplosion.gameObject.SetActive(false);
			Add<FogAnimationController>(Camera.main.gameObject).targetFogDensity = 1;
			FinalEndingEraAnimator animator = Add<FinalEndingEraAnimator>(Player);
			animator.EndingAnimation = new AnimationClip { name = "ending" };
		});
		Application.LoadLevel("01_01");
		Host.Run(0.5f);
		// The animator waits disabled until the ending starts.
		Assert.False(Player.GetComponent<FinalEndingEraAnimator>().enabled);
		Host.SetAxis("Vertical", 1);
		// In Unity, GameObject.Find sees only active objects, so this waits until the ending has
		// switched the explosion on.
		FramesUntil(() => GameObject.Find("Explosion"), 30);

		Host.Run(3.5f);
		// About 3.5 seconds later the ending clip plays, the fog has started to thicken, the wall
		// is gone and the level counts as unlocked; after nine more seconds story_end is the
		// loaded level.
		Assert.True(Player.GetComponent<FinalEndingEraAnimator>().enabled);
		Assert.True(Player.GetComponent<Animation>().IsPlaying("ending"));
		Assert.True(RenderSettings.fogDensity > 0);
		Assert.Null(GameObject.Find("Wall"));
		Assert.True(SettingsManager.Instance.IsLevelUnlocked("01_01"));
		Host.Run(9);
		Assert.Equal("story_end", Application.loadedLevelName);
	}
}
