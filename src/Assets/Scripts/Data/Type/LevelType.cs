/// <summary>
/// Three level kinds; SindeScene is zero, so it is the default.
/// </summary>
public enum LevelType
{
	SindeScene,
	Offense,
	Boss
}
