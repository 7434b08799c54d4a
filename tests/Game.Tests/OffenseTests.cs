/*
 * Drives offense-mode levels, chapter traps, HUD panels, in-level tutorials, plot captions, debug
 * keys and developer scripts through the TestGame harness. Each test starts a level or boots the
 * game, taps controls with "send" commands, steps frames and asserts on positions, timers, UI
 * state and log output. The helpers read the hero, level builder and monsters from GlobalManager's
 * singletons, so they only work after StartLevel or Boot has filled those in. Waits go through
 * TestGame.Until, whose frame limit bounds each one; timings compare Time.time before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;
using Scenes = LevelBuilder.Scenes;

/// <summary>Offense levels, chapter hazards, HUD controls, in-level tutorials and plot, debug keys and developer scripts.</summary>
public class OffenseTests
{
    /// <summary>
    /// xUnit builds a fresh instance per test, so every test starts from Random seed 7 and gets
    /// repeatable spawns and trap placement.
    /// </summary>
    public OffenseTests() { UnityEngine.Random.seed = 7; }
    /// <summary>
    /// Read from GlobalManager on every access rather than cached, so these follow whichever level
    /// is currently loaded.
    /// </summary>
    static Player Hero { get { return GlobalManager.playerScript; } }
    static LevelBuilder Builder { get { return GlobalManager.levelBuilderScript; } }
    /// <summary>
    /// The object is looked up again on each call, so the value follows walls and spawn points that
    /// move during a test.
    /// </summary>
    static float X(string name) { return TestGame.Find(name).transform.position.x; }
    static float X(Component c) { return c.transform.position.x; }
    /// <summary>
    /// GetComponentsInChildren without the includeInactive flag skips inactive monsters, so only
    /// active ones are counted.
    /// </summary>
    static Monster[] Live() { return GlobalManager.monsterParentGO.GetComponentsInChildren<Monster>(); }
    /// <summary>
    /// A reply not starting with "sent" fails the test at once. One frame is then stepped so the
    /// handler's effects can be read.
    /// </summary>
    static void Tap(string what) { Assert.StartsWith("sent", TestGame.Run("send " + what)); TestGame.Frames(1); }

    /// <summary>Walks the hero onto `t` (the boxes touch).</summary>
    static void StepOn(Transform t)
    {
        // The stick value is picked from the side the target is on: 0.9 to walk right, 0.1 to walk
        // left.
        TestGame.Run("send MoveJoy OnDrag " + (X(t) > X(Hero) ? "0.9" : "0.1"));
        // Walking stops within 130 units of the target, and the test fails if that takes more than
        // 900 frames.
        Assert.True(TestGame.Until(() => Math.Abs(X(t) - X(Hero)) < 130, 900));
        // The stick is released so the hero stays on the target instead of walking past it.
        TestGame.Run("send GUI reSetMoveJoy");
    }

    /// <summary>Runs until the hero is first hurt; true if it lost 10 % of its HP.</summary>
    static bool TenPercentHit(int max) { return TestGame.Until(() => Hero.Hp < Hero.MaxHp, max) && Hero.Hp == Hero.MaxHp * 0.9f; }

    /// <summary>Taps through the in-level tutorial: each step its own text, the game held; then it is gone.</summary>
    static void FollowTeach(int steps)
    {
        // One frame lets the tutorial panel come up before the start time is recorded.
        TestGame.Frames(1);
        // While the game is held, Time.time must not advance, so every step is compared with this
        // value.
        float t = Time.time;
        var texts = new HashSet<string>();
        for (int i = 0; i < steps; i++)
        {
            TestGame.Frames(30);
            // Thirty frames later the time scale must still be 0 and the game clock unchanged,
            // which shows the step holds the game.
            Assert.Equal(new[] { 0f, t }, new[] { Time.timeScale, Time.time });
            texts.Add(Text("PanelTeach/panelInfo/LabelTeach"));
            Tap("PanelTeach teachContinue");
        }
        // A repeated caption would leave the set smaller than the step count, so this proves each
        // step showed its own text.
        Assert.Equal(steps, texts.Count);
        // After the last continue the panel must be destroyed, not just hidden, and normal speed
        // restored.
        Assert.True(TestGame.Find("PanelTeach") == null && Time.timeScale == 1);
    }

    [Fact]
    public void AnOffenseLevelOpensTheEntranceAfterEachWaveMovesOnThroughItAndBreaksTheDoor()
    {
        TestGame.StartLevel(Scenes.Scene2, "003"); // waves 101 (90 s), 102 (90 s), 103 (-1: Constant.attackModelTime)
        var cam = GameObject.Find("MainCamera").transform;
        // Entrances open after the first two waves. The third wave is the last one and is checked
        // after the loop.
        for (int screen = 1; screen <= 2; screen++)
        {
            // All monsters are killed every frame until the GONext arrow shows that the wave is
            // cleared.
            Assert.True(TestGame.Until(() => { Builder.KillAllMonsterOnScene(); return Shown("GONext"); }));
            // These are recorded before walking, because the walls and spawn point shift once the
            // hero passes through.
            float wall = X("WallRight"), spawn = X("PlayerSpawnPoint");
            Tap("MoveJoy OnDrag 0.9");
            // Exact equality: the left wall must land precisely where the right wall stood.
            Assert.True(TestGame.Until(() => X("WallLeft") == wall, 900));
            TestGame.Run("send GUI reSetMoveJoy");
            // The right wall and the spawn point both move forward by exactly one
            // Constant.attackModelWidth.
            Assert.Equal(new[] { wall + Constant.attackModelWidth, spawn + Constant.attackModelWidth }, new[] { X("WallRight"), X("PlayerSpawnPoint") });
            // The hero ends 100 to 400 units inside the new screen.
            Assert.InRange(X(Hero), wall + 100, wall + 400);
            Assert.Equal(wall + 1, cam.position.x); // the camera's left bound moved to the new left wall
            Assert.False(Shown("GONext"));
            Assert.True(Shown("UI_warning_R"));
            // The screen-1 wave gets 90 s; the screen-2 wave uses Constant.attackModelTime.
            Assert.Equal(screen == 1 ? 90 : Constant.attackModelTime, Builder.GetMaxTimeLeft());
            // The clock restarts on entry and has used at most one second.
            Assert.InRange(Builder.GetTimeLeft(), Builder.GetMaxTimeLeft() - 1, Builder.GetMaxTimeLeft());
            // The door appears only on the last screen.
            Assert.Equal(screen == 2, Shown("Door"));
            Assert.True(TestGame.Until(() => Live().Length > 0, 200)); // the next wave walks in
        }

        // the last wave opens nothing: the door fades with explosions, then the level is won
        var door = TestGame.Find("Door").GetComponentsInChildren<tk2dSprite>()[0];
        bool boom = false;
        Assert.True(TestGame.Until(() =>
        {
            Builder.KillAllMonsterOnScene();
            // `|=` latches the flag, so a hit effect seen within 100 units of the door on any
            // single frame counts.
            boom |= Host.SceneObjects.Any(o => o.name.StartsWith("prbAttackHitEffect") && o.activeInHierarchy && Math.Abs(X(o.transform) - X("Door")) < 100);
            return Shown("LevelWin");
        }));
        // A tolerance of 0.01 allows for a float fade that stops just above zero.
        Assert.True(boom && door.color.a <= 0.01f);
    }

    [Fact]
    public void TheTimeLeftRunsInGameTimeAndTheDiamondContinueResetsIt()
    {
        TestGame.StartLevel(Scenes.Scene2, "003", p => p.diamond = 250);
        TestGame.Frames(1);
        // After one frame the 90 s clock reads 1:29, so the display drops partial seconds.
        Assert.Equal("1:29", Text("LablelTimeLeft"));
        Tap("GameSpeed OnClick"); // x2: the clock runs in game time
        Assert.Equal(2f, Time.timeScale);
        float t = Builder.GetTimeLeft();
        TestGame.Frames(60);
        // Sixty frames at double speed take 2 s off the clock, compared to two decimal places.
        Assert.Equal(t - 2, Builder.GetTimeLeft(), 2);
        Tap("GUI Pause");
        t = Builder.GetTimeLeft();
        TestGame.Frames(60);
        // While paused, the clock must not move at all.
        Assert.Equal(t, Builder.GetTimeLeft());
        Tap("GUI closeWindow @ButtonResume");

        // red from 30 s; at 0 the game stops for the diamond continue, which gives the screen its time again
        Assert.True(TestGame.Until(() => Builder.GetTimeLeft() <= 30));
        TestGame.Frames(1);
        // The label has turned red because the clock crossed 30 s.
        Assert.Equal(Color.red, TestGame.Find("LablelTimeLeft").GetComponent<UILabel>().color);
        Assert.True(TestGame.Until(() => Shown("RMBContinue"), 2000));
        // At zero the label reads 0:00 and the game is held while the continue offer is shown.
        Assert.Equal(new object[] { "0:00", 0f }, new object[] { Text("LablelTimeLeft"), Time.timeScale });
        Tap("GUI ButtonRMBContinue");
        // The int cast truncates, so 89 means the clock was reset just under 90 s. Double speed is
        // restored and the diamonds fall from 250 to 50.
        Assert.Equal(new object[] { 89, 2f, "50" }, new object[] { (int)Builder.GetTimeLeft(), Time.timeScale, Text("PanelTR/Diamond") });

        // the second time out (the debug panel's LoseImmediately) loses
        Tap("LevelBuilder LoseImmediately");
        TestGame.Frames(1);
        // This time only the lose panel appears; no continue is offered.
        Assert.True(Shown("panelCenter/Lose") && !Shown("RMBContinue"));
    }

    [Fact]
    public void TheHeroAndTheCameraStayBetweenTheWallsWhileTheEntranceIsClosed()
    {
        TestGame.StartLevel(Scenes.Scene2, "003");
        // Spawning is switched off so the walk to each wall is not blocked.
        Builder.SetSwapMonster(false); // no monsters in the way
        var cam = GameObject.Find("MainCamera").transform;
        Tap("MoveJoy OnDrag 0.5");
        Assert.Equal(X(Hero) - 640, cam.position.x); // mid-screen the camera centres the hero
        Tap("MoveJoy OnDrag 0.1");
        // 360 frames are enough to reach the left wall.
        TestGame.Frames(360);
        Assert.InRange(X(Hero), X("WallLeft") + 50, X("WallLeft") + 150);
        // The camera's left edge stops one unit inside the wall.
        Assert.Equal(X("WallLeft") + 1, cam.position.x);
        Tap("MoveJoy OnDrag 0.9");
        TestGame.Frames(720);
        Assert.InRange(X(Hero), X("WallRight") - 150, X("WallRight") - 50);
        // The left edge sits at WallRight minus 1281, so the right edge stops one unit inside the
        // right wall.
        Assert.Equal(X("WallRight") - 1 - 1280, cam.position.x);
        // knocked off the wall, the hero flies away from it (only a move into a wall turns back)
        Tap("GUI reSetMoveJoy");
        float x = X(Hero);
        // From next to the right wall the hero is thrown left. Within 10 frames it must have moved
        // more than 30 units away from the wall.
        Hero.GetComponent<RolePhysics>().Jump(Size.Left, 300, 300);
        TestGame.Frames(10);
        Assert.True(X(Hero) < x - 30);
    }

    [Fact]
    public void Chapter2ThornsSnapTwoSecondsAfterTheHeroStepsOnThem()
    {
        TestGame.StartLevel(Scenes.Scene2, "003");
        Builder.SetSwapMonster(false);
        TestGame.Frames(1);
        var thorns = TestGame.Find("LevelTraps").GetComponentsInChildren<Thorn>();
        // With seed 7, this chapter-2 level places three thorns.
        Assert.Equal(3, thorns.Length);
        // within the screen, more than 150 apart and from the hero's spawn
        var xs = thorns.Select(X).Append(X("PlayerSpawnPoint")).ToList();
        // Only the three thorns are checked against the screen, each at least 400 units inside the
        // monster spawn points.
        Assert.All(xs.Take(3), x => Assert.InRange(x, X("MonsterSpawnPointL") + 400, X("MonsterSpawnPointR") - 400));
        // Each position may have only one value within 150 units, namely itself, so all four are
        // pairwise more than 150 apart.
        Assert.All(xs, x => Assert.Single(xs, o => Math.Abs(o - x) <= 150));
        // The nearest thorn keeps the walk short.
        StepOn(thorns.OrderBy(t => Math.Abs(X(t) - X(Hero))).First().transform);
        float t0 = Time.time;
        Assert.True(TenPercentHit(300));
        // The hurt lands between 2.0 and 2.2 s after the hero arrives.
        Assert.InRange(Time.time - t0, 2f, 2.2f);
    }

    [Fact]
    public void Chapter3AnimalTrapsSnapVanishAndComeBackTenSecondsLater()
    {
        TestGame.StartLevel(Scenes.Scene3, "002");
        Builder.SetSwapMonster(false);
        TestGame.Frames(1);
        // The trap nearest the hero is picked, as in the thorn test.
        var trap = TestGame.Find("LevelTraps").GetComponentsInChildren<Animaltrap>().OrderBy(t => Math.Abs(X(t) - X(Hero))).First();
        StepOn(trap.transform);
        Assert.True(TenPercentHit(300));
        // The trap hides within 60 frames of the hit.
        Assert.True(TestGame.Until(() => !trap.gameObject.activeSelf, 60));
        float t0 = Time.time;
        Assert.True(TestGame.Until(() => trap.gameObject.activeSelf, 700));
        // It reappears 10 to 10.1 s after hiding.
        Assert.InRange(Time.time - t0, 10f, 10.1f);
    }

    [Fact]
    public void Chapter4AStoneRollsInEveryTenSecondsAndHitsTheHero()
    {
        TestGame.StartLevel(Scenes.Scene4, "003");
        Builder.SetSwapMonster(false);
        TestGame.Frames(1);
        var stone = TestGame.Find("LevelTraps/prbStone");
        // The stone's roll starts when it is active and more than 1000 units right of the hero,
        // seen within 660 frames.
        Assert.True(TestGame.Until(() => stone.activeSelf && X(stone.transform) > X(Hero) + 1000, 660));
        // It enters at most 10 units left of the right monster spawn point.
        Assert.InRange(X(stone.transform), X("MonsterSpawnPointR") - 10, X("MonsterSpawnPointR"));
        Assert.True(TenPercentHit(600));
        // After the hit, the stone deactivates on its own.
        Assert.True(TestGame.Until(() => !stone.activeSelf, 600)); // past the left spawn point
    }

    [Fact]
    public void Chapter5TheBlackCloudFollowsTheHeroAndStrikesWithAFlash()
    {
        TestGame.StartLevel(Scenes.Scene5, "004");
        Builder.SetSwapMonster(false);
        var flash = TestGame.Find("Flash");
        // The flash marks the strike; it may take up to 1200 frames.
        Assert.True(TestGame.Until(() => flash.activeSelf, 1200));
        // Single throws unless exactly one BlackCloud exists in the scene.
        var cloud = Host.SceneObjects.Select(o => o.GetComponent<BlackCloud>()).Single(c => c != null);
        // The cloud strikes within 200 units of the hero.
        Assert.InRange(X(cloud), X(Hero) - 200, X(Hero) + 200);
        TestGame.Frames(1);
        Assert.True(flash.GetComponent<UISprite>().color.a > 0.5f); // up to 0.6 (FlashShowDone), then down (FlashDone hides it)
        // The flash hides again within 6 frames.
        Assert.True(TestGame.Until(() => !flash.activeSelf, 6));
        Assert.True(TenPercentHit(60));
    }

    [Fact]
    public void DebugKeysBuffEveryMonsterAndDizzyTheTower()
    {
        TestGame.StartLevel(Scenes.Scene1, "003");
        // This level fields two monsters, which must both be active before the keys are pressed.
        Assert.True(TestGame.Until(() => Live().Length == 2, 300));
        // The list pairs key AlphaN with buffs[N-1]. Poison is listed for both Alpha3 and Alpha7.
        var buffs = new[] { typeof(Frozen), typeof(Frenzy), typeof(Poison), typeof(IronBody), typeof(Invincible), typeof(AdvReflect), typeof(Poison), typeof(Weakness) };
        for (int i = 0; i < 8; i++)
        {
            TestGame.Run("key Alpha" + (i + 1));
            // Assert.Contains lets earlier buffs remain; each key must add its own 6 s buff to
            // every live monster.
            foreach (var m in Live()) Assert.Contains(m.Buffs, b => b.GetType() == buffs[i] && b.Duration == 6);
        }
        // Key T applies a 3 s Dizzy to the tower, and the tower enters the Dizzying state one
        // frame later.
        TestGame.Run("key T");
        Assert.Contains(GlobalManager.towerScript.Buffs, b => b is Dizzy && b.Duration == 3);
        TestGame.Frames(1);
        Assert.Equal(RoleState.Dizzying, GlobalManager.towerScript.State);
    }

    [Fact]
    public void PanelsPauseTheGameUntilTheLastClosesPayPointsPayNothingAndSoundSwitchesStay()
    {
        // Five diamonds are given so the pay points have money to take, which must stay untouched.
        TestGame.StartLevel(Scenes.Scene1, "002", p => p.diamond = 5);
        // Double speed is chosen first, to check that closing panels restores it rather than
        // normal speed.
        Tap("GameSpeed OnClick");
        Tap("GUI Pause");
        Tap("GUI OpenShop");
        // Log captures the output of the taps. Every pay point from 1 to 9 must log its id as not
        // paid.
        var log = Log(() => { for (int i = 1; i <= 9; i++) Tap("GUI PayPoint" + i); });
        for (int i = 1; i <= 9; i++) Assert.Contains("Pay 00" + i + " (not paid)", log);
        Tap("GUI closeWindow @ButtonResume");
        Assert.Equal(0f, Time.timeScale); // the shop still holds the game
        Tap("GUI CloseShop");
        // Only closing the last open panel releases the game, and at double speed.
        Assert.Equal(2f, Time.timeScale); // back at the chosen speed
        // The first-charge and auto-fight panels each hold the game on their own.
        foreach (var panel in new[] { "FirstCharge", "BuyAutoFight" })
        {
            Tap("GUI Open" + panel);
            Assert.True(Shown(panel) && Time.timeScale == 0);
            Tap("GUI Close" + panel);
            Assert.True(!Shown(panel) && Time.timeScale == 2);
        }

        // the pause panel's sound and vibration switches, kept for the next level
        Tap("GUI Pause");
        Tap("GUI changeBtnSound");
        Tap("GUI BtnShock");
        // Sound off sets the label, AudioListener volume and the SoundOn pref. The first shock tap
        // sets Shock to 0.
        Assert.Equal(new object[] { "OFF", 0f, 0, 0 }, new object[] { Text("Soundlabel"), AudioListener.volume, PlayerPrefs.GetInt("SoundOn"), PlayerPrefs.GetInt("Shock") });
        // The second shock tap turns vibration back on and logs exactly one 200 shake.
        Assert.Contains("ShakeWithAndroidAPI 200", Log(() => Tap("GUI BtnShock"))); // back on: one shake
        Tap("GUI Restart");
        TestGame.Frames(3);
        // After the restart, the button sprites and the label are rebuilt from the saved switches.
        Assert.Equal(new[] { "OFF", "sound-off", "Shock_01" }, new[] { Text("Soundlabel"),
            GlobalManager.guiControllerScript.btnSoundBg.spriteName, GlobalManager.guiControllerScript.btnShockBg.spriteName });
    }

    [Fact]
    public void MessagesWaitForContinueAndWarningsShowForThreeSeconds()
    {
        TestGame.StartLevel(Scenes.Scene1, "002");
        // 181 frames are waited out so the warning tested next is not the one the level shows on
        // its own.
        TestGame.Frames(181); // the level's own warning is over
        GlobalManager.guiControllerScript.showUIWarning(Size.Left);
        // At 175 frames the warning is still up; it must be gone within 10 more.
        TestGame.Frames(175);
        Assert.True(Shown("UI_warning_L"));
        Assert.True(TestGame.Until(() => !Shown("UI_warning_L"), 10)); // 3 s

        Tap("GameSpeed OnClick"); // double speed comes back after the messages
        GlobalManager.guiControllerScript.GUIMessage(new List<string> { "one", "two" }, true);
        TestGame.Frames(2);
        // Two frames after it is posted, the first message shows and the game is held.
        Assert.Equal(new object[] { "one", 0f }, new object[] { Text("LabelMessage"), Time.timeScale });
        Tap("GUI MessageContinue"); // btnContinue
        TestGame.Frames(1);
        Assert.Equal("two", Text("LabelMessage"));
        Tap("GUI MessageContinue");
        TestGame.Frames(1);
        // After the last message, both the label and its button are hidden and double speed
        // returns.
        Assert.True(!Shown("LabelMessage") && !Shown("GUIMessage/btnContinue") && Time.timeScale == 2);
        Tap("GameSpeed OnClick");
    }

    [Fact]
    public void ThePracticeLevelsTutorialPausesTheGameForEightSteps()
    {
        // A fresh boot has no finished practice level, so StartGame leads straight into practice
        // level ty01.
        TestGame.Boot();
        TestGame.Frames(2);
        Tap("GUI StartGame");
        TestGame.Frames(3);
        Assert.Equal("ty01", LevelRunning.LevelID);
        FollowTeach(8);
        // Finishing all eight steps sets IsFinishTeach03.
        Assert.True(Constant.IsFinishTeach03);
    }

    [Fact]
    public void Level3sTutorialPausesTheGameForTwoSteps()
    {
        // The setup clears IsFinishTeach04, because Constant is static and an earlier test may
        // have set it.
        TestGame.StartLevel(Scenes.Scene1, "003", p => Constant.IsFinishTeach04 = false);
        FollowTeach(2);
        Assert.True(Constant.IsFinishTeach04);
    }

    [Fact]
    public void TheFirstLevelsPlotHoldsTheGameAndItsContinueStartsTheFight()
    {
        TestGame.StartLevel(Scenes.Scene1, "001");
        TestGame.Frames(120);
        // During the plot the game is held, no monsters are active and no warning shows.
        Assert.True(Time.timeScale == 0 && Live().Length == 0 && !Shown("UI_warning_L") && !Shown("UI_warning_R"));
        var first = Text("PanelPlot/LabelPlot");
        Tap("PanelPlot plotContinue");
        // Continue advances the caption text.
        Assert.NotEqual(first, Text("PanelPlot/LabelPlot"));
        Tap("PanelPlot plotContinue"); // the last caption: LevelBuilder.afterPlot
        Assert.True(TestGame.Find("PanelPlot") == null && Time.timeScale == 1);
        // Closing the plot shows one of the side warnings, and monsters arrive within 200 frames.
        Assert.True(Shown("UI_warning_L") || Shown("UI_warning_R"));
        Assert.True(TestGame.Until(() => Live().Length > 0, 200));
    }

    [Fact]
    public void TheDebugWinOfAMapsLastLevelShowsTheEndingPlotAndTheShareOffer()
    {
        // Level 010 is the map's last level, which leads to the ending plot after the win.
        TestGame.StartLevel(Scenes.Scene1, "010");
        Assert.True(TestGame.Until(() => Live().Length > 0, 300));
        Tap("LevelBuilder WinImmediately"); // the debug panel's button
        Assert.True(TestGame.Until(() => Shown("LevelWin"), 300));
        TestGame.Frames(1);
        // The win screen holds the game.
        Assert.Equal(0f, Time.timeScale);
        var win = TestGame.Find("LevelWin").transform;
        Assert.True(Shown("Share"));
        // While the share offer is up, the win panel sits at z 1000. Closing the offer returns it
        // to z -10.
        Assert.Equal(1000, win.localPosition.z);
        Assert.Contains("[AndroidInterface] Share", Log(() => Tap("GUI share")));
        Tap("GUI CloseShareWin");
        Assert.True(!Shown("Share") && win.localPosition.z == -10);
        // Two continues step through the ending plot, and closing it resumes normal speed.
        Tap("PanelPlot plotContinue");
        Tap("PanelPlot plotContinue");
        Assert.True(TestGame.Find("PanelPlot") == null && Time.timeScale == 1);
    }

    [Fact]
    public void TheDeveloperScriptsRunWhenPutOnAnObject()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        TestGame.Run("add GUI test"); // instantiates its prefab once a frame, counting
        var counter = TestGame.Find("GUI").GetComponent<test>();
        // The `test` component counts its instantiations and must reach 1000 within 1100 frames.
        Assert.True(TestGame.Until(() => counter.count == 1000, 1100));
        // Exactly 1000 clones of its prefab exist, named with Unity's "(Clone)" suffix.
        Assert.Equal(1000, Host.SceneObjects.Count(o => o.name == counter.prefab.name + "(Clone)"));

        TestGame.Run("add GUI xml"); // reads player 001, saves it changed as player 002
        TestGame.Frames(1);
        var db = GlobalManager.dataManageSystemScript;
        var p = db.DB_GetPlayerDataFromPrefs("002");
        // Player 002 holds the edited strength and gold.
        Assert.Equal(new[] { 55, 5000 }, new[] { p.strength, p.gold });
        // Player 001 keeps strength 0.
        Assert.Equal(0, db.DB_GetPlayerDataFromPrefs("001").strength);
    }
}
