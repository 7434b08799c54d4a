using System;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The battle scenes "Scene1".."Scene5" as their .unity files would hold them (the five maps share one layout): ground,
/// walls, spawn points, the offense entrance and door, the camera with "sun"/"sky", the level HUD (GUIController on the
/// root object "GUI", the target of its buttons' messages), the pool and LevelBuilder. The placeholder assets a fight
/// loads are in BattlePrefabs.
/// </summary>
public static class BattleScenes
{
    /// <summary>Roles stand with their pivot on this line (RolePhysics puts a role that sinks below 230 back at 240).</summary>
    public const float GroundY = 240f;
    const float FloorTop = 235f;   // the ground ray (10 down from the pivot) hits it; the side rays along y = 240 pass over it

    /// <summary>Distance between the walls: one offense screen, as LevelScreenChanging moves both walls by it.</summary>
    public static float Width { get { return Constant.attackModelWidth; } }

    /// <summary>The tower stands mid-screen (prbTowerGO carries this position).</summary>
    public static float TowerX { get { return Width / 2; } }

    // Inspector-referenced prefabs (the ground tiles LevelBuilder lays), kept in the resource table so they stay assets.
    const string GroundTile = "BattlePrefabs/GroundElem";

    public static void Register()
    {
        // Project setting (pixels per second squared): knock-backs land within a fraction of a second and bullets,
        // whose arc Bullet.Fire computes from gravity, arrive within Constant.bulletLiveTime.
        Physics.gravity = new Vector3(0, -1500f, 0);
        foreach (LevelBuilder.Scenes s in Enum.GetValues(typeof(LevelBuilder.Scenes)))
        {
            var scene = s;
            Host.RegisterScene(scene.ToString(), () => Build(scene));
        }
        for (int i = 0; i < 3; i++)
            Prefab(GroundTile + i, go => go.AddComponent<tk2dSprite>().size = new Vector3(1280, FloorTop, 0)); // [0] gives the tile width
        BattlePrefabs.Register();
    }

