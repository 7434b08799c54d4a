/*
 * After a successful base cast, heals the caster by 10% of MaxHp cut down to a whole number; for
 * example, MaxHp 955 gives 95.
 */
using UnityEngine;

public class AdvRegenerateSkill : Skill{
	public AdvRegenerateSkill(){}

	private void Update() {
		base.Update();
	}
	
	public void Init(Role caster, int mpCost, float coldDown) {
		
		base.Init(caster, mpCost, coldDown);
		
	}
	
	public override bool CastSkill() {
		if (!base.CastSkill()) {
			return false;	
		}
		
		Caster.Hp += (int)(Caster.MaxHp*0.1f);
		
		return true;
	}
	
}
