/*
 * When the base cast succeeds, gives the caster an Invincible buff with duration 4 and changes
 * nothing else.
 */
using UnityEngine;
public class InvincibleSkill : Skill {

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
		BuffFactory.AddBuffToRole<Invincible>(this.Caster,4,this.Caster);
		return true;
	}
}
