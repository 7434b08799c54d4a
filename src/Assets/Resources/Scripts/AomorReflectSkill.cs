/*
 * Passive skill. Init attaches an AdvReflect buff to the caster, and casting only defers to the
 * base Skill checks.
 */
using UnityEngine;
using SmoothMoves;
using Utility;

public class AomorReflectSkill : Skill
{
	public AomorReflectSkill()
	{
		
	}

	
	private void Update()
	{
		base.Update ();
	}
	
	

	public void Init(Role caster, int mpCost, float coldDown)
	{
		base.Init(caster, mpCost, coldDown);
        BuffFactory.AddBuffToRole<AdvReflect>(Caster, -1, Caster);
	}
    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        return true;
    }
}
