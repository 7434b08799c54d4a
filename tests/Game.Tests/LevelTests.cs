using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using Scenes = LevelBuilder.Scenes;

/// <summary>A level played in the host: its build, the fight, winning, losing and the HUD, and the rules they rest on.</summary>
public class LevelTests
{
    static Player Hero { get { return GlobalManager.playerScript; } }
    static Tower Tower { get { return GlobalManager.towerScript; } }
    static LevelBuilder Builder { get { return GlobalManager.levelBuilderScript; } }
    static List<Monster> Live() { return GlobalManager.monsterParentGO.GetComponentsInChildren<Monster>().ToList(); }
    /// <summary>
    /// Only inactive children count, because an object taken from the pool is active.
    /// </summary>
    static int Pooled(string name) { return GlobalManager.gamePoolScript.transform.Cast<Transform>().Count(t => t.name == name && !t.gameObject.activeSelf); }
    static float X(Component c) { return c.transform.position.x; }
    static string Bgm() { return GameObject.Find("audioListener_BGM").transform.FindChild("SGBGM0").GetComponent<AudioSource>().clip.name; }
    /// <summary>
    /// An unbounded amount, so no HP remains whatever the armour.
    /// </summary>
    static void Kill(Role r) { r.ApplyDamage(new DamageEvent(float.PositiveInfinity, null, DamageType.Buff)); }
    /// <summary>
    /// The last HitNumber in scene order is the newest, since earlier numbers may still be on
    /// screen.
    /// </summary>
    static UILabel LastNumber() { return Host.SceneObjects.Last(o => o.name == "HitNumber").GetComponent<UILabel>(); }

    /// <summary>One tap (`send` as the README gives it), then a frame.</summary>
    static void Tap(string what)
    {
        var r = TestGame.Run("send " + what);
        // The host reports a tap on an inactive object, so this fails when the target is hidden.
        Assert.True(r.StartsWith("sent") && !r.Contains("inactive"), r);
        TestGame.Frames(1);
    }

    /// <summary>A tap that loads a scene through "Loading"; returns the scene it opens.</summary>
    static string Load(string what)
    {
        Tap(what);
        // A scene tap first opens "Loading". The test relies on three frames being enough to reach
        // the target scene.
        Assert.Equal("Loading", Application.loadedLevelName);
        TestGame.Frames(3);
        return Application.loadedLevelName;
    }

    /// <summary>Resets a role (Role.Init, as a revival does) with the given attack, armour, dodge and critical rates.</summary>
    static void Set(Role r, int attack, int armor, float dodge, float crit)
    {
        // Init refills HP, and later asserts that read (150 - m.Hp) rely on that. HP, MP, speeds,
        // range and facing keep their values.
        r.Init(attack, armor, r.MaxHp, r.MaxMp, r.MpRegen, dodge, r.AttSpeed, r.Speed, crit, r.AttRange, r.FaceDir);
    }

