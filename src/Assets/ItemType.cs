/// <summary>
/// Bullet movement modes (arc or homing) and the two item kinds.
/// </summary>
public enum BulletType
{
    Physics,Spell
}

public enum ItemType
{
    Weapon,Armor
}
