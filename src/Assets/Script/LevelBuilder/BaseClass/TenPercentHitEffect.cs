/*
 * Hurts only a Player: a tenth of its MaxHp as Buff damage (500 MaxHp gives 50), then Break. Any
 * other role gets false.
 */
using UnityEngine;

public class TenPercentHitEffect : SkillEffect
{
	public TenPercentHitEffect ()
	{
	}

	public override bool OnHit (Role caster, Role hitted)
	{
        if(!(hitted is Player)) return false;

		float damageValue = hitted.MaxHp * 0.1f;
        hitted.ApplyDamage(new DamageEvent(damageValue, null, DamageType.Buff));

        ((Character)hitted).Break(); 

		return true;
	}
}
