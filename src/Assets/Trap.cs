/*
 * A self-starting trap skill spawned by MagicSkill. Init casts it at once without MP, cooldown or
 * state checks, and InstantMulti reports every contact right away, with all recorded roles kept by
 * the filter. The trap returns to the GamePool when its clip emits "<clip>_end".
 */
using System.Collections.Generic;
using UnityEngine;

using SmoothMoves;

public class Trap : AnimTriggerSkill
{
    private GamePool prbSpawner;
    
    // Use this for initialization	
	void Start ()
    {
        prbSpawner = GlobalManager.gamePoolScript;

	}
	
	// Update is called once per frame
	void Update ()
    {
        base.Update();
	}
    public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip)
    {
        base.Init(caster,triggerAnim,triggerBone,triggerClip,0,0f);
        triggerType = TriggerType.InstantMulti;
        CastSkill();
    }

    /// <summary>
    /// Replaces the whole AnimSkill cast path, so no CastSkillEvent is raised and no MP or cooldown
    /// check is made.
    /// </summary>
    public override bool CastSkill()
    {
        if (!TriggerAnim.IsPlaying(TriggerClipName))
        {
            BoneAnimationUtility.ForceStopAndPlay(TriggerAnim, TriggerClipName);
        }
        for (int i = 0; i < OtherSkillAutoPlay.Count; i++)
        {
            PlayOtherAnim(OtherSkillAutoPlay[i]);
        }
        return true;
    }

    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        // Runs first, so the caster's OnCastEnd handler sees the end before the trap is unspawned.
        base.SkillStateListener(triggerEvent);

        if (triggerEvent.animationName!=TriggerClipName)
            return;
        if (triggerEvent.tag == TriggerClipName + "_end")
        {
            prbSpawner.UnspawnPrefabs(gameObject);
        }
    }
    protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
    {
        // No filtering: every recorded role is reported.
        return hittedRoles;
    }
}
