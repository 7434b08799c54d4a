/*
 * Builds the menu scenes and the menu prefabs in code through SceneKit helpers. Register maps each
 * scene name to a builder and adds the sound clips and the two prefabs to the resource table. Each
 * builder creates its objects with Make, puts the scene's controller on "GUI" or "Loading", wires
 * the controller's fields by hand, then calls Fill. BuildReady loads ItemIconPrefab and
 * TeachPrefab with Resources.Load, so it depends on Register having added both prefabs first.
 * BattlePrefabs also calls BuildTeach for its in-level "PanelTeach", so the two tutorial panels
 * share one layout.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The menu scenes as their .unity files would hold them: Boot, MainMenu, Loading, ready, Comic;
/// and the placeholder assets the menus use (sound clips, the item icon and tutorial prefabs).
/// Every menu scene has its controller on the root object "GUI", the target of the buttons' messages.
/// </summary>
public static class MenuScenes
{
    /// <summary>Every sound clip name the code plays (AudioManager loads them all from Resources "SoundClips").</summary>
    public static readonly string[] Sounds =
    {
        "mus_bgm_00", "mus_bgm_01", "mus_bgm_02", "mus_bgm_03", "mus_bgm_04", "mus_bgm_05",
        "snd_warning", "snd_doorbreak", "snd_stone", "snd_Nail", "snd_Animaltrap", "snd_tower_hurt",
        "snd_equit", "part_3", "part_6", "part_8", "part_9", "part_13", "part_14",
        "snd_BOSS_run", "snd_Blizzard", "snd_Dizziness", "snd_Earthquake", "snd_Electric", "snd_Madness",
        "snd_Player_hit", "snd_Poison", "snd_Remote_attack", "snd_Shockwave", "snd_Teleport", "snd_absorb-magic",
        "snd_freeze", "snd_ghost", "snd_hero-skill_00", "snd_hero-skill_01", "snd_hero-skill_02",
        "snd_hero-skill_03_00", "snd_hero-skill_03_01", "snd_hero-skill_03_02", "snd_hero-skill_03_03", "snd_hero-skill_03_04",
        "snd_hero_revive", "snd_hero_roll", "snd_monster-revive", "snd_thunderstrike",
    };

    // Inspector-referenced prefabs (not loaded by the code through Resources; kept in the resource table so they stay assets).
    public const string ItemIconPrefab = "MenuPrefabs/prbItemIcon";
    /// <summary>
    /// BuildTeach builds this prefab, and BattlePrefabs builds the in-level "PanelTeach" with the
    /// same method.
    /// </summary>
    public const string TeachPrefab = "MenuPrefabs/teachGO";

    /// <summary>
    /// The strings given to RegisterScene are the names the scenes are loaded by. BattlePrefabs
    /// adds only the sound names missing from Sounds, so a clip named in both lists is added once,
    /// here.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(GameHost.BootScene, BuildBoot);
        Host.RegisterScene("MainMenu", BuildMainMenu);
        Host.RegisterScene("Loading", BuildLoading);
        Host.RegisterScene("ready", BuildReady);
        Host.RegisterScene("Comic", BuildComic);
        // Each clip is added under "SoundClips/<name>", for example "SoundClips/snd_warning".
        foreach (var s in Sounds) Asset<AudioClip>("SoundClips/" + s);
        Prefab(ItemIconPrefab, BuildItemIcon);
        Prefab(TeachPrefab, BuildTeach);
    }

    // ---------------------------------------------------------------- Boot
    static void BuildBoot()
    {
        // BootManager (Awake) keeps these three, binds GlobalManager, starts the menu music and loads "MainMenu"
        var boot = Make("GlobalManager");
        boot.AddComponent<AndroidInterface>();
        boot.AddComponent<BootManager>();
        Make("DataManageSystem", null, "DataManager").AddComponent<DataManageSystem>();
        Make("audioListener_BGM").AddComponent<Audio_listener>();
    }

    // ---------------------------------------------------------------- MainMenu
    static void BuildMainMenu()
    {
        // Every menu button sends its message to this root object, so the controllers sit on "GUI"
        // itself.
        var gui = Make("GUI");
        var cover = gui.AddComponent<GUIControllerCover>();

        var panelCover = Make("PanelCover", gui);
        cover.PanelCover = panelCover;
        cover.btnSoundBg = Path(panelCover, "ButtonSound/Background").AddComponent<UISlicedSprite>();
        cover.btnShockBg = Path(panelCover, "ButtonShock/Background").AddComponent<UISlicedSprite>();
        cover.FirstChargeButton = Make("FirstChargeButton", panelCover);
        panelCover.SetActive(false); // InitMenu opens it (or the map select, coming back from "ready")

        var select = Make("PanelSelectMap", gui);
        cover.PanelSelectMap = select;
        cover.maps = Make("maps", select);
        // The map page measures 1280 x 720, the same size as the battle camera's forced
        // resolution.
        cover.panelMapWidth = 1280f;
        cover.panelMapHeight = 720f;
        cover.mapTitle = Make("LabelMapTitle", cover.maps).AddComponent<UILabel>();
        cover.mapTitle.text = "塔维小镇";
        cover.panelMap = Make("PanelMap", cover.maps).AddComponent<UIPanel>();
        var map = Make("Map", cover.panelMap.gameObject);
        // ButtonMap1..ButtonMap5 give one map per level panel below, so ButtonMap3 matches
        // PanelLevels3, which is panelLevels[2].
        for (int i = 1; i <= 5; i++) Make("ButtonMap" + i, map).AddComponent<UIButton>(); // SelectMap reads the number after "ButtonMap"

        cover.levels = Make("levels", select);
        cover.panelLevels = new UIPanel[5];
        for (int i = 0; i < 5; i++)
        {
            var panel = Make("PanelLevels" + (i + 1), cover.levels);
            cover.panelLevels[i] = panel.AddComponent<UIPanel>();
            var grid = Make("Level", panel);
            grid.AddComponent<UIGrid>();
            var table = Make("LevelTable1", grid);
            // Five panels of ten buttons make 50 level buttons. The "D2" format pads the number,
            // so j = 3 gives "ButtonLevel03" and j = 10 gives "ButtonLevel10", which always leaves
            // two digits to read.
            for (int j = 1; j <= 10; j++) LevelButton(Make("ButtonLevel" + j.ToString("D2"), table)); // SelectLevel reads the two digits after "ButtonLevel"
            panel.SetActive(false);
        }
        cover.levels.SetActive(false);
        select.SetActive(false);

        // The panels are created here, before the Child lookups below, because Child can find only
        // objects that already exist under "GUI".
        foreach (var name in new[] { "PanelAbout", "PanelShop", "PanelFirstCharge", "PanelExitGame", "PanelChannel" })
            Make(name, gui).SetActive(false);
        cover.PanelAbout = Child(gui, "PanelAbout");
        cover.PanelShop = Child(gui, "PanelShop");
        cover.PanelFirstCharge = Child(gui, "PanelFirstCharge");
        cover.PanelExitGame = Child(gui, "PanelExitGame");
        cover.PanelChannel = Child(gui, "PanelChannel");
        // Fill runs after every field above has been set by hand.
        Fill(cover);
    }

    /// <summary>A level button as GUILevel's header comment asks: Label, Score, Lock, New.</summary>
    static void LevelButton(GameObject button)
    {
        button.AddComponent<UIButton>();
        Make("Label", button).AddComponent<UILabel>();
        Make("Score", button).AddComponent<UILabel>();
        Make("Lock", button);
        Make("New", button).SetActive(false);
        // GUILevel is added last, after Label, Score, Lock and New already exist under the button.
        button.AddComponent<GUILevel>();
    }

    // ---------------------------------------------------------------- Loading
    static void BuildLoading()
    {
        var loading = Make("Loading");
        Make("Label", loading).AddComponent<UILabel>().text = "Loading...";
        loading.AddComponent<LoadingController>(); // reads the level tables, then loads GlobalManager.loadName
    }

    // ---------------------------------------------------------------- ready
    static void BuildReady()
    {
        var gui = Make("GUI");
        var ready = gui.AddComponent<GUIControllerReady>();
        var anchor = Make("Anchor", gui);
        ready.anchor = anchor;
        ready.attackMax = 90; // the strongest weapon and armour in ItemData.xml fill the bars
        ready.armorMax = 45;
        // This returns the prefab Register added. A missing entry leaves the field null, and an
        // entry that isn't a GameObject makes the cast throw.
        ready.prbItemIcon = (GameObject)Resources.Load(ItemIconPrefab);
        ready.teachGO = (GameObject)Resources.Load(TeachPrefab);

        ready.labelGold = Make("Label_coin", anchor).AddComponent<UILabel>();         // teachHelper finds these two by name
        ready.labelDiamond = Make("Label_Diamond", anchor).AddComponent<UILabel>();

        var ability = Make("CheckboxAbility", anchor).AddComponent<UICheckbox>();
        ability.eventReceiver = gui;
        ability.functionName = "CheckboxAbility";
        var equipment = Make("CheckboxEquipment", anchor);
        equipment.AddComponent<UIButton>();
        var equipmentBox = equipment.AddComponent<UICheckbox>();
        equipmentBox.eventReceiver = gui;
        equipmentBox.functionName = "CheckboxEquipment";
        // Both checkboxes share the same radio root, so checking one tab unchecks the other.
        ability.radioButtonRoot = equipmentBox.radioButtonRoot = anchor.transform; // the two tabs
        Make("Button_fight", anchor).AddComponent<UIButton>();
        Make("ButtonBack", anchor).AddComponent<UIButton>();

        // the upgrade tab
        var enhance = Make("PanelEnhance", anchor);
        ready.panelEnhance = enhance;
        var property = Make("Property", enhance);
        // Each of the ten checkboxes gets its own "Label" child, and GUIProperty is then added to
        // their common parent "Property".
        foreach (var name in new[] { "CheckboxPower", "CheckboxPhysique", "CheckboxAgility", "CheckboxMagic", "CheckboxSolid",
                                     "CheckboxConstruct", "CheckboxWrapSkill", "CheckboxAssaultSkill", "CheckboxEarthquakeSkill", "CheckboxTornadoSkill" })
        {
            var box = Make(name, property);
            box.AddComponent<UICheckbox>();
            Make("Label", box).AddComponent<UILabel>();
        }
        ready.roleProperty = property.AddComponent<GUIProperty>();
        ready.labelSTIntroduction = Make("LabelIntroduction", enhance).AddComponent<UILabel>();
        ready.labelSTInformation = Make("LabelInformation", enhance).AddComponent<UILabel>();
        var up = Make("PropertyUP", enhance); // teachHelper finds it by name once SelectProperty shows it
        ready.propertyUp = up;
        ready.buttonLvUpG = Make("ButtonlvUpCoin", up).AddComponent<UIButton>();     // ButtonUpProperty reads these names
        ready.buttonLvUpD = Make("ButtonlvUpDiamond", up).AddComponent<UIButton>();
        ready.labelUpGold = Make("LabelUpGold", up).AddComponent<UILabel>();
        ready.labelUpDiamond = Make("LabelUpDiamond", up).AddComponent<UILabel>();
        up.SetActive(false);

        // the equipment tab
        var equip = Make("PanelEquipment", anchor);
        ready.panelEquipment = equip;
        ready.panelItemIcon = Make("PanelItemIcon", equip).AddComponent<UIPanel>();
        var icons = Make("ItemIcon", ready.panelItemIcon.gameObject);
        icons.AddComponent<UIGrid>();
        icons.AddComponent<UIDraggablePanel>();
        ready.currentWeapon = Make("CurrentWeapon", equip).AddComponent<UISprite>();
        ready.currentWeapon.gameObject.SetActive(false);
        ready.currentArmor = Make("CurrentArmor", equip).AddComponent<UISprite>();
        ready.currentArmor.gameObject.SetActive(false);
        var info = Make("ItemInfo", equip);
        Make("Icon", info).AddComponent<UISprite>();
        foreach (var name in new[] { "LabelName", "LabelDescription", "LabelAbility" }) Make(name, info).AddComponent<UILabel>();
        ready.itemInfo = info.AddComponent<GUIItemInfo>();
        ready.sliderWeapon = Slider("SliderWeapon", equip);
        ready.sliderArmor = Slider("SliderArmor", equip);
        ready.itemEquiped = Make("ItemEquiped", equip);
        ready.itemEquiped.SetActive(false);
        ready.buttonEquip = Make("Button_equip", equip); // teachHelper finds it by name
        ready.buttonEquip.AddComponent<UIButton>();
        ready.buttonEquip.SetActive(false);
        ready.itemBuyGold = BuyItem("ItemBuyGold", "ButtonBuyItemGold", equip); // ButtonBuyItem reads the button names
        // FindChild looks up the button by the same name string that BuyItem was given. It finds
        // it even though BuyItem has already deactivated the parent.
        ready.buttonBuyItemG = ready.itemBuyGold.transform.FindChild("ButtonBuyItemGold").GetComponent<UIButton>();
        ready.itemBuyDiamond = BuyItem("ItemBuyDiamond", "ButtonBuyItemDiamond", equip);
        ready.buttonBuyItemD = ready.itemBuyDiamond.transform.FindChild("ButtonBuyItemDiamond").GetComponent<UIButton>();
        // The equipment tab starts hidden, and the upgrade tab is opened by the checkbox at the
        // end.
        equip.SetActive(false);

        ready.PanelShop = Make("PanelShop", anchor);
        ready.PanelShop.SetActive(false);
        ready.PanelChannel = Make("PanelChannel", anchor);
        ready.PanelChannel.SetActive(false);

        ready.LoadingGO = Make("LoadingGO", anchor);
        ready.Loading = Make("Loading", ready.LoadingGO).AddComponent<UILabel>();
        ready.Loading.text = "Loading...";
        Fill(ready);
        ability.isChecked = true; // the upgrade tab is open (last: the checkbox tells GUI at once)
    }

    /// <summary>
    /// Builds a bar with two filled sprites, "Foreground" and "CurrentForeground", and then puts
    /// the UISlider on the bar's root.
    /// </summary>
    static UISlider Slider(string name, GameObject parent)
    {
        var go = Make(name, parent);
        Make("Foreground", go).AddComponent<UIFilledSprite>();
        Make("CurrentForeground", go).AddComponent<UIFilledSprite>();
        return go.AddComponent<UISlider>();
    }

    /// <summary>
    /// Returns the price row already deactivated, holding a "LabelCost" label and a button named by
    /// the button argument. Callers find that button again by the same name.
    /// </summary>
    static GameObject BuyItem(string name, string button, GameObject parent)
    {
        var go = Make(name, parent);
        Make("LabelCost", go).AddComponent<UILabel>();
        Make(button, go).AddComponent<UIButton>();
        go.AddComponent<GUIBuyItem>();
        go.SetActive(false);
        return go;
    }

    /// <summary>prbItemIcon: GUIItemIcon with Icon, New, UnBought, and a UICheckbox on the object itself.</summary>
    static void BuildItemIcon(GameObject root)
    {
        // The checkbox sits on the icon object itself, not on a child, next to the GUIItemIcon
        // added last.
        root.AddComponent<UICheckbox>();
        Make("Icon", root).AddComponent<UISprite>();
        Make("New", root);
        Make("UnBought", root);
        root.AddComponent<GUIItemIcon>();
    }

    /// <summary>The tutorial panel: teachHelper sits on the child "PanelTeach", as it destroys its parent when done.</summary>
    public static void BuildTeach(GameObject root)
    {
        // The root passed in is only a holder. Everything is built under the child "PanelTeach",
        // so finishing the tutorial removes the whole holder.
        var panel = Make("PanelTeach", root);
        var teach = panel.AddComponent<teachHelper>();
        teach.bg = Make("bg", panel);
        teach.bg.SetActive(false);
        teach.shou = Make("shou", panel).AddComponent<UISprite>();
        teach.shou.gameObject.SetActive(false);
        teach.kuang = Make("kuang", panel).AddComponent<UISprite>();
        teach.panelInfo = Make("panelInfo", panel);
        teach.LabelTeach = Make("LabelTeach", teach.panelInfo).AddComponent<UILabel>();
        teach.btnContinue = Make("btnContinue", teach.panelInfo).AddComponent<UIButton>(); // a tap sends teachContinue to PanelTeach
        teach.btnContinue.gameObject.SetActive(false);
        // Both panelInfo and btnContinue inside it start hidden, as do bg and shou, while kuang
        // starts visible.
        teach.panelInfo.SetActive(false);
        Fill(teach);
    }

    // ---------------------------------------------------------------- Comic
    static void BuildComic()
    {
        var gui = Make("GUI");
        var comic = gui.AddComponent<comicController>();
        comic.LabelGO = Make("LabelGO", gui);
        comic.LabelGO.AddComponent<UILabel>();
        comic.Part01to06 = Make("Part01to06", gui);
        comic.Part07to11 = Make("Part07to11", gui);
        comic.Part12to14 = Make("Part12to14", gui);
        comic.part = new List<GameObject>();
        for (int i = 1; i <= 14; i++)
        {
            // Parts are grouped by number: i = 6 goes to Part01to06, i = 7 to Part07to11, and i =
            // 12 to Part12to14.
            var group = i <= 6 ? comic.Part01to06 : i <= 11 ? comic.Part07to11 : comic.Part12to14;
            // "D2" pads the number, so i = 7 names the sprite "Sprite (Part_07)".
            var part = Make("Sprite (Part_" + i.ToString("D2") + ")", group); // comicMove plays part_N for these names
            // Odd parts start one screen to the left and even parts one screen to the right, so
            // part 1 starts at x = -1280 and part 2 at x = +1280.
            part.transform.localPosition = new Vector3(i % 2 == 1 ? -1280f : 1280f, 0, 0); // each slides 1280 px in
            part.AddComponent<UISprite>();
            part.AddComponent<comicMove>();
            // Only part 1 starts visible. comic.part holds part i at index i - 1, in the order the
            // parts are shown.
            part.SetActive(i == 1); // comicContinue shows the next part
            comic.part.Add(part);
        }
        Make("ButtonContinue", gui).AddComponent<UIButton>(); // sends comicContinue
        Make("ButtonSkip", gui).AddComponent<UIButton>();     // sends comicSkin
        Fill(comic);
    }

    /// <summary>
    /// Transform.FindChild searches only direct children by name. If no child matches, it returns
    /// null, and reading .gameObject then throws, so a panel has to be created before it is looked
    /// up.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.FindChild(name).gameObject;
    }
}