    [Fact]
    public void ALevelIsBuiltWithGroundHeroTowerPoolsWarningsAndHud()
    {
        var gear = new List<string> { "014", "004" }; // armour, weapon
        TestGame.StartLevel(Scenes.Scene2, "002", p =>
        {
            p.unLockItemIDs = p.itemIDs = p.currentItemIDs = gear;
            p.currentSkillIDs = new List<string> { "001", "004" };
            p.strength = 5; p.health = 4; p.agility = 10; p.magic = 10; p.wallArmor = 3; p.wallHealth = 2;
        });
        // One ground element is expected per unit of the level's length.
        Assert.Equal(Builder.length, Host.SceneObjects.Count(o => o.name.StartsWith("GroundElem")));
        // the hero at the spawn point, dressed in its gear, with its skills
        Assert.Equal(GameObject.Find("PlayerSpawnPoint").transform.position, Hero.transform.position);
        var mats = Hero.GetComponentInChildren<SmoothMoves.BoneAnimation>().mMaterials;
        Assert.Equal(new[] { "armor_014", "weapon_004", "armor_014" }, mats.Take(3).Select(m => m.mainTexture.name));
        Assert.True(Hero.GetComponent<HeroController>() && Hero.GetComponent<RollSkill>() && Hero.GetComponent<EarthquakeSkill>());
        Assert.Null(Hero.GetComponent<WrapSkill>());
        // PlayerEnhance (strength x4 attack, health x20 HP and x3 armour, agility 1 % attack speed and 0.4 % crit, magic 2 % MP
        // and 0.2 % regen) on the base and the gear (004: +34 attack, 4 % crit, 5 % attack speed; 014: +17 armour, +340 HP, 0.2 % regen)
        Assert.Equal(new[] { 84, 34, 920, 120 }, new[] { Hero.AttPower, Hero.Armor, Hero.MaxHp, Hero.MaxMp });
        Assert.Equal(new[] { 0.13f, 1.15f, 0.042f }, new[] { Hero.CriticalRate, Hero.AttSpeed, Hero.MpRegen }.Select(v => (float)System.Math.Round(v, 3)));
        // map 2's tower, immune to knock-back and debuffs; TowerEnhance: wall armour x6 armour, wall health x200 HP
        Assert.StartsWith("prbTowerBA02", Tower.GetComponentInChildren<SmoothMoves.BoneAnimation>().name);
        Assert.True(Tower.GetComponent<BeKnockImmune>() && Tower.GetComponent<DeBuffImmune>());
        // 18 = 3 x 6, and 2400 = 2000 + 2 x 200; the other tests see 2000 without wall health.
        Assert.Equal(new[] { 18, 2400 }, new[] { Tower.Armor, Tower.MaxHp });
        // each monster waits in the pool as often as one wave holds it (waves 005: 005, 035; 008: 007 x2); the effects too
        Assert.Equal(new[] { 1, 1, 2 }, new[] { Pooled("005"), Pooled("035"), Pooled("007") });
        Assert.NotEqual(0, Pooled("prbAttackHitEffect(Clone)"));
        // day or night with its music, the spawn side warned, the HUD of a tower level, the loading cover gone
        bool night = GameObject.Find("NightCloud") != null;
        Assert.NotEqual(night, GameObject.Find("DayCloud") != null);
        Assert.Equal(night ? "mus_bgm_02" : "mus_bgm_01", Bgm());
        Assert.True(Shown("UI_warning_L") || Shown("UI_warning_R"));
        // The HP labels show their values only a frame after the level starts.
        TestGame.Frames(1);
        Assert.Equal(new[] { "920", "2400" }, new[] { Text("LabellHeroHP"), Text("LabelTowerHP") });
        Assert.True(Shown("TowerLife") && Shown("BtnItem02") && Shown("BtnItem03") && Shown("Skill004"));
        Assert.False(Shown("TimeLeft") || Shown("BtnItem04") || Shown("Skill002") || TestGame.Find("LoadingGO"));
        // a monster its pool has run out of is built anew
        Assert.True(Builder.SpawnMonsterRealTime("035") && Builder.SpawnMonsterRealTime("035"));
        Assert.Equal(2, Live().Count(m => m.name == "035"));
    }

    [Fact]
    public void MonstersLeaveThePoolEveryTwoSecondsGoForTowerOrHeroAndFallToTheHero()
    {
        // Strength 20 adds 80 attack, which keeps the fight within the frame limits.
        TestGame.StartLevel(Scenes.Scene1, "003", p => p.strength = 20); // the first wave: 001 (melee), then 013 (ranged)
        Assert.True(TestGame.Until(() => Live().Count == 1, 130));
        var m = Live()[0];
        Assert.Equal(new[] { "001", "0" }, new[] { m.name, Pooled("001").ToString() });
        float t = Time.time;
        Assert.True(TestGame.Until(() => Live().Count == 2, 130));
        // The second monster leaves 2 s after the first. The 0.04 allows two frames of 1/60 s.
        Assert.InRange(Time.time - t, 2f, 2.04f);

        // out of the hero's sight (600) it goes for the tower; as the hero walks up (the joystick), for the hero; the hero
        // strikes it in reach: hit numbers, hurt or knock-back, death, and die_end sends it back to the pool
        Assert.True(TestGame.Until(() => m.AttackTarget == Tower, 600));
        float x = X(Hero);
        var states = new HashSet<RoleState>();
        bool numbers = false, forHero = false;
        Assert.True(TestGame.Until(() =>
        {
            forHero |= m.AttackTarget == Hero;
            float d = X(m) - X(Hero);
            // The hero stands off at 450, inside the 600 sight, until the monster turns on it,
            // then closes to 150 to strike. 0.9 drives right, 0.1 left.
            TestGame.Run(Mathf.Abs(d) > (forHero ? 150 : 450) ? "send MoveJoy OnDrag " + (d > 0 ? "0.9" : "0.1") : "send GUI reSetMoveJoy");
            states.Add(m.State);
            numbers |= GameObject.Find("HitNumber") != null;
            // The monster's death is seen by its return under the pool's transform.
            return m.transform.parent == GlobalManager.gamePoolScript.transform;
        }, 1500));
        Assert.True(X(Hero) != x && forHero && numbers && !m.gameObject.activeSelf);
        Assert.Contains(RoleState.Death, states);
        Assert.True(states.Contains(RoleState.BeKnock) || states.Contains(RoleState.Break));
        Assert.Contains("001", RoleManager.GetInstance().GetMonsterDeaths());
    }

