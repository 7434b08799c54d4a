using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Skills, AI, buffs, orbs and diamond items acting in levels played in the host.</summary>
public class SkillTests
{
    public SkillTests() { UnityEngine.Random.seed = 7; } // chance (hits, orbs, spawn sides) the same on every run
    static Player Hero { get { return GlobalManager.playerScript; } }
    static Tower Tower { get { return GlobalManager.towerScript; } }
    static bool Has<T>(Role r) where T : Buff { return r.Buffs.OfType<T>().Any(); }
    static float X(Role r) { return r.transform.position.x; }
    static void Tap(string what) { TestGame.Run("send GUI " + what); }
    /// <summary>
    /// Skill damage from the hero, given as a share of MaxHp; a share of 2 is twice MaxHp, which
    /// always kills.
    /// </summary>
    static void Hurt(Role r, float share) { r.ApplyDamage(new DamageEvent(r.MaxHp * share, Hero, DamageType.Skill)); }
    static void Soon(Func<bool> done, int frames) { Assert.True(TestGame.Until(done, frames)); }
    static void Level(string id, Action<PlayerData> setup = null) { TestGame.StartLevel(LevelBuilder.Scenes.Scene1, id, setup); }
    /// <summary>
    /// The tap must cost exactly `mp`; a mana cost of 0 asserts that the skill was refused.
    /// </summary>
    static void Cast(string skill, int mp) { int had = Hero.Mp; Tap(skill); Assert.Equal(had - mp, Hero.Mp); }

    /// <summary>Waits for monster `id` (any for null) to walk in; `clear` kills the others meanwhile (the game's debug kill).</summary>
    static Monster Meet(string id = null, bool clear = false)
    {
        Monster m = null;
        Assert.True(TestGame.Until(() =>
        {
            var all = GlobalManager.monsterParentGO.GetComponentsInChildren<Monster>();
            var wanted = all.Where(x => (id == null || x.name == id) && x.Hp > 0).ToList();
            // Others are killed only while no wanted monster is alive, so the one waited for is
            // never killed.
            if (wanted.Count == 0 && clear && all.Length > 0) GlobalManager.levelBuilderScript.KillAllMonsterOnScene();
            // Only a monster within 700 px of the hero counts as arrived.
            m = wanted.FirstOrDefault(x => Mathf.Abs(X(x) - X(Hero)) < 700);
            return m != null;
        }, 4000), "monster " + id + " never came");
        return m;
    }

    /// <summary>Drags the joystick toward `r` until it is in reach, lets go, waits for the hero's last skill to end.</summary>
    static void WalkTo(Role r)
    {
        var dir = X(r) > X(Hero) ? Size.Right : Size.Left;
        // A drag at 0.9 moves the hero right and one at 0.1 moves it left.
        TestGame.Run("send MoveJoy OnDrag " + (dir == Size.Right ? "0.9" : "0.1"));
        TestGame.Until(() => Hero.FaceDir == dir && Mathf.Abs(X(r) - X(Hero)) < 180, 600);
        TestGame.Run("send GUI reSetMoveJoy");
        // The next step waits for the knock-back to end and for any skill other than the normal
        // attack to finish.
        TestGame.Until(() => !r.IsBeKnock && (Hero.State != RoleState.Casting || Hero.CastingSkill is NormalAttackSkill), 120);
    }

    /// <summary>Records the hits a role takes, listening as the game's buffs and AI do.</summary>
    class Hits : RoleListener
    {
        public readonly List<DamageEvent> All = new List<DamageEvent>();
        public Hits(params Role[] rs) { foreach (var r in rs) r.RegisterRoleListener(this); }
        public bool From(Role r) { return All.Any(e => e.from == r); }
        public void OnRoleApplyDamage(DamageEvent e) { All.Add(e); }
        public void OnRoleMove(Size d) { } public void OnRoleStand(Size d) { } public void OnRoleTurn(Size d) { }
        public void OnRoleCostMp(float c) { } public void OnRoleKnockBack(float x, float y) { } public void OnRoleDie(Role r) { }
    }

