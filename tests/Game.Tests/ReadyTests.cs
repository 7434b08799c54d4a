/*
 * Tests the ready screen reached through the main menu: upgrade prices and payment, item purchase
 * and equipping, the shop, the fight and back buttons, the comic and the two ready-screen
 * tutorials. Each test first builds a save: it boots once for a prefs store, edits the saved
 * player record and boots again on the same prefs. It then taps through map select into the ready
 * scene. Results are checked both on screen labels and in the saved record from Saved(), so a
 * purchase only passes if it reaches the prefs. Tutorial flags are static Constant fields set
 * within the setup callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The ready screen (upgrades, items, fight, back), the comic and the two ready-screen tutorials, driven by taps.</summary>
public class ReadyTests
{
    /// <summary>
    /// Read from GlobalManager on each access, so it follows the data system of the latest boot.
    /// </summary>
    static DataManageSystem Data { get { return GlobalManager.dataManageSystemScript; } }

    /// <summary>A player past the practice level, changed by `change` and saved; then the game is started anew on that progress.</summary>
    static string Player(Action<PlayerData> change)
    {
        // Boot returns the prefs store; booting again with it keeps the stored progress.
        var prefs = TestGame.Boot();
        // With the practice level marked done, StartGame opens map select instead of practice
        // level ty01.
        Constant.IsFinishPracticeLevel = true;
        var pd = Saved();
        change(pd);
        // The edited record is written under id 001.
        Data.DB_SetPlayerDataToPrefs(pd, "001");
        // Rebooting on the same prefs makes the game load the edited save from the start.
        TestGame.Boot(prefs);
        TestGame.Frames(2);
        // The prefs are returned so a test can reboot later and check what persisted.
        return prefs;
    }

    /// <summary>From the main menu: the map select, map `map`, the level button: the ready screen.</summary>
    static void Ready(string level = "01", int map = 1)
    {
        Tap("GUI StartGame");
        // Map 1 needs no scrolling; map n takes n-1 taps to the right.
        for (int i = 1; i < map; i++) Tap("GUI SelectMapRight");
        Tap("GUI SelectMap @ButtonMap" + map);
        Tap("ButtonLevel" + level + " OnClick");
        TestGame.Frames(3);
        Assert.Equal("ready", Application.loadedLevelName);
    }

    /// <summary>One tap (`send` as the README gives it), then a frame.</summary>
    static void Tap(string what)
    {
        var r = TestGame.Run("send " + what);
        // A reply containing "inactive" fails the test, and the reply is shown as the failure
        // message.
        Assert.True(r.StartsWith("sent") && !r.Contains("inactive"), r);
        TestGame.Frames(1);
    }

    static bool Enabled(string button) { return TestGame.Find(button).GetComponent<UIButton>().isEnabled; }

    [Fact]
    public void ReadyShowsTheSavedPlayerAndItsItems()
    {
        Player(p => { p.strength = 3; p.gold = 100; p.diamond = 7;
                      p.unLockItemIDs = new List<string> { "001", "011" }; p.itemIDs = new List<string> { "011" }; });
        Ready();
        // The saved 100 gold plus the 50-gold gift from the first visit's tutorial gives 150.
        Assert.Equal("150", Text("Label_coin")); // with the 50 gold of the first visit's tutorial, saved
        Assert.Equal(150, Saved().gold);
        Assert.Equal("7", Text("Label_Diamond"));
        Assert.Equal("LV3", Text("CheckboxPower/Label"));
        Assert.Equal("icon_weapon_001", TestGame.Find("ItemIcon/Item001/Icon").GetComponent<UISprite>().spriteName);
        // Item 001 is unlocked but not owned, so its UnBought mark shows. Item 011 is owned, so
        // its mark is hidden.
        Assert.True(TestGame.Find("Item001/UnBought").activeSelf);
        Assert.False(TestGame.Find("Item011/UnBought").activeSelf);
        Assert.False(TestGame.Find("LoadingGO").activeSelf);
    }

    [Fact]
    public void EachUpgradeShowsItsCostAndPaysWithGoldOrDiamonds()
    {
        // With 40 gold and 1 diamond there is money for exactly one upgrade of each kind. wrap 1
        // makes WrapSkill's price the level-2 row.
        Player(p => { Constant.IsFinishTeach01 = true; p.gold = 40; p.diamond = 1; p.wrap = 1; });
        Ready();
        // level L costs row L+1 of its StrengThenData sheet: Property for the six attributes, one sheet per skill
        var cost = new Dictionary<string, string> { { "Power", "12" }, { "Physique", "12" }, { "Agility", "12" }, { "Magic", "12" },
            { "Solid", "12" }, { "Construct", "12" }, { "WrapSkill", "52" }, { "AssaultSkill", "23" }, { "EarthquakeSkill", "28" }, { "TornadoSkill", "28" } };
        var intros = new HashSet<string>();
        foreach (var c in cost)
        {
            Tap("GUI SelectProperty @Checkbox" + c.Key);
            Assert.Equal(c.Value, Text("LabelUpGold"));
            Assert.Equal("1", Text("LabelUpDiamond"));
            Assert.NotEqual("", Text("LabelInformation"));
            intros.Add(Text("LabelIntroduction"));
        }
        // Ten distinct texts mean each of the ten entries has its own introduction.
        Assert.Equal(10, intros.Count);

        Tap("GUI ButtonUpProperty @ButtonlvUpCoin");
        // Paying 28 gold leaves 40 - 28 = 12.
        Assert.Equal("12", Text("Label_coin"));
        Assert.Equal("LV1", Text("CheckboxTornadoSkill/Label"));
        Assert.Equal(1, Saved().tornado);
        Tap("GUI ButtonUpProperty @ButtonlvUpDiamond");
        Assert.Equal("0", Text("Label_Diamond"));
        Assert.Equal(2, Saved().tornado);
        // The remaining 12 gold is below the next tornado price and no diamonds are left, so both
        // buttons are disabled.
        Assert.False(Enabled("ButtonlvUpCoin"));
        Assert.False(Enabled("ButtonlvUpDiamond"));
    }

    [Fact]
    public void AnUpgradeIsRefusedWithoutTheMoneyAndStopsAtLevel50()
    {
        // 11 gold is one short of Power's 12. Health 49 makes the next Physique upgrade reach
        // level 50.
        Player(p => { Constant.IsFinishTeach01 = true; p.gold = 11; p.diamond = 16; p.health = 49; });
        Ready();
        Tap("GUI SelectProperty @CheckboxPower");
        Assert.False(Enabled("ButtonlvUpCoin"));
        Tap("GUI ButtonUpProperty @ButtonlvUpCoin"); // a tap past the disabled button pays nothing
        Assert.Equal(0, Saved().strength);
        Assert.Equal(11, Saved().gold);

        Tap("GUI SelectProperty @CheckboxPhysique");
        Assert.Equal("5500", Text("LabelUpGold"));
        Tap("GUI ButtonUpProperty @ButtonlvUpDiamond");
        // 16 diamonds fall to 5, so the step from 49 to 50 costs 11.
        Assert.Equal(50, Saved().health);
        // At level 50 no price is shown and the diamond button disables.
        Assert.Equal("", Text("LabelUpGold"));
        Assert.False(Enabled("ButtonlvUpDiamond"));
        Tap("GUI ButtonUpProperty @ButtonlvUpDiamond");
        Assert.Equal(50, Saved().health);
        Assert.Equal(5, Saved().diamond);
    }

    [Fact]
    public void ItemsAreShownBoughtAndEquipped()
    {
        // levelData[2] set to "New" opens level 03. The tutorial flags are set so neither tutorial
        // interrupts.
        Player(p => { Constant.IsFinishTeach01 = true; Constant.IsFinishTeach02 = true; p.gold = 100; p.levelData[2] = "New";
                      p.unLockItemIDs = new List<string> { "001", "011" }; });
        Ready("03");
        Tap("CheckboxEquipment OnClick");
        Assert.True(Shown("PanelEquipment"));
        Assert.False(Shown("PanelEnhance"));
        Tap("Item011 OnClick");
        Assert.Equal("皮甲", Text("ItemInfo/LabelName"));
        // The armor slider shows 5 of a 45 maximum, compared to three decimals.
        Assert.Equal(5f / 45f, TestGame.Find("SliderArmor").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal("60", Text("ItemBuyGold/LabelCost"));
        Assert.False(Shown("ItemBuyDiamond")); // not sold for diamonds

        Tap("GUI ButtonBuyItem @ButtonBuyItemGold");
        // 100 gold minus the 60-gold price leaves 40.
        Assert.Equal("40", Text("Label_coin"));
        Assert.False(TestGame.Find("Item011/UnBought").activeSelf);
        Assert.Contains("011", Saved().itemIDs);
        Assert.True(Shown("Button_equip"));
        Tap("GUI ButtonEquipItem");
        // Armor is equipped into slot 0 of currentItemIDs, while weapons go into slot 1.
        Assert.Equal("011", Saved().currentItemIDs[0]);
        Assert.True(Shown("ItemEquiped"));
        Assert.Equal("icon_armor_011", TestGame.Find("CurrentArmor").GetComponent<UISprite>().spriteName);

        Tap("CheckboxAbility OnClick");
        Assert.True(Shown("PanelEnhance"));
        Assert.False(Shown("PanelEquipment"));
    }

    [Fact]
    public void AnItemIsBoughtOnlyWithEnoughOfTheChosenMoney()
    {
        // Exactly 5 diamonds, the diamond price, and no gold for the 300-gold price.
        Player(p => { Constant.IsFinishTeach01 = true; Constant.IsFinishTeach02 = true; p.diamond = 5; p.levelData[2] = "New";
                      p.unLockItemIDs = new List<string> { "002" }; });
        Ready("03");
        Tap("CheckboxEquipment OnClick");
        Tap("Item002 OnClick");
        Assert.False(Enabled("ButtonBuyItemGold")); // 300 gold
        Assert.True(Enabled("ButtonBuyItemDiamond")); // 5 diamonds
        Tap("GUI ButtonBuyItem @ButtonBuyItemGold");
        Assert.DoesNotContain("002", Saved().itemIDs);
        Tap("GUI ButtonBuyItem @ButtonBuyItemDiamond");
        // The diamond purchase uses all five.
        Assert.Equal(0, Saved().diamond);
        Assert.Contains("002", Saved().itemIDs);
        Tap("GUI ButtonEquipItem");
        Assert.Equal("002", Saved().currentItemIDs[1]);
        Assert.Equal("icon_weapon_002", TestGame.Find("CurrentWeapon").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void FightGoesThroughLoadingToTheMapsScene()
    {
        // levelData[10] set to "New" opens level 01 of map 2.
        Player(p => { Constant.IsFinishTeach01 = true; p.levelData[10] = "New"; });
        Ready("01", 2);
        Tap("GUI StartGame");
        // Fight first loads the Loading scene, which passes on to the map's scene within three
        // frames.
        Assert.Equal("Loading", Application.loadedLevelName);
        TestGame.Frames(3);
        Assert.Equal("Scene2", Application.loadedLevelName);
    }

    [Fact]
    public void TheShopPaysNothingAndBackOpensTheMapSelect()
    {
        Player(p => { Constant.IsFinishTeach01 = true; p.gold = 7; });
        Ready();
        Tap("GUI OpenShop");
        Assert.True(Shown("PanelShop"));
        for (int i = 1; i <= 9; i++) Tap("GUI PayPoint" + i);
        Tap("GUI CloseShop");
        Assert.False(Shown("PanelShop"));
        // Nine pay taps leave both gold and diamonds unchanged.
        Assert.Equal(7, Saved().gold);
        Assert.Equal(0, Saved().diamond);
        Tap("GUI ButtonBack");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Back returns to the main menu with map select open and the cover hidden.
        Assert.True(Shown("PanelSelectMap"));
        Assert.False(Shown("PanelCover"));
    }

    [Fact]
    public void TheComicStepsThroughItsPartsToTheFirstLevel()
    {
        // With only the upgrade tutorial done, level 01's fight opens the comic.
        Player(p => Constant.IsFinishTeach01 = true);
        Ready();
        Tap("GUI StartGame");
        TestGame.Frames(1);
        Assert.Equal("Comic", Application.loadedLevelName);
        Assert.Equal("故事的主人公是一个纯种屌丝青年", Text("LabelGO"));
        var parts = TestGame.Find("GUI").GetComponent<comicController>().part;
        // The fourteenth part starts inactive.
        Assert.False(parts[13].activeSelf);
        for (int i = 0; i < 16; i++) Tap("GUI comicContinue");
        // Forty frames let every part finish sliding in; each must then rest within 5 px of x 0.
        TestGame.Frames(40); // each part slides 1280 px in
        Assert.Equal("一场充满爱恨情愁的故事开始了…", Text("LabelGO"));
        Assert.All(parts, part => Assert.InRange(part.transform.localPosition.x, -5f, 5f));
        Func<GameObject, string[]> clips = go => go.GetComponentsInChildren<AudioSource>(true).Where(s => s.clip != null).Select(s => s.clip.name).ToArray();
        Assert.Contains("snd_equit", clips(parts[0]));
        Assert.Contains("part_3", clips(parts[2]));
        Assert.Contains("part_14", clips(parts[13]));
        // One more continue after the last part starts the level through the Loading scene.
        Tap("GUI comicContinue");
        Assert.Equal("Loading", Application.loadedLevelName);
        TestGame.Frames(3);
        Assert.Equal("Scene1", Application.loadedLevelName);
    }

    [Fact]
    public void SkippingTheComicOpensTheLevel()
    {
        Player(p => Constant.IsFinishTeach01 = true);
        Ready();
        Tap("GUI StartGame");
        // The skip button goes straight to Loading without stepping through the parts.
        Tap("GUI comicSkin");
        Assert.Equal("Loading", Application.loadedLevelName);
        TestGame.Frames(3);
        Assert.Equal("Scene1", Application.loadedLevelName);
    }

    [Fact]
    public void TheUpgradeTutorialFollowsThePlayersTapsAndStaysDone()
    {
        // An unchanged player leaves IsFinishTeach01 unset, so the upgrade tutorial runs.
        var prefs = Player(p => { });
        Ready();
        Assert.StartsWith("在这里可以通过强化各项属性", Text("LabelTeach"));
        Tap("PanelTeach teachContinue");
        TestGame.Frames(5);
        // The tutorial waits here until Power is tapped.
        Assert.StartsWith("现在来尝试一下强化吧", Text("LabelTeach")); // waits for the tap on Power
        Tap("GUI SelectProperty @CheckboxPower");
        Assert.StartsWith("使用金币或者钻石来强化", Text("LabelTeach"));
        // The flag stays unset until the coin upgrade is actually paid.
        Assert.False(Constant.IsFinishTeach01);
        Tap("GUI ButtonUpProperty @ButtonlvUpCoin");
        Assert.StartsWith("一切准备OK之后", Text("LabelTeach"));
        Assert.True(Constant.IsFinishTeach01);

        // Rebooting on the same prefs shows whether the finished tutorial persisted.
        TestGame.Boot(prefs);
        TestGame.Frames(2);
        Ready();
        Assert.Null(TestGame.Find("teachGO(Clone)"));
        // 38 is what the first visit left after its gift and the 12-gold Power upgrade. A second
        // gift would raise it.
        Assert.Equal("38", Text("Label_coin")); // no second gift
    }

    [Fact]
    public void TheEquipmentTutorialFollowsThePlayersTapsAndStaysDone()
    {
        // NewItemList marking item 001 as new, with IsFinishTeach02 unset, starts the equipment
        // tutorial at level 03.
        var prefs = Player(p => { Constant.IsFinishTeach01 = true; p.levelData[2] = "New"; p.unLockItemIDs = new List<string> { "001" };
                                  PlayerPrefs.SetString("NewItemList", "001"); });
        Ready("03");
        Assert.StartsWith("在这里可以更换装备", Text("LabelTeach"));
        Tap("CheckboxEquipment OnClick");
        Assert.StartsWith("物品栏", Text("LabelTeach"));
        Tap("Item001 OnClick");
        Assert.StartsWith("这里是武器的详细介绍", Text("LabelTeach"));
        Tap("PanelTeach teachContinue");
        Assert.StartsWith("现在我们要将这把武器购买下来", Text("LabelTeach"));
        Tap("GUI ButtonBuyItem @ButtonBuyItemGold");
        Assert.StartsWith("武器购买了之后", Text("LabelTeach"));
        Tap("GUI ButtonEquipItem");
        Assert.StartsWith("武器带上了之后", Text("LabelTeach"));
        // The flag is set only after the final continue, not after equipping.
        Assert.False(Constant.IsFinishTeach02);
        Tap("PanelTeach teachContinue");
        Assert.True(Constant.IsFinishTeach02);
        Assert.Null(TestGame.Find("teachGO(Clone)"));
        Assert.Equal("001", Saved().currentItemIDs[1]);

        // Item 001 is marked new again, so only the saved flag can keep the tutorial from
        // returning.
        PlayerPrefs.SetString("NewItemList", "001"); // even with item 001 new again
        TestGame.Boot(prefs);
        TestGame.Frames(2);
        Ready("03");
        Assert.Null(TestGame.Find("teachGO(Clone)"));
        // The gold is what the first visit left, with no second gift.
        Assert.Equal("10", Text("Label_coin"));
    }
}
