/*
 * Hit handlers for three levelled hero skills. Each OnHit runs the base check and changes the time
 * scale, then skips roles of the caster's own type. For other roles it scales BasicDamage by that
 * skill's GetPerDam(level), may crit, and applies Skill damage. It then knocks the target back,
 * flashes the GUI, shakes the camera and may vibrate. A non-zero orb code decides the return
 * value. Level picks both the damage multiplier and any extra buff.
 */
using UnityEngine;

public class AssaultSkillEffect : SkillEffect,LevelObject {
	private int level;
	/// <summary>
	/// The controller is read from GlobalManager when the effect object is created, so it must
	/// already exist by then.
	/// </summary>
	private GameCameraController ShakeGlint = GlobalManager.gameCameraControllerScript;
	#region exports
	public int Level
	{
		get{ return this.level;}
		set{ this.level = value;}
	}
	#endregion
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		// This runs before the same-type check, so a hit on a role of the caster's own type still
		// changes the time scale.
		GlobalManager.levelBuilderScript.ModifyTimeScaleInPeriod(0,0.08f,10);
		if(caster.GetType() == hitted.GetType())
			return false;
		float damage = base.BasicDamage*AssaultSkill.GetPerDam(this.level);
		if(this.Level >= 10)
		{
			// From level 10 the target gets AssaultFrozen with duration 3. The level is copied
			// only if the component is found after adding it.
			BuffFactory.AddBuffToRole<AssaultFrozen>(hitted,3f,caster);
			AssaultFrozen assaultFrozen = hitted.GetComponent<AssaultFrozen>();
			if(assaultFrozen != null)
				assaultFrozen.Level = this.Level;
		}
		bool isCritical = false;
		// Random.value lies in [0,1], so a CriticalRate of 0.25 crits about a quarter of hits. The
		// multiplied damage and the flag go into the event.
		if(Random.value <= caster.CriticalRate)
		{
			damage *= Constant.basicCriMul;
			isCritical = true;
			BoneAnimEffectEmitter.EmitEffect(hitted.transform.position,hitted.FaceDir,"prbAttackHitEffect","baoji",new Vector3(0,150,-.1f));
		}
		DamageEvent dEvent = new DamageEvent(damage,caster,DamageType.Skill);
		dEvent.isCritical = isCritical;
		int realDamage = hitted.ApplyDamage(dEvent);
		((Character)hitted).Break();
		AudioManager.PlaySoundInGameObject("snd_Player_hit",caster.gameObject);
		hitted.BeKnock(hitted.OnSizeOf(caster),Constant.norHitX,Constant.norHitY);
		GlobalManager.guiControllerScript.Flash();
		this.ShakeGlint.Shake(15,5,0.3f);
		// Vibration is on unless the "Shock" preference is set to 0; a missing key counts as on.
		if(PlayerPrefs.GetInt("Shock",1) != 0)
			GlobalManager.androidInterfaceScript.ShakeWithAndroidAPI(200);
		// The caster must be a Character. With orb code 0 the hit returns true; otherwise the
		// result of OrbExecutor.orb_Hero is returned.
		int orbCode = ((Character)caster).OrbCode;
		if(orbCode != 0)
			return OrbExecutor.orb_Hero(orbCode,caster,hitted);
		return true;
	}
}
public class EarthquakeSkillEffect :SkillEffect,LevelObject {
	private int level;
	private GameCameraController ShakeGlint = GlobalManager.gameCameraControllerScript;
	public int Level
	{
		get{ return this.level;}
		set{ this.level = value;}
	}
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		GlobalManager.levelBuilderScript.ModifyTimeScaleInPeriod(0,0.1f,10);
		if(caster.GetType() == hitted.GetType())
						return false;
		// Unlike Assault and Tornado, this hit never calls Break on the target.
		float damage = base.BasicDamage*EarthquakeSkill.GetPerDam(this.level);
		bool isCritical = false;
		if(Random.value <= caster.CriticalRate)
		{
			damage *= Constant.basicCriMul;
			isCritical = true;
			BoneAnimEffectEmitter.EmitEffect(hitted.transform.position,hitted.FaceDir,"prbAttackHitEffect","baoji",new Vector3(0,150,-.1f));
		}
		DamageEvent dEvent = new DamageEvent(damage,caster,DamageType.Skill);
		dEvent.isCritical = isCritical;
		int realDamage = hitted.ApplyDamage(dEvent);
		if(this.Level >= 20)
		{
			// From level 20 the burn duration is GetBurnTime(Level) truncated to int, so 4.9
			// becomes 4.
			int burnTime = (int)EarthquakeSkill.GetBurnTime(this.Level);
			BuffFactory.AddBuffToRole<Burn>(hitted,burnTime,caster);
			Burn nBurn =hitted.GetComponent<Burn>();
			if(nBurn != null)
				nBurn.Level = this.level;
		}
		AudioManager.PlaySoundInGameObject("snd_Player_hit",caster.gameObject);
		hitted.BeKnock(hitted.OnSizeOf(caster),Constant.earHitX,Constant.earHitY);
		GlobalManager.guiControllerScript.Flash();
		this.ShakeGlint.Shake(0,15,0.45f);
		// Every hit that gets past the same-type check also adds DelyDizzy with duration 10.
		BuffFactory.AddBuffToRole<DelyDizzy>(hitted,10,caster);
		if(PlayerPrefs.GetInt("Shock",1) != 0)
			GlobalManager.androidInterfaceScript.ShakeWithAndroidAPI(200);
		int orbCode = ((Character)caster).OrbCode;
		if(orbCode != 0)
			return OrbExecutor.orb_Hero(orbCode,caster,hitted);
		return true;
	}
}
public class TornadoSkillEffect : SkillEffect,LevelObject {
	private int level;
	private GameCameraController ShakeGlint = GlobalManager.gameCameraControllerScript;
	public int Level
	{
		get{ return this.level;}
		set{ this.level = value;}
	}
	public override bool OnHit (Role caster, Role hitted)
	{
		if(!base.OnHit (caster, hitted))
			return false;
		GlobalManager.levelBuilderScript.ModifyTimeScaleInPeriod(0,0.08f,10);
		if(caster.GetType() == hitted.GetType())
						return false;
		float damage = base.BasicDamage*TornadoSkill.GetPerDam(this.level);
		bool isCritical = false;
		if(Random.value <= caster.CriticalRate)
		{
			damage *= Constant.basicCriMul;
			isCritical = true;
			BoneAnimEffectEmitter.EmitEffect(hitted.transform.position,hitted.FaceDir,"prbAttackHitEffect","baoji",new Vector3(0,150,-.1f));
		}
		DamageEvent dEvent = new DamageEvent(damage,caster,DamageType.Skill);
		dEvent.isCritical = isCritical;
		int realDamage = hitted.ApplyDamage(dEvent);
		((Character)hitted).Break();
		AudioManager.PlaySoundInGameObject("snd_Player_hit",caster.gameObject);
		// Uses the negated earthquake X power with the same Y, so the horizontal push is opposite
		// to an earthquake hit's.
		hitted.BeKnock(hitted.OnSizeOf(caster),-Constant.earHitX,Constant.earHitY);
		GlobalManager.guiControllerScript.Flash();
		this.ShakeGlint.Shake(15,3,0.15f);
		if(PlayerPrefs.GetInt("Shock",1) != 0)
			GlobalManager.androidInterfaceScript.ShakeWithAndroidAPI(200);
		int orbCode = ((Character)caster).OrbCode;
		if(orbCode != 0)
			return OrbExecutor.orb_Hero(orbCode,caster,hitted);
		return true;
	}
}
