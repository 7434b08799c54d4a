/*
 * A lightning attack whose hit effect uses the heroHitted clip. Casting plays an electric sound.
 * In the trigger clip, the skill02_effect tag emits a bolt effect at the caster and the
 * after_collide tag shakes the camera. HittedRoleFilter passes every non-invisible role of a type
 * other than the caster's to ThunderboltSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;
using Utility;

public class ThunderboltSkill : AnimTriggerSkill
{
	public ThunderboltSkill()
	{
	}

	protected override void Update()
	{
		base.Update ();
	}
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost, float coldDown)
	{
		base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
		string hittedEffectBone = "prbAttackHitEffect";
        string hittedClip = "heroHitted";
		ThunderboltSkillEffect thunderbaltSkillEffect = new ThunderboltSkillEffect();
        thunderbaltSkillEffect.AddHittedEffect(hittedEffectBone, hittedClip);
		SkillHittedEvent += new SkillHittedEventHandler(thunderbaltSkillEffect.OnHit);
	}

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        AudioManager.PlaySoundInGameObject("snd_Electric", Caster.gameObject);
        return true;
    }

    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        // Base handling runs for every event, and the tag checks below react only to the trigger
        // clip.
        base.SkillStateListener(triggerEvent);
        if(triggerEvent.animationName != TriggerClipName)
            return;
        if (triggerEvent.tag == "skill02_effect")
        {
            // This effect is emitted facing right whatever the caster faces.
            BoneAnimEffectEmitter.EmitEffect(Caster.transform.position, Size.Right, "prbMonsterEffect", "bossskill_05_03", Vector3.zero);
        }
        if (triggerEvent.tag == "after_collide")
        {
            // A shorter and smaller shake than the clap or slam, with the last flag set to true.
            GlobalManager.gameCameraControllerScript.Shake(0,5, 0.15f, true);
        }
    }

    /// <summary>
    /// Removes same-type and invisible roles in place and returns all the rest. There is no cap,
    /// and towers are kept.
    /// </summary>
    protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
    {
        List<Role> ret = new List<Role>();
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
        for (int i = 0; i < hittedRoles.Count; i++)
        {
            ret.Add(hittedRoles[i]);
        }
        return ret;
    }

}
