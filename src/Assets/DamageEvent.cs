/// <summary>
/// 一次伤害的信息，由受创方的 ApplyDamage 和角色监听器共享（监听器可以修改 damage）。
/// </summary>
public class DamageEvent
{
	public float damage;
	public Role from;
	public DamageType damageType;
	/// <summary>
	/// The constructor never sets this, so it starts false until a caller sets it.
	/// </summary>
	public bool isCritical;

	public DamageEvent(float damage, Role from, DamageType damageType)
	{
		this.damage = damage;
		this.from = from;
		this.damageType = damageType;
	}
}
