/*
 * A skill that drains from a single Player target. The trigger animation supplies candidates,
 * HittedRoleFilter keeps at most one, and ManaSuckSkillEffect handles the hit.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;
using Utility;

public class ManaSuckSkill : AnimTriggerSkill
{
	public ManaSuckSkill()
	{
	}

	protected override void Update()
	{
		base.Update ();
	}
	
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost, float coldDown)
	{
		base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
		ManaSuckSkillEffect manaSuckSkillEffect = new ManaSuckSkillEffect();
		SkillHittedEvent += new SkillHittedEventHandler(manaSuckSkillEffect.OnHit);
	}

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        AudioManager.PlaySoundInGameObject("snd_absorb-magic", Caster.gameObject);
        return true;
    }

    /// <summary>
    /// Keeps only roles whose exact type is Player and that are not invisible. When the caster is a
    /// Monster, only its current AttackTarget survives. Returns the first survivor, or an empty
    /// list if there is none.
    /// </summary>
    protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
    {
        List<Role> ret = new List<Role>();
        for (int i = 0; i < hittedRoles.Count; )
        {
            Buff invisible = hittedRoles[i].gameObject.GetComponent<Invisible>();
            if((hittedRoles[i].GetType() != typeof(Player)) || ((invisible != null)) || (Caster is Monster && (((Monster)Caster).AttackTarget != hittedRoles[i]))) {
                hittedRoles.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        if (hittedRoles.Count > 0)
        {
            ret.Add(hittedRoles[0]);
        }
        return ret;
    }

}
