/*
 * Checks the achievement rules of AchievementController by reading the PlayerPrefs keys it saves
 * under SettingsManager's prefixes: an unlocked flag of 1 per achievement and a current value per
 * counter. Each test drives deaths, completions, jumps or explosions, either straight on the
 * controller or through a loaded level, and then reads those keys back. The constructor enables
 * achievements and runs one second before any test body. Published lists the ids passed to the
 * Android GameCenter unlock call, in the order the calls were recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Program;

public class AchievementTests : TestScene
{
	public AchievementTests()
	{
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAchievements, true);
		Host.Run(1);
	}

	static bool Unlocked(string id)
	{
		// A key that was never written reads as 0, so a missing flag counts as locked.
		return PlayerPrefs.GetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + id, 0) == 1;
	}

	static List<string> Published()
	{
		// Keeps only the unlock calls and takes each one's first argument as the achievement id.
		return Host.AndroidCalls.FindAll(c => c.Method == "GameCenter_UnlockAchivement").ConvertAll(c => (string)c.Args[0]);
	}

	[Fact]
	public void ARoundWithoutJumpingOrFiringUnlocksSavesAndPublishesThoseAchievements()
	{
		GameObject menu = new GameObject("Main Menu");
		Add<MainMenuGUI>(menu);
		CompleteRound();
		Assert.Equal(1, PlayerPrefs.GetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + "BigFan", 0));

		Assert.True(Unlocked("HowToJump"));
		Assert.True(Unlocked("HowToShot"));
		Assert.True(Unlocked("TreasureHunter"));
		// TooFast is filtered out so the check holds whichever way that one goes; the remaining
		// ids must come in exactly this order.
		Assert.Equal(new[] { "TreasureHunter", "HowToJump", "HowToShot" }, Published().FindAll(id => id != "TooFast"));
	}

	[Fact]
	public void AchievementsAreOffUntilTheSettingEnablesThem()
	{
		NewGame();
		AchievementController.Instance.CompleteLevel("01_01");
		AchievementController.Instance.DieFromFallingFromHighestPlace("01_01");
		Assert.False(Unlocked("HowToJump"));
		Assert.False(Unlocked("FlyWithoutParachute"));
	}

	[Fact]
	public void HardToClimbCountsOnlyTheLatestRunOfFailuresOnOneLevel()
	{
		AchievementController controller = AchievementController.Instance;
		// Worked through: the four A failures form a run of four, B breaks it, and the last A
		// starts a new run of one, so HardToClimb stays locked while NeverMind is already unlocked
		// after these six failures; four more A failures make the run five and unlock it.
		foreach (string level in new[] { "A", "A", "A", "A", "B", "A" })
			controller.DieFromTime(level);
		Assert.False(Unlocked("HardToClimb"));
		Assert.True(Unlocked("NeverMind"));
		for (int i = 0; i < 4; i++)
			controller.DieFromTime("A");
		Assert.True(Unlocked("HardToClimb"));
	}

	[Fact]
	public void ImmortalityNeedsFiveCompletionsWithoutADeath()
	{
		AchievementController controller = AchievementController.Instance;
		// The death after four completions starts the count over, so four further completions are
		// not enough and only the fifth unlocks Immortality.
		for (int i = 0; i < 4; i++)
			controller.CompleteLevel("A");
		controller.DieFromTime("A");
		for (int i = 0; i < 4; i++)
			controller.CompleteLevel("A");
		Assert.False(Unlocked("Immortality"));
		controller.CompleteLevel("A");
		Assert.True(Unlocked("Immortality"));
	}

	[Fact]
	public void TooHighAndTooHotNeedTheLastFiveFailuresToBeOfTheirKind()
	{
		AchievementController controller = AchievementController.Instance;
		// The last five failures here are fall, fall, fall, time, highest-place fall, so TooHigh
		// stays locked; after four more falls they are highest-place, fall, fall, fall, fall,
		// which counts. Climber reaches 9 because the highest-place fall counts as a fall
		// alongside the eight plain ones.
		for (int i = 0; i < 4; i++)
			controller.DieFromFalling("A");
		controller.DieFromTime("B");
		controller.DieFromFallingFromHighestPlace("A");
		Assert.False(Unlocked("TooHigh"));
		for (int i = 0; i < 4; i++)
			controller.DieFromFalling("A");
		Assert.True(Unlocked("TooHigh"));
		Assert.Equal(9, PlayerPrefs.GetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + "Climber", 0));

		for (int i = 0; i < 4; i++)
			controller.DieFromLava("C");
		Assert.False(Unlocked("TooHot"));
		controller.DieFromLava("C");
		Assert.True(Unlocked("TooHot"));
		Assert.Equal(5, PlayerPrefs.GetFloat(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_CURRENT_VALUE + "HotCuriosity", 0));
	}

	[Fact]
	public void BunnyHopNeedsItsFiftyJumpsWithinOneTry()
	{
		// Thirty jumps, then running past the level's time limit ends the try, and the click at
		// 50,150 starts a new one; twenty jumps there make fifty in all but not in one try, and
		// thirty more make fifty within the new try.
		LoadExampleLevel();
		Jump(30);
		Host.Run(181);
		Host.Click(50, 150);
		Host.Run(0.1f);
		Jump(20);
		Assert.False(Unlocked("BunnyHop"));
		Jump(30);
		Assert.True(Unlocked("BunnyHop"));
	}

	static void Jump(int times)
	{
		for (int i = 0; i < times; i++)
		{
			Host.PressButton("Jump");
			// One frame per press, because the host clears the button's down state at the end of
			// each frame, so every press reads as a new jump.
			Host.Frame(1f / 30);
		}
	}

	[Fact]
	public void ExplosionsUnlockWhenAllOrTwoWithinASecondAreBlownUp()
	{
		AchievementController controller = AchievementController.Instance;
		// The three barrels make the level's full set of targets, so the third explosion is also
		// the last one.
		var barrels = new List<AchivementAction<BarelExplosion>> { new AchivementAction<BarelExplosion>(null, 1), new AchivementAction<BarelExplosion>(null, 1), new AchivementAction<BarelExplosion>(null, 1) };
		controller.LoadLevel("A", barrels, new List<AchivementAction<ChestParticles>>());
		// The second explosion comes 1.5 seconds after the first, too late for FastActionMan; the
		// third comes 0.5 seconds after the second, which unlocks FastActionMan, and blowing up
		// all three unlocks ActionMan.
		controller.ExplodeObject(null);
		Host.Run(1.5f);
		controller.ExplodeObject(null);
		Assert.False(Unlocked("FastActionMan"));
		Assert.False(Unlocked("ActionMan"));
		Host.Run(0.5f);
		controller.ExplodeObject(null);
		Assert.True(Unlocked("FastActionMan"));
		Assert.True(Unlocked("ActionMan"));
	}

	[Fact]
	public void UnlockedAchievementsAreLoadedAndNotCheckedAgain()
	{
		Add<MainMenuGUI>(new GameObject("Main Menu"));
		AchievementController.Instance.DieFromFallingFromHighestPlace("A");
		Assert.Single(Published(), "FlyWithoutParachute");
		// The second half starts from a fresh game with the flag already saved as 1, so
		// MainMenuGUI loads it as unlocked, and the same death publishes nothing.
		NewGame();
		PlayerPrefs.SetInt(SettingsManager.ACHIEVEMENT_SAVE_ACHIEVEMENT_IS_UNLOCKED + "FlyWithoutParachute", 1);
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAchievements, true);
		Add<MainMenuGUI>(new GameObject("Main Menu"));
		AchievementController.Instance.DieFromFallingFromHighestPlace("A");
		Assert.Empty(Published());
	}
}
