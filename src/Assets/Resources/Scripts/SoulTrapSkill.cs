/*
 * A trap-casting magic skill that places traps at a random horizontal offset near the given
 * targets instead of on them. Each CastSkill overload moves one or two reused helper transforms to
 * the target's x plus a random offset within 600 units either way. It clamps them inside the 0 to
 * MapWidth band and hands the helpers to MagicSkill's CastSkill. SetUpTrap makes each trap trigger
 * InstantMulti and routes its hits to a new SoulTrapSkillEffect. The class registers as a role
 * listener but ignores every event.
 */
using System;
using UnityEngine;
using SmoothMoves;
using Utility;

public class SoulTrapSkill : MagicSkill, RoleListener
{
    /// <summary>
    /// Right edge used for clamping, which Init sets to 5000.
    /// </summary>
    private int MapWidth;
    /// <summary>
    /// Helper transforms created on the first Init and reused as cast positions. Only their
    /// positions change per cast.
    /// </summary>
    private Transform newtarget;
    private Transform newtarget2;
    public SoulTrapSkill()
    {

    }

    public void Init(Role caster, BoneAnimation triggerAnim, string triggerClip, int mpCost, float coldDown, string preName, string effectBone, string effectClip)
    {
        base.Init(caster, triggerAnim, triggerClip, mpCost, coldDown, preName, effectBone, effectClip);
        if (newtarget == null)
        {
            newtarget = (new GameObject()).transform;
            newtarget2 = (new GameObject()).transform;
        }
        Caster.RegisterRoleListener(this);
        MapWidth = 5000;
    }

    public override bool CastSkill(Transform target)
    {
        float xoffset;
        // One Random.value picks the side and a second picks the distance, so the offset falls in
        // [-600, 600].
        bool toRight = UnityEngine.Random.value > 0.5;
        if (toRight)
        {
            xoffset = UnityEngine.Random.value * 600;
        }
        else
        {
            xoffset = -UnityEngine.Random.value * 600;
        }
        newtarget.position = target.position + new Vector3(xoffset, 0, 0);
        // Clamping snaps the point to 90 units inside the edge and keeps the target's y and z. For
        // example, a target at x 4800 with an offset of +300 lands at 5100, which becomes 4910.
        if (newtarget.position.x >= MapWidth)
        {
            newtarget.position = new Vector3(MapWidth - 90, target.position.y, target.position.z);
        }
        if (newtarget.position.x <= 0)
        {
            newtarget.position = new Vector3(90, target.position.y, target.position.z);
        }
        // The base call receives the helper transform, not the original target.
        if (!base.CastSkill(newtarget))
        {
            return false;
        }
        return true;
    }

    public override bool CastSkill(Transform target,Transform target2)
    {
        float xoffset;
        bool toRight = UnityEngine.Random.value > 0.5;
        if (toRight)
        {
            xoffset = UnityEngine.Random.value * 600;
        }
        else
        {
            xoffset = -UnityEngine.Random.value * 600;
        }
        newtarget.position = target.position + new Vector3(xoffset, 0, 0);
        if (newtarget.position.x >= MapWidth)
        {
            newtarget.position = new Vector3(MapWidth - 90, target.position.y, target.position.z);
        }
        if (newtarget.position.x <= 0)
        {
            newtarget.position = new Vector3(90, target.position.y, target.position.z);
        }


        // The second target gets its own independent side and distance.
        toRight = UnityEngine.Random.value > 0.5;
        if (toRight)
        {
            xoffset = UnityEngine.Random.value * 600;
        }
        else
        {
            xoffset = -UnityEngine.Random.value * 600;
        }
        newtarget2.position = target2.position + new Vector3(xoffset, 0, 0);
        if (newtarget2.position.x >= MapWidth)
        {
            newtarget2.position = new Vector3(MapWidth - 90, target2.position.y, target2.position.z);
        }
        if (newtarget2.position.x <= 0)
        {
            newtarget2.position = new Vector3(90, target2.position.y, target2.position.z);
        }


        if (!base.CastSkill(newtarget, newtarget2))
        {
            return false;
        }
        // The sound plays only for the two-target cast.
        AudioManager.PlaySoundInGameObject("snd_ghost", Caster.gameObject);
        return true;
    }

    protected override void Update()
    {
        base.Update();
    }

    public void OnRoleMove(Size dir)
    {
    }
    public void OnRoleStand(Size dir)
    {
    }
    public void OnRoleTurn(Size dir)
    {
    }
    public void OnRoleApplyDamage(DamageEvent damageEvent)
    {
    }
    public void OnRoleCostMp(float cost)
    {
    }
    public void OnRoleKnockBack(float powerX, float powerY)
    {
    }
    public void OnRoleDie(Role role)
    {
    }

    protected override void SetUpTrap()
    {
        // A new SoulTrapSkillEffect is created for each trap that is set up.
        trap.TriggerType = TriggerType.InstantMulti;
        trap.SkillHittedEvent += new AnimTriggerSkill.SkillHittedEventHandler(new SoulTrapSkillEffect().OnHit);
    }
}