    [Fact]
    public void HeroSkillsActOnTapsAtTheirLevelsForTheirManaAndCooldown()
    {
        Level("008", d =>
        { d.currentSkillIDs = new List<string> { "001", "002", "003", "004", "005" }; d.wrap = 20; d.assault = 10; d.earthquake = 20; d.tornado = 1; });
        BuffFactory.AddBuffToRole<Invincible>(Hero, -1); // no hit breaks a tap

        float x = X(Hero); // roll: forward, out of reach while rolling, 3 s cooldown
        Tap("Roll");
        Assert.False(Hero.IsAttackable);
        TestGame.Frames(40);
        Assert.True(X(Hero) > x + 200 && Hero.IsAttackable);
        Tap("Roll");
        Assert.True(Hero.IsAttackable);

        // wrap at level 20: 100 + 2*20 + 9.5 % of 500 HP for 14 MP, then HpRecovey (1 % a second) for 3 s; 12 s cooldown
        Hero.Hp = 200;
        // 100 + 2*20 + 47.5 (9.5 % of 500) = 187.5; 200 + 187 = 387.
        Cast("Skill1", 14);
        Assert.Equal(387, Hero.Hp);
        Assert.Equal(20, Hero.GetComponent<HpRecovey>().Level);
        Tap("Skill1");
        Assert.Equal(387, Hero.Hp);
        // After a second of HpRecovey, 1 % of 500 adds 5: 392.
        TestGame.Frames(61);
        Assert.Equal(392, Hero.Hp);
        TestGame.Frames(140);
        Assert.False(Has<HpRecovey>(Hero));

        // 13 MP is one short of tornado's 14.
        Hero.Mp = 13; // too little mana: nothing
        Cast("Skill3", 0);
        Hero.Mp = 100;

        // tornado at level 1 (14 MP) hits an elite of the second wave
        var m = Meet("043", true);
        WalkTo(m);
        int hp = m.Hp;
        Cast("Skill3", 14);
        Soon(() => m.Hp < hp, 120);

        // assault at level 10 (10 MP): charges into it, hits it and slows it by 10 % (AssaultFrozen)
        WalkTo(m);
        float speed = m.Speed;
        Cast("Skill2", 10);
        Soon(() => Has<AssaultFrozen>(m), 120);
        Assert.Equal(10, m.GetComponent<AssaultFrozen>().Level);
        Assert.Equal(speed * 0.9f, m.Speed, 2);

        // earthquake at level 20 (18 MP): Burn for 3 s, and a stun (Dizzy) once the knocked monster lands
        WalkTo(m);
        Cast("Skill4", 18);
        Soon(() => Has<Burn>(m), 120);
        Assert.Equal(20, m.GetComponent<Burn>().Level);
        Soon(() => Has<Dizzy>(m), 300);
    }

