/*
 * A normal attack skill with the standard cooldown whose hits apply the ten-percent effect. Init
 * also registers the skill as a listener on its caster.
 */
using SmoothMoves;
using UnityEngine;

public class TenPercentHitSkill : NormalAttackSkill
{
	public TenPercentHitSkill ()
	{		
		
	}
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost)
	{
		base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, Constant.normalAttackColdDown);
		Caster.RegisterRoleListener(this);
		
		TenPercentHitEffect te = new TenPercentHitEffect();		
		SkillHittedEvent += te.OnHit;
	
		//技能覆盖等级为0
		this.SkillCoverLevel = 0;
			
	}
}