    [Fact]
    public void AWaveComesOnlyWhenTheLastIsClearedWithItsListedOrDrawnMonsters()
    {
        TestGame.StartLevel(Scenes.Scene1, "002"); // wave 001: two 001; wave 003: three drawn from 001 and 013 by half
        Assert.True(TestGame.Until(() => Live().Count == 2, 300));
        // Four more seconds show that no further monster comes while the wave lives.
        TestGame.Frames(240);
        Assert.Equal(new[] { "001", "001" }, Live().Select(m => m.name));
        Builder.KillAllMonsterOnScene(); // the game's debug kill
        Assert.True(TestGame.Until(() => Live().Count == 0, 120));
        Assert.False(Shown("UI_warning_L") || Shown("UI_warning_R"));
        // The next wave's warning shows within two frames of the clear.
        Assert.True(TestGame.Until(() => Shown("UI_warning_L") || Shown("UI_warning_R"), 2)); // the next wave's side
        Assert.True(TestGame.Until(() => Live().Count == 3, 420));
        Assert.All(Live(), m => Assert.Contains(m.name, new[] { "001", "013" }));
        Builder.KillAllMonsterOnScene();
        Assert.True(TestGame.Until(() => Shown("LevelWin"), 120));
    }

    [Fact]
    public void ClearingTheLastWaveWinsAndTheWinPanelStepsThroughTheRewardsToTheNextLevel()
    {
        TestGame.StartLevel(Scenes.Scene1, "002"); // unlocks items 001 and 011
        // Kills every frame, for up to 60 s, until the last wave is cleared.
        Assert.True(TestGame.Until(() => { Builder.KillAllMonsterOnScene(); return Shown("LevelWin"); }, 3600));
        // An S grade pays 1.1 times the kills' gold, truncated.
        int gold = (int)(1.1f * RoleManager.GetInstance().GetMonsterDeaths().Sum(id => GlobalManager.dataManageSystemScript.DB_GetMonsterData(id).gold));
        Assert.Equal(new[] { "S", gold.ToString(), "1", gold.ToString() }, new[] { "LabelScore", "LevelWin/LabelGold", "LevelWin/LabelDiamond", "PanelTR/Gold" }.Select(Text));
        var p = Saved();
        // levelData[1] is level 002's grade; levelData[2] is level 003, now open.
        Assert.Equal(new object[] { gold, 1, "S", "New", "001,011" }, new object[] { p.gold, p.diamond, p.levelData[1], p.levelData[2], string.Join(",", p.unLockItemIDs) });
        Assert.Equal("001,011", PlayerPrefs.GetString("NewItemList"));
        Assert.Equal("mus_bgm_03", Bgm());
        Tap("GUI ButtonWinContinue");
        // The first Continue names item 001, the second shows 011's icon, and the third closes the
        // gain panel.
        Assert.Equal("解锁装备 铁剑", Text("Gain/LabelGain"));
        Tap("GUI ButtonWinContinue");
        Assert.Equal("icon_armor_011", TestGame.Find("Gain/Icon").GetComponent<UISprite>().spriteName);
        Tap("GUI ButtonWinContinue");
        Assert.False(Shown("Gain") || Shown("LevelWin/ButtonContinue"));
        Assert.Equal("ready", Load("GUI NextLevel"));
        Assert.Equal("003", LevelRunning.LevelID);
    }

