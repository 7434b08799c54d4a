using System.Collections.Generic;

/// <summary>
/// 玩家存档数据 (DataManageSystem 从 PlayerPrefs/PlayerData.xml 读写)
/// </summary>
public class PlayerData
{
    //强化等级 0..50
    public int strength;
    public int health;
    public int agility;
    public int magic;
    public int wallArmor;
    public int wallHealth;
    public int wrap;
    public int assault;
    public int earthquake;
    public int tornado;

    public int gold;
    public int diamond;
    public int autoFightNum;            //剩余自动战斗次数

    public List<string> currentItemIDs; //当前装备: [0]盔甲 [1]武器
    public List<string> itemIDs;        //已拥有的道具
    public List<string> unLockItemIDs;  //已解锁(背包中可见)的道具
    public List<string> currentSkillIDs;

    //关卡状态: 下标 = 地图 * 10 + 关卡 - 1; "Lock" "New" "NA" 或评分 "S".."E"
    public string[] levelData;

    public PlayerData()
    {
        // 50 slots fit five maps of ten levels using map * 10 + level - 1, with map 0..4 and level
        // 1..10. For example, map 2 level 3 is slot 22.
        levelData = new string[50];
    }
}
