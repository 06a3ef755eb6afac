/*
 * Checks SettingsManager against emptied PlayerPrefs: the default flags, saving a flag, a player
 * id of 32 lowercase hex digits that repeats on the next call, and per-level unlocks. It also
 * checks that the background sound controller silences music when background sounds are off.
 */
using UnityEngine;
using Xunit;
using static Program;

public class SettingsTests : TestScene
{
	[Fact]
	public void DefaultsPlayerIdAndLevelUnlocksAreKept()
	{
		SettingsManager settings = SettingsManager.Instance;
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled));
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled));
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects));
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.EnableSSAO));
		Assert.False(settings.GetBoolSettings(SettingsKeyEnum.EnableAchievements));
		Assert.False(settings.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing));
		Assert.False(settings.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook));
		Assert.Equal(GameVersion.FullVersion, settings.GetCurrentGameVersion());

		settings.SaveSetting(SettingsKeyEnum.SoundEffectsEnabled, false);
		Assert.False(settings.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled));

		string id = settings.GetPlayerID();
		Assert.Matches("^[0-9a-f]{32}$", id);
		Assert.Equal(id, settings.GetPlayerID());

		// Unlocking 01_05 must leave the following level 01_06 locked.
		settings.UnlockLevel("01_05");
		Assert.True(settings.IsLevelUnlocked("01_05"));
		Assert.False(settings.IsLevelUnlocked("01_06"));
	}

	[Fact]
	public void WithBackgroundSoundsOffTheMusicStops()
	{
		// The setting is saved before the level loads. The controller must then stop both the
		// source already playing and the main camera's audio, and no music sound may be recorded.
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.BackgroundSoundsEnabled, false);
		LoadExampleLevel();
		GameObject music = new GameObject("Music");
		AudioSource source = Add<AudioSource>(music);
		source.Play();
		Add<BGSoundController>(music);
		Host.Frame(1f / 30);
		Assert.False(source.isPlaying);
		Assert.False(Camera.main.audio.isPlaying);
		Assert.DoesNotContain("music", Host.Sounds);
	}
}
