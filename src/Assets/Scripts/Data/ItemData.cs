/*
 * Plain row of the item table: the stats an item grants, its gold and diamond prices, and the IDs
 * of skills it carries.
 */
using System.Collections.Generic;

/// <summary>
/// 道具数据 (表 ItemData)
/// </summary>
public class ItemData
{
    public ItemType type;
    public string itemName;
    public string descrition;
    public string specialAbility;
    public int attack;
    public int armor;
    public int hp;
    public int goldCost;        //-1 不能用金币购买
    public int diamondCost;     //-1 不能用钻石购买
    public float drinkBlood;
    public float criticalRate;
    public float speed;
    public float attackSpeed;
    public float mpRegen;
    /// <summary>
    /// IDs of the skills tied to this item.
    /// </summary>
    public List<string> skillID;
}
