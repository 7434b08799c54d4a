/*
 * Init applies a Reflect buff with duration -1 to the caster; the skill has no cast of its own.
 */
using UnityEngine;
public class ReflectSkill : Skill {

	void Update () 
	{
		base.Update();
	}
	
	public void Init(Role caster,int mpCost,float coldDown)
	{
		base.Init(caster,mpCost,coldDown);
		BuffFactory.AddBuffToRole<Reflect>(this.Caster,-1,this.Caster);
	}
}
