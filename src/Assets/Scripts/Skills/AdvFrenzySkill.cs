/*
 * After a successful base cast, adds an AdvFrenzy buff to the caster with the argument 15, naming
 * the caster as the source.
 */
using UnityEngine;

public class AdvFrenzySkill : Skill {
	
	public AdvFrenzySkill(){}
	
	protected override void Update()
	{
		base.Update();	
	}
	
	public override bool CastSkill()
	{
		if (!base.CastSkill()) {
			return false;	
		}

		BuffFactory.AddBuffToRole<AdvFrenzy>(Caster, 15f, Caster);
		return true;
	}
}
