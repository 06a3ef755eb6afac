/// <summary>
/// The achievements of the game; Achievement maps each to its id and needed value.
/// </summary>
public enum AchievementType
{
	ActionMan,
	ActionManJunior,
	BigFan,
	BunnyHop,
	Climber,
	DesperateFun,
	FlyWithoutParachute,
	HardToClimb,
	FastActionMan,
	HotCuriosity,
	HowToJump,
	HowToShot,
	Immortality,
	Lonely,
	MultiPlayer,
	NeverMind,
	TooFast,
	TooHigh,
	TooHot,
	TreasureHunter
}