    [Fact]
    public void ItemsChangeTheHeroTheirSkillsActAndTheHeroRevives()
    {
        var items = new List<string> { "020", "010" };
        // a saved skill the tables do not know is passed over: the item skills and orbs after it are still built
        Level("003", d => { d.currentItemIDs = items; d.itemIDs = items; d.unLockItemIDs = items; d.currentSkillIDs.Insert(0, "999"); });
        // armour 020: armour +45, HP +900, AomorReflectSkill; weapon 010: attack +90, crit, speed +10 %, attack speed +15 %, lifesteal 6, Weakness orb, ArmorFrenzySkill
        Assert.Equal(new object[] { 120, 50, 1400, 0.15f, 330f, 1.15f, 6f, 16 },
            new object[] { Hero.AttPower, Hero.Armor, Hero.MaxHp, Hero.CriticalRate, Hero.Speed, Hero.AttSpeed, Hero.DrinkBlood, Hero.OrbCode });

        var m = Meet(); // the hero's own hits drink 6 HP each
        Hero.Hp = 1000;
        WalkTo(m);
        Soon(() => Hero.Hp > 1000, 300);

        m = Meet(); // AomorReflectSkill: a lasting AdvReflect sends 5 times a skill hit back
        int hp = m.Hp;
        Hero.ApplyDamage(new DamageEvent(2, m, DamageType.Skill));
        // A skill hit of 2 comes back as 5 x 2 = 10.
        Assert.Equal(hp - 10, m.Hp);
        BuffFactory.AddBuffToRole<AdvReflect>(m, 10, m); // a reflected hit (Buff damage) is not sent back again
        hp = Hero.Hp;
        m.ApplyDamage(new DamageEvent(4, Hero, DamageType.Skill));
        Assert.Equal(hp - 4, Hero.Hp);

        // ArmorFrenzySkill: a hit may (5 %) bring AdvFrenzy, attack x1.5 for 5 s
        Soon(() => { Hero.ApplyDamage(new DamageEvent(1, m, DamageType.Normal)); return Has<AdvFrenzy>(Hero); }, 600);
        // 120 x 1.5 = 180 while AdvFrenzy lasts.
        Assert.Equal(180, Hero.AttPower);
        Assert.Equal(5, Hero.GetComponent<AdvFrenzy>().Duration);
        // another weapon takes the place of 010 and of its attack (+10 for +90)
        Hero.AddItem(new Item(ItemType.Weapon, 10, 0, 0, 0, 0, 0, 0, 0, new List<string>()));
        // (30 + 10) x 1.5 = 60, because AdvFrenzy is still on.
        Assert.Equal(60, Hero.AttPower);

        // ImmortalSkill: revives after 17 s with full HP and 2 s of Invincible
        Hero.ApplyDamage(new DamageEvent(5000, m, DamageType.Normal));
        TestGame.Frames(2);
        Assert.Equal(RoleState.Reviving, Hero.State);
        // After 16 s the hero must still be down; the revive is waited for in the following 1.5 s.
        TestGame.Frames(60 * 16);
        Assert.Equal(RoleState.Reviving, Hero.State);
        Soon(() => Hero.State != RoleState.Reviving, 90);
        Assert.Equal(Hero.MaxHp, Hero.Hp);
        Assert.True(Has<Invincible>(Hero));
    }

    [Fact]
    public void TheHeroHitsWhatIsInReachAndAutoFightWinsTheLevel()
    {
        Level("002");
        var m = Meet();
        WalkTo(m);
        Soon(() => m.Hp < m.MaxHp, 120); // PlayerAttack

        TestGame.Run("send AutoAttack OnClick"); // GUIController.OnAutoChanged spends one of the 3 auto fights
        // The 3 auto fights drop to 2 as soon as auto is switched on.
        Assert.Equal(2, Saved().autoFightNum);
        Soon(() => TestGame.Find("GUI/Anchor/LevelWin").activeInHierarchy, 60 * 120); // PlayerAutoAttack
    }

    [Fact]
    public void Level5MonstersFrenzyBlinkAndWearIronBodyAndReflect()
    {
        Level("005");
        var warrior = Meet("002"); // WarriorFrenzy: FrenzySkill at half HP, attack x1.3 for 15 s
        int att = warrior.AttPower;
        Hurt(warrior, 0.55f);
        Soon(() => Has<Frenzy>(warrior), 10);
        // Attack is truncated: (int)(att x 1.3).
        Assert.Equal((int)(att * 1.3f), warrior.AttPower);

        var blinker = Meet("004"); // MasterBlink: a short Invincible takes the hit and BlinkSkill jumps 400 away
        float x = X(blinker);
        Hurt(blinker, 0.2f);
        // The hit is absorbed whole, so HP stays at MaxHp.
        Assert.Equal(blinker.MaxHp, blinker.Hp);
        Soon(() => Mathf.Abs(X(blinker) - x) >= 400, 10);
        Soon(() => !Has<Frenzy>(warrior), 15 * 60);

        var elite = Meet("003", true); // IronBodySkill, ReflectSkill (half a skill hit back) and the Thump orb
        Assert.Equal(8, elite.OrbCode);
        elite.BeKnock(Size.Left, 400, 400);
        elite.Break();
        Assert.False(elite.IsBeKnock || elite.IsBreak);
        int hp = Hero.Hp;
        elite.ApplyDamage(new DamageEvent(40, Hero, DamageType.Skill));
        // Half of the 40 skill hit comes back: 20.
        Assert.Equal(hp - 20, Hero.Hp);

        var blink = elite.gameObject.AddComponent<AdvBlinkSkill>(); // a boss's long blink stays on the map (0..5000)
        blink.Init(elite, 0, 0f);
        // The jump is random, so each edge is tried 100 times.
        foreach (float from in new[] { 699f, 4301f }) // near the edges, from where its far jump can overshoot
            for (int i = 0; i < 100; i++)
            {
                elite.transform.position = new Vector3(from, 350, 1);
                Assert.True(blink.CastSkill());
                Assert.InRange(X(elite), 0, 5000);
            }
    }

