/// <summary>
/// 新玩家的默认存档 (PlayerPrefs 中没有记录时 DataManageSystem 使用的值)
/// </summary>
public class PlayerInitDataT
{
    /// <summary>
    /// These values are held as strings, while PlayerData keeps the matching upgrade levels as
    /// ints.
    /// </summary>
    public string strength;
    public string health;
    public string agility;
    public string magic;
    public string wallArmor;
    public string wallHealth;
    public string wrap;
    public string assault;
    public string earthquake;
    public string tornado;
    public string playerArm;
    public string playerWea;
    public string playerIte;
    public string playerUIte;
    public string gold;
    public string diamond;
    public string level;
    public string skill;
    /// <summary>
    /// The only non-string field here, giving the starting auto-fight count directly as an int.
    /// </summary>
    public int autoFightNum;
}
