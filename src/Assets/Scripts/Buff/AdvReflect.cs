/*
 * Buff that sends damage back to its source. Init(duration, from) subscribes it to the role's
 * events and OnRemoveBuff unsubscribes it; the parameterless Init does not subscribe.
 */
using UnityEngine;

public class AdvReflect : Buff, RoleListener
{
	public override void Init()
	{
		base.Init();
	}
	
	public override void Init(float duration, Role from)
	{
		base.Init(duration, from);
		role.RegisterRoleListener(this);
	}
	
	public override void OnRemoveBuff()
	{
		role.UnregisterRoleListener(this);
	}
	
	public void OnRoleMove (Size dir)
	{
	}
	
	public void OnRoleStand (Size dir)
	{
	}
	
	public void OnRoleTurn (Size dir)
	{
	}

    /// <summary>
    /// 甲虫类 skill 想杀我们的英雄。所以伤害最高。
    /// </summary>
    /// <param name="damageEvent"></param>
	public void OnRoleApplyDamage (DamageEvent damageEvent)
	{
        // Reflected damage is sent as DamageType.Buff, and Buff damage is ignored here, so two
        // reflecting roles cannot bounce damage back and forth. A Player-tagged holder returns
        // five times the damage, so 20 comes back as 100.
        if (damageEvent.damageType == DamageType.Normal || damageEvent.damageType == DamageType.Buff)
            return;
        if (role.gameObject.tag == "Player")
        {
            damageEvent.from.ApplyDamage(new DamageEvent(damageEvent.damage * 5, role, DamageType.Buff));
        }
        else
        {
            damageEvent.from.ApplyDamage(new DamageEvent(damageEvent.damage, role, DamageType.Buff));
        }
	}
	
	public void OnRoleCostMp (float cost)
	{
	}
	
	public void OnRoleKnockBack (float powerX, float powerY)
	{
	}
	
	public void OnRoleDie (Role role)
	{
	}
}
