/*
 * Passive skill that subscribes to its caster's role events in Init. On each damage event it has a
 * small random chance to give the caster an AdvFrenzy buff, and it ignores every other event.
 */
using UnityEngine;
using System;
using SmoothMoves;
using Utility;

public class ArmorFrenzySkill : Skill, RoleListener
{
	public ArmorFrenzySkill()
	{
	}
	
	
	
	private void Update()
	{
		base.Update ();
	}
	
	public void Init(Role caster, int mpCost, float coldDown)
	{
		base.Init(caster, mpCost, coldDown);
		// Registering routes the caster's events into this object, and OnRemoveBuff undoes it.
		Caster.RegisterRoleListener(this);
    }
    public void OnRemoveBuff()
    {
        Caster.UnregisterRoleListener(this);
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
        // Random.value lies in [0, 1], so a threshold of 0.05 gives roughly a one-in-twenty chance
        // per damage event.
        if (UnityEngine.Random.value <= 0.05f)
        {
            BuffFactory.AddBuffToRole<AdvFrenzy>(Caster, 5, Caster);
        }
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
