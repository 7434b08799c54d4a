/// <summary>
/// 角色基础属性 (Constant.PlayerBaseAttribute)
/// </summary>
public class PlayerAttribute
{
    public int attPower;
    public int armor;
    public int hp;
    public int mp;
    /// <summary>
    /// For example, mpRegen 0.05 with a max MP of 200 restores 10 MP per second.
    /// </summary>
    public float mpRegen;       //每秒回复 MaxMp 的比例
    public float dodgeRate;
    public float attSpeed;
    public float speed;
    public float criticalRate;
    public float attRange;
}
