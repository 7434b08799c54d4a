/*
 * Drives the booted game through the host's command strings ("send GUI …", "send X OnClick", "key
 * Escape") and frame steps, then checks scenes, GUI objects, PlayerPrefs, log output and the data
 * tables. Veteran is the shared setup: it boots once to get a prefs store and a player record,
 * edits that record through the game's data system, marks the practice level done and boots again
 * on the same prefs. Tests that read or write data files copy them into a fresh temporary folder
 * and point Host.DataPath at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class StartTests
{
    [Fact]
    public void BootOpensTheCoverWithTheMenuMusic()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        // These checks run after two frames of play.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(TestGame.Find("GUI/PanelCover").activeSelf);
        var bgm = GameObject.Find("audioListener_BGM").transform.FindChild("SGBGM0").GetComponent<AudioSource>();
        Assert.Equal("mus_bgm_00", bgm.clip.name);
        Assert.True(bgm.isPlaying);
        // effects take the free sources; with none free the next takes an effect's source and the music plays on
        var listener = bgm.transform.parent.GetComponent<Audio_listener>();
        // Four effects are played, each with true as the second argument.
        foreach (var clip in new[] { "snd_warning", "snd_doorbreak", "snd_stone", "snd_Nail" }) listener.effectPlay(clip, true);
        Assert.True(bgm.isPlaying && bgm.clip.name == "mus_bgm_00");
        // The last clip, snd_Nail, turns up on one of the listener's child sources, so even the
        // fourth effect got a source while the music source kept its clip.
        Assert.Contains("snd_Nail", bgm.transform.parent.GetComponentsInChildren<AudioSource>().Select(s => s.clip.name));
    }

    /// <summary>Boots a player who has finished the practice level, with progress saved through the game's own data system.</summary>
    static void Veteran(Action<PlayerData> change = null)
    {
        // The first boot writes a player record that can be read back and returned prefs that the
        // second boot reuses.
        var prefs = TestGame.Boot();
        var data = GlobalManager.dataManageSystemScript;
        var pd = data.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
        // The caller's change runs on the record in memory, before it is written back on the next
        // line.
        if (change != null) change(pd);
        data.DB_SetPlayerDataToPrefs(pd, GlobalManager.playerId);
        // The flag is set before the second boot, so the menu starts as it does for a player past
        // the practice level.
        Constant.IsFinishPracticeLevel = true;
        // Booting again on the same prefs makes the menu start from the record written above.
        TestGame.Boot(prefs);
        TestGame.Frames(2);
    }

    [Fact]
    public void SoundAndShockSettingsFlipAndSurviveARestart()
    {
        // The prefs are kept so the restart below sees what these taps saved.
        var prefs = TestGame.Boot();
        TestGame.Frames(2);
        TestGame.Run("send GUI BtnSound");
        TestGame.Run("send GUI BtnShock");
        Assert.Equal(0f, AudioListener.volume);
        // GetInt falls back to 1 here, so a key that was never written fails the check instead of
        // passing by default.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Shock", 1));

        TestGame.Boot(prefs);
        TestGame.Frames(2);
        // After the restart the cover's buttons show the off sprites, and the volume is still 0.
        var cover = GameObject.Find("GUI").GetComponent<GUIControllerCover>();
        Assert.Equal("sound-off", cover.btnSoundBg.spriteName);
        Assert.Equal("Shock_00", cover.btnShockBg.spriteName);
        Assert.Equal(0f, AudioListener.volume);

        // turning vibration back on shakes the phone once
        Assert.Contains("ShakeWithAndroidAPI 200", Log(() => TestGame.Run("send GUI BtnShock")));
        TestGame.Run("send GUI BtnSound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound-on", cover.btnSoundBg.spriteName);
        // The fallback is 0 this time, so only a written 1 passes.
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn", 0));
    }

    [Fact]
    public void ANewPlayersStartGoesThroughLoadingToThePracticeLevel()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        // The player has not finished the practice level, so StartGame goes through the Loading
        // scene to practice level ty01 in Scene1.
        TestGame.Run("send GUI StartGame");
        TestGame.Frames(1);
        Assert.Equal("Loading", Application.loadedLevelName);
        TestGame.Frames(2);
        Assert.Equal("Scene1", Application.loadedLevelName);
        Assert.Equal("ty01", LevelRunning.LevelID);
        // The menu is recorded as the scene the level came from.
        Assert.Equal("MainMenu", GlobalManager.LastSceneName);
    }

    [Fact]
    public void ArrowsAndDragMoveBetweenTheFiveMaps()
    {
        Veteran();
        TestGame.Run("send GUI StartGame");
        // At the first map a left tap leaves the title unchanged.
        TestGame.Run("send GUI SelectMapLeft");                  // already at the first map
        Assert.Equal("塔维小镇", Text("LabelMapTitle"));
        // Five right taps from the first map could take four steps at most, so the extra tap shows
        // the selection stops at the fifth.
        for (int i = 0; i < 5; i++) TestGame.Run("send GUI SelectMapRight");   // stops at the fifth
        Assert.Equal("拖鲁姆小镇", Text("LabelMapTitle"));
        TestGame.Run("send GUI SelectMapLeft");
        Assert.Equal("稻香小镇", Text("LabelMapTitle"));
        var panel = TestGame.Find("PanelMap").transform;

        // a drag past 0.2 of a map moves on to the next one; a shorter one springs back
        panel.localPosition = new Vector3(-3.3f * 1280f, 0, 0);
        TestGame.Run("send GUI DragPanelMap");
        Assert.Equal("拖鲁姆小镇", Text("LabelMapTitle"));
        // 120 frames give the panel time to settle on its page before its position is checked.
        TestGame.Frames(120);
        Assert.Equal(-4 * 1280f, panel.localPosition.x);
        // From the fifth map at -4*1280, -3.6 is a drag of 0.4 map back, so it goes to the fourth
        // at -3*1280.
        panel.localPosition = new Vector3(-3.6f * 1280f, 0, 0);
        TestGame.Run("send GUI DragPanelMap");
        Assert.Equal("稻香小镇", Text("LabelMapTitle"));
        TestGame.Frames(120);
        Assert.Equal(-3 * 1280f, panel.localPosition.x);
        // -2.9 is only 0.1 map from the fourth page, under 0.2, so it springs back.
        panel.localPosition = new Vector3(-2.9f * 1280f, 0, 0); // let go just short of where it started: back to it
        TestGame.Run("send GUI DragPanelMap");
        TestGame.Frames(120);
        Assert.Equal(-3 * 1280f, panel.localPosition.x);
        Assert.Equal("稻香小镇", Text("LabelMapTitle"));
    }

    [Fact]
    public void LevelButtonsShowProgressAndALevelOpensReady()
    {
        Veteran(pd =>
        {
            // Entry i holds level i+1 of the first map; entry 10 is the first level of the second
            // map, which is opened below.
            pd.levelData[0] = "A";
            pd.levelData[1] = "New";
            pd.levelData[2] = "NA";
            pd.levelData[10] = "S";
        });
        const string map1 = "PanelLevels1/Level/LevelTable1/ButtonLevel";
        // "A" shows as the score, and a level with a score has no lock.
        Assert.Equal("A", Text(map1 + "01/Score"));
        Assert.False(TestGame.Find(map1 + "01/Lock").activeSelf);
        Assert.True(TestGame.Find(map1 + "02/New").activeSelf);
        // "NA" shows no New badge, and entry 3 keeps its default state and shows the lock.
        Assert.False(TestGame.Find(map1 + "03/New").activeSelf);
        Assert.True(TestGame.Find(map1 + "04/Lock").activeSelf);

        // opening the map select turns "New" into "NA" and saves it
        TestGame.Run("send GUI StartGame");
        // Reading the record from prefs shows the change was saved and not only shown.
        Assert.Equal("NA", GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs("001").levelData[1]);

        TestGame.Run("send GUI SelectMap @ButtonMap1");
        Assert.True(TestGame.Find("PanelLevels1").activeInHierarchy);
        TestGame.Run("send GUI BackSelectMap");
        Assert.True(TestGame.Find("maps").activeSelf);
        Assert.False(TestGame.Find("levels").activeSelf);

        TestGame.Run("send GUI SelectMapRight");
        TestGame.Run("send GUI SelectMap @ButtonMap2");
        // Both page taps do nothing, so ButtonLevel01 and ButtonLevel02 below are still the second
        // map's first two levels.
        TestGame.Run("send GUI SelectLevelRight");              // one page of ten levels: nothing to page to
        TestGame.Run("send GUI SelectLevelLeft");
        // Level 02 of the second map kept its default state, so a click on it leaves the menu
        // loaded.
        TestGame.Run("send ButtonLevel02 OnClick");             // locked: nothing happens
        TestGame.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Entry 10 was set to "S", so the second map's first level opens the ready scene with its
        // scene and level id set.
        TestGame.Run("send ButtonLevel01 OnClick");
        TestGame.Frames(2);
        Assert.Equal("ready", Application.loadedLevelName);
        Assert.Equal(LevelBuilder.Scenes.Scene2, LevelRunning.SceneID);
        Assert.Equal("001", LevelRunning.LevelID);

        // back from ready: the menu opens at the map select
        TestGame.Run("send GUI ButtonBack");
        TestGame.Frames(2);
        Assert.True(TestGame.Find("GUI/PanelSelectMap").activeSelf);
        Assert.False(TestGame.Find("GUI/PanelCover").activeSelf);
        Assert.True(TestGame.Find("FirstChargeButton").activeSelf);
    }

    [Fact]
    public void DialogsOpenAndCloseAndExitQuits()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        TestGame.Run("send GUI OpenShop");
        // Escape opens no exit dialog while the shop panel is up.
        TestGame.Run("key Escape");                             // no exit dialog over the shop
        Assert.False(TestGame.Find("PanelExitGame").activeSelf);
        TestGame.Run("send GUI CloseShop");
        Assert.False(TestGame.Find("PanelShop").activeSelf);
        TestGame.Run("send GUI OpenFirstCharge");
        TestGame.Run("send GUI CloseFirstCharge");
        Assert.False(TestGame.Find("PanelFirstCharge").activeSelf);
        TestGame.Run("send GUI OpenChannel");
        TestGame.Run("send GUI PayCancel");
        Assert.False(TestGame.Find("PanelChannel").activeSelf);
        TestGame.Run("send GUI OpenAbout");
        TestGame.Run("send GUI ClosePanel");
        Assert.False(TestGame.Find("PanelAbout").activeSelf);
        Assert.Contains("[AndroidInterface] Share", Log(() => TestGame.Run("send GUI share")));

        // Back on the cover, Escape does open the exit dialog, and ClosePanel returns to the
        // cover.
        TestGame.Run("key Escape");
        Assert.True(TestGame.Find("PanelExitGame").activeSelf);
        TestGame.Run("send GUI ClosePanel");
        Assert.False(TestGame.Find("PanelExitGame").activeSelf);
        Assert.True(TestGame.Find("GUI/PanelCover").activeSelf);
        TestGame.Run("key Escape");
        // The host only records the quit request, so the test can check it.
        TestGame.Run("send GUI ExitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PayPointsOnlyLogTheirCode()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        TestGame.Run("send GUI OpenShop");
        var log = Log(() =>
        {
            // All nine pay points are tapped while the shop is open, and their log output is
            // collected.
            for (int i = 1; i <= 9; i++) TestGame.Run("send GUI PayPoint" + i);
        });
        for (int i = 1; i <= 9; i++) Assert.Contains("Pay 00" + i + " (not paid)", log);
        // No tap adds diamonds or sets the first-charge flag.
        Assert.Equal(0, GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs("001").diamond);
        Assert.False(Constant.IsFinishFirstCharge);
    }

    [Fact]
    public void LoadingReadsTheMapsTablesAndOpensTheNextScene()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        LevelRunning.SceneID = LevelBuilder.Scenes.Scene3;       // as a level's Back does: Loading, then the menu
        GlobalManager.loadName = "MainMenu";
        // Loading reads the sheets for the scene set above and then opens the scene named by
        // loadName.
        Application.LoadLevel("Loading");
        TestGame.Frames(1);
        Assert.Equal("Loading", Application.loadedLevelName);
        TestGame.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        var db = GlobalManager.dataManageSystemScript;
        // Level 002 comes from the Scene3 sheet, where it is an offense level.
        Assert.Equal(LevelType.Offense, db.DB_GetLevelData("002").type);   // the Scene3 sheet
        Assert.Null(db.DB_GetLevelData("ty01"));                           // only in Scene1
        var wave = db.DB_GetWaveData("001");
        Assert.Equal(WaveType.Specific, wave.type);
        Assert.Equal(new[] { "001" }, wave.monsterIDs);
        Assert.Equal(2, wave.monsterNum);
        Assert.Equal("LV1Melee", db.DB_GetMonsterData("001").animName);
        Assert.Equal("RollSkill", db.DB_GetSkillData("001").skillScriptName);
        Assert.Equal(10, db.DB_GetItemData("001").attack);
        // Unknown ids give null in every table, not an exception.
        Assert.Null(db.DB_GetWaveData("999"));
        Assert.Null(db.DB_GetMonsterData("999"));
        Assert.Null(db.DB_GetSkillData("999"));
        Assert.Null(db.DB_GetItemData("999"));

        // The checks below run without waiting a frame after the coroutine starts.
        db.StartCoroutine(db.DB_LoadFile("", "StrengThenData.xml", "Property", XmlDataType.StrengThenData));
        Assert.Equal(12, db.DB_GetStrengThenData(1).goldCost);
        // Level 51 has no row and gives null.
        Assert.Null(db.DB_GetStrengThenData(51));

        // on an iPhone the tables are read from the player's Raw folder
        string raw = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(raw, "Raw"));
        File.Copy(Path.Combine(Host.DataPath, "StreamingAssets", "ItemData.xml"), Path.Combine(raw, "Raw", "ItemData.xml"));
        string dataPath = Host.DataPath;
        Host.DataPath = raw;
        // Both switches are undone in the finally block, and the folder is deleted there too, even
        // when the check fails.
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            // Clear runs before the load, so the item checked next has to come from the copy in
            // Raw.
            db.Clear();
            db.StartCoroutine(db.DB_LoadFile("", "ItemData.xml", "ItemData", XmlDataType.ItemData));
            Assert.Equal(10, db.DB_GetItemData("001").attack);
        }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; Host.DataPath = dataPath; Directory.Delete(raw, true); }
    }

    [Fact]
    public void SavedProgressComesBackAfterARestart()
    {
        Veteran(pd =>
        {
            pd.strength = 7;
            pd.gold = 1234;
            pd.autoFightNum = 1;
            pd.levelData[0] = "B";
            pd.levelData[1] = "NA";
            pd.itemIDs = new List<string> { "001", "011" };
            pd.currentItemIDs = new List<string> { "011", "001" };
            pd.currentSkillIDs = new List<string> { "002", "003" };
        });
        var back = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs("001");
        Assert.Equal(7, back.strength);
        Assert.Equal(1234, back.gold);
        Assert.Equal(1, back.autoFightNum);
        // Only the first two entries were set; the third still holds its default "Lock".
        Assert.Equal(new[] { "B", "NA", "Lock" }, back.levelData[..3]);
        Assert.Equal(new[] { "001", "011" }, back.itemIDs);
        Assert.Equal(new[] { "011", "001" }, back.currentItemIDs);
        Assert.Equal(new[] { "002", "003" }, back.currentSkillIDs);
        // The first map's first level button shows the saved score after the restart.
        Assert.Equal("B", Text("PanelLevels1/Level/LevelTable1/ButtonLevel01/Score"));
    }

    [Fact]
    public void PlayerDataTableIsReadAndSavedForItsRows()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        // DB_SetPlayerData writes the table back (as plain XML): work on a copy of the data files
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets"));
        File.Copy(Path.Combine(Host.DataPath, "StreamingAssets", "PlayerData.xml"), Path.Combine(dir, "StreamingAssets", "PlayerData.xml"));
        // Backslashes become forward slashes, so the path uses one separator style.
        Host.DataPath = dir.Replace('\\', '/');

        // the debug script xml loads the table (a coroutine it now starts) and copies player 001's prefs to 002
        new GameObject("xml").AddComponent<xml>();
        // One frame lets the new xml component run before its results are read.
        TestGame.Frames(1);
        var db = GlobalManager.dataManageSystemScript;
        Assert.Equal(55, db.DB_GetPlayerDataFromPrefs("002").strength);
        Assert.Equal(5000, db.DB_GetPlayerDataFromPrefs("002").gold);

        var row = db.DB_GetPlayerData("001");
        // DB_GetPlayerData reads the table row, unlike the prefs record used elsewhere; an unknown
        // id gives null.
        Assert.Equal("New", row.levelData[0]);
        Assert.Equal(new[] { "001" }, row.currentSkillIDs);
        Assert.Null(db.DB_GetPlayerData("999"));

        row.gold = 4321;
        // A successful save returns true; the new value is then read back both from the table and
        // from the file's text.
        Assert.True(db.DB_SetPlayerData(row, "001"));
        Assert.Equal(4321, db.DB_GetPlayerData("001").gold);
        Assert.Contains(">4321<", File.ReadAllText(Path.Combine(dir, "StreamingAssets", "PlayerData.xml")));
        // An id with no row is not saved and returns false.
        Assert.False(db.DB_SetPlayerData(row, "999"));
        File.Delete(Path.Combine(dir, "StreamingAssets", "PlayerData.xml")); // a file that cannot be written: not saved
        // A directory with the file's name takes its place, so writing the table fails and the
        // save returns false.
        Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets", "PlayerData.xml"));
        Assert.False(db.DB_SetPlayerData(row, "001"));
        Directory.Delete(dir, true);
    }
}