    static void Build(LevelBuilder.Scenes scene)
    {
        float w = Width;

        // the floor and the two walls (layer Ground); the hero stops 100 before a wall, monsters walk through
        var floor = Make("Floor", null, null, "Ground");
        floor.transform.position = new Vector3(w, FloorTop / 2, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(100000, FloorTop, 10000);
        var wallLeft = Wall("WallLeft", 0);
        var wallRight = Wall("WallRight", w);

        // monsters come in from beyond the walls; the spawn points move with the walls from screen to screen
        var spawnL = Make("MonsterSpawnPointL", wallLeft);
        spawnL.transform.localPosition = new Vector3(-300, GroundY, 0);
        var spawnR = Make("MonsterSpawnPointR", wallRight);
        spawnR.transform.localPosition = new Vector3(100, GroundY, 0);
        var playerSpawn = Make("PlayerSpawnPoint");
        playerSpawn.transform.position = new Vector3(TowerX - 100, GroundY, 0);

        // offense levels: the entrance to the next screen at the right wall (a trigger, off until a wave is cleared)
        // and the door of the last screen; idle in defense and boss levels
        var entrance = Make("LevelScreenChanging", wallRight);
        entrance.transform.localPosition = new Vector3(-100, GroundY, 0);
        var entranceBox = entrance.AddComponent<BoxCollider>();
        entranceBox.isTrigger = true;
        entranceBox.center = new Vector3(0, 100, 0);
        entranceBox.size = new Vector3(200, 400, 1000);
        var entranceBody = entrance.AddComponent<Rigidbody>();
        entranceBody.useGravity = false;
        entranceBody.isKinematic = true;
        var door = Make("Door", wallRight);
        door.transform.localPosition = new Vector3(-300, GroundY, 0);
        Make("DoorLeft", door).AddComponent<tk2dSprite>();
        Make("DoorRight", door).AddComponent<tk2dSprite>();
        door.SetActive(false);
        var screenChanging = entrance.AddComponent<LevelScreenChanging>();
        screenChanging.wallLeft = wallLeft;
        screenChanging.wallRight = wallRight;
        screenChanging.door = door;

        // the camera follows the hero between the walls
        var cam = Make("MainCamera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<tk2dCamera>().forceResolution = new Vector2(1280, 720);
        var follow = cam.AddComponent<GameCameraController>();
        follow.wallLeft = wallLeft;
        follow.wallRight = wallRight;
        Fill(follow);
        Make("sun", cam).AddComponent<tk2dSprite>();       // night: sprite 21
        Make("sky", cam).AddComponent<tk2dSlicedSprite>(); // night: sprite 24
        var dayCloud = Make("DayCloud", cam);
        dayCloud.SetActive(false);
        var nightCloud = Make("NightCloud", cam);
        nightCloud.SetActive(false);
        var grassGO = Make("grass", cam);
        grassGO.transform.localPosition = new Vector3(640, 100, 5);
        grassGO.AddComponent<grass>();

        var monsters = Make("Monsters");
        Make("GamePool").AddComponent<GamePool>();
        var gui = BuildHud();

        var builder = Make("LevelBuilder", null, "LevelBuilder").AddComponent<LevelBuilder>();
        builder.scene = scene;
        builder.length = (int)(3 * w / 1280) + 1; // 1280-wide ground tiles for the three screens of an offense level
        builder.groundElem = new Transform[3];
        for (int i = 0; i < 3; i++) builder.groundElem[i] = ((GameObject)Resources.Load(GroundTile + i)).transform;
        builder.timeOf = LevelBuilder.TimeOf.Auto;
        builder.monsterSpawnPointL = spawnL.transform;
        builder.monsterSpawnPointR = spawnR.transform;
        builder.playerSpawnPoint = playerSpawn.transform;
        builder.monsterTrans = monsters.transform;
        builder.guiController = gui;
        builder.DayCloud = dayCloud;
        builder.NightCloud = nightCloud;
        builder.RandomMonsterSpawnSize = true; // defense waves come from either side or both
        builder.monsterSpawnSize = Size.Right;
        builder.levelScreenChanging = screenChanging;
    }

    static GameObject Wall(string name, float x)
    {
        var wall = Make(name, null, null, "Ground");
        wall.transform.position = new Vector3(x, 0, 0);
        var box = wall.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 500, 0);
        box.size = new Vector3(2, 1000, 10000); // thin: the camera bounds (wall x +- half a screen +- extents) stay put
        return wall;
    }

    // ------------------------------------------------------------------ HUD

    /// <summary>The level HUD: GUIController on "GUI" with the children its Init/Update/handlers look up.</summary>
    static GameObject BuildHud()
    {
        var gui = Make("GUI");
        var hud = gui.AddComponent<GUIController>();

        // top left: hero, tower or time left
        var tl = Corner("PanelTL", gui, -640, 360);
        hud.heroLifeSlider = Make("HeroLife", tl).AddComponent<UISlider>();
        hud.LabellHeroHP = Label("LabellHeroHP", hud.heroLifeSlider.gameObject);
        hud.LabellHeroMp = Label("LabellHeroMp", hud.heroLifeSlider.gameObject);
        hud.towerLifeSlider = Make("TowerLife", tl).AddComponent<UISlider>();
        hud.LabelTowerHP = Label("LabelTowerHP", hud.towerLifeSlider.gameObject);
        hud.towerLifeSlider.gameObject.SetActive(false);
        hud.towerIcon = Make("TowerIcon", tl);
        hud.towerIcon.AddComponent<UISprite>();
        hud.towerIcon.SetActive(false);
        hud.timeLeftSlider = Make("TimeLeft", tl).AddComponent<UISlider>();
        hud.LablelTimeLeft = Label("LablelTimeLeft", hud.timeLeftSlider.gameObject);
        hud.timeLeftSlider.gameObject.SetActive(false);
        hud.TimeLeftIcon = Make("TimeLeftIcon", tl);
        hud.TimeLeftIcon.SetActive(false);

        // top right: pause, money, diamond items (02/03 tower levels, 04/05 offense levels)
        var tr = Corner("PanelTR", gui, 640, 360);
        Make("ButtonPause", tr).AddComponent<UIButton>();
        hud.labelGold = Label("Gold", tr);
        hud.labelDiamond = Label("Diamond", tr);
        var items = Make("Items", tr);
        var btn = new UIButton[6];
        var lab = new UILabel[6];
        for (int i = 0; i < 6; i++)
        {
            var item = Make("BtnItem0" + i, items);
            btn[i] = item.AddComponent<UIButton>();
            lab[i] = Label("LabItem0" + i, item);
            if (i >= 2)
            {
                var expense = Make("Expense", item);
                Label("LabelCost", expense).text = "10";
                Label("LabeLeft", expense).text = "3";
                item.SetActive(false);
            }
        }
        hud.BtnItem00 = btn[0]; hud.BtnItem01 = btn[1]; hud.BtnItem02 = btn[2];
        hud.BtnItem03 = btn[3]; hud.BtnItem04 = btn[4]; hud.BtnItem05 = btn[5];
        hud.LabItem00 = lab[0]; hud.LabItem01 = lab[1]; hud.LabItem02 = lab[2];
        hud.LabItem03 = lab[3]; hud.LabItem04 = lab[4]; hud.LabItem05 = lab[5];

        // bottom left: the move slider (> 0.6 right, < 0.4 left)
        var bl = Corner("PanelBL", gui, -640, -360);
        hud.moveJoy = Make("MoveJoy", bl).AddComponent<UISlider>();

        // bottom right: skill buttons (one per skill id; a cooldown bar each), roll, auto fight, double speed.
        // HeroController: Skill1 wrap, Skill2 assault, Skill3 tornado, Skill4 earthquake; GUIController shows
        // Skill3CDBar for the earthquake and Skill4CDBar for the tornado, so each bar sits on its skill's button.
        var br = Corner("PanelBR", gui, 640, -360);
        var skills = Make("Skills", br);
        hud.Skill1CDBar = SkillButton("Skill002", "Skill1CDBar", skills);
        hud.Skill2CDBar = SkillButton("Skill003", "Skill2CDBar", skills);
        hud.Skill3CDBar = SkillButton("Skill004", "Skill3CDBar", skills);
        hud.Skill4CDBar = SkillButton("Skill005", "Skill4CDBar", skills);
        hud.guiInterfaceSkill = skills.AddComponent<GUIInterfaceSkill>();
        hud.SkillRollCDBar = SkillButton("ButtonRoll", "SkillRollCDBar", br);
        hud.AutoAttackGO = Checkbox("AutoAttack", br, gui, "OnAutoChanged");
        hud.AutoAttackLock = Make("AutoAttackLock", hud.AutoAttackGO); // a tap would open the auto-fight shop
        hud.LabAutoNum = Label("LabAutoNum", hud.AutoAttackGO);
        hud.GameSpeedGO = Checkbox("GameSpeed", br, gui, "OnGameSpeedChanged");
        hud.GameSpeedLock = Make("GameSpeedLock", hud.GameSpeedGO);
        hud.GameSpeedLock.SetActive(false);

        // centre: messages, reviving, pause, lose, and the panels that pause the game
        var anchor = Make("Anchor", gui); // PanelTeach and PanelPlot are put under it
        hud.panelCenter = Make("panelCenter", anchor);
        var reviving = Make("Reviving", hud.panelCenter);
        Label("LabelReviving", reviving);
        Label("LabelDimo", Button("ButtonRev", reviving)).text = "10";
        reviving.SetActive(false);
        hud.PauseGO = Make("Pause", hud.panelCenter);
        hud.btnSoundBg = Make("Background", Button("ButtonSound", hud.PauseGO)).AddComponent<UISprite>();
        hud.Soundlabel = Label("Soundlabel", hud.PauseGO);
        hud.btnShockBg = Make("Background", Button("ButtonShock", hud.PauseGO)).AddComponent<UISprite>();
        Label("LabelPause", hud.PauseGO).text = "暂停";
        Button("ButtonResume", hud.PauseGO, "继续"); // closeWindow(this button): hides Pause
        Button("ButtonRestart", hud.PauseGO, "重新开始");
        Button("ButtonQuit", hud.PauseGO, "退出");
        hud.PauseGO.SetActive(false);
        hud.LoseGO = Make("Lose", hud.panelCenter);
        Label("LabelLose", hud.LoseGO).text = "失败";
        Button("ButtonRestart", hud.LoseGO, "重新开始");
        Button("ButtonBack", hud.LoseGO, "返回");
        hud.LoseGO.SetActive(false);
        var message = Make("GUIMessage", hud.panelCenter);
        Label("LabelMessage", message).gameObject.SetActive(false);
        Button("btnContinue", message).SetActive(false); // sends MessageContinue
        hud.UI_warning_L = Hidden("UI_warning_L", anchor);
        hud.UI_warning_R = Hidden("UI_warning_R", anchor);
        hud.GONext = Hidden("GONext", anchor);

        // the win panel (GUILevelWin's children), pushed back when the boss-kill share offer shows
        var win = Make("LevelWin", anchor);
        win.transform.localPosition = new Vector3(0, 0, -10);
        Label("LabelScore", win);
        Label("LabelGold", win);
        Label("LabelDiamond", win);
        var gain = Make("Gain", win);
        Make("Icon", gain).AddComponent<UISprite>();
        Label("LabelGain", gain);
        gain.SetActive(false);
        Label("LabelWin", win).text = "胜利";
        Button("ButtonContinue", win, "继续"); // sends ButtonWinContinue
        var buttons = Make("Buttons", win);
        Button("NextLevel", buttons, "下一关");
        Button("Restart", buttons, "重新开始");
        Button("Back", buttons, "返回");
        buttons.SetActive(false);
        hud.guiLevelWin = win.AddComponent<GUILevelWin>();
        hud.WinGO = win;
        win.SetActive(false);

        hud.ShareGO = Hidden("Share", anchor);
        hud.RMBContinueGO = Hidden("RMBContinue", anchor); // ButtonRMBContinue (200 diamonds) or CloseRMBContinueWin
        Label("LabelRMBContinue", hud.RMBContinueGO).text = "200钻石继续挑战？";
        hud.ChargeCallGO = Hidden("ChargeCall", anchor);   // CloseChargeCall or OpenShop
        Label("LabelChargeCall", hud.ChargeCallGO).text = "钻石不足";
        hud.PanelShop = Hidden("PanelShop", anchor);       // PayPoint1..9, CloseShop
        hud.PanelChannel = Hidden("PanelChannel", anchor);
        hud.FirstChargeGO = Hidden("FirstCharge", anchor);
        hud.BuyAutoFinghtGO = Hidden("BuyAutoFight", anchor);

        var flash = Make("Flash", anchor);
        flash.AddComponent<UISprite>();
        hud.flash = flash.AddComponent<TweenAlpha>();
        hud.flash.eventReceiver = gui; // FlashShowDone / FlashDone
        hud.flash.enabled = false;
        flash.SetActive(false);

        hud.LoadingGO = Make("LoadingGO", anchor); // LevelBuilder.Start deletes it
        hud.Info = Label("Info", hud.LoadingGO);
        hud.DebugPanel = Hidden("DebugPanel", gui);
        Fill(hud);
        return gui;
    }

    static GameObject Corner(string name, GameObject parent, float x, float y)
    {
        var go = Make(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static UILabel Label(string name, GameObject parent)
    {
        var label = Make(name, parent).AddComponent<UILabel>();
        label.text = "";
        return label;
    }

    static GameObject Button(string name, GameObject parent, string text = null)
    {
        var go = Make(name, parent);
        go.AddComponent<UIButton>();
        if (text != null) Label("Label", go).text = text;
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        var go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>A skill button (its UIButton greys out without mana) holding the cooldown bar, whose "Background" shows while cooling down.</summary>
    static UISlider SkillButton(string button, string bar, GameObject parent)
    {
        var cd = Make(bar, Button(button, parent));
        Make("Background", cd);
        return cd.AddComponent<UISlider>();
    }

    static GameObject Checkbox(string name, GameObject parent, GameObject receiver, string function)
    {
        var go = Make(name, parent);
        var box = go.AddComponent<UICheckbox>();
        box.eventReceiver = receiver;
        box.functionName = function;
        return go;
    }
}
