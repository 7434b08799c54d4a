/*
 * Damage-over-time debuff: each full second it deals basic damage (caster attack minus own armour,
 * at least 1) times EarthquakeSkill.GetBurnPerDam(Level).
 */
using UnityEngine;

/// <summary>
/// 灼烧：每秒受到 EarthquakeSkill.GetBurnPerDam(Level) 倍的基础伤害（施放者攻击力减自身护甲）。
/// </summary>
public class Burn : DeBuff, LevelObject
{
	private int level;
	private float tickTime;

	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	protected override void Update()
	{
		base.Update();
		tickTime += Time.deltaTime;
		if (tickTime >= 1f)
		{
			// Subtracting keeps the leftover time, so ticks don't drift with frame length.
			tickTime -= 1f;
			// E.g. attack 50 against armour 60 gives 1, not -10.
			float basicDamage = Mathf.Max(1, from.AttPower - role.Armor);
			role.ApplyDamage(new DamageEvent(basicDamage * EarthquakeSkill.GetBurnPerDam(level), from, DamageType.Buff));
		}
	}
}
