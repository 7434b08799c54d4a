/// <summary>
/// Seven kinds of XML data, numbered 0 to 6 in declaration order.
/// </summary>
public enum XmlDataType {
	PlayerData,
	LevelData,
	WaveData,
	MonsterData,
	SkillData,
	ItemData,
	StrengThenData
}
