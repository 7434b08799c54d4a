/// <summary>
/// 技能数据 (表 SkillData)
/// </summary>
public class SkillData
{
    /// <summary>
    /// LoadingController reads the SkillData sheet of SkillData.xml each time the Loading scene
    /// runs, before the level opens.
    /// </summary>
    public string clipName;
    public string a;
    public string b;
    public string c;
    public string d;
    public string e;
    public string f;
    public int mpCost;
    public float coldDown;
    public string skillScriptName;
}
