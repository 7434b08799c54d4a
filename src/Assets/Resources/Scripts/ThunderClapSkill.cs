/*
 * An area slam. Casting plays a sound, and the trigger clip's skill_effect tag emits a ground
 * effect and shakes the camera. HittedRoleFilter passes every role that is not of the caster's
 * type and not invisible to ThunderClapSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;
using Utility;

public class ThunderClapSkill : AnimTriggerSkill
{
	public ThunderClapSkill()
	{
	}

	protected override void Update()
	{
		base.Update ();
	}
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost, float coldDown)
	{
		base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
		ThunderClapSkillEffect thunderClapSkillEffect = new ThunderClapSkillEffect();
		SkillHittedEvent += new SkillHittedEventHandler(thunderClapSkillEffect.OnHit);
	}

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        AudioManager.PlaySoundInGameObject("snd_Earthquake", Caster.gameObject);
        return true;
    }

    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        base.SkillStateListener(triggerEvent);
        if(triggerEvent.animationName != TriggerClipName)
            return;
        if (triggerEvent.tag == "skill_effect")
        {
            BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbMonsterEffect", "bossskill_03_01", Vector3.zero);
            GlobalManager.gameCameraControllerScript.Shake(0, 15, 0.45f, false);
        }
    }

    /// <summary>
    /// Removes same-type and invisible roles from the passed list in place, then returns all the
    /// rest. There is no target cap, and towers are kept.
    /// </summary>
    protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
    {
        List<Role> ret = new List<Role>();
        // i grows only when nothing is removed, so no role is skipped after a removal.
        for (int i = 0; i < hittedRoles.Count; )
        {
            Buff invisible = hittedRoles[i].gameObject.GetComponent<Invisible>();
            if ((hittedRoles[i].GetType() == Caster.GetType()) || (invisible != null))
            {
                hittedRoles.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        // This copy adds every survivor, so the returned list has the same members as the filtered
        // input.
        for (int i = 0; i < hittedRoles.Count; i++)
        {
            ret.Add(hittedRoles[i]);
        }
        return ret;
    }

}
