/*
 * Runs a skill through a bone animation. CastSkill does the shared checks, raises CastSkillEvent,
 * then plays either the chant clip or the trigger clip. Two user-trigger listeners hooked in Init
 * react to tags from those clips: the chant clip's "_end" tag starts the trigger clip, and the
 * trigger clip's "_end" tag raises CastEndEvent. Extra animations stored by key can be played on
 * demand or started together with the trigger clip. Init must run before AddAnimation or any cast,
 * because it creates the lookup tables and hooks the listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;

public class AnimSkill : Skill
{
    private BoneAnimation triggerAnim;
    private string triggerClipName;
    /// <summary>
    /// Keyed by the playKey given to AddAnimation; otherSkillAnimName holds the clip name under the
    /// same key.
    /// </summary>
    private Hashtable otherSkillAnim;
    private Hashtable otherSkillAnimName;
    private List<string> otherSkillAutoPlay;

    private string chantClipName;
    private bool isNeedChant;
    /// <summary>
    /// CastSkill compares this with the level of the skill the caster is already casting.
    /// </summary>
    private int skillCoverLevel=1;

    public int SkillCoverLevel
    {
        get { return skillCoverLevel; }
        protected set { skillCoverLevel=value; }
    }
    public delegate void CastSkillEventHandler(AnimSkill casted);
    public event CastSkillEventHandler CastSkillEvent;

    public delegate void CastEndEventHandler(AnimSkill casted);
    public event CastEndEventHandler CastEndEvent;

    public BoneAnimation TriggerAnim
    {
        get { return triggerAnim; }
    }

    public string TriggerClipName
    {
        get { return triggerClipName; }
    }

    public List<string> OtherSkillAutoPlay
    {
        get { return otherSkillAutoPlay; }
    }

    public string ChantClipName
    {
        get { return chantClipName; }
        // Assigning any value, even null, makes the skill chant first; nothing here turns that
        // back off.
        set { chantClipName = value; isNeedChant = true; }
    }

    public bool IsNeedChant
    {
        get { return isNeedChant;}
    }
    
    public virtual void Init(Role caster, BoneAnimation triggerAnim, string triggerClipName, int mpCost, float coldDown)
    {
        base.Init(caster, mpCost, coldDown);
        this.triggerAnim = triggerAnim;
        this.triggerClipName = triggerClipName;
		// The delegates bind virtually, so subclass overrides of these listeners are the ones that
		// receive the events.
		this.triggerAnim.RegisterUserTriggerDelegate(SkillStateListener);
        this.triggerAnim.RegisterUserTriggerDelegate(SkillChantListener);

        // A non-null caster must be a Character, or these casts throw InvalidCastException.
        if (caster != null)
        {
            CastSkillEvent +=((Character)caster).OnCast;
            CastEndEvent+= ((Character)caster).OnCastEnd;
        }
        otherSkillAnim = new Hashtable();
        otherSkillAnimName = new Hashtable();
        otherSkillAutoPlay = new List<string>();
    }
    public override bool CastSkill()
    {
        // A new cast interrupts one in progress only if its cover level is strictly higher. With
        // the current skill at level 1, a level-1 skill is refused and a level-2 skill goes ahead.
        if (Caster.State == RoleState.Casting && ((Character)Caster).CastingSkill.SkillCoverLevel >= skillCoverLevel){ return false; }
        if (Caster.State == RoleState.Death || Caster.State == RoleState.Break || Caster.State == RoleState.Dizzying
                || Caster.State == RoleState.BeKnock || Caster.State == RoleState.Jump || Caster.State==RoleState.Reviving) { return false; }
        // The base checks also deduct MP and restart the cooldown, so CastSkillEvent fires only
        // for casts that have been paid for.
        if (!base.CastSkill()) { return false; }
        if(CastSkillEvent!=null){CastSkillEvent(this);}        
        if (isNeedChant)
        {
            ChantSkill();
        }
        else
        {
            TriggerSkill();
        }
        return true;
    }


    protected void ChantSkill()
    {
        // A chant that is already running is left alone instead of being restarted.
        if (!triggerAnim.IsPlaying(chantClipName))
        {
            BoneAnimationUtility.ForceStopAndPlay(triggerAnim, chantClipName);
        }
    }

    protected void TriggerSkill()
    {
        if (!triggerAnim.IsPlaying(triggerClipName))
        {
            BoneAnimationUtility.ForceStopAndPlay(triggerAnim, triggerClipName);
        }
        // Auto-play entries start with the trigger clip, both on direct casts and after a chant.
        for (int i = 0; i < otherSkillAutoPlay.Count; i++)
        {
            PlayOtherAnim(otherSkillAutoPlay[i]);
        }
    }

    protected virtual void SkillChantListener(UserTriggerEvent triggerEvent)
    {
        if (triggerEvent.animationName != chantClipName) { return; }
        // Tag names come from clip names: a chant clip named "chant" must emit "chant_end" to
        // release the skill.
        if (triggerEvent.tag == chantClipName + "_end")
        {
            TriggerSkill();
        }
    }

    protected virtual void SkillStateListener(UserTriggerEvent triggerEvent)
    {
         if (triggerEvent.animationName != triggerClipName) { return; }
       

        // CastEndEvent fires only on the trigger clip's own "<clip>_end" tag.
        if (triggerEvent.tag == triggerClipName + "_end")
        {
			if(CastEndEvent!=null) {CastEndEvent(this);}
        }
    }
    public void AddAnimation(string playKey, BoneAnimation anim, string animName, bool isAutoPlay)
    {
        // Hashtable.Add throws ArgumentException on a duplicate playKey.
        otherSkillAnim.Add(playKey, anim);
        otherSkillAnimName.Add(playKey, animName);
        if (isAutoPlay)
        {
            otherSkillAutoPlay.Add(playKey);
        }
    }
    public void PlayOtherAnim(string playKey)
    {
        // Unknown keys are ignored without error.
        if (!otherSkillAnim.Contains(playKey) || !otherSkillAnimName.Contains(playKey)) { return; }
        BoneAnimation anim = otherSkillAnim[playKey] as BoneAnimation;
        string animName = otherSkillAnimName[playKey] as string;
        BoneAnimationUtility.ForceStopAndPlay(anim, animName);
    }
}
