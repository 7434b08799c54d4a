/// <summary>
/// Kinds of damage source; NormalAttackSkillEffect tags its hits as Skill.
/// </summary>
public enum DamageType
{
    Buff,Skill,Normal,NONE
}
