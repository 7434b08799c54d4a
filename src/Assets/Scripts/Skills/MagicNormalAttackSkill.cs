/*
 * A normal attack delivered through MagicSkill. Init uses the shared normal-attack cooldown,
 * registers empty listener callbacks and sets SkillCoverLevel to 0. SetUpTrap subscribes a new
 * NormalAttackSkillEffect to the trap's hit event.
 */
using UnityEngine;
using SmoothMoves;
public class MagicNormalAttackSkill : MagicSkill,RoleListener {
	
	public void Init(Role caster,BoneAnimation triggerAnim,string triggerClip,int mpCost,string preName,
						string effectBone,string effectClip)
	{
		this.Init(caster,triggerAnim,triggerClip,mpCost,Constant.normalAttackColdDown,preName,effectBone,effectClip);
		
		this.Caster.RegisterRoleListener(this);
		// WrapSkill refuses to cast only while the casting skill's cover level is at least 1, so 0
		// leaves this attack interruptible.
		this.SkillCoverLevel = 0;
	}
	protected override void Update () 
	{
		base.Update();
		
	}
	public override bool CastSkill (Transform target)
	{
		if(!base.CastSkill (target))
						return false;
		string[] sound = ((Character)this.Caster).GetSound("attack");
		// GetSound needs the caster to be a Character; a null result simply skips the sound.
		if(sound != null)
			AudioManager.PlaySoundInGameObject(sound,this.Caster.gameObject);
		return true;
	}
	#region imp of roleListener
	public void OnRoleMove (Size dir)
	{
		
	}
	
	public void OnRoleStand (Size dir)
	{
		
	}

	public void OnRoleTurn (Size dir)
	{
		
	}

	public void OnRoleApplyDamage (DamageEvent damageEvent)
	{
		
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
	#endregion
	//trap
	protected override void SetUpTrap ()
	{
		#region normal attack effect
		NormalAttackSkillEffect effect = new NormalAttackSkillEffect();
		this.trap.SkillHittedEvent += effect.OnHit;
		#endregion
	}
}
