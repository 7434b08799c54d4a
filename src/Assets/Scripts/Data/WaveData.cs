using System.Collections.Generic;

/// <summary>
/// 怪物波数据 (表 WaveData)
/// </summary>
public class WaveData
{
    public WaveType type;
    public List<string> monsterIDs;
    public List<float> rates;       //随机波: 出现概率; 指定波: 数量
    /// <summary>
    /// monsterNum only applies to random waves. Fixed waves take their counts from rates.
    /// </summary>
    public int monsterNum;          //随机波抽取的怪物数
    public int waveTime;            //进攻关卡时限(秒), -1 使用 Constant.attackModelTime
}
