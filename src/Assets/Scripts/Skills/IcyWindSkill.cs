/*
 * A magic skill that, on a successful cast, emits a blizzard effect at the target's position and
 * plays a sound. SetUpTrap makes its trap hit several roles at once and sends each hit to an
 * IcyWindSkillEffect handler. Init registers the skill as a listener on its caster, but every
 * listener callback here is empty.
 */
using SmoothMoves;

public class IcyWindSkill : MagicSkill, RoleListener{

	public IcyWindSkill(){}
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerClip, 
					int mpCost, float coldDown, string preName, string effectBone, string effectClip) {
		
		base.Init(caster, triggerAnim, triggerClip, mpCost, coldDown, preName, effectBone, effectClip);
		Caster.RegisterRoleListener(this);
	}
	
	protected override void Update() {
		base.Update();
	}
	
	/// <summary>
	/// The target must be non-null, because its position is read for the effect.
	/// </summary>
	public override bool CastSkill(UnityEngine.Transform target) {
		if (!base.CastSkill(target)) {
			return false;	
		}
		
		string effectName = "bossskill_04_02_00";
		BoneAnimEffectEmitter.EmitEffect(target.position, Caster.FaceDir, "prbMonsterEffect", effectName, UnityEngine.Vector3.zero);
		AudioManager.PlaySoundInGameObject("snd_Blizzard", Caster.gameObject);
		return true;
	}
	
	#region RoleListener implementation
	public void OnRoleMove (Size dir)
	{
	}
	
	public void OnRoleStand (Size dir)
	{
	}
	
	public void OnRoleTurn (Size dir)
	{
	}
	
	public void OnRoleApplyDamage (DamageEvent damageEvent)
	{
	}
	
	public void OnRoleCostMp (float cost)
	{
	}
	
	public void OnRoleKnockBack (float powerX, float powerY)
	{
	}
	
	public void OnRoleDie (Role role)
	{
	}
	#endregion
	
	/// <summary>
	/// Uses the inherited trap. Each call subscribes a new IcyWindSkillEffect, so calling it again
	/// would add another handler.
	/// </summary>
	protected override void SetUpTrap()
	{
		trap.TriggerType = TriggerType.InstantMulti;
		trap.SkillHittedEvent += new AnimTriggerSkill.SkillHittedEventHandler(new IcyWindSkillEffect().OnHit);
	}
}
