/*
 * Plain row of the level table: its type, wave IDs, the items and skills it unlocks, and item
 * drops with their rates.
 */
using System.Collections.Generic;

/// <summary>
/// 关卡数据 (表 LevelDate)
/// </summary>
public class LevelData
{
    public LevelType type;
    public List<string> waveIDs;
    public List<string> unLockItemIDs;
    public List<string> unLockSkillIDs;
    public List<string> itemDropsIDs;
    public List<float> itemDropsRates;
}
