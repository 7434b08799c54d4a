/*
 * Teleports the caster sideways when cast, and shields it from non-Normal damage while
 * base.IsReady is true. Init registers the skill as the caster's role listener, which is how
 * OnRoleApplyDamage gets called; the other listener callbacks do nothing.
 */
using UnityEngine;
public class BlinkSkill : Skill,RoleListener {
	void Update () 
	{
		base.Update();
	}
	
	public void Init(Role caster,int mpCost,float coldDown)
	{
		base.Init (caster,mpCost,coldDown);
		caster.RegisterRoleListener(this);
	}
	
	public override bool CastSkill ()
	{
		if(!base.CastSkill())
			return false;
		BoneAnimEffectEmitter.EmitEffect(this.transform.position,this.Caster.FaceDir,"prbOtherAnimation","flash",Vector3.zero);
		AudioManager.PlaySoundInGameObject("snd_Teleport",this.Caster.gameObject);
		// The distance never drops below 400: AttRange 250 gives 400, and AttRange 600 gives 600.
		float dis = Mathf.Max(this.Caster.AttRange,400.0f);
		// Moves in +x when the player's OnSizeOf reports the caster on Size.Right, otherwise in
		// -x. The flash above was emitted at the old position.
		if(GlobalManager.playerScript.OnSizeOf(Caster) == Size.Right)
				this.Caster.transform.position += new Vector3(dis,0,0);
		else
			this.Caster.transform.position += new Vector3(-1f*dis,0,0);
		return true;
	}
	#region RoleListener imp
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
		if(base.IsReady && damageEvent.damageType != DamageType.Normal)
			BuffFactory.AddBuffToRole<Invincible>(this.Caster,0.5f,this.Caster);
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
}
