/// <summary>
/// Keys of the settings SettingsManager keeps in the PlayerPrefs; each is stored under its name.
/// </summary>
public enum SettingsKeyEnum
{
	BackgroundSoundsEnabled,
	SoundEffectsEnabled,
	HelpFindingHiddenObjects,
	EnableSSAO,
	EnableAntiAliasing,
	EnableAchievements,
	IsConnectedToFacebook,
	CurrentFacebookUserName,
	CanPostHighScoresOnFacebook,
	CanPostScoresOnFacebook,
	PlayerUniqueID
}
