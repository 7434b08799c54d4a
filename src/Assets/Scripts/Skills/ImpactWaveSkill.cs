/*
 * A trigger skill that plays a shockwave effect and sound on cast; hits are passed to an
 * ImpactWaveSkillEffect subscribed in Init. Before the hits are handled, the filter drops roles of
 * the caster's exact runtime type and roles that have an Invisible component.
 */
using SmoothMoves;
using System.Collections.Generic;

public class ImpactWaveSkill : AnimTriggerSkill {
	
	
	public ImpactWaveSkill(){}
	
	
	protected override void Update() {
		base.Update();
	}
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, 
					int mpCost, float coldDown) {
		
		base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
		
		ImpactWaveSkillEffect impactWaveSkillEffect = new ImpactWaveSkillEffect();
		// Each Init call adds another handler, so Init should run once per skill or each hit is
		// applied more than once.
		SkillHittedEvent += impactWaveSkillEffect.OnHit;
		
	}
	
	public override bool CastSkill() {
		if (!base.CastSkill()) {
			return false;	
		}
		
		BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbMonsterEffect", 
						"bossskill_04_01", UnityEngine.Vector3.zero);
		AudioManager.PlaySoundInGameObject("snd_Shockwave", Caster.gameObject);
		
		return true;
	}
	
	/// <summary>
	/// Removes filtered roles from the list that is passed in and then returns a copy of what is
	/// left, so the caller's list is changed too. The decrement after RemoveAt makes the loop check
	/// the element that slid into the freed slot. For example, with [A (caster type), B], A is
	/// removed, i goes to -1 and then 0, and B is checked. The type check uses exact GetType
	/// equality, so a subclass of the caster's type is not filtered.
	/// </summary>
	protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
	{
		List<Role> res = new List<Role>();
		for (int i = 0; i < hittedRoles.Count; i ++) {
			Buff invisible = hittedRoles[i].gameObject.GetComponent<Invisible>();
			if (hittedRoles[i].GetType() == Caster.GetType() || invisible != null) {
				hittedRoles.RemoveAt(i);
				i--;
			}
		}
		
		for (int i = 0; i < hittedRoles.Count; i++) {
			res.Add(hittedRoles[i]);	
		}
		return res;
	}
	
}
