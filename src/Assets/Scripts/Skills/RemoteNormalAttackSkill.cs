/*
 * The ranged counterpart of MagicNormalAttackSkill, built on RemoteSkill. Init uses the shared
 * normal-attack cooldown, registers empty listener callbacks and sets SkillCoverLevel to 0. A
 * successful cast plays the character's attack sounds.
 */
using UnityEngine;
using SmoothMoves;
public class RemoteNormalAttackSkill : RemoteSkill,RoleListener {
	
	public void Init(Role caster,BoneAnimation triggerAnim,string triggerClip,int mpCost,string preName)
	{
		this.Init(caster,triggerAnim,triggerClip,mpCost,Constant.normalAttackColdDown,preName);
		
		this.Caster.RegisterRoleListener(this);
		this.SkillCoverLevel = 0;
	}
	public override bool CastSkill (Transform target)
	{
		if(!base.CastSkill (target))
						return false;
		string[] sound = ((Character)this.Caster).GetSound("attack");
		if(sound != null)
			AudioManager.PlaySoundInGameObject(sound,this.Caster.gameObject);
		return true;
	}
	protected override void Update () 
	{
		base.Update();
		
	}
	#region imp roleListener
	public void OnRoleMove (Size dir)
	{}

	public void OnRoleStand (Size dir)
	{}

	public void OnRoleTurn (Size dir)
	{}

	public void OnRoleApplyDamage (DamageEvent damageEvent)
	{}

	public void OnRoleCostMp (float cost)
	{}

	public void OnRoleKnockBack (float powerX, float powerY)
	{}

	public void OnRoleDie (Role role)
	{}
	#endregion
	protected override void SetUpBullet ()
	{
		// The bullet is initialized first, and the effect's OnHit is attached to its hit event
		// after that.
		this.bullet.Init();
		#region normal attack effect
		NormalAttackSkillEffect effect = new NormalAttackSkillEffect();
		this.bullet.SkillHittedEvent += effect.OnHit;
		#endregion
	}
}
