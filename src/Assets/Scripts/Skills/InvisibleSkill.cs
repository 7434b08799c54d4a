/*
 * Casts itself right after the base Init. If base.CastSkill allows that cast, the caster gets
 * Invincible and Invisible, both with duration -1.
 */
using UnityEngine;
public class InvisibleSkill : Skill {

	void Update () 
	{
		base.Update();
	}
	
	public void Init(Role caster,int mpCost,float coldDown)
	{
		base.Init(caster,mpCost,coldDown);
		this.CastSkill();
	}
	
	public override bool CastSkill ()
	{
		if(!base.CastSkill())
			return false;
		BuffFactory.AddBuffToRole<Invincible>(this.Caster,-1f,this.Caster);
		BuffFactory.AddBuffToRole<Invisible>(this.Caster,-1f,this.Caster);
		return true;
	}
}
