/*
 * Holds a character's combat attributes, movement and status for a Unity game object. Collision
 * queries and jumping go to the required RolePhysics component, and state comes from a
 * RoleStateController that the role creates itself. Init must run first: it builds the buff, item
 * and modifier lists, wires the grounded callback, seeds the attributes and registers the role
 * with RoleManager. Most attribute reads pass the stored base value through the attached attribute
 * modifiers, which buffs and items add and remove, and each such change rescales Hp and Mp to keep
 * their share of the maximum. Update regenerates Mp, moves the role while Moving and strips buffs
 * after death, while protected events tell registered listeners about moves, stands, turns,
 * damage, Mp costs, knockbacks and death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RolePhysics))]
public class Role : MonoBehaviour
{
    /// <summary>
    /// Fetched in Init from the required RolePhysics component; CanMoveLeft, CanMoveRight,
    /// IsGrounded, AttRange's setter and the range queries all read it, so they need Init to have
    /// run.
    /// </summary>
    private RolePhysics rolePhysic;
    private RoleStateController roleStateController;

    /// <summary>
    /// Base values only; the public getters of AttPower, Armor, MaxHp, MaxMp and the float stats
    /// compute the effective value from these on every read.
    /// </summary>
    private int attPower;
    private int armor;
    /// <summary>
    /// Current Hp, always stored after the Hp setter has clamped it into [minHp, MaxHp].
    /// </summary>
    private int hp;
    private int maxHp;
    private int minHp;
    private int mp;
    private int maxMp;
    private int minMp;

    //旧的最大值Hp和Mp值：用于记录刷新前的值.
    private float oldMaxHp;
    private float oldMaxMp;

    /// <summary>
    /// Fraction of MaxMp regained per second; Update multiplies it by MaxMp and by the elapsed
    /// time.
    /// </summary>
    private float mpRegen;
    /// <summary>
    /// Seconds between Mp regeneration ticks, compared against regenTimePass, which accumulates
    /// Time.deltaTime.
    /// </summary>
    private float regenTimeGap = 1;
    private float regenTimePass;

    private float dodgeRate;

    //---
    //攻击速度:
    //攻击的间隔时间由攻击速度来确定,随着攻击速度的提升,角色的攻击周期变快.
    //攻击速度倾向于小于1的小数，1代表角色没有任何攻击带来的硬直，攻击后动作一旦结束立即开始下一轮攻击,
    //2代表角色每次攻击之后会进入一个不可攻击的阶段，这个阶段是一次攻击所使用的时长.
    //增加攻速所带来的效应就是进入不可攻击的缩短,当增加攻击速度超过攻击所使用的时长后，硬直消失,角色暂时无法继续提升攻速.
    //---
    private float attSpeed = 1f;

    private float speed;

    //暂时没有用到
    private float criticalRate;

    private float drinkBlood;

    private RoleState state;
    private float attRange;
    private Size faceDir;
    /// <summary>
    /// Set by Move and cleared by Stand; Update reads them in the Moving state to turn toward the
    /// requested side.
    /// </summary>
    private bool isMoveLeftCalled;
    private bool isMoveRightCalled;

    /// <summary>
    /// Buffs added through AddBuff; each is also a component on this game object and, when it is an
    /// AttriModifier, an entry in attriModifiers.
    /// </summary>
    private List<Buff> buffs;
    private List<Item> items;

    /// <summary>
    /// Buffs and items that reshape attributes; CurrentAttriModifier entries are applied one after
    /// another in this list's order, so insertion order affects results.
    /// </summary>
    private List<AttriModifier> attriModifiers;
    private bool isBreak = false;
    /// <summary>
    /// True from a successful BeKnock until OnGrounded reports the landing.
    /// </summary>
    private bool isBeKnock = false;

    private static Dictionary<string, int> dc;

    protected event RoleMoveBeginEventHandler RoleMoveBeginEvent;
    protected event RoleStandEventHandler RoleStandEvent;
    protected event RoleTurnEventHandler RoleTurnEvent;
    protected event RoleApplyDamageEventHandler RoleApplyDamageEvent;
    protected event RoleCostMpEventHandler RoleCostMpEvent;
    protected event RoleKnockBackEventHandler RoleKnockBackEvent;
    protected event RoleDieEventHandler RoleDieEvent;

    public int AttPower
    {
        // Two stages: every BaseAttriModifier contributes a delta computed from the base, the
        // deltas are summed, then every CurrentAttriModifier transforms the running value in list
        // order.
        get
        {

            float nAttPower = attPower;
            List<float> allAttPowerMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        // Each base modifier sees the same unmodified value because the deltas are
                        // added only after this loop; two +50% modifiers on 10 give 5 and 5, so 20
                        // rather than 22.5.
                        allAttPowerMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseAttPowerMod(nAttPower));

                    }
                }
            }
            foreach (float attPowerMod in allAttPowerMod)
            {
                nAttPower += attPowerMod;
            }
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        // Current modifiers chain, each receiving the previous result; with the 20
                        // above, a doubling modifier yields 40.
                        nAttPower = ((CurrentAttriModifier)attriModifiers[i]).CurrentAttPowerMod(nAttPower);

                    }
                }
            }
            // The cast truncates toward zero, so an effective 40.9 reads as 40.
            return (int)nAttPower;
        }
        protected set { attPower = value; }
    }

    public int Armor
    {
        // Same two-stage pipeline as AttPower: summed base deltas, then chained current modifiers,
        // truncated to int.
        get
        {
            float nArmor = armor;
            List<float> allArmorMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allArmorMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseArmorMod(nArmor));

                    }
                }
            }
            foreach (float armorMod in allArmorMod)
            {
                nArmor += armorMod;
            }

            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nArmor = ((CurrentAttriModifier)attriModifiers[i]).CurrentArmorMod(nArmor);

                    }
                }
            }
            return (int)nArmor;
        }
        protected set { armor = value; }
    }

    public int Hp
    {
        get { return hp; }
        set
        {
            // Clamps against the modified MaxHp: with minHp 0 and MaxHp 100, -20 stores 0 and 130
            // stores 100.
            if (value <= minHp)
            {
                // The death event fires only on the transition from above minHp, so further damage
                // to a role already at minHp does not raise it again.
                if (hp > minHp)
                {
                    // Player-tagged roles always raise the death event; other roles skip it while
                    // their ImmortalSkill is ready or its revive is in progress.
                    if (tag == "Player")
                    {

                        if (RoleDieEvent != null)
                        {
                            RoleDieEvent(this);

                        }
                    }

                    else if (GetComponent<ImmortalSkill>() != null &&
                        (GetComponent<ImmortalSkill>().IsReady ||
                        GetComponent<ImmortalSkill>().ReviveCalling))
                    {
                    }
                    else
                    {
                        if (RoleDieEvent != null)
                        {
                            RoleDieEvent(this);

                        }
                    }
                }
                // hp drops to minHp even when the death event was skipped, so a role waiting on
                // its revive sits at the minimum.
                hp = minHp;
            }
            else if (value >= MaxHp)
            {
                hp = MaxHp;
            }
            else
            {
                hp = value;
            }
        }
    }
    public int MaxHp
    {
        get
        {

            // Same two-stage pipeline as AttPower, applied to the base maximum.
            float nMaxHp = maxHp;
            List<float> allMaxHpMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allMaxHpMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseMaxHpMod(nMaxHp));

                    }
                }
            }
            foreach (float maxHpMod in allMaxHpMod)
            {
                nMaxHp += maxHpMod;
            }

            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nMaxHp = ((CurrentAttriModifier)attriModifiers[i]).CurrentMaxHpMod(nMaxHp);

                    }
                }
            }
            return (int)nMaxHp;
        }

        // Stores the base maximum and refills Hp; the Hp setter clamps against the modified MaxHp,
        // which can be lower than the raw value once modifiers exist.
        protected set
        {
            maxHp = value;
            Hp = maxHp;
        }
    }
    public int MinHp
    {
        get { return minHp; }
        protected set { minHp = value; }
    }
    public int Mp
    {
        get { return mp; }
        set
        {
            // Clamps like Hp but raises no event at the minimum.
            if (value <= minMp)
            {
                mp = minMp;
            }
            else if (value >= MaxMp)
            {
                mp = MaxMp;
            }
            else
            {
                mp = value;
            }
        }
    }
    public int MaxMp
    {
        get
        {

            float nMaxMp = maxMp;
            List<float> allMaxMpMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allMaxMpMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseMaxMpMod(nMaxMp));

                    }
                }
            }
            foreach (float maxMpMod in allMaxMpMod)
            {
                nMaxMp += maxMpMod;
            }
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nMaxMp = ((CurrentAttriModifier)attriModifiers[i]).CurrentMaxMpMod(nMaxMp);

                    }
                }
            }
            return (int)nMaxMp;
        }

        protected set
        {
            // Stores the base maximum and refills Mp, clamped by the Mp setter against the
            // modified MaxMp.
            maxMp = value;
            Mp = maxMp;
        }
    }
    public int MinMp
    {
        get { return minMp; }
        protected set { minMp = value; }
    }
    public float MpRegen
    {
        get
        {

            // Same pipeline as AttPower but returns the float without truncation; DodgeRate,
            // AttSpeed, Speed and CriticalRate below work the same way.
            float nMpRegen = mpRegen;
            List<float> allMpRegenMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allMpRegenMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseMpRegenMod(nMpRegen));

                    }
                }
            }
            foreach (float mpRegenMod in allMpRegenMod)
            {
                nMpRegen += mpRegenMod;
            }
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nMpRegen = ((CurrentAttriModifier)attriModifiers[i]).CurrentMpRegenMod(nMpRegen);

                    }
                }
            }
            return nMpRegen;
        }
        protected set { mpRegen = value; }
    }
    public float DodgeRate
    {
        get
        {

            float nDodgeRate = dodgeRate;
            List<float> allDodgeRateMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allDodgeRateMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseDogeRateMod(nDodgeRate));

                    }
                }
            }
            foreach (float dodgeRateMod in allDodgeRateMod)
            {
                nDodgeRate += dodgeRateMod;
            }
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nDodgeRate = ((CurrentAttriModifier)attriModifiers[i]).CurrentDogeRateMod(nDodgeRate);

                    }
                }
            }
            return nDodgeRate;
        }
        protected set { dodgeRate = value; }
    }
    public float AttSpeed
    {
        get
        {

            float nAttSpeed = attSpeed;
            List<float> allAttSpeedMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allAttSpeedMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseAttSpeedMod(nAttSpeed));

                    }
                }
            }
            foreach (float attSpeedMod in allAttSpeedMod)
            {
                nAttSpeed += attSpeedMod;
            }
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nAttSpeed = ((CurrentAttriModifier)attriModifiers[i]).CurrentAttSpeedMod(nAttSpeed);

                    }
                }
            }
            return nAttSpeed;
        }
        protected set { attSpeed = value; }
    }
    public float Speed
    {
        get
        {

            float nSpeed = speed;
            List<float> allSpeedMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allSpeedMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseSpeedMod(nSpeed));

                    }
                }
            }
            foreach (float speedMod in allSpeedMod)
            {
                nSpeed += speedMod;
            }

            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nSpeed = ((CurrentAttriModifier)attriModifiers[i]).CurrentSpeedMod(nSpeed);

                    }
                }
            }
            return nSpeed;
        }
        protected set { speed = value; }
    }
    public float CriticalRate
    {
        get
        {

            float nCriticalRate = criticalRate;
            List<float> allCriticalRateMod = new List<float>();
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is BaseAttriModifier)
                    {
                        allCriticalRateMod.Add(((BaseAttriModifier)attriModifiers[i]).BaseCriticalRateMod(nCriticalRate));

                    }
                }
            }
            foreach (float criticalRateMod in allCriticalRateMod)
            {
                nCriticalRate += criticalRateMod;
            }
            if (attriModifiers != null)
            {
                for (int i=0 ; i<attriModifiers.Count ; i++)
                {
                    if (attriModifiers[i] is CurrentAttriModifier)
                    {
                        nCriticalRate = ((CurrentAttriModifier)attriModifiers[i]).CurrentCriticalRateMod(nCriticalRate);

                    }
                }
            }
            return nCriticalRate;
        }
        protected set { criticalRate = value; }
    }
    public float DrinkBlood
    {
        get
        {
            // Only items affect this value: each item's DrinkBloodMod receives the running result
            // in item order, and attriModifiers and buffs are not consulted.
            float nDrinkBlood = drinkBlood;
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    nDrinkBlood = items[i].DrinkBloodMod(nDrinkBlood);
                }
            }

            return nDrinkBlood;
        }
        protected set { drinkBlood = value; }
    }

    public bool CanMoveLeft
    {
        get
        {
            // The blocked flags come from RolePhysics; Update uses these to stop translation
            // against an obstacle.
            return !rolePhysic.IsBlockOnLeft;
        }
    }
    public bool CanMoveRight
    {
        get
        {
            return !rolePhysic.IsBlockOnRight;
        }
    }

    public RoleState State
    {
        get
        {
            // Before Init creates the controller, the role reports Standing.
            if (roleStateController != null)
            {
                return roleStateController.State;
            }
            return RoleState.Standing;
        }
    }
    public float AttRange
    {
        get { return attRange; }
        protected set
        {
            // The range never drops below the role's own extent: a requested 0.5 with an extent of
            // 0.8 stores 0.8.
            if (value > rolePhysic.RoleExtent)
            {
                attRange = value;
            }
            else
            {
                attRange = rolePhysic.RoleExtent;
            }
        }
    }
    public Size FaceDir
    {
        get { return faceDir; }
        // Assignment goes through Turn, so it is ignored in states that forbid turning, and it
        // raises RoleTurnEvent when the facing does change.
        set { Turn(value); }
    }
    public bool IsMoveLeftCalled
    {
        get { return isMoveLeftCalled; }
    }
    public bool IsMoveRightCalled
    {
        get { return isMoveRightCalled; }
    }

    public bool IsGrounded
    {
        get { return rolePhysic.IsGrounded; }
    }

    public List<Buff> Buffs
    {
        get { return buffs; }
    }

    public List<Item> Items
    {
        get { return items; }
    }

    public bool IsBreak
    {
        get { return isBreak; }
        protected set { isBreak = value; }
    }

    public bool IsGoust
    {
        get { return rolePhysic.IsGoust; }
        set { rolePhysic.IsGoust = value; }

    }
    
    public bool IsTouchable
    {
        get { return rolePhysic.IsTouchable; }
        set { rolePhysic.IsTouchable = value; }
    }
    public bool IsAttackable
    {
        get { return rolePhysic.IsAttackable; }
        set { rolePhysic.IsAttackable = value; }
    }

    public bool IsBeKnock
    {
        get { return isBeKnock; }
    }


    /// <summary>
    /// Init the role with serveral attributions and create roleStateController.
    /// </summary>
    public virtual void Init(int attPower, int armor, int hp, int mp, float mpRegen,
       float dodgeRate, float attSpeed, 
        float speed, float criticalRate,
        float attRange, Size faceDir)
    {
        // The lists are created before any attribute is set, because the setters below read
        // attributes through getters that walk attriModifiers.
        buffs = new List<Buff>();
        items = new List<Item>();

        attriModifiers = new List<AttriModifier>();
        //获得角色碰撞器
        rolePhysic = GetComponent<RolePhysics>();
        // The controller must exist before FaceDir is assigned, since Turn reads State from it.
        roleStateController = new RoleStateController();
        roleStateController.Init(this);
        // Landing after a knockback or jump arrives here and clears the knock flag and stands the
        // role.
        rolePhysic.RoleGroundedEvent += OnGrounded;

        AttPower = attPower;

        Armor = armor;
        // MaxHp's setter already fills Hp, so the explicit Hp assignment repeats it with the same
        // value; Mp follows the same pattern.
        MaxHp = hp;
        Hp = hp;
        MaxMp = mp;
        Mp = mp;
        MpRegen = mpRegen;
        DodgeRate = dodgeRate;
        AttSpeed = attSpeed;
        Speed = speed;
        CriticalRate = criticalRate;

        // Set only after rolePhysic is fetched, because this setter reads RoleExtent.
        AttRange = attRange;
        // Goes through Turn, which returns early when faceDir already equals the value, leaving
        // the transform's rotation as it is.
        FaceDir = faceDir;

        // Baselines for the proportional Hp and Mp rescaling done whenever modifiers change.
        oldMaxHp = MaxHp;
        oldMaxMp = MaxMp;

        RoleManager.RegisterRole(this);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected virtual void Update()
    {
        // Mp regenerates once per regenTimeGap using the whole elapsed time: MpRegen 0.02, MaxMp
        // 100 and 1.03 s elapsed add (int)2.06 = 2.
        regenTimePass += Time.deltaTime;
        if (regenTimePass >= regenTimeGap)
        {
            Mp += (int)(this.MpRegen * this.MaxMp * regenTimePass);  //1/s     
         
            // Reset to zero rather than reduced by the gap, because the full elapsed time was
            // already credited.
            regenTimePass = 0;
        }

        switch (State)
        {
            case RoleState.Moving:
                // Both flags are checked, but Move sets at most one of them, so only one turn
                // happens.
                if (isMoveLeftCalled)
                {
                    Turn(Size.Left);
                }
                if (isMoveRightCalled)
                {
                    Turn(Size.Right);
                }
                // Blocked on the facing side: the role stays in Moving but does not translate this
                // frame.
                if (!CanMoveLeft && FaceDir == Size.Left)
                {
                    break;
                }
                if (!CanMoveRight && FaceDir == Size.Right)
                {
                    break;
                }

                // Translate works in local space; facing Left keeps the identity rotation so -x
                // moves left, while facing Right is rotated 180° about Y, so the same -x moves
                // right in world space.
                transform.Translate(new Vector3(-Speed * Time.deltaTime, 0, 0));
                break;

            case RoleState.Standing:
                break;

            case RoleState.Casting:
                break;
            case RoleState.Dizzying:
                break;

            case RoleState.Death:
                // While dead or reviving, the role is made untouchable and stripped of removable
                // buffs on every frame it stays in that state.
                this.IsTouchable = false;
                if (buffs != null && buffs.Count!=0)
                {
                    this.RemoveAllBuff();
                }
                break;
            case RoleState.Reviving:
                this.IsTouchable = false;
                if (buffs != null && buffs.Count != 0)
                {
                    this.RemoveAllBuff();
                }
                break;
        }
    }

    /// <summary>
    /// Only records the requested direction and raises RoleMoveBeginEvent; turning and translation
    /// happen in Update once the state controller reports Moving.
    /// </summary>
    public virtual void Move(Size dir)
    {
        isMoveLeftCalled = false;
        isMoveRightCalled = false;
        if (dir == Size.Left)
        {
            isMoveLeftCalled = true;
        }
        if (dir == Size.Right)
        {
            isMoveRightCalled = true;
        }
        if (RoleMoveBeginEvent != null)
        {
            RoleMoveBeginEvent(dir);
        }

    }
    public virtual void Move()
    {
        Move(FaceDir);
    }

    /// <summary>
    /// Clears both move requests and raises RoleStandEvent before turning, so listeners are
    /// notified before the facing changes.
    /// </summary>
    public virtual void Stand(Size dir)
    {
        isMoveLeftCalled = false;
        isMoveRightCalled = false;
        if (RoleStandEvent != null)
        {
            RoleStandEvent(dir);
        }
        Turn(dir);
    }
    public virtual void Stand()
    {
        Stand(FaceDir);
    }

    public virtual void Turn(Size dir)
    {
        // Turning is allowed in Standing and Moving, and in Casting only while the skill being
        // cast has SkillCoverLevel below 1; any other state returns without turning.
        if (State != RoleState.Standing && State != RoleState.Moving)
        {
            if (State != RoleState.Casting ||((Character)this).CastingSkill.SkillCoverLevel >= 1)
                return;
        }
        // No change means no rotation and no RoleTurnEvent.
        if (faceDir == dir)
        {
            return;
        }
        else
        {
            faceDir = dir;
        }
        switch (dir)
        {
            case Size.Left:
                // Left is the identity rotation and Right a 180° turn about Y, which mirrors the
                // model.
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case Size.Right:
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                break;
        }
        if (RoleTurnEvent != null)
        {
            RoleTurnEvent(dir);
        }
    }

    /// <summary>
    /// Same rotation as Turn but with no state check and no RoleTurnEvent; BeKnock uses it so a
    /// role can face its knock source in any state.
    /// </summary>
    private void TurnDirectly(Size dir)
    {
        if (faceDir == dir)
        {
            return;
        }
        else
        {
            faceDir = dir;
        }

        switch (dir)
        {
            case Size.Left:
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case Size.Right:
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                break;
        }
    }

    /// <summary>
    /// 通用接受攻击对象的受创方法
    /// </summary>
    /// <param name="damageEvent">破坏信息</param>
    /// <returns> actual damage</returns>
    public virtual int ApplyDamage(DamageEvent damageEvent)
    {

        // Listeners hear about the hit before the Invincible check, so they also receive damage
        // events that end up ignored.
        if (RoleApplyDamageEvent != null)
        {
            RoleApplyDamageEvent(damageEvent);

        }

        Buff invincible = gameObject.GetComponent<Invincible>();
        // An Invincible component on the object cancels the hit: Hp is untouched and 0 is
        // returned.
        if (invincible != null)
        {
            return 0;
        }

        // Every hit that gets through deals at least 1: 0.3 becomes 1.0, and this also overwrites
        // the damage field on the passed event.
        if (damageEvent.damage < 1.0f)
        {
            damageEvent.damage = 1.0f;
        }
        // The cast truncates, so 7.9 removes 7 and returns 7; the return is the truncated damage
        // even when the Hp setter clamps at minHp.
        Hp -= (int)damageEvent.damage;
        return (int)damageEvent.damage;

    }

    /// <summary>
    /// 消耗蓝量
    /// </summary>
    public void CostMp(float cost)
    {
        // Mp loses the truncated cost and is clamped by its setter, while RoleCostMpEvent gets the
        // original float: a cost of 4.7 removes 4 and reports 4.7.
        Mp -= (int)cost;
        if (RoleCostMpEvent != null)
        {
            RoleCostMpEvent(cost);
        }

    }

    /// <summary>
    /// 用于击飞t
    /// </summary>
    public void Jump(Size jumpDir, float powerX, float powerY)
    {
            // The launch is handed to RolePhysics, and the landing comes back through
            // RoleGroundedEvent to OnGrounded.
            rolePhysic.Jump(jumpDir, powerX,powerY);
    }

    /// <summary>
    /// 互相击飞，调用Jump()
    /// </summary>
    public virtual void BeKnock(Size knockDir, float powerX, float powerY)
    {

        // Any of IronBody, Invincible or BeKnockImmune on the object cancels the knock entirely,
        // with no flag change, turn, jump or event.
        Buff iron = gameObject.GetComponent<IronBody>();
        Buff invincible = gameObject.GetComponent<Invincible>();
        Buff beKnockImmune = gameObject.GetComponent<BeKnockImmune>();
        if (iron != null || invincible != null || beKnockImmune != null)
        {

            return;
        }

        isBeKnock = true;
        // The role turns toward the blow: knocked toward Left it faces Right, and knocked toward
        // Right it faces Left.
        if (knockDir == Size.Left)
        {
            TurnDirectly(Size.Right);
        }
        if (knockDir == Size.Right)
        {
            TurnDirectly(Size.Left);
        }
        Jump(knockDir, powerX, powerY);
        if (RoleKnockBackEvent != null)
        {
            RoleKnockBackEvent(powerX, powerY);
        }

    }

    /// <summary>
    /// 注册角色监听器
    /// </summary>
    public void RegisterRoleListener(RoleListener listener)
    {
        // Subscribes all seven handlers; registering the same listener twice makes each event call
        // it twice, and each UnregisterRoleListener call removes one such subscription.
        RoleMoveBeginEvent += listener.OnRoleMove;
        RoleStandEvent += listener.OnRoleStand;
        RoleTurnEvent += listener.OnRoleTurn;
        RoleApplyDamageEvent += listener.OnRoleApplyDamage;
        RoleCostMpEvent += listener.OnRoleCostMp;
        RoleKnockBackEvent += listener.OnRoleKnockBack;
        RoleDieEvent += listener.OnRoleDie;
    }

    /// <summary>
    /// 移除角色监听器
    /// </summary>
    public void UnregisterRoleListener(RoleListener listener)
    {
        RoleMoveBeginEvent -= listener.OnRoleMove;
        RoleStandEvent -= listener.OnRoleStand;
        RoleTurnEvent -= listener.OnRoleTurn;
        RoleApplyDamageEvent -= listener.OnRoleApplyDamage;
        RoleCostMpEvent -= listener.OnRoleCostMp;
        RoleKnockBackEvent -= listener.OnRoleKnockBack;
        RoleDieEvent -= listener.OnRoleDie;
    }

    /// <summary>
    /// Bracketed by AORAttriModifierBegine and AORAttriModifierEnd so that Hp and Mp keep their
    /// share of the maximum across the change; RemoveAttriModifier does the same.
    /// </summary>
    protected void AddAttriModifier(AttriModifier attriMod)
    {
        AORAttriModifierBegine();
        attriModifiers.Add(attriMod);
        AORAttriModifierEnd();
    }

    protected void RemoveAttriModifier(AttriModifier attriMod)
    {

        AORAttriModifierBegine();
        attriModifiers.Remove(attriMod);
        AORAttriModifierEnd();
    }


    /// <summary>
    /// Plays a sound chosen by the buff's class name, attaches a new T component, initialises and
    /// tracks it, then calls OnAddBuff; modifier buffs are then registered, which rescales Hp and
    /// Mp. Each call adds a new component, even if one of type T already exists.
    /// </summary>
    public void AddBuff<T>(float duration, Role from) where T : Buff
    {
        switch (typeof(T).Name)
        {
            case "Poison":
                AudioManager.PlaySoundInGameObject("snd_Poison", gameObject, 0, 5, false); break;
            case "Frenzy":
                AudioManager.PlaySoundInGameObject("snd_Madness", gameObject, 0, 5, false); break;
            case "AdvFrenzy":
                AudioManager.PlaySoundInGameObject("snd_Madness", gameObject, 0, 5, false); break;
            case "Reflect":
                AudioManager.PlaySoundInGameObject("snd_Nail", gameObject, 0, 5, false); break;
            case "AdvReflect":
                AudioManager.PlaySoundInGameObject("snd_Nail", gameObject, 0, 5, false); break;
            case "Frozen":
                AudioManager.PlaySoundInGameObject("snd_freeze", gameObject, 0, 5, false); break;
            case "Dizzy":
                AudioManager.PlaySoundInGameObject("snd_Dizziness", gameObject, 0, 5, false); break;
        }
        Buff buff = gameObject.AddComponent<T>();
        buff.Init(duration, from);
        buffs.Add(buff);
        buff.OnAddBuff();
        if (buff is AttriModifier)
        {
            this.AddAttriModifier((AttriModifier)buff);
        }

        // The visual effect controller is optional and is told about the buff only when it is
        // present.
        if (base.GetComponent<BuffEffectController>() != null)
        {
            base.GetComponent<BuffEffectController>().AddBuff(buff);
        }
    }
    public void RemoveBuff<T>() where T : Buff
    {
        // GetComponent returns the first T on the object, so with several buffs of one type, each
        // call removes only one.
        Buff buff = gameObject.GetComponent<T>();
        if (buff == null)
        {
            return;
        }
        this.RemoveBuff(buff);
    }

    public void RemoveBuff(Buff buff)
    {

        // Buffs not tracked in the list are ignored, so removing a buff twice is harmless.
        if (!buffs.Contains(buff))
        {
            return;
        }

        buff.OnRemoveBuff();
        buffs.Remove(buff);
        // Unity's Destroy on a component takes effect at the end of the frame, so the buff can
        // still be type-checked and passed to the calls below.
        Destroy(buff);
        if (buff is AttriModifier)
        {
            this.RemoveAttriModifier((AttriModifier)buff);

        }
        if (base.GetComponent<BuffEffectController>() != null)
        {
            base.GetComponent<BuffEffectController>().RemoveBuff(buff);
        }
    }
    public void RemoveAllBuff()
    {
        // Walks backwards so that removals don't shift entries not yet visited; buffs whose
        // Duration is -1 are left in place.
        for (int i = buffs.Count - 1; i >= 0; --i)
        {
            // The bound check guards against the list having shrunk by more than one entry during
            // an earlier removal.
            if (i < buffs.Count && buffs[i].Duration != -1)
            {
                this.RemoveBuff(buffs[i]);
                continue;
            }
        }
    }

    public void AddItem(Item item)
    {
        // Keeps one item per ItemType: any existing item of the new item's type, with its
        // modifier, is dropped before the new item is added.
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].ItemType == item.ItemType)
            {
                this.RemoveAttriModifier(items[i]);
                items.RemoveAt(i);
            }
        }
        items.Add(item);
        if (item is AttriModifier)
        {
            this.AddAttriModifier(item);
        }
    }
    public void RemoveItem(ItemType itemType)
    {
        // Removes every item of the given type, unregistering the modifier of each one that has
        // one.
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].ItemType == itemType)
            {

                if (items[i] is AttriModifier)
                {
                    this.RemoveAttriModifier(items[i]);

                }
                items.RemoveAt(i);
            }
        }
    }

    //Add or remove attritube modifier begin.
    protected virtual void AORAttriModifierBegine()
    {
        // Snapshots the effective maxima while the modifier list is still unchanged, for the
        // rescaling in AORAttriModifierEnd.
        oldMaxHp = MaxHp;
        oldMaxMp = MaxMp;
    }

    protected virtual void AORAttriModifierEnd()
    {
        // Keeps the same fraction of the new maximum: Hp 50 of 100 becomes 75 when a modifier
        // raises MaxHp to 150, truncated to int.
        Hp = (int)RecomputePadding(Hp, oldMaxHp, MaxHp);
        Mp = (int)RecomputePadding(Mp, oldMaxMp, MaxMp);
    }

    private float RecomputePadding(float v, float max, float newMax)
    {
        // Scales v by newMax / max; with v 50, max 100 and newMax 150 it returns 75.
        return v / max * newMax;
    }

    /// <summary>
    /// 击飞落地，接触地面
    /// </summary>
    void OnGrounded()
    {
        // Subscribed in Init; landing ends the knocked-back phase and returns the role to standing
        // in its current facing.
        isBeKnock = false;
        this.Stand();
    }

    public bool IsEnemyInAttackRange(Size dir, bool isInAndOut = true)
    {
        // The range queries below are answered entirely by RolePhysics.
        return rolePhysic.IsEnemyInAttackRange(dir,isInAndOut);
    }
    public bool IsEnemyInAttackRange(bool isInAndOut = true)
    {
        return rolePhysic.IsEnemyInAttackRange(isInAndOut);
    }

    public bool IsWalled(Size dir)
    {

        return rolePhysic.IsWalled(dir);
    
    }
    public bool IsRoleInAttackRange(Role role, bool isInAndOut = true)
    {
        return rolePhysic.IsRoleInAttackRange(role,isInAndOut);
    }
    public bool IsRoleInRange(Role role, float distance, bool isInAndOut = true)
    {
        return rolePhysic.IsRoleInRange(role,distance,isInAndOut);
    }

    public Size OnSizeOf(Role other)
    {
        // Positions are truncated to int before comparing: x 0.3 and 0.9 both become 0, so the
        // roles count as level and Right is returned.
        if ((int)this.gameObject.transform.position.x < (int)other.transform.position.x)
        {
            // Left means this role is to the left of the other.
            return Size.Left;
        }
        else
        {
            return Size.Right;
        }
    }

    public bool CanMove(Size dir)
    {
        if (dir == Size.Left)
        {
            return CanMoveLeft;
        }
        if (dir == Size.Right)
        {
            return CanMoveRight;
        }

        // Any Size value other than Left or Right cannot move.
        return false;
    }

    /// <summary>
    /// 受创伤事件代理
    /// </summary>
    /// <param name="damageEvent"></param>
    protected delegate void RoleApplyDamageEventHandler(DamageEvent damageEvent);
    /// <summary>
    /// Signatures for the events; RegisterRoleListener binds each one to the matching RoleListener
    /// method.
    /// </summary>
    protected delegate void RoleMoveBeginEventHandler(Size dir);
    protected delegate void RoleCostMpEventHandler(float cost);
    protected delegate void RoleDieEventHandler(Role role);
    protected delegate void RoleKnockBackEventHandler(float powerX, float powerY);
    protected delegate void RoleStandEventHandler(Size dir);
    protected delegate void RoleTurnEventHandler(Size dir);
}
