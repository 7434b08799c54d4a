/*
 * A level-scaled dash attack. Casting starts a horizontal rush of up to 600 units, and Update
 * moves the caster each frame. The rush ends on distance, on an enemy in range or on a wall, and
 * then Update fires the animation trigger and tiered impact effects. HittedRoleFilter picks
 * targets up to a per-cast cap. An AssaultSkillEffect subscribed in Init applies the hit. Static
 * helpers give the per-level target cap, damage multiplier, MP cost and slow-down, and a repeating
 * ghosting call leaves trail effects while the rush is on.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;
using Utility;

public class AssaultSkill : AnimTriggerSkill, LevelObject
{
    /// <summary>
    /// Set on cast. Update compares it with the x distance travelled from startPosX.
    /// </summary>
    private float moveDistance;
    private float startPosX;
    private BoneAnimation triggerAnim;
    private int level;
    /// <summary>
    /// True while the rush is in progress. Update clears it when the rush stops, and
    /// HittedRoleFilter clears it as soon as a target is accepted.
    /// </summary>
    private bool on;
    /// <summary>
    /// Targets accepted since the last cast, which HittedRoleFilter compares with GetEnemyNum.
    /// </summary>
    private int hittedNum;
    /// <summary>
    /// Effects attached to the caster at cast time for levels 10 and up. Update destroys them when
    /// the rush ends.
    /// </summary>
    private List<BoneAnimEffect> onEffects = new List<BoneAnimEffect>();
	public AssaultSkill()
	{

	}

    /// <summary>
    /// The cap rises by one every ten levels through integer division: level 0 gives 4, and level
    /// 25 gives 4 + 2 = 6.
    /// </summary>
    public static int GetEnemyNum(int lvl)
    {
        return 4 + lvl / 10;
    }

    /// <summary>
    /// For example, level 10 gives 1.5 + 0.2 = 1.7.
    /// </summary>
    public static float GetPerDam(int lvl)
    {
        return 1.5f + lvl * 0.02f;
    }

    /// <summary>
    /// The MP cost steps up at levels 10, 20, 30 and 40.
    /// </summary>
    public static int GetMP(int lvl)
    {
        if (lvl < 10)
        {
            return 6;
        }
        else if (lvl < 20)
        {
            return 10;
        }
        else if (lvl < 30)
        {
            return 16;
        }
        else if (lvl < 40)
        {
            return 24;
        }
        else
        {
            return 34;
        }
    }

    /// <summary>
    /// Level 10 gives 0.1 and each further level adds 0.01. Below level 10 the value drops under
    /// 0.1, so level 0 gives 0.0.
    /// </summary>
    public static float GetSlowDown(int lvl)
    {
        return 0.1f + 0.01f * (lvl - 10);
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

    private void Start()
    {
        // Calls ghosting every 0.1 s after a 0.2 s delay. ghosting does nothing unless the rush is
        // on.
        InvokeRepeating("ghosting", 0.2f, 0.1f);
    }
	public void Init(Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip, int mpCost, float coldDown, int level)
	{
		base.Init(caster, triggerAnim, triggerBone, triggerClip, mpCost, coldDown);
        on = false;
        Level = level;
		string hittedEffectBone = "prbAttackHitEffect";
        string hittedClip = "monsterHitted";
        AssaultSkillEffect assaultSkillEffect = new AssaultSkillEffect();
        assaultSkillEffect.AddHittedEffect(hittedEffectBone, hittedClip);
        assaultSkillEffect.Level = level;
        // The effect object carries the skill level and receives every hit event this skill
        // raises.
        SkillHittedEvent += new SkillHittedEventHandler(assaultSkillEffect.OnHit);
        triggerType = TriggerType.InstantOnce;
        ChantClipName = "skill 02_00";
	}

    protected override void Update()
    {
        base.Update();

        if (on)
        {
            // X distance covered since the cast began, whichever way the caster moved.
            float moveDistForNow = Mathf.Abs(gameObject.transform.position.x - startPosX);
            if (moveDistance <= moveDistForNow)
            {
                on = false;
            }
            // The rush also stops early when an enemy is already in attack range or a wall lies
            // ahead.
            if (Caster.IsEnemyInAttackRange(true) || Caster.IsWalled(Caster.FaceDir))
            {
                on = false;
            }
            // On the frame the rush stops, this fires the trigger once. It emits one impact effect
            // for the level band (20–29, 30–39 or 40+), and removes the trail effects attached at
            // cast.
            if (!on)
            {
                TriggerSkill();
                if (Level >= 20 && Level < 30)
                {
                    BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_02_lv3_01", "skill02_01", Vector3.zero);
                }
                if (Level >= 30 && Level < 40)
                {
                    BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_02_lv4_01", "skill02_01", Vector3.zero);
                }
                if (Level >= 40)
                {
                    BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbHeroSkillEffect_02_lv5_01", "skill02_01", Vector3.zero);
                }
                BoneAnimEffectEmitter.EmitEffect(transform.position + new Vector3(0, 80, 0), Caster.FaceDir, "prbHeroSkillEffect", "skill02_01", Vector3.zero);
                if(onEffects.Count != 0)
                {
                    foreach(BoneAnimEffect boneAnimEffect in onEffects)
                    {
                        boneAnimEffect.DestroyEffect();
                    }
                    onEffects.Clear();
                }
                
            }
            else
            {
                // Speed scales with Caster.Speed and Constant.assaultSpeedScale, and multiplying
                // by deltaTime makes it independent of frame rate.
                transform.Translate(new Vector3(-Caster.Speed * Constant.assaultSpeedScale * Time.deltaTime, 0, 0));
            }
        }
        // Input is polled every frame, even during a rush. The base CastSkill checks decide
        // whether a new cast goes through.
        if (Input.GetButtonDown("AssaultSkill"))
        {
            CastSkill();
        }
    }

    private void ghosting()
    {
        if (on)
        {
            BoneAnimEffectEmitter.EmitEffect(transform.position + new Vector3(0, 80, 0), Caster.FaceDir, "prbHeroSkillEffect", "skill02_02", new Vector3(0, 0, 0.5f));
        }
    }

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        // Resetting the count lets each cast reach the full GetEnemyNum cap again.
        hittedNum = 0;
        BoneAnimEffectEmitter.EmitEffect(transform.position + new Vector3(0, 80, 0), Caster.FaceDir, "prbHeroSkillEffect", "skill02_00", new Vector3(0, 0, -0.1f));
        if (Level >= 10)
        {
            // Effects emitted onto the transform follow the caster. They are kept so Update can
            // destroy them when the rush ends.
            onEffects.Add(BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_02_lv2_00", "skill02_00", new Vector3(0, 0, -0.11f)).GetComponent<BoneAnimEffect>());
        }
        if (Level >= 20)
        {
            onEffects.Add(BoneAnimEffectEmitter.EmitEffect(transform, Caster.FaceDir, "prbHeroSkillEffect_02_lv3_00", "skill02_00", new Vector3(0, 0, -0.12f)).GetComponent<BoneAnimEffect>());
        }
        moveDistance = 600;
        startPosX = gameObject.transform.position.x;
        on = true;
        AudioManager.PlaySoundInGameObject("snd_hero-skill_01", Caster.gameObject);
        return true;
    }

    /// <summary>
    /// Removes from the passed list, in place, any role of the caster's type, any Invincible or
    /// Invisible role, and towers. It then accepts targets until hittedNum reaches the cap, and any
    /// accepted target ends the rush. Example: with a cap of 4 and 3 already hit this cast, only
    /// one more gets through.
    /// </summary>
    protected override List<Role> HittedRoleFilter(List<Role> hittedRoles)
    {
        List<Role> ret = new List<Role>();
        // Once the cap is reached this cast, an empty list is returned.
        if ((hittedNum) >= GetEnemyNum(level)) {
            return ret;
        }
        // i advances only when nothing is removed, so the element shifted into slot i is checked
        // next.
        for (int i = 0; i < hittedRoles.Count; )
        {
            Invincible invincible = hittedRoles[i].gameObject.GetComponent<Invincible>();
            Buff invisible = hittedRoles[i].gameObject.GetComponent<Invisible>();
            if ((Caster.GetType() == hittedRoles[i].GetType()) || (invincible != null) || (invisible != null) || (hittedRoles[i].GetType().Name == "Tower"))
            {
                hittedRoles.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        for (int i = 0; i < hittedRoles.Count && hittedNum < GetEnemyNum(level); i++)
        {
            ret.Add(hittedRoles[i]);
            hittedNum++;
            on = false;
        }
        return ret;
    }

}
