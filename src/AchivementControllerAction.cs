/// <summary>
/// The game events AchievementController checks its achievements on.
/// </summary>
public enum AchivementControllerAction
{
	IsLevelLoadedEvent,
	IsLevelCompleted,
	IsChestFoundEvent,
	IsObjectDistroyedEvent,
	ReportJump,
	IsDiedFromLavaEvent,
	IsDiedFromFallingEvent,
	IsDiedFromFallingHighestPlaceEvent,
	SimplyDie
}
