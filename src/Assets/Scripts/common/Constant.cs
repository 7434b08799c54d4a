using UnityEngine;

/// <summary>
/// Game tuning values, defaults for a new player, pay codes and the one-time flags kept in PlayerPrefs.
/// Lengths are in scene units (pixels, a screen is 1280 wide), times in seconds.
/// </summary>
public static class Constant
{
    #region Tuning

    public static float gameSpeed = 1f;                 //Time.timeScale of a running level: 1 or 2 (0 = paused)

    public const int maxMonsterCountInScene = 10;       //no new spawn while this many monsters are alive
    public const float attackModelTime = 60f;           //time limit of one offense screen when WaveTime is -1
    public const float attackModelWidth = 2560f;        //width of one offense screen (two camera widths: the camera follows the hero)
    public const float viewRange = 600f;                //a monster keeps the hero as target within this distance
    public const float bottomBound = 100f;              //a role below this height dies (under the ground line at 240)
    public const float bulletLiveTime = 3f;             //a bullet returns to the pool after this time
    public const float normalAttackColdDown = 1.5f;     //monsters' normal attack gap (the hero has none)

    public const float basicCriMul = 2f;                //critical hit damage multiplier
    public const float basicAttackRandomRange = 0.1f;   //damage varies by +-10%
    public const float breakHpPercent = 0.1f;           //a hit above this share of MaxHp knocks the target back
    public const float norHitX = 200f;                  //knock power (velocity, px/s) of a heavy hit
    public const float norHitY = 200f;
    public const float earHitX = 250f;                  //knock power of the earthquake slash
    public const float earHitY = 350f;

    public const float rollSpeedScale = 2f;             //roll moves at hero speed x this
    public const float assaultSpeedScale = 3f;          //assault dash
    public const float tornadoSpeedScale = 0.5f;        //moving while spinning
    public const float tornadoAttackSpeedScale = 0.5f;  //share of the attack speed bonus applied to the tornado animation

    public static readonly PlayerAttribute PlayerBaseAttribute = new PlayerAttribute
    {
        attPower = 30,
        armor = 5,
        hp = 500,
        mp = 100,
        mpRegen = 0.02f,
        dodgeRate = 0.05f,
        attSpeed = 1f,
        speed = 300f,
        criticalRate = 0.05f,
        attRange = 150f
    };

    #endregion

    //a new player: no upgrades, no gear, only the roll (skill 001), 3 free auto fights, only the first level of the first map open
    public static readonly PlayerInitDataT PlayerInitData = new PlayerInitDataT
    {
        strength = "0",
        health = "0",
        agility = "0",
        magic = "0",
        wallArmor = "0",
        wallHealth = "0",
        wrap = "0",
        assault = "0",
        earthquake = "0",
        tornado = "0",
        playerArm = "-1",
        playerWea = "-1",
        playerIte = "-1",
        playerUIte = "-1",
        gold = "0",
        diamond = "0",
        level = "New" + string.Concat(System.Linq.Enumerable.Repeat(",Lock", 49)),
        skill = "001",
        autoFightNum = 3
    };

    #region Pay points (product codes handed to the pay SDK)

    public const string payCode1 = "001";
    public const string payCode2 = "002";
    public const string payCode3 = "003";
    public const string payCode4 = "004";
    public const string payCode5 = "005";
    public const string payCode6 = "006";
    public const string payCode7 = "007";
    public const string payCode8 = "008";
    public const string payCode9 = "009";

    #endregion

    #region Flags kept in PlayerPrefs

    public static bool IsFinishPracticeLevel
    {
        get { return PlayerPrefs.GetInt("IsFinishPracticeLevel", 0) != 0; }
        set { PlayerPrefs.SetInt("IsFinishPracticeLevel", value ? 1 : 0); }
    }

    public static bool IsFinishTeach01
    {
        get { return PlayerPrefs.GetInt("IsFinishTeach01", 0) != 0; }
        set { PlayerPrefs.SetInt("IsFinishTeach01", value ? 1 : 0); }
    }

    public static bool IsFinishTeach02
    {
        get { return PlayerPrefs.GetInt("IsFinishTeach02", 0) != 0; }
        set { PlayerPrefs.SetInt("IsFinishTeach02", value ? 1 : 0); }
    }

    public static bool IsFinishTeach03
    {
        get { return PlayerPrefs.GetInt("IsFinishTeach03", 0) != 0; }
        set { PlayerPrefs.SetInt("IsFinishTeach03", value ? 1 : 0); }
    }

    public static bool IsFinishTeach04
    {
        get { return PlayerPrefs.GetInt("IsFinishTeach04", 0) != 0; }
        set { PlayerPrefs.SetInt("IsFinishTeach04", value ? 1 : 0); }
    }

    //written by the pay side after the first charge
    public static bool IsFinishFirstCharge
    {
        get { return PlayerPrefs.GetInt("IsFinishFirstCharge", 0) != 0; }
    }

    //written by the share side once the current map's boss kill is shared
    public static bool IsCurrentBossFirstKillShared
    {
        get { return PlayerPrefs.GetInt("BossFirstKillShared_" + LevelRunning.SceneID, 0) != 0; }
    }

    #endregion

    /// <summary>
    /// The hero and the tower are on one side, every other role (monsters, the black cloud) on the other.
    /// </summary>
    public static bool IsEnemy(Role a, Role b)
    {
        return (a is Player || a is Tower) != (b is Player || b is Tower);
    }
}
