/*
 * Hero healing skill cast when the "WrapSkill" button is pressed. CastSkill refuses while the
 * caster is dead or reviving, or while a skill with cover level of at least 1 is casting.
 * Otherwise it emits one to four effects by level tier, adds heal-over-time from level 20, and
 * heals a fixed amount plus a share of MaxHp.
 */
using UnityEngine;
using SmoothMoves;
public class WrapSkill : Skill,LevelObject {
	private int level;
	
	/// <summary>
	/// Compared with the casting skill's SkillCoverLevel; normal attacks set theirs to 0, so they
	/// never block this skill.
	/// </summary>
	private int skillCoverLevel = 1;
	#region export methods
	public static int GetFixHeal(int lvl)
	{
		// Level 20 gives 100 + 40 = 140.
		return 100 + lvl * 2;
	}
	public static float GetPerHeal(int lvl)
	{
		// Level 20 gives 0.015 + 0.08 = 0.095 of MaxHp.
		return 0.015f +lvl * 0.004f;
	}
	public static float GetPerReco(int lvl)
	{
		// Clamped at 0: level 19 gives 0.005, level 18 gives 0, and level 30 gives 0.06.
		return Mathf.Max(0,0.01f + (lvl - 20)*0.005f);
	}
	public static int GetRecoTime(int lvl)
	{
		if(lvl >= 20 && lvl < 30)
			return 3;
		else if(lvl >= 30 && lvl < 40)
			return 4;
		else if(lvl >= 40)
			return 5;
		
		return 0;
	}
	public static int GetMP(int lvl)
	{
		// Tiers: below 10 gives 4, 10 to 19 gives 8, and level 40 and above gives 32.
		if(lvl < 10)
			return 4;
		else if(lvl < 20)
			return 8;
		else if(lvl < 30)
			return 14;
		else if(lvl < 40)
			return 22;
		return 32;
	}
	#endregion
	public int Level
	{
		get{ return this.level;}
		set{ this.level = value;}
	}
	public int SkillCoverLevel
	{
		get{return skillCoverLevel;}
		protected set{skillCoverLevel = value;}
	}
	public void Init(Role caster,int mpCost,float coldDown, int level)
	{
		base.Init(caster,mpCost,coldDown);
		this.Level = level;
	}
	
	void Update () 
	{
		base.Update();
		if(Input.GetButtonDown("WrapSkill"))
						this.CastSkill();
	}
	public override bool CastSkill ()
	{
		if(this.Caster.State == RoleState.Casting && ((Character)this.Caster).CastingSkill.SkillCoverLevel >= this.skillCoverLevel)
			return false;
		if(this.Caster.State == RoleState.Death || this.Caster.State == RoleState.Reviving)
			return false;
		if(!base.CastSkill())
			return false;
		BoneAnimEffectEmitter.EmitEffect(this.transform,this.Caster.FaceDir,"prbHeroSkillEffect_01_lv1","skill01",new Vector3(0,64,-0.1f));
		if(Level >= 10)
			BoneAnimEffectEmitter.EmitEffect(this.transform,this.Caster.FaceDir,"prbHeroSkillEffect_01_lv2","skill01",new Vector3(0,64,-0.11f));
		if(Level >= 20)
			BoneAnimEffectEmitter.EmitEffect(this.transform,this.Caster.FaceDir,"prbHeroSkillEffect_01_lv4","skill01",new Vector3(0,64,-0.12f));
		if(Level >= 40)
			BoneAnimEffectEmitter.EmitEffect(this.transform,this.Caster.FaceDir,"prbHeroSkillEffect_01_lv5","skill01",new Vector3(0,64,-0.13f));
		
		int fixHeal = GetFixHeal(this.level);
		// At level 20 with MaxHp 1000, the heal is 140 + 95 = 235, truncated to int. The same
		// value is shown as the green number.
		int heal = (int)(fixHeal + this.Caster.MaxHp*GetPerHeal(this.level));
		// The three level bands differ only in the duration GetRecoTime returns.
		if(this.Level >= 20 && this.Level < 30)
		{
			BuffFactory.AddBuffToRole<HpRecovey>(this.Caster,GetRecoTime(this.level),this.Caster);
			HpRecovey hpRecover = Caster.GetComponent<HpRecovey>();
			if(hpRecover != null)
				hpRecover.Level = this.Level;
		}
		if(this.Level >= 30 && this.Level < 40)
		{
			BuffFactory.AddBuffToRole<HpRecovey>(this.Caster,GetRecoTime(this.level),this.Caster);
			HpRecovey hpRecover = base.Caster.GetComponent<HpRecovey>();
			if(hpRecover != null)
				hpRecover.Level = this.Level;
		}
		if(this.Level >= 40)
		{
			BuffFactory.AddBuffToRole<HpRecovey>(this.Caster,GetRecoTime(this.level),this.Caster);
			HpRecovey hpRecover = base.Caster.GetComponent<HpRecovey>();
			if(hpRecover != null)
				hpRecover.Level = this.Level;
		}
		this.Caster.Hp += heal;
		
		//show num
		Color numColor = new Color(0.24f,0.89f,0.01f);
		Color outlineColor = new Color(0.08f,0.26f,0.01f);
		BoneAnimEffectEmitter.EmitHitNumber(this.transform.position,heal.ToString(),new Vector3(0,200,0),1f,numColor,outlineColor);
		
		AudioManager.PlaySoundInGameObject("snd_hero-skill_00",this.Caster.gameObject);
		return true;
	}
}
