/*
 * When base.CastSkill succeeds, gives the caster its own Frenzy buff with duration 15.
 */
using UnityEngine;
public class FrenzySkill : Skill {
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
		BuffFactory.AddBuffToRole<Frenzy>(this.Caster,15,this.Caster);
		return true;
	}
}
