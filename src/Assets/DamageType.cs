public enum DamageType
{
    Buff,Skill
}