    [Fact]
    public void AFallenTowerPausesForTheDiamondContinueThenEndsOnTheLosePanel()
    {
        TestGame.StartLevel(Scenes.Scene1, "003", p => p.diamond = 250);
        Assert.True(TestGame.Until(() => { Builder.KillAllMonsterOnScene(); return RoleManager.GetInstance().GetMonsterDeaths().Count > 0; }, 300));
        // After 5 frames the pause holds; after 7 it is lifted.
        Builder.ModifyTimeScaleInPeriod(0f, 0.1f, 10); // a hit's pause lasts 0.1 s of real time (6 frames)
        TestGame.Frames(5);
        Assert.Equal(0f, Time.timeScale);
        TestGame.Frames(2);
        Assert.Equal(1f, Time.timeScale);
        // This second pause ends inside the 10 frames below, yet the offer keeps timeScale at 0.
        Builder.ModifyTimeScaleInPeriod(0f, 0.1f, 10); // and its end does not lift the continue offer's pause
        Builder.LoseImmediately(); // the game's debug way to bring the tower down
        TestGame.Frames(10);
        Assert.True(Time.timeScale == 0 && Shown("RMBContinue"));
        Tap("GUI ButtonRMBContinue");
        Assert.Equal(Tower.MaxHp, Tower.Hp);
        // The continue costs 200 diamonds: 250 becomes 50.
        Assert.Equal(50, Saved().diamond);
        Assert.Equal("50", Text("PanelTR/Diamond"));
        Assert.True(Time.timeScale == 1 && !Shown("RMBContinue"));
        // the second fall: no offer but the lose panel, the gold of the kill, the lose music; the hero's skills go
        Builder.LoseImmediately();
        TestGame.Frames(1);
        Assert.True(Shown("panelCenter/Lose") && !Shown("RMBContinue"));
        // The one kill's 10 gold, with no grade bonus on a loss.
        Assert.Equal(10, Saved().gold);
        Assert.Equal("mus_bgm_04", Bgm());
        Assert.Empty(Hero.GetComponents<Skill>());
        Assert.Equal("Scene1", Load("GUI Restart"));
        Assert.False(Shown("panelCenter/Lose"));
    }

    [Fact]
    public void TheFallenHeroRevivesAtOnceForDiamondsAndWithoutThemTheChargeCallOpens()
    {
        TestGame.StartLevel(Scenes.Scene1, "003", p => p.diamond = 10);
        // the reviving panel counts down the 17 s; ButtonRev revives at once for 10 diamonds, the next one costs 20
        Kill(Hero);
        TestGame.Frames(2);
        Assert.Equal(RoleState.Reviving, Hero.State);
        Assert.Equal(1, RoleManager.GetInstance().GetPlayerDeaths());
        // 17 s less the first second shows "16秒"; 60 frames later one more second is gone.
        Assert.Equal("16秒", Text("LabelReviving"));
        TestGame.Frames(60);
        Assert.Equal("15秒", Text("LabelReviving"));
        Tap("GUI ButtonRev @ButtonRev");
        // The first revival costs 10 diamonds: 10 becomes 0.
        Assert.Equal(0, Saved().diamond);
        Assert.Equal("20", Text("ButtonRev/LabelDimo"));
        TestGame.Frames(1);
        Assert.True(Hero.Hp == Hero.MaxHp && !Shown("Reviving"));

        // A Kill inside those 2 s would not start a second revival.
        TestGame.Frames(120); // past the 2 s of Invincible a revival gives
        Kill(Hero);
        TestGame.Frames(2);
        Tap("GUI ButtonRev @ButtonRev");
        // With no diamonds the charge call opens, time stops and the hero stays reviving.
        Assert.True(Shown("ChargeCall") && Time.timeScale == 0 && Hero.State == RoleState.Reviving);
        Tap("GUI CloseChargeCall");
        Assert.Equal(1f, Time.timeScale);
        // the fallen tower: the continue opens the charge call too; closing the offer leads to the lose panel, Back to the menu
        Builder.LoseImmediately();
        TestGame.Frames(1);
        Tap("GUI ButtonRMBContinue");
        Assert.True(Shown("ChargeCall") && Shown("RMBContinue"));
        Tap("GUI CloseChargeCall");
        // Closing the charge call leaves the pause, because the continue offer is still up.
        Assert.Equal(0f, Time.timeScale);
        Tap("GUI CloseRMBContinueWin");
        TestGame.Frames(1);
        Assert.True(Shown("panelCenter/Lose"));
        Assert.Equal("MainMenu", Load("GUI Back"));
    }

