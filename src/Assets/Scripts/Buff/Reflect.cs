/*
 * Registers as a role listener while active and, when a known attacker deals skill damage, sends
 * half of it back as Buff damage; removal unregisters it.
 */
using UnityEngine;

/// <summary>
/// 反伤：把受到的技能伤害的一半反弹给攻击者（不反弹 buff 伤害，避免互相反弹）。
/// </summary>
public class Reflect : Buff, RoleListener
{
	public override void Init(float duration, Role from)
	{
		base.Init(duration, from);
		// Only this two-argument Init registers the listener; the parameterless Init does not.
		role.RegisterRoleListener(this);
	}

	public override void OnRemoveBuff()
	{
		role.UnregisterRoleListener(this);
	}

	public void OnRoleMove(Size dir)
	{
	}

	public void OnRoleStand(Size dir)
	{
	}

	public void OnRoleTurn(Size dir)
	{
	}

	public void OnRoleApplyDamage(DamageEvent damageEvent)
	{
		// The reflected hit is itself of Buff type, so this filter also keeps it from being
		// reflected again.
		if (damageEvent.from == null || damageEvent.damageType == DamageType.Normal || damageEvent.damageType == DamageType.Buff)
		{
			return;
		}
		// E.g. 40 incoming damage sends 20 back to the attacker.
		damageEvent.from.ApplyDamage(new DamageEvent(damageEvent.damage * 0.5f, role, DamageType.Buff));
	}

	public void OnRoleCostMp(float cost)
	{
	}

	public void OnRoleKnockBack(float powerX, float powerY)
	{
	}

	public void OnRoleDie(Role role)
	{
	}
}
