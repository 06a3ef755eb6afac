/// <summary>
/// How the player died; InGameMenuHandler.setDied reports each kind to the achievements.
/// </summary>
public enum DeathTypeEnum
{
	FallToHigh,
	Lava,
	FallingObject
}
