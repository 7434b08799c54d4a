/*
 * Like InvisibleSkill, casts itself during Init. A successful cast adds IronBody with duration -1
 * to the caster.
 */
using UnityEngine;
public class IronBodySkill : Skill {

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
		BuffFactory.AddBuffToRole<IronBody>(this.Caster,-1,this.Caster);
		return true;
	}
}