    [Fact]
    public void TheHudFollowsTheFightAndTheCameraFollowsAndShakesWithTheHero()
    {
        TestGame.StartLevel(Scenes.Scene1, "003", p => { p.gold = 7; p.diamond = 3; p.currentSkillIDs = new List<string> { "001", "004" }; });
        Hero.ApplyDamage(new DamageEvent(100, null, DamageType.Skill));
        Tower.ApplyDamage(new DamageEvent(500, null, DamageType.Skill));
        TestGame.Frames(1);
        // 500 - 100 = 400 hero HP; MP is untouched at 100; 2000 - 500 = 1500 tower HP.
        Assert.Equal(new[] { "7", "3", "400", "100", "1500" },
            new[] { "PanelTR/Gold", "PanelTR/Diamond", "LabellHeroHP", "LabellHeroMp", "LabelTowerHP" }.Select(Text));
        // 400 / 500 = 0.8, and 1500 / 2000 = 0.75 below.
        Assert.Equal(0.8f, TestGame.Find("HeroLife").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(0.75f, TestGame.Find("TowerLife").GetComponent<UISlider>().sliderValue, 3);
        Assert.Contains(Hero.GetComponentsInChildren<AudioSource>(), a => a.isPlaying && a.clip.name == "snd_Player_hurt");

        // the camera keeps the hero mid-screen (a frame behind), up to the right wall; the grass scrolls the other way
        BuffFactory.AddBuffToRole<Invincible>(Hero, -1); // no monster breaks the walk or the skill
        var cam = Camera.mainCamera.transform;
        float grassX = GameObject.Find("grass").transform.localPosition.x;
        // Half of the 1280-wide view puts the hero mid-screen.
        Assert.Equal(X(Hero) - 640, cam.position.x);
        TestGame.Run("send MoveJoy OnDrag 0.9");
        TestGame.Frames(60);
        // The camera follows a frame behind, hence the tolerance.
        Assert.Equal(X(Hero) - 640, cam.position.x, 5.0);
        Assert.True(GameObject.Find("grass").transform.localPosition.x < grassX);
        TestGame.Frames(300);
        TestGame.Run("send GUI reSetMoveJoy");
        // After 6 s of walking the camera stops at the right wall: attackModelWidth - 1 minus the
        // view width.
        Assert.Equal(Constant.attackModelWidth - 1 - 1280, cam.position.x);

        // the earthquake: its mana leaves the bar, its cooldown shows on its button, the landing shakes the camera
        Tap("GUI Skill4");
        // The earthquake takes 8 of the 100 MP shown before.
        Assert.Equal("92", Text("LabellHeroMp"));
        Assert.True(Shown("Skill3CDBar/Background"));
        Assert.True(TestGame.Until(() => cam.position.y != 0, 60));
        // With no mana left, the skill button is disabled.
        Hero.CostMp(Hero.Mp);
        TestGame.Frames(1);
        Assert.False(TestGame.Find("Skill004").GetComponent<UIButton>().isEnabled);
        TestGame.Frames(8 * 60);
        Assert.False(Shown("Skill3CDBar/Background"));
        Tap("GUI Pause");
        Assert.True(Shown("panelCenter/Pause") && Time.timeScale == 0);
        Assert.Equal("MainMenu", Load("GUI Quit"));
    }

    [Fact]
    public void TheGradeFollowsTheHerosDeathsAndOnlyTheBestGradeAndTheFirstSCount()
    {
        TestGame.StartLevel(Scenes.Scene1, "003");
        var kills = Enumerable.Repeat("001", 10).ToList(); // 100 gold
        var results = new List<string>();
        foreach (int deaths in new[] { 1, 0, 0, 2, 3, 4, 5, 9 })
        {
            Builder.LevelSummarize(deaths, kills);
            results.Add(Text("LabelScore") + Text("LevelWin/LabelGold") + "+" + Text("LevelWin/LabelDiamond") + Saved().levelData[2]);
        }
        // Grades: 0 deaths S (x1.1), 1 A (x1.08), 2 B (x1.05), 3 C (x1.04), 4 D (x1.02), 5 and
        // more E (x1). Only the first S pays a diamond, and levelData[2] keeps the best grade.
        Assert.Equal(new[] { "A108+0A", "S110+1S", "S110+0S", "B105+0S", "C104+0S", "D102+0S", "E100+0S", "E100+0S" }, results);
        // 108 + 110 + 110 + 105 + 104 + 102 + 100 + 100 = 839.
        Assert.Equal(839, Saved().gold);
        Assert.Equal(1, Saved().diamond);
    }

    [Fact]
    public void AWinUnlocksAndDropsAndNextLevelGoesToTheNextLevelMapOrMenu()
    {
        // map 1 level 3: opens level 4, unlocks skill 003 (once), drops item 002 with 30 % (once)
        TestGame.StartLevel(Scenes.Scene1, "003", p => p.currentSkillIDs = new List<string> { "001", "-1" });
        var none = new List<string>();
        Random.seed = 0; // the roll: 0.73, no drop
        Builder.LevelSummarize(0, none);
        // Level 003 is graded S, level 004 opens, and level 005 stays locked.
        Assert.Equal(new[] { "S", "New", "Lock" }, Saved().levelData.Skip(2).Take(3));
        // The unlocked skill fills the "-1" slot.
        Assert.Equal(new[] { "003", "001" }, Saved().currentSkillIDs);
        Assert.DoesNotContain("002", Saved().itemIDs);
        Random.seed = 1; // 0.25: the drop
        Builder.LevelSummarize(0, none);
        // A second win does not add 003 again.
        Assert.Equal(new[] { "003", "001" }, Saved().currentSkillIDs);
        Assert.True(Saved().itemIDs.Contains("002") && Saved().unLockItemIDs.Contains("002"));
        Tap("GUI ButtonWinContinue");
        Assert.Equal("获得装备 钢剑", Text("Gain/LabelGain"));
        // The same roll drops 002 again, but it is owned, so Continue goes straight to the
        // buttons.
        Random.seed = 1; // owned already: nothing to show
        Builder.LevelSummarize(0, none);
        Tap("GUI ButtonWinContinue");
        Assert.True(Shown("LevelWin/Buttons"));

        // map 1's boss opens map 2 and unlocks items 010 and 020 (kept in the shop's order, listed as new); NextLevel: map 2's ready screen
        TestGame.StartLevel(Scenes.Scene1, "010", p => p.unLockItemIDs = new List<string> { "011", "001" });
        Random.seed = 0; // no drop of 005 or 015 (10 % each)
        Builder.LevelSummarize(0, none);
        // levelData[9] is map 1's boss; levelData[10] is map 2's first level, now open.
        Assert.Equal(new[] { "S", "New" }, Saved().levelData.Skip(9).Take(2));
        Assert.Equal(new[] { "001", "011", "010", "020" }, Saved().unLockItemIDs);
        Assert.Equal("010,020", PlayerPrefs.GetString("NewItemList"));
        Assert.True(Shown("Share")); // the first boss kill may be shared
        Assert.Equal(new object[] { "ready", Scenes.Scene2, "001" }, new object[] { Load("GUI NextLevel"), LevelRunning.SceneID, LevelRunning.LevelID });

        // the last map's boss opens nothing; the practice level gives no gold and marks the practice done: both go to the menu
        TestGame.StartLevel(Scenes.Scene5, "010");
        Builder.LevelSummarize(0, none);
        Assert.Equal(48, Saved().levelData.Count(l => l == "Lock"));
        Assert.Equal("MainMenu", Load("GUI NextLevel"));
        TestGame.StartLevel(Scenes.Scene1, "ty01");
        // Cleared first, so the assert below shows the practice win set it.
        Constant.IsFinishPracticeLevel = false;
        Builder.LevelSummarize(0, new List<string> { "001" });
        // The practice win opens no level.
        Assert.True(Constant.IsFinishPracticeLevel && Saved().gold == 0 && Saved().levelData[1] == "Lock");
        Assert.Equal("MainMenu", Load("GUI NextLevel"));
    }

    [Fact]
    public void AHitLosesTheArmourVariesByATenthCanMissOrDoubleAndOnlyTheHeroKnocksBack()
    {
        TestGame.StartLevel(Scenes.Scene1, "003");
        Assert.True(TestGame.Until(() => Live().Count > 0, 200));
        var m = Live()[0]; // 001: 150 HP
        var hit = new NormalAttackSkillEffect();
        // 100 attack against 10 armour: 90 +-10 %, shown; more than a tenth of its HP knocks the monster away from the hero
        Set(Hero, 100, 5, 0, 0);
        Set(m, 200, 10, 0, 0);
        float away = Mathf.Abs(X(m) - X(Hero));
        Assert.True(hit.OnHit(Hero, m));
        // 100 - 10 = 90, and with 10 % either way that is 81..99. Over 15 (a tenth of 150) knocks
        // back.
        Assert.InRange(150 - m.Hp, 81, 99);
        Assert.Equal((150 - m.Hp).ToString(), LastNumber().text);
        Assert.True(m.IsBeKnock);
        Assert.True(TestGame.Until(() => !m.IsBeKnock, 120));
        Assert.True(Mathf.Abs(X(m) - X(Hero)) > away);
        // a critical hit doubles, in yellow
        m.Hp = 150;
        Set(Hero, 50, 5, 0, 1);
        hit.OnHit(Hero, m);
        // (50 - 10) x 2 = 80, with 10 % either way 72..88.
        Assert.InRange(150 - m.Hp, 72, 88);
        Assert.Equal(Color.yellow, LastNumber().color);
        // armour above the attack still lets 1 through; a dodge lets nothing through and shows "丢失"
        Set(Hero, 50, 5, 0, 0);
        Set(m, 200, 1000, 0, 0);
        hit.OnHit(Hero, m);
        // Armour 1000 above attack 50 still costs 1 HP.
        Assert.Equal(149, m.Hp);
        // A dodge rate of 1 always dodges.
        Set(m, 200, 10, 1, 0); // (back to full HP)
        Assert.False(hit.OnHit(Hero, m));
        Assert.Equal(150, m.Hp);
        Assert.Equal("丢失", LastNumber().text);
        // the monster's hit on the hero (195 of 500 HP) only breaks it (the hurt clip, until hurt_end) without knocking it back
        m.AttackTarget = Hero;
        Assert.True(hit.OnHit(m, Hero));
        Assert.True(Hero.State == RoleState.Break && !Hero.IsBeKnock);
        Assert.True(TestGame.Until(() => !Hero.IsBreak, 30));
    }

    [Fact]
    public void RangedMonstersShootBulletsAndMagesLayTrapsFromAfar()
    {
        foreach (var (level, id) in new[] { ("003", "013"), ("006", "035") })
        {
            TestGame.StartLevel(Scenes.Scene1, level);
            Monster m = null;
            bool shot = false;
            Assert.True(TestGame.Until(() =>
            {
                // Every other monster is killed as it appears, so only the tested one can hurt
                // hero or tower.
                foreach (var o in Live()) if (o.name != id) Kill(o); else m = o; // the others fall as they come
                shot |= Host.SceneObjects.Any(o => o.activeInHierarchy && (id == "013" ? o.GetComponent<Bullet>() != null : o.GetComponent<Trap>() != null));
                return Hero.Hp < Hero.MaxHp || Tower.Hp < Tower.MaxHp;
            }, 3600), id);
            var target = m.AttackTarget;
            // The hit has to come from more than 300 away.
            Assert.True(shot && target.Hp < target.MaxHp && Mathf.Abs(X(m) - X(target)) > 300, id);
        }
    }
}
