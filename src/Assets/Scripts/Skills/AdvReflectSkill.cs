/*
 * An animated skill that, once base.CastSkill passes, adds an AdvReflect buff to its caster with
 * the argument 10, naming the caster as the source. Init only forwards its arguments to the base.
 */
using UnityEngine;
using SmoothMoves;

public class AdvReflectSkill : AnimSkill {
	
	public AdvReflectSkill(){}


	private void Update() {
		base.Update();
	}
	
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerClip, 
					int mpCost, float coldDown) {
		
		base.Init(caster, triggerAnim, triggerClip, mpCost, coldDown);
		
	}
	
	public override bool CastSkill() {
		if (!base.CastSkill()) {
			return false;	
		}
		
		BuffFactory.AddBuffToRole<AdvReflect>(Caster, 10, Caster);
		
		return true;
	}
}