    [Fact]
    public void Level6MonstersRegenerateCastMagicAndSneakInvisibleToTheTower()
    {
        Level("006");
        var healer = Meet("005"); // MasterRegenerate: RegenerateSkill gives 30 % of MaxHp back at half HP
        Hurt(healer, 0.55f);
        // 30 % of MaxHp is 66, so MaxHp is 220; 0.55 x 220 = 121 taken leaves 99, then 99 + 66.
        Soon(() => healer.Hp == 99 + 66, 10);

        var mage = Meet("035"); // MagicNormalAttackSkill drops a trap on its target; the Dizzy orb
        Assert.Equal(1, mage.OrbCode);
        var ours = new Hits(Hero, Tower);
        Soon(() => ours.From(mage), 900);
        var trap = GlobalManager.gamePoolScript.GetComponentsInChildren<Trap>(true).Single(); // laid again from the pool, it hurts the hero again
        Soon(() => !trap.gameObject.activeSelf, 300);
        // Records only from here, so a hit on the hero must come from the trap being laid again.
        var onHero = new Hits(Hero);
        Soon(() => trap.gameObject.activeSelf, 900);
        Soon(() => !trap.gameObject.activeSelf, 300);
        Assert.True(onHero.From(mage));

        var assassin = Meet("007", true); // AssassinAttack: InvisibleSkill, goes for the tower, shows itself when it strikes
        Assert.True(Has<Invisible>(assassin) && Has<Invincible>(assassin) && assassin.AttackTarget == Tower);
        Soon(() => ours.From(assassin), 1200);
        Assert.False(Has<Invisible>(assassin) || Has<Invincible>(assassin));
        Hurt(assassin, 0.1f);
        Soon(() => assassin.AttackTarget == Hero, 10);
    }

    [Fact]
    public void Level8MonstersTurnInvincibleShootAndRunAway()
    {
        Level("008");
        var guard = Meet("006"); // MTInvincible: InvincibleSkill for 4 s when hit
        Hurt(guard, 0.1f);
        Soon(() => Has<Invincible>(guard), 10);
        int hp = guard.Hp;
        Hurt(guard, 0.1f);
        Assert.Equal(hp, guard.Hp);
        Soon(() => !Has<Invincible>(guard), 4 * 60 + 5);

        var archer = Meet("014"); // RemoteNormalAttackSkill fires bullets; RangedMove runs 600 away from the hero once hit; the Poison orb
        Assert.Equal(4, archer.OrbCode);
        var ours = new Hits(Hero, Tower);
        Soon(() => ours.From(archer), 600);
        WalkTo(archer);
        Hurt(archer, 0.1f);
        // The archer has to stand still at least 600 px from the hero, not pass by while running.
        Soon(() => Mathf.Abs(X(archer) - X(Hero)) >= 600 && archer.State == RoleState.Standing, 600);
        Assert.Equal(2, Meet("043", true).OrbCode); // the Frozen orb
    }

    [Fact]
    public void Level9GhostRevivesOnceWithinItsCooldown()
    {
        Level("009");
        var ghost = Meet("033"); // ImmortalSkill: dies, lies 5 s (SkillVA) as a tombstone, revives whole; a second death within 30 s is final
        // A hit of twice MaxHp kills it in one go.
        Hurt(ghost, 2);
        TestGame.Frames(2);
        Assert.Equal(RoleState.Reviving, ghost.State);
        Soon(() => ghost.Hp == ghost.MaxHp, 6 * 60);
        // The second death comes well within the 30 s cooldown.
        TestGame.Frames(30);
        Hurt(ghost, 2);
        Soon(() => !ghost.gameObject.activeInHierarchy, 120);
    }

