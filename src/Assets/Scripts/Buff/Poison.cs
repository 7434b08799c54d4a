/*
 * Each full second it deals 20% of the caster's attack, or 1% of own MaxHp when there is no
 * caster, as Buff damage.
 */
using UnityEngine;

/// <summary>
/// 中毒：每秒受到施放者攻击力 20% 的伤害（没有施放者时为自身最大生命的 1%）。
/// </summary>
public class Poison : DeBuff
{
	private float tickTime;

	protected override void Update()
	{
		base.Update();
		tickTime += Time.deltaTime;
		if (tickTime >= 1f)
		{
			tickTime -= 1f;
			// E.g. a caster attack of 80 gives 16 per tick.
			float damage = from != null ? from.AttPower * 0.2f : role.MaxHp * 0.01f;
			role.ApplyDamage(new DamageEvent(damage, from, DamageType.Buff));
		}
	}
}
