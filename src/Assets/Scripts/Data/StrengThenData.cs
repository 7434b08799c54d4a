/// <summary>
/// 强化一级的花费 (表 StrengThenData)
/// </summary>
public class StrengThenData
{
    public int goldCost;
    public int diamondCost;
}