    /// <summary>One frame of a player holding the joystick so that the hero stays between `near` and `far` of `r`.</summary>
    static void Keep(Role r, float near, float far)
    {
        float dx = X(r) - X(Hero), d = Mathf.Abs(dx);
        // Drags toward `r` when it is beyond `far` and away from it when it is nearer than `near`:
        // 0.9 means right only when r is to the right and too far, or to the left and too near.
        TestGame.Run(d >= near && d <= far ? "send GUI reSetMoveJoy" : "send MoveJoy OnDrag " + ((dx > 0) == (d > far) ? "0.9" : "0.1"));
        TestGame.Frames(1);
    }

    // each boss (049-053, level 010 of Scene1..5) fought in reach by a hero with the five orbs (skills 030-034), then watched from out of reach
    [Theory]
    [InlineData(1, 0.5f, "hero:Dizzy boss:AdvFrenzy boss:Poison")] // BossThunderClap, BossAdvFrenzy
    [InlineData(2, 0.15f, "hero:knocked boss:healed")] // BossImpactWave, BossAdvRegenerateSkill
    [InlineData(3, 0.5f, "hero:sucked boss:AdvReflect")] // BossManaSuck, BossAdvReflect
    [InlineData(4, 0.35f, "boss:blinked hero:Dizzy")] // BossAdvBlinkSkill, BossThunderboltSkill
    [InlineData(5, 0.45f, "hero:SoulTrap hero:Poison hero:AdvFrozen")] // BossSoulTrap, BossIcyWindSkill
    public void BossesUseTheirSkillsAndShrugOffOrbs(int map, float hpLeft, string expected)
    {
        // Map N is Scenes value N-1, and each boss level is "010".
        TestGame.StartLevel((LevelBuilder.Scenes)(map - 1), "010", d => { d.currentSkillIDs = new List<string> { "001", "030", "031", "032", "033", "034" }; d.health = 20; });
        // 31 = 1 Dizzy + 2 Frozen + 4 Poison + 8 Thump + 16 Weakness, the orb codes checked in the
        // level tests.
        Assert.Equal(31, Hero.OrbCode);
        BuffFactory.AddBuffToRole<Invincible>(Tower, -1);
        // Map 1 gives boss "049", up to map 5 with "053".
        var boss = Meet((48 + map).ToString("D3"), true);
        var seen = new HashSet<string>();
        Func<bool> look = () =>
        {
            foreach (var b in Hero.Buffs) seen.Add("hero:" + b.GetType().Name);
            foreach (var b in boss.Buffs) seen.Add("boss:" + b.GetType().Name);
            return seen.Contains("boss:Poison");
        };
        var hits = new Hits(boss);
        // The close fight ends once Poison lands or after 10 hits from the hero.
        TestGame.Until(() => { Keep(boss, 0, 140); return look() || hits.All.Count(e => e.from == Hero) >= 10; }, 60 * 40); // only Poison lands

        // Brings the boss down to `hpLeft` of MaxHp, the point at which its low-HP skills start.
        boss.ApplyDamage(new DamageEvent(boss.Hp - boss.MaxHp * hpLeft, Hero, DamageType.Skill));
        float x = X(boss);
        int hp = boss.Hp, mp = Hero.Mp;
        TestGame.Until(() =>
        {
            Keep(boss, 230, 290);
            look();
            if (Hero.IsBeKnock) seen.Add("hero:knocked");
            if (Hero.Mp < mp) seen.Add("hero:sucked");
            if (Mathf.Abs(X(boss) - x) > 500) seen.Add("boss:blinked");
            if (boss.Hp > hp) seen.Add("boss:healed");
            // Each frame is compared with the one before, so one heal, MP drain or jump is enough
            // to be seen.
            x = X(boss); hp = boss.Hp; mp = Hero.Mp;
            return expected.Split(' ').All(seen.Contains);
        }, 60 * 40);
        Assert.True(expected.Split(' ').All(seen.Contains), string.Join(",", seen));
        Assert.DoesNotContain(seen, e => e == "boss:Dizzy" || e == "boss:Frozen" || e == "boss:Weakness"); // boss immunities
    }

