public enum LevelType
{
	Defense,
	Offense,
	Boss
}
