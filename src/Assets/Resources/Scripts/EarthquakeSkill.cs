/*
 * A level-scaled leaping ground slam. Animation tags on the trigger clip switch a forward jump
 * movement on and off, and frame 10 emits tiered impact effects and shakes the camera.
 * HittedRoleFilter caps targets by level, and an EarthquakeSkillEffect subscribed in Init handles
 * the hits. Static helpers give the per-level target cap, damage multiplier, burn damage, burn
 * time and MP cost. The "EarthquakeSkill" button casts it.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;
using Utility;

public class EarthquakeSkill : AnimTriggerSkill, LevelObject
{
    private int level;
	/// <summary>
	/// True between the startJump and endJump tags, while Update moves the caster forward.
	/// </summary>
	private bool move;

    public EarthquakeSkill()
    {
    }

    /// <summary>
    /// Level 0 gives 4, and level 30 gives 7.
    /// </summary>
    public static int GetEnemyNum(int lvl)
    {
        return 4 + lvl / 10;
    }

    /// <summary>
    /// For example, level 10 gives 2.2.
    /// </summary>
    public static float GetPerDam(int lvl)
    {
        return 2 + lvl * 0.02f;
    }

    /// <summary>
    /// Zero below level 20. Level 20 gives 0.05, and level 30 gives 0.05 + 0.05 = 0.1.
    /// </summary>
    public static float GetBurnPerDam(int lvl)
    {
        if (lvl < 20)
        {
            return 0;
        }
        else
        {
            return 0.05f + 0.005f * (lvl - 20);
        }
    }

    /// <summary>
    /// 3 below level 30, 4 for levels 30–39, and 5 from level 40 on.
    /// </summary>
    public static float GetBurnTime(int lvl)
    {
        int ret = 3;
        if (lvl >= 30)
        {
            ret = 4;
        }
        if (lvl >= 40)
        {
            ret = 5;
        }
        return ret;
    }

    /// <summary>
    /// The cost steps through 8, 12, 18, 26 and 36 across the ten-level bands.
    /// </summary>
    public static int GetMP(int lvl)
    {
        if (lvl < 10)
        {
            return 8;
        }
        else if (lvl < 20)
        {
            return 12;
        }
        else if (lvl < 30)
        {
            return 18;
        }
        else if (lvl < 40)
        {
            return 26;
        }
        else
        {
            return 36;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }


    protected override void Update()
    {
        base.Update();
		if (move) {
			// Being blocked ends the jump movement and returns early, which also skips the input
			// poll for that frame.
			if (Caster.IsEnemyInAttackRange(true) || Caster.IsWalled(Caster.FaceDir))
            {
                move = false;
                return;
            }

			// Fixed at 600 units per second, independent of the caster's Speed.
			transform.Translate(new Vector3(-600 * Time.deltaTime, 0, 0));
		}
		if (Input.GetButtonDown("EarthquakeSkill"))
        {
            CastSkill();
        }
    }

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        AudioManager.PlaySoundInGameObject("snd_hero-skill_02", Caster.gameObject);
        // The lv2 effect is emitted at cast time. The other tiers wait for frame 10 of the trigger
        // clip.
        if (Level >= 10)
        {
            BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_03_lv2", "skill03", new Vector3(0, 0, 0));
        }
        return true;
    }

    /// <summary>
    /// Base handling runs for every event, and the rest reacts only to events from the trigger
    /// clip.
    /// </summary>
    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        base.SkillStateListener(triggerEvent);
        if (triggerEvent.animationName != TriggerClipName)
            return;
        // Frame 10 emits the base effect plus one effect per reached tier, each at a slightly
        // smaller z, then shakes the camera.
        if (triggerEvent.frame == 10)
        {
            BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_03_lv1", "skill03", new Vector3(0, 220, -0.1f));
            if (Level >= 20)
            {
                BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_03_lv3", "skill03", new Vector3(0, 220, -0.11f));
            }
            if (Level >= 30)
            {
                BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_03_lv4", "skill03", new Vector3(0, 220, -0.12f));
            }
            if (Level >= 40)
            {
                BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_03_lv5", "skill03", new Vector3(0, 220, -0.13f));
            }
            GlobalManager.gameCameraControllerScript.Shake(0, 12, 0.45f, false);
        }
		
		
		// These tags set move on and off, which drives the translation in Update.
		if (triggerEvent.tag == "skill 03_startJump") {
			move = true;
		}
		if (triggerEvent.tag == "skill 03_endJump") {
			move = false;
		}
    }

    public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost, float coldDown, int level)
    {
        base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
        Level = level;
        string hittedEffectBone = "prbAttackHitEffect";
        string hittedClip = "monsterHitted";
        EarthquakeSkillEffect earthquakeSkillEffect = new EarthquakeSkillEffect();
        earthquakeSkillEffect.AddHittedEffect(hittedEffectBone, hittedClip);
        earthquakeSkillEffect.Level = level;
        SkillHittedEvent += new SkillHittedEventHandler(earthquakeSkillEffect.OnHit);
		move = false;
    }

    /// <summary>
    /// Removes same-type roles, invisible roles and towers from the passed list in place. It
    /// returns the first min(count, GetEnemyNum(level)) survivors. Invincible roles are kept and
    /// there is no per-cast tally, so level 12 with 7 survivors returns the first 5.
    /// </summary>
    protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
    {
        List<Role> ret = new List<Role>();
        for (int i = 0; i < hittedRoles.Count; )
        {
            Buff invisible = hittedRoles[i].gameObject.GetComponent<Invisible>();
            if ((Caster.GetType() == hittedRoles[i].GetType()) || (invisible != null) || (hittedRoles[i].GetType().Name == "Tower"))
            {
                hittedRoles.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        int sum;
        if (hittedRoles.Count >= GetEnemyNum(level))
        {
            sum = GetEnemyNum(level);
        }
        else
        {
            sum = hittedRoles.Count;
        }
        for (int i = 0; i < sum; i++)
        {
            ret.Add(hittedRoles[i]);
        }
        return ret;
    }
}
