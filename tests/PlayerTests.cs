/*
 * Moves the example level's player through touch input, keyboard axes, falls and a speed boost.
 * Drag sends one touch for a finger and then runs a frame, so each phase is handled before the
 * next is sent. Distinct finger ids keep the stick touch apart from the jump and fire touches.
 */
using UnityEngine;
using Xunit;
using static Program;

public class PlayerTests : TestScene
{
	static void Drag(int finger, float x, float y, TouchPhase phase)
	{
		Host.Touch(new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase });
		Host.Frame(1f / 30);
	}

	[Fact]
	public void StickMovesThePlayerAndThePadsJumpAndFireUntilThePauseKey()
	{
		LoadExampleLevel();
		// A touch at the lower left is dragged up for sixty frames. The player is expected to have
		// moved beyond z 2 while x stays near 0.
		Drag(1, 100, 100, TouchPhase.Began);
		for (int i = 0; i < 60; i++)
			Drag(1, 100, 200, TouchPhase.Moved);
		Assert.True(Player.transform.position.z > 2);
		Assert.Equal(0, Player.transform.position.x, 1);
		Drag(1, 100, 200, TouchPhase.Ended);
		Host.Run(1);

		float highest = 0;
		// A touch at the lower right is expected to jump. Within ten frames the height must pass
		// 1.2, and the jump animation must be playing on the fourth.
		Drag(2, 1180, 100, TouchPhase.Began);
		for (int i = 0; i < 10; i++)
		{
			Host.Frame(1f / 30);
			highest = System.Math.Max(highest, Player.transform.position.y);
			if (i == 3)
				Assert.True(Player.GetComponent<Animation>().IsPlaying("jump"));
		}
		Assert.True(highest > 1.2f);
		Assert.True(AchievementController.Instance.HasJumped);

		// A touch at 980 is expected to fire a projectile, with the jump and fire sounds recorded
		// in that order.
		Drag(3, 980, 100, TouchPhase.Began);
		Assert.NotNull(GameObject.Find("Projectile(Clone)"));
		Assert.Equal(new[] { "jump", "fire" }, Host.Sounds.FindAll(s => s == "jump" || s == "fire"));

		AAJoyStickController stick = GameObject.Find("JoyStick").GetComponent<AAJoyStickController>();
		Drag(4, 100, 100, TouchPhase.Began);
		Drag(4, 100, 150, TouchPhase.Moved);
		// A 50-unit upward drag is expected to read 0.5 on the stick's y output.
		Assert.Equal(0.5f, stick.outputXY.y, 2);
		// After escape, the stick output must stay zero however far the finger moves.
		Host.PressKey(KeyCode.Escape);
		Drag(4, 100, 200, TouchPhase.Moved);
		Drag(4, 100, 200, TouchPhase.Moved);
		Assert.Equal(Vector2.zero, stick.outputXY);
	}

	[Fact]
	public void KeyboardAxesMoveThePlayerRelativeToTheCameraThatFollowsIt()
	{
		LoadExampleLevel();
		// The camera is expected to stay at the player's x, 7 behind in z and 3 above in y.
		Host.SetAxis("Horizontal", 1);
		Host.Run(2);
		Vector3 player = Player.transform.position;
		Vector3 camera = Camera.main.transform.position;
		Assert.True(player.x > 1);
		Assert.Equal(player.x, camera.x, 1);
		Assert.Equal(player.z - 7, camera.z, 1);
		Assert.Equal(player.y + 3, camera.y, 1);
	}

	[Fact]
	public void AFallFromTooHighKillsOnLandingAndOneFromVeryHighIsReportedAsSuch()
	{
		// Achievements are off by default, so they are enabled first for the counts below to be
		// stored.
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAchievements, true);
		LoadExampleLevel();
		// A drop from height 8 must not kill. A drop from 16 must show Restart without Continue,
		// count 1 toward Climber and leave FlyWithoutParachute locked.
		Player.transform.position = new Vector3(0, 8, 0);
		Host.Run(1);
		Assert.DoesNotContain("Restart", Labels());
		Player.transform.position = new Vector3(0, 16, 0);
		Host.Run(5);
		Assert.Contains("Restart", Labels());
		Assert.DoesNotContain("Continue", Labels());
		Assert.Equal(1, PlayerPrefs.GetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + "Climber", 0));
		Assert.Equal(0, PlayerPrefs.GetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + "FlyWithoutParachute", 0));

		// After a click, a fall from height 61 is expected to unlock FlyWithoutParachute.
		Host.Click(50, 150);
		Host.Run(0.1f);
		Player.transform.position = new Vector3(0, 61, 0);
		Host.Run(5);
		Assert.Equal(1, PlayerPrefs.GetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + "FlyWithoutParachute", 0));
	}

	[Fact]
	public void ExtraSpeedDoublesTheSpeedWithTheTrailForItsTime()
	{
		LoadExampleLevel();
		ThirdPersonControllerAdvanced controller = Player.GetComponent<ThirdPersonControllerAdvanced>();
		// A factor of 2 doubles the walk speed from 2 to 4 and turns the trail on. After 2.1
		// seconds both are back to how they were.
		controller.SetExtraSpeed(2);
		Host.Frame(1f / 30);
		Assert.Equal(4, controller.walkSpeed);
		Assert.True(Player.GetComponent<TrailRenderer>().enabled);
		Host.Run(2.1f);
		Assert.Equal(2, controller.walkSpeed);
		Assert.False(Player.GetComponent<TrailRenderer>().enabled);
	}
}
