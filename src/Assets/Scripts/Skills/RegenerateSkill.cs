/*
 * A successful cast heals 30% of MaxHp, truncated, so MaxHp 333 adds 99 Hp.
 */
using UnityEngine;
public class RegenerateSkill : Skill {

	void Update () 
	{
		base.Update();
	}
	
	public void Init(Role caster,int mpCost,float coldDown)
	{
		base.Init(caster,mpCost,coldDown);
	}
	
	public override bool CastSkill ()
	{
		if(!base.CastSkill())
			return false;
		this.Caster.Hp += (int)(this.Caster.MaxHp*0.3f);
		return true;
	}
}
