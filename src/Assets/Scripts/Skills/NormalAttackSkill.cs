/*
 * Animation-triggered melee normal attack that hits one target. Init registers empty listener
 * callbacks, subscribes a NormalAttackSkillEffect to SkillHittedEvent and sets SkillCoverLevel to
 * 0. HittedRoleFilter narrows the roles hit to the nearest valid one. SkillStateListener plays
 * numbered attack sounds named by animation trigger tags.
 */
using UnityEngine;
using System.Collections.Generic;
public class NormalAttackSkill : AnimTriggerSkill,RoleListener {
	
	public void Init(Role caster,SmoothMoves.BoneAnimation triggerAnim,string triggerBone,string triggerClip,int mpCost)
	{
		// Players get a cooldown of -1; every other caster gets the shared normal-attack cooldown.
		if(caster is Player)
			base.Init(caster,triggerAnim,triggerBone,triggerClip,mpCost,-1);
		else
			base.Init(caster,triggerAnim,triggerBone,triggerClip,mpCost,Constant.normalAttackColdDown);
		
		this.Caster.RegisterRoleListener(this);
		
		//add classic NormalAttackSkillEffect
		NormalAttackSkillEffect effect = new NormalAttackSkillEffect();
		this.SkillHittedEvent += effect.OnHit;
		
		this.SkillCoverLevel = 0;
	}
	protected override void Update () 
	{
		base.Update();
	}
	public override bool CastSkill ()
	{
		if(!base.CastSkill())
						return false;
		string[] sound = ((Character)this.Caster).GetSound("attack");
		if(sound != null)
			AudioManager.PlaySoundInGameObject(sound,this.Caster.gameObject);
		return true;
	}
	protected override void SkillStateListener (SmoothMoves.UserTriggerEvent triggerEvent)
	{
		base.SkillStateListener (triggerEvent);
		if(triggerEvent.animationName != this.TriggerClipName)
						return;
		// A matching tag needs two more characters after its first 12. For example,
		// "attack_sound01" on an object named "Hero" plays "snd_Hero_attack_sound01".
		if(triggerEvent.tag.Length < 12)
						return;
		if(triggerEvent.tag.Substring(0,12) == "attack_sound")
			AudioManager.PlaySoundInGameObject("snd_" + this.gameObject.name + "_attack_sound" + triggerEvent.tag.Substring(12,2),this.gameObject);
	}
	#region imp RoleListener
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
	#region imp def
	protected override List<Role> HittedRoleFilter (List<Role> hittedRoles)
	{
		List<Role> result = new List<Role>();
		// Removes rejected roles from the caller's list in place, and advances i only when a role
		// is kept. It rejects roles of the caster's type, a Tower hit by a Player, and any role
		// with Invisible. For a Monster caster it also rejects every role but its AttackTarget.
		for(int i=0;i<hittedRoles.Count;)
		{
			Buff buff = hittedRoles[i].gameObject.GetComponent<Invisible>();
			if(this.Caster.GetType() == hittedRoles[i].GetType() ||
				((this.Caster.GetType().Name == "Player" && hittedRoles[i].GetType().Name == "Tower")
					|| buff != null || (this.Caster is Monster && ((Monster)this.Caster).AttackTarget !=hittedRoles[i])))
				hittedRoles.RemoveAt(i);
			else
				i++;
		}
		if(hittedRoles.Count != 0)
		{
			// Only the first role after sorting is returned, so the result has zero or one
			// entries.
			hittedRoles.Sort(new RoleDisToPlayerCompare());
			result.Add(hittedRoles[0]);
		}
		return result;
	}
	#endregion
}