    [Fact]
    public void DiamondItemsCostTheirPriceCoolDownAndServeThreeTimesALevel()
    {
        Level("002", d => d.diamond = 100);
        Tap("UseItem00"); // HpRecovey1, 10 diamonds, 30 s cooldown
        Tap("UseItem01"); // MpRecovey1: MP regen x2
        Assert.True(Has<HpRecovey1>(Hero) && Has<MpRecovey1>(Hero));
        // Twice the hero's base MP regen of 0.02.
        Assert.Equal(0.04f, Hero.MpRegen, 3);
        // 100 - 10 - 10 for the first two items - (10 + 20 + 40) leaves 10 for the repair.
        foreach (int cost in new[] { 10, 20, 40, 0 }) // tower invincible: 10, 20, 40, then no more
        {
            int had = Saved().diamond;
            Tap("UseItem02 @BtnItem02");
            Assert.Equal(had - cost, Saved().diamond);
        }
        Assert.True(Has<Invincible>(Tower));
        Tap("UseItem03 @BtnItem03"); // tower repair: the last 10
        Assert.True(Has<HpRecovey1>(Tower) && Saved().diamond == 0);
        Tap("UseItem03 @BtnItem03"); // 20 missing: the charge call, game stopped
        Assert.True(TestGame.Find("GUI/Anchor/ChargeCall").activeSelf && Time.timeScale == 0);
        Tap("CloseChargeCall");
        var gui = GlobalManager.guiControllerScript;
        TestGame.Frames(1);
        Assert.False(gui.BtnItem00.isEnabled);
        // 30 s cooldown and a few spare frames.
        TestGame.Frames(30 * 60 + 10);
        Assert.True(gui.BtnItem00.isEnabled);

        TestGame.StartLevel(LevelBuilder.Scenes.Scene2, "003", d => d.diamond = 20); // offense level: attack and armour x1.3
        Tap("UseItem04 @BtnItem04");
        Tap("UseItem05 @BtnItem05");
        // 30 x 1.3 = 39 and 5 x 1.3 = 6.5, kept as 6; 20 - 10 - 10 = 0 diamonds.
        Assert.Equal(new[] { 39, 6, 0 }, new[] { Hero.AttPower, Hero.Armor, Saved().diamond });
    }

    [Fact]
    public void BuffsApplyInOrderRefreshInsteadOfStackingEndInTimeAndMeetImmunities()
    {
        var gear = new List<string> { "-1", "001" };
        Level("002", d => { d.strength = 5; d.currentItemIDs = gear; d.itemIDs = gear; d.unLockItemIDs = gear; });
        // (30 + sword 10) base, +20 strength (current), x1.3 AddPower, x0.7 Weakness, in the order added
        BuffFactory.AddBuffToRole<AddPower>(Hero, 2);
        BuffFactory.AddBuffToRole<Weakness>(Hero, 1);
        // (30 + 10 + 20) x 1.3 x 0.7 = 54.6, kept as 54.
        Assert.Equal(54, Hero.AttPower);
        TestGame.Frames(30);
        // Adding Weakness again restarts its second instead of adding a second component.
        BuffFactory.AddBuffToRole<Weakness>(Hero, 1);
        Assert.Equal(new object[] { 1, 54 }, new object[] { Hero.GetComponents<Weakness>().Length, Hero.AttPower });
        TestGame.Frames(45);
        Assert.True(Has<Weakness>(Hero));
        TestGame.Frames(20);
        // 65 frames after its restart Weakness has ended and AddPower is still on: 60 x 1.3 = 78.
        Assert.Equal(78, Hero.AttPower);
        TestGame.Frames(30);
        // After 125 frames AddPower's 2 s have ended as well.
        Assert.Equal(60, Hero.AttPower);

        BuffFactory.AddBuffToRole<Dizzy>(Hero, 1); // no skill while dizzy
        float x = X(Hero);
        Tap("Roll");
        TestGame.Frames(20);
        Assert.Equal(x, X(Hero));
        BuffFactory.AddBuffToRole<Poison>(Hero, 1); // 1 % of MaxHp a second without a source
        TestGame.Frames(61);
        // 1 % of 500 = 5 after one second.
        Assert.Equal(495, Hero.Hp);

        var m = Meet(); // the tower takes no debuff from a fighter and no knock-back
        BuffFactory.AddBuffToRole<Poison>(Tower, 5, m);
        BuffFactory.AddBuffToRole<Dizzy>(Tower, 5, m);
        Tower.BeKnock(Size.Left, 400, 400);
        Assert.False(Has<Poison>(Tower) || Has<Dizzy>(Tower) || Tower.IsBeKnock);
    }
}
