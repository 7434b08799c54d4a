/*
 * Plain row of the monster table: animation name, type, combat stats, gold reward, skill IDs and
 * names of its AI scripts.
 */
using System.Collections.Generic;

/// <summary>
/// 怪物数据 (表 MonsterData)
/// </summary>
public class MonsterData
{
    public string animName;
    public MonsterType type;
    public int attack;
    public int armor;
    public int hp;
    public int range;
    public int mp;
    public int mpRegen;
    public int speed;
    public int gold;
    public float dodgeRate;
    public float attSpeed;
    public float criticlRate;
    public List<string> skillIDs;
    public List<string> aiScriptNames;
}
