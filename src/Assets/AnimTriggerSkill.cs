/*
 * Turns collider-trigger events from one named bone into hit reports for a bone-animation skill.
 * Hits are recorded only while the trigger clip plays, and the clip's "before_collide" tag clears
 * the lists to open a new hit window. TriggerType decides when hits are processed: once at
 * "after_collide", at every contact, or at every contact while leaving out roles already reported
 * in that window. Processing passes the recorded roles through the abstract HittedRoleFilter and
 * raises SkillHittedEvent for each role the filter returns.
 */
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;

//使用动画触发的技能
public abstract class AnimTriggerSkill : AnimSkill
{
    //起技能触发作用的骨骼
    private string triggerBoneName;

    protected TriggerType triggerType;

    private List<Role> hittedRoles;
    private List<Role> onceExcluciveRoles;
    private List<Role> finalHittedRoles;

    public event SkillHittedEventHandler SkillHittedEvent;
    /// <summary>
    /// FilterAndCallEvent ignores the bool that handlers return.
    /// </summary>
    public delegate bool SkillHittedEventHandler(Role caster,Role hitted);

    public string TriggerBoneName
    {
        get { return triggerBoneName; }
    }
    public TriggerType TriggerType
    {
        get { return triggerType; }
        set { triggerType = value; }
    }


    //尽量让继承这个技能的类不用重载这个函数
    public virtual void Init(Role caster, BoneAnimation triggerAnim, string triggerBoneName, string triggerClipName, int mpCost, float coldDown)
    {
        base.Init(caster, triggerAnim, triggerClipName, mpCost, coldDown);
        this.triggerBoneName = triggerBoneName;
        TriggerAnim.RegisterColliderTriggerDelegate(SkillHittedListener);
        hittedRoles = new List<Role>();
        onceExcluciveRoles = new List<Role>();
        finalHittedRoles = new List<Role>();
        // Clears subscribers left from earlier use, so handlers must be attached after Init.
        SkillHittedEvent = null;
    }
    void  OnDestroy()
    {
        SkillHittedEvent = null;
     
    }

    public override bool CastSkill()
    {        
        if (!base.CastSkill()) { return false; }
        return true;
    }

    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        // The AnimSkill handling runs first, so CastEndEvent is raised before the hit lists
        // change.
        base.SkillStateListener(triggerEvent);
        if (triggerEvent.animationName != TriggerClipName) { return; }

        if (triggerEvent.tag == "before_collide")
        {
            hittedRoles = new List<Role>();
            
			onceExcluciveRoles = new List<Role>();

            finalHittedRoles = new List<Role>();            
        }
        if (triggerEvent.tag == "after_collide")
        {

            // An empty window skips filtering and raises no events.
            if (hittedRoles.Count == 0) { return; }
            if (triggerType == TriggerType.AfterCollide)
            {
                FilterAndCallEvent();
            }

        }
    }

    protected virtual void SkillHittedListener(ColliderTriggerEvent triggerEvent)
    {
        if (triggerEvent.boneName != triggerBoneName) { return; }
        if (triggerEvent.triggerType != ColliderTriggerEvent.TRIGGER_TYPE.kTRIGGER_ENTER) { return; }
        if (!TriggerAnim.IsPlaying(TriggerClipName))
        { return; }
        // Entries are not de-duplicated: a role that enters twice in one window is recorded twice.
        hittedRoles.Add(triggerEvent.otherCollider.gameObject.GetComponent<Role>());
        if (triggerType == TriggerType.InstantOnce) 
        {
            FilterAndCallEvent();
            // Roles reported now stay excluded from later contacts until the next "before_collide"
            // resets the list.
            onceExcluciveRoles.AddRange(finalHittedRoles);
            hittedRoles = new List<Role>();
            finalHittedRoles = new List<Role>();
        }
        if(triggerType==TriggerType.InstantMulti)
        {
            FilterAndCallEvent();
            hittedRoles = new List<Role>();

            finalHittedRoles = new List<Role>();
        }
    }

    /// <summary>
    /// Removes entries found in the once-only exclusion list as it scans, hands the rest to the
    /// subclass filter, and raises SkillHittedEvent once for each returned role.
    /// </summary>
    private void FilterAndCallEvent()
    {
        for (int i = 0; i < hittedRoles.Count; i++)
        {
            if (onceExcluciveRoles.Contains(hittedRoles[i]))//触发一次的技能中排除已经出发过一次的角色
            {
                hittedRoles.RemoveAt(i);
            }
        }
        finalHittedRoles = HittedRoleFilter(hittedRoles);
        foreach (Role hitted in finalHittedRoles)
        {
            if (SkillHittedEvent != null) { SkillHittedEvent(Caster, hitted); }			
        }
    }
    protected abstract List<Role> HittedRoleFilter(List<Role> hittedRoles);
}
