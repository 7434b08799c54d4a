/*
 * Character adds bone-animation presentation and AI to Role. Init stores the SmoothMoves
 * BoneAnimation, records the original run, stand and attack speeds, and layers the hurt and die
 * clips. It also creates the skill list and AI holder, and registers trigger handlers plus the
 * character itself as its role listener. Each Update runs Role's logic, applies lethal damage
 * below Constant.bottomBound, runs the AI, then forces the clip matching the current RoleState.
 * Attribute changes rescale clip speeds from the recorded originals, and the listener callbacks
 * show hit numbers and play sounds parsed by SetupAllSound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SmoothMoves;

public class Character : Role, RoleListener
{    
    SmoothMoves.BoneAnimation charBoneAnim;
    
    /// <summary>
    /// Created empty in Init; subclasses add skills to it, and ResetAllSkill resets each one when
    /// the death clip ends in Death.
    /// </summary>
    protected List<Skill> listSkill; //角色的技能列表
    private AiHolder aiHolder; //角色的AI控制器
    /// <summary>
    /// Maps a clip name to the speed read in Init, boxed as float; AORAttriModifierEnd scales from
    /// these originals, so repeated attribute changes do not compound.
    /// </summary>
    protected Hashtable oriAnimSpeed; //动画的原始速度
    /// <summary>
    /// Only OnCast sets it and only Move clears it, so it can still hold a finished skill;
    /// IsCasting checks the skill's clips to tell the difference.
    /// </summary>
    private AnimSkill castingSkill; //施放中的技能
    protected Role attackTarget; //攻击目标
    private int orbCode;
    private GamePool prbSpawner;

    private Hashtable soundTable = new Hashtable();

    public SmoothMoves.BoneAnimation CharBoneAnim
    {
        get { return charBoneAnim; }
    }

    public List<Skill> ListSkill
    {
        get { return listSkill; }
    }

    public Hashtable OriAnimSpeed
    {
        get { return oriAnimSpeed; }
    }
    
    public bool IsCasting
    {
        get
        {
            if (castingSkill != null)
            {
                return charBoneAnim.IsPlaying(castingSkill.TriggerClipName) || charBoneAnim.IsPlaying(castingSkill.ChantClipName);                
            } 
            return false;
        }
    }

    public AnimSkill CastingSkill
    {
        get { return castingSkill; }
    }

    public Role AttackTarget
    {
        get { return attackTarget; }
        set { attackTarget = value; }
    }

    public int OrbCode
    {
        get { return orbCode; }
        set
        {
            // Values outside 0 to 31 are ignored and the old code is kept; for example, setting 32
            // changes nothing.
            if (value <= 31 && value >= 0)
            {
                orbCode = value;
            }
        }
    }


    public void SetupAllSound(string allKeyAndClip)
    {
        // Parses text such as "hurt:a,b;die:c" into hurt → "a,b" and die → "c", replacing the
        // previous table. A pair without a colon makes the [1] index throw, including the empty
        // pair after a trailing semicolon. A repeated key makes Hashtable.Add throw.
        soundTable = new Hashtable();
        List<string> keys = new List<string>();
        List<string> clips = new List<string>();
        foreach (string pair in allKeyAndClip.Split(';'))
        {
            keys.Add(pair.Split(':')[0]);
            clips.Add(pair.Split(':')[1]);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            soundTable.Add(keys[i], clips[i]);
        }
    }

    public string[] GetSound(string key)
    {
        if (!soundTable.Contains(key))
        {
            return null;
        }
        // Splits the stored list on commas, so "a,b" gives {"a", "b"}; an empty value splits to
        // one empty string, which the next check turns into null.
        string[] ret = (soundTable[key] as string).Split(',');
        if (ret.Length == 0 || ret[0] == string.Empty)
        {
            return null;
        }
        return ret;
    }


    public virtual void Init(int attPower, int armor, int hp, int mp, float mpRegen,
                             float dodgeRate, float attSpeed, float speed, float criticalRate,
                             float attRange, Size faceDir, SmoothMoves.BoneAnimation charBoneAnim)
    {

        base.Init(attPower, armor, hp, mp, mpRegen, dodgeRate, attSpeed, speed, criticalRate, attRange, faceDir);

        this.charBoneAnim = charBoneAnim;

        // The originals must exist before the AORAttriModifierEnd call below, which unboxes them;
        // a clip that is absent here gets no entry.
        oriAnimSpeed = new Hashtable();
        if (charBoneAnim.animation["run"] != null)
        {
            oriAnimSpeed.Add("run", charBoneAnim.animation["run"].speed);        
        }
        if (charBoneAnim.animation["stand"] != null)
        {
            oriAnimSpeed.Add("stand", charBoneAnim.animation["stand"].speed);
        }
        if (charBoneAnim.animation["attack"] != null)
        {
            oriAnimSpeed.Add("attack", charBoneAnim.animation["attack"].speed);
        }

        //根据属性变化修改动画速度
        AORAttriModifierEnd();

        if (charBoneAnim.animation["hurt"] != null)
        {
            // Unity plays higher layers over lower ones, so hurt covers run and stand, and die
            // covers hurt.
            charBoneAnim.animation["hurt"].layer = 1;
        }
        if (charBoneAnim.animation["die"] != null)
        {
            charBoneAnim.animation["die"].layer = 2;
        }

        listSkill = new List<Skill>();        
        // Each handler filters the trigger by its own tag or clip name, which is how die_end,
        // hurt_end and skill triggers are kept apart on one animation.
        CharBoneAnim.RegisterUserTriggerDelegate(OnDieAnimEnd);
        CharBoneAnim.RegisterUserTriggerDelegate(OnHurtAnimEnd);

        aiHolder = new AiHolder();
        
        this.charBoneAnim.RegisterUserTriggerDelegate(SkillStateListener);

        // The character listens to its own Role events; the OnRole* methods below are its
        // handlers.
        RegisterRoleListener(this);
    }

    private void Start()
    {
        // The pool is fetched in Start, so OnDieAnimEnd depends on Start having run before any
        // death clip ends.
        prbSpawner = GlobalManager.gamePoolScript;
    }

    protected override void Update()
    {
        base.Update();

        //处理角色掉入沼泽
        if (transform.position.y < Constant.bottomBound)
        {
            // Infinite damage of type Buff with no source; it is applied again every frame while
            // the character stays below the bound.
            ApplyDamage(new DamageEvent(float.PositiveInfinity, null, DamageType.Buff));
        }

        aiHolder.Execute();

        if (charBoneAnim != null)
        {
            // The clip is forced every frame from the state; Casting does nothing here, so
            // whatever clip the skill started keeps playing.
            switch (State)
            {
                case RoleState.Moving:
                    BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "run");
                    break;
                case RoleState.Standing:
                    // Reset to Default because Dizzying may have left stand clamped on its last
                    // frame.
                    CharBoneAnim.animation["stand"].wrapMode = WrapMode.Default;
                    BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "stand");
                    break;
                case RoleState.Casting:
                    
                    break;
                case RoleState.Break:
                    if (CharBoneAnim.animation["hurt"] != null)
                    {
                        // Played once; a hurt_end trigger reaching OnHurtAnimEnd clears IsBreak.
                        CharBoneAnim.animation["hurt"].wrapMode = WrapMode.Once;
                        BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "hurt");         
                    }
                    break;
                case RoleState.Dizzying:
                    if (CharBoneAnim.animation["hurt"] != null)
                    {
                        // Held on its last frame until the state changes; without a hurt clip, a
                        // frozen stand is shown instead.
                        CharBoneAnim.animation["hurt"].wrapMode = WrapMode.ClampForever;
                        BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "hurt");
                    }
                    else
                    {
                        CharBoneAnim.animation["stand"].wrapMode = WrapMode.ClampForever;
                        BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "stand");
                    }
                    break;
                case RoleState.Death:
                    CharBoneAnim.animation["die"].wrapMode = WrapMode.ClampForever;
                    BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "die");   
                    break;
                case RoleState.Reviving:
                    // Reviving also shows the die clip. Its die_end goes to OnDieAnimEnd, where
                    // Monster adds a tombstone and this class acts only in Death.
                    CharBoneAnim.animation["die"].wrapMode = WrapMode.ClampForever;
                    BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "die");
                    break;
                case RoleState.BeKnock:
                    if (CharBoneAnim.animation["hurt"] != null)
                    {
                        CharBoneAnim.animation["hurt"].wrapMode = WrapMode.ClampForever;
                        BoneAnimationUtility.ForceStopAndPlay(charBoneAnim, "hurt");      
                    }
                    break;
                default:
                    break;
            }
        }
    }
    
    protected virtual void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        // The base version ignores every trigger; subclasses override it to follow skill clips.
        if (triggerEvent.animationName != "run")
        {
            return;
        }
    }

    public virtual void OnDieAnimEnd(UserTriggerEvent triggerEvent)
    {
        // Only the die_end tag while in Death resets the skills and hands the object back to the
        // pool.
        if (triggerEvent.tag == "die_end" && State == RoleState.Death)
        {
            ResetAllSkill();
            prbSpawner.UnspawnRolePrefabs(this.gameObject);
        }
    }

    public virtual void OnHurtAnimEnd(UserTriggerEvent triggerEvent)
    {
        if (triggerEvent.tag == "hurt_end")
        {
            IsBreak = false;
        }
    }

    //角色根据给定移动方向位移
    public override void Move(Size dir)
    {
        //根据角色位移方向施加效果
        if (dir != FaceDir && IsCasting && CastingSkill.SkillCoverLevel < 1)
        {
            // Turning away mid-cast drops the skill when its SkillCoverLevel is below 1;
            // CastingSkill is not null here because IsCasting was checked first.
            castingSkill = null;
        }

        base.Move(dir);
    }

    //角色根据输入方向被击飞（击退距离与方向由具体功能确定）
    public override void BeKnock(Size knockDir, float powerX, float powerY)
    {
        base.BeKnock(knockDir, powerX, powerY);
    }

    //根据属性修改器修改属性实时应用于动画播放变化
    protected override void AORAttriModifierEnd()
    {
        base.AORAttriModifierEnd();

        //修改角色动画播放速度，不同角色默认速度不一样
        if (CharBoneAnim.animation.GetClip("stand") != null)
        {
            // Stand and run follow Speed relative to the player base speed: an original of 1.0
            // with Speed 6 and base 5 gives 1.2.
            CharBoneAnim.animation["stand"].speed = (float)(oriAnimSpeed["stand"]) * Speed / Constant.PlayerBaseAttribute.speed;
        }
        if (CharBoneAnim.animation.GetClip("run") != null)
        {
            CharBoneAnim.animation["run"].speed = (float)(oriAnimSpeed["run"]) * Speed / Constant.PlayerBaseAttribute.speed;
        }
        if (CharBoneAnim.animation.GetClip("attack") != null)
        {
            // Attack scales by AttSpeed directly, so AttSpeed 1.5 turns 1.0 into 1.5.
            CharBoneAnim.animation["attack"].speed = (float)(oriAnimSpeed["attack"]) * AttSpeed;
        }
    }

    public void Break()
    {
        Buff ironBodyBuff = this.gameObject.GetComponent<IronBody>();
        Buff invincibleBuff = this.gameObject.GetComponent<Invincible>();
        BlinkSkill blinkSkill = this.gameObject.GetComponent<BlinkSkill>();
        // && binds tighter than ||, so the last term means a Player in Casting; any of IronBody,
        // Invincible, a ready BlinkSkill or that case leaves IsBreak unchanged.
        if ((ironBodyBuff != null || invincibleBuff != null || (blinkSkill != null && blinkSkill.IsReady) || this is Player && State == RoleState.Casting))
        {
            return;
        }

        IsBreak = true;
    }

    public virtual void OnCast(AnimSkill casted)
    {
        castingSkill = casted;
    }

    public virtual void OnCastEnd(AnimSkill casted)
    {
    }

    // ----------------------------------- AI --------------------------------------

    public bool AddAi<T>() where T : Ai, new()
    {
        // Passes this character to the holder; this method and the three below return the holder's
        // result unchanged.
        return aiHolder.AddAi<T>(this);
    }

    public bool RemoveAi<T>() where T : Ai
    {
        return aiHolder.RemoveAi<T>();
    }

    public bool RemoveAllAi()
    {
        return aiHolder.RemoveAllAi();
    }

    public Ai GetAi<T>() where T : Ai
    {
        return aiHolder.GetAi<T>();
    }

    // ------------------------------ Player Listener ------------------------------------------

    public virtual void OnRoleMove(Size dir)
    {

    }

    public virtual void OnRoleStand(Size dir)
    {

    }

    public virtual void OnRoleTurn(Size dir)
    {

    }

    public virtual void OnRoleApplyDamage(DamageEvent damageEvent)
    {
        // Damage is truncated to int, so 0.9 shows no number and plays no sound.
        int damageResult = (int)damageEvent.damage;
        if (damageResult > 0)
        {
            float size = 1f;
            Color color = Color.white;
            Color shadowColor = Color.black;
            string htNum = damageResult.ToString();

            if (damageEvent.isCritical)
            {
                size = 1.28f;
                color = Color.yellow;
            }

            // For Player or Tower, red replaces the critical yellow but the critical size stays;
            // an Invincible buff then overrides all of it with smaller white fixed text.
            if (this is Player || this is Tower)
            {
                color = Color.red;
                shadowColor = new Vector4(0.27f, 0.04f, 0.04f, 1);
            }

            Buff invincibleBuff = this.gameObject.GetComponent<Invincible>();
            if (invincibleBuff != null)
            {
                size = 0.8f;
                color = Color.white;
                shadowColor = Color.black;
                htNum = "免疫";
            }

            BoneAnimEffectEmitter.EmitHitNumber(this.transform.position, htNum, new Vector3(0, 200, 0), size, color, shadowColor);

            // The hurt sound plays only for Skill damage, and only when GetSound finds clips for
            // "hurt".
            if (damageEvent.damageType == DamageType.Skill)
            {
                var hurtSound = GetSound("hurt");
                if (hurtSound != null)
                {
                    AudioManager.PlaySoundInGameObject(hurtSound, this.gameObject, 0, 6, false);
                }
            }
        }
    }

    public virtual void OnRoleCostMp(float cost)
    {

    }

    public virtual void OnRoleKnockBack(float powerX, float powerY)
    {

    }

    public virtual void OnRoleDie(Role role)
    {
        var dieSound = GetSound("die");
        if (dieSound != null)
        {
            AudioManager.PlaySoundInGameObject(dieSound, this.gameObject, 0, 6, false);
        }
    }

    public virtual void ResetAllSkill()
    {
        foreach (var s in listSkill)
        {
            s.Reset();
        }
    }

}
