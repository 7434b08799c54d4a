/*
 * Fixed-multiplier hit handlers for skills without levels. Each OnHit stops when the base check
 * fails or the target has the caster's own type. Otherwise it applies Skill-type damage from
 * BasicDamage, where it deals damage at all, and adds its own stun, knockback, buff or mana drain.
 * None of them rolls critical hits.
 */
using UnityEngine;

public class IcyWindSkillEffect : SkillEffect {
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		if(caster.GetType() == hitted.GetType())
			return false;
		// Deals 1.5 times BasicDamage, then calls Break, which needs hitted to be a Character, and
		// adds AdvFrozen with duration 1.
		float damage = base.BasicDamage*1.5f;
		hitted.ApplyDamage(new DamageEvent(damage,caster,DamageType.Skill));
		((Character)hitted).Break();
		BuffFactory.AddBuffToRole<AdvFrozen>(hitted,1,caster);
		return true;
	}
}
public class ImpactWaveSkillEffect : SkillEffect {
	private GameCameraController ShakeGlint = GlobalManager.gameCameraControllerScript;
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		if(caster.GetType() == hitted.GetType())
			return false;
		float damage = base.BasicDamage*2;
		hitted.ApplyDamage(new DamageEvent(damage,caster,DamageType.Skill));
		// A fixed 400 by 400 knockback toward the side hitted.OnSizeOf(caster) reports, whatever
		// the damage.
		hitted.BeKnock(hitted.OnSizeOf(caster),400,400);
		GlobalManager.guiControllerScript.Flash();
		this.ShakeGlint.Shake(20,0,0.15f);
		
		return true;
	}
}
public class ManaSuckSkillEffect : SkillEffect {
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		if(caster.GetType() == hitted.GetType())
			return false;
		BoneAnimEffectEmitter.EmitEffect(hitted.transform.position,caster.FaceDir,"prbMonsterEffect","bossskill_05_01",Vector3.zero);
		float damage = base.BasicDamage*1.2f;
		hitted.ApplyDamage(new DamageEvent(damage,caster,DamageType.Skill));
		((Character)hitted).Break();
		// Moves mana equal to the truncated damage: BasicDamage 55 gives 66 damage, so 66 Mp
		// leaves the target and goes to the caster.
		hitted.Mp -= (int)damage;
		caster.Mp += (int)damage;
		
		return true;
	}
}
public class SoulTrapSkillEffect : SkillEffect {
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		if(caster.GetType() == hitted.GetType())
			return false;
		// Deals no direct damage; its whole effect is the SoulTrap and Poison buffs, each with
		// duration 1.
		BuffFactory.AddBuffToRole<SoulTrap>(hitted,1,caster);
		BuffFactory.AddBuffToRole<Poison>(hitted,1,caster);
		return true;
	}
}
public class ThunderClapSkillEffect : SkillEffect {
	private GameCameraController ShakeGlint = GlobalManager.gameCameraControllerScript;
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		if(caster.GetType() == hitted.GetType())
			return false;
		float damage = base.BasicDamage*1.5f;
		hitted.ApplyDamage(new DamageEvent(damage,caster,DamageType.Skill));
		hitted.BeKnock(hitted.OnSizeOf(caster),200,200);
		// ThunderClap and Thunderbolt share 1.5x damage. ThunderClap knocks harder (200 against
		// 30), stuns longer (Dizzy 2 against 1), and adds a flash and a shake.
		BuffFactory.AddBuffToRole<Dizzy>(hitted,2,caster);
		GlobalManager.guiControllerScript.Flash();
		this.ShakeGlint.Shake(20,0,0.15f);
		return true;
	}
}
public class ThunderboltSkillEffect : SkillEffect {
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		if(caster.GetType() == hitted.GetType())
			return false;
		float damage = base.BasicDamage*1.5f;
		hitted.ApplyDamage(new DamageEvent(damage,caster,DamageType.Skill));
		hitted.BeKnock(hitted.OnSizeOf(caster),30,30);
		BuffFactory.AddBuffToRole<Dizzy>(hitted,1,caster);
		return true;
	}
}
