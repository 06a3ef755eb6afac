/// <summary>
/// The editions of the game; SettingsManager.GetCurrentGameVersion names the one this build is.
/// </summary>
public enum GameVersion
{
	FullVersion,
	AdVersion,
	TrialVersion,
	XMAS
}
