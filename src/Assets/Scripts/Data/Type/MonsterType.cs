/// <summary>
/// Four monster ranks; Normal is zero, so it is the default.
/// </summary>
public enum MonsterType {
	Normal,
	Elite,
	Boss,
	SmallBoss
}
