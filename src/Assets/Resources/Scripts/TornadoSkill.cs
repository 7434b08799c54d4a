/*
 * A level-scaled spinning skill during which the caster can keep moving. Casting emits one effect
 * per reached level tier at a playback speed raised by attack speed, and one sound chosen by level
 * band. Role move and stand events tell the skill whether the caster is being steered and in which
 * direction. Update translates the caster while the skill 04 clip plays. A level-capped
 * HittedRoleFilter feeds a TornadoSkillEffect. Being knocked back or dizzy destroys a skill04
 * effect found under the caster.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections.Generic;
using Utility;

public class TornadoSkill : AnimTriggerSkill, LevelObject, RoleListener
{
    private BoneAnimation triggerAnim;
    /// <summary>
    /// Direction of the latest move event. Outside the spin it tracks the caster's facing.
    /// </summary>
    private Size dir;
    /// <summary>
    /// Set by move events and cleared by stand events, so the spin moves the caster only while it
    /// is being steered.
    /// </summary>
    private bool onMove;
    private int level;
    public TornadoSkill()
    {

    }

    /// <summary>
    /// Level 0 gives 4, and level 40 gives 8.
    /// </summary>
    public static int GetEnemyNum(int lvl)
    {
        return 4 + lvl / 10;
    }

    /// <summary>
    /// For example, level 20 gives 1.2.
    /// </summary>
    public static float GetPerDam(int lvl)
    {
        return 1 + lvl * 0.01f;
    }

    /// <summary>
    /// The cost steps through 14, 20, 28, 40 and 54 across the ten-level bands.
    /// </summary>
    public static int GetMP(int lvl)
    {
        if (lvl < 10)
        {
            return 14;
        }
        else if (lvl < 20)
        {
            return 20;
        }
        else if (lvl < 30)
        {
            return 28;
        }
        else if (lvl < 40)
        {
            return 40;
        }
        else
        {
            return 54;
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
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (Input.GetButtonDown("TornadoSkill"))
        {
            CastSkill();
        }
        // Moves only while the spin clip plays, a move event is active and no wall lies in the
        // steered direction.
        if (triggerAnim.IsPlaying("skill 04") && onMove && !Caster.IsWalled(dir))
        {
            // The sign of the local translation flips when the steered direction differs from the
            // facing direction.
            if (dir != Caster.FaceDir)
            {
                transform.Translate(new Vector3(Caster.Speed * Constant.tornadoSpeedScale * Time.deltaTime, 0, 0));
            }
            else
            {
                transform.Translate(new Vector3(-Caster.Speed * Constant.tornadoSpeedScale * Time.deltaTime, 0, 0));
            }
        }
        else
        {
            // Resetting to the facing whenever the caster is not moving in a spin keeps an old
            // direction from carrying into the next spin.
            dir = Caster.FaceDir;
        }
        if(Caster.State == RoleState.BeKnock || Caster.State == RoleState.Dizzying)
        {
            // Only the first BoneAnimEffect among the children is checked, and it is destroyed
            // only if its clip is skill04.
            BoneAnimEffect effect = gameObject.GetComponentInChildren<BoneAnimEffect>();
            if(effect != null && effect.Clip == "skill04")
            {
                effect.DestroyEffect();
            }
        }
    }

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        // Playback speed is 1 + (AttSpeed - 1) × tornadoAttackSpeedScale. AttSpeed 1 gives exactly
        // 1, and AttSpeed 1.5 with a scale of 0.5 gives 1.25.
        BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_04_lv1", "skill04", new Vector3(0, 256, 0), 1 + (Caster.AttSpeed - 1) * Constant.tornadoAttackSpeedScale);
        if (Level >= 10)
        {
            // Tiers stack: level 25 emits the lv1, lv2 and lv3 effects, each at a slightly smaller
            // z.
            BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_04_lv2", "skill04", new Vector3(0, 256, -0.11f), 1 + (Caster.AttSpeed - 1) * Constant.tornadoAttackSpeedScale);
        }
        if (Level >= 20)
        {
            BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_04_lv3", "skill04", new Vector3(0, 256, -0.12f), 1 + (Caster.AttSpeed - 1) * Constant.tornadoAttackSpeedScale);
        }
        if (Level >= 30)
        {
            BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_04_lv4", "skill04", new Vector3(0, 256, -0.13f), 1 + (Caster.AttSpeed - 1) * Constant.tornadoAttackSpeedScale);
        }
        if (Level >= 40)
        {
            BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_04_lv5", "skill04", new Vector3(0, 256, -0.14f), 1 + (Caster.AttSpeed - 1) * Constant.tornadoAttackSpeedScale);
        }

        // The level bands do not overlap, so exactly one of these sounds plays per cast.
        if (Level < 10)
        {
            AudioManager.PlaySoundInGameObject("snd_hero-skill_03_00", Caster.gameObject);
        }
        if (Level >= 10 && Level < 20)
        {
            AudioManager.PlaySoundInGameObject("snd_hero-skill_03_01", Caster.gameObject);
        }
        if (Level >= 20 && Level < 30)
        {
            AudioManager.PlaySoundInGameObject("snd_hero-skill_03_02", Caster.gameObject);
        }
        if (Level >= 30 && Level < 40)
        {
            AudioManager.PlaySoundInGameObject("snd_hero-skill_03_03", Caster.gameObject);
        }
        if (Level >= 40)
        {
            AudioManager.PlaySoundInGameObject("snd_hero-skill_03_04", Caster.gameObject);
        }
        
        return true;
    }

    public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost, float coldDown, int level)
    {
        base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
        this.triggerAnim = triggerAnim;
        Level = level;
        string hittedEffectBone = "prbAttackHitEffect";
        string hittedClip = "monsterHitted";
        TornadoSkillEffect tornadoSkillEffect = new TornadoSkillEffect();
        tornadoSkillEffect.AddHittedEffect(hittedEffectBone, hittedClip);
        tornadoSkillEffect.Level = level;
        SkillHittedEvent += new SkillHittedEventHandler(tornadoSkillEffect.OnHit);
        // Registering lets OnRoleMove and OnRoleStand feed dir and onMove.
        caster.RegisterRoleListener(this);
        dir = caster.FaceDir;
        onMove = false;
    }

    /// <summary>
    /// Removes same-type, invisible and tower roles in place, then returns the first min(count,
    /// GetEnemyNum(level)) survivors. Unlike the dash filter, it keeps no running count across
    /// calls.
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

    public void OnRoleMove(Size dir)
    {
        // Stores the steering direction reported by the caster and marks it as moving.
        this.dir = dir;
        onMove = true;
    }
    public void OnRoleStand(Size dir)
    {
        onMove = false;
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
}
