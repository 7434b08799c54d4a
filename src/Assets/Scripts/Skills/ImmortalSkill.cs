/*
 * Revives the caster after a delay. Each frame while the caster is Reviving, Update tries
 * CastSkill. The first success starts reviveTimer, which adds deltaTime until it reaches
 * reviveTime, then resets and calls Revive. Init must run first to set reviveTime.
 */
using UnityEngine;
public class ImmortalSkill : Skill {
	private float reviveTime;
	private float reviveTimer;
	private bool reviveCalling;
	#region export method
	public float ReviveTime
	{get{return this.reviveTime;}}
	public float ReviveTimer
	{get{return this.reviveTimer;}
		set{this.reviveTimer =value;}}
	public bool ReviveCalling
	{get{return this.reviveCalling;}}
	#endregion
	void Update () 
	{
		base.Update();
		
		// CastSkill is tried every frame during Reviving, so the countdown starts as soon as the
		// base cast conditions allow it.
		if(this.Caster.State == RoleState.Reviving && this.CastSkill())
			this.reviveCalling = true;
		if(this.reviveCalling)
			this.reviveTimer += Time.deltaTime;
		if(this.reviveTimer >= this.reviveTime)
		{
			this.reviveTimer = 0;
			this.reviveCalling =false;
			
			this.Revive();
		}
	}
	
	public void Init(Role caster,int mpCost,float coldDown,float reviveTime)
	{
		base.Init(caster,mpCost,coldDown);
		
		this.reviveTime = reviveTime;
		this.reviveTimer =0;
	}
	#region helper methods
	private void Revive()
	{
		// Re-initializes the caster with its own current stats, so the revive reuses them
		// unchanged.
		this.Caster.Init(this.Caster.AttPower,this.Caster.Armor,
											this.Caster.MaxHp,this.Caster.MaxMp,this.Caster.MpRegen,
											this.Caster.DodgeRate,this.Caster.AttSpeed,
											this.Caster.Speed,this.Caster.CriticalRate,
											this.Caster.AttRange,this.Caster.FaceDir);
		if(this.Caster.rigidbody != null)
			this.Caster.collider.enabled = true;
		//monster second revive
		if(this.Caster.tag != "Player")//only monster
		{
			BoneAnimEffect effect = base.gameObject.GetComponentInChildren<BoneAnimEffect>();
			if(effect != null && effect.Clip == "Tombstone")
				effect.DestroyEffect();
			AudioManager.PlaySoundInGameObject("snd_monster-revive",base.gameObject);
		}
		//player immortal
		if(this.Caster.tag == "Player")//only player
		{
			BoneAnimEffectEmitter.EmitEffect(this.transform,this.Caster.FaceDir,"prbHeroEffect","relive",new Vector3(0f,200f,-0.1f));
			AudioManager.PlaySoundInGameObject("snd_hero_revive",base.gameObject);
			BuffFactory.AddBuffToRole<Invincible>(this.Caster,2f,this.Caster);
		}
	}
	#endregion
}
