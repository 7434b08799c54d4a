/*
 * Builds and runs one battle level. Awake uses Init to load the level, wave, monster, item and
 * skill records. It then spawns the hero and, on SindeScene and Boss levels, a tower, and flattens
 * each wave into an ordered queue of monster IDs. Start fills the object pool with enough prebuilt
 * monsters for the busiest wave and opens the level. Each Update after that spawns queued monsters
 * one at a time, starts the next wave once a wave's queue and the scene are both empty, and checks
 * win and lose; these end in LevelSummarize or LevelLose, which write player data back. Extension
 * objects hook in through three events raised from Awake, Update and UpdateSceneBound.
 */
using UnityEngine;
using System.Collections;
using SmoothMoves;
using System.Collections.Generic;

public class LevelBuilder : MonoBehaviour
{
    /// <summary>
    /// InitDayNight resolves Auto to DAY or NIGHT at random and writes the result back into timeOf,
    /// so later reads never see Auto.
    /// </summary>
    public enum TimeOf
    {
        DAY,
        NIGHT,
        Auto
    }

    /// <summary>
    /// The ordinal of each value is used in arithmetic. InitTower adds 1 to it to pick a tower
    /// prefab suffix, and LevelSummarize multiplies it by 10 to index the player's level records,
    /// so reordering these values changes both results.
    /// </summary>
    public enum Scenes
    {
        Scene1,
        Scene2,
        Scene3,
        Scene4,
        Scene5
    }

    protected delegate void AwakeEventHandler();

    /// <summary>
    /// Raised once near the end of Awake, after the hero, tower or offense setup and the monster
    /// ordering are done. Only handlers added through RegisterLevelBuilderExtener before that point
    /// receive OnAwake.
    /// </summary>
    protected event AwakeEventHandler AwakeEvent;

    protected delegate void UpdateEventHandler();

    /// <summary>
    /// Raised at the end of each Update that gets past the pool-ready check, after spawning, wave
    /// advance and the win and lose checks have run for that frame.
    /// </summary>
    protected event UpdateEventHandler UpdateEvent;

    protected delegate void MoveSceneBoundEventHandler();

    /// <summary>
    /// Raised only from UpdateSceneBound, so extenders' OnMoveBound runs only when something calls
    /// that method.
    /// </summary>
    protected event MoveSceneBoundEventHandler MoveSceneBoundEvent;

	/// <summary>
	/// Init overwrites this from LevelRunning.LevelID. LevelSummarize compares it with "ty01" and
	/// parses it as an integer for every other level.
	/// </summary>
	private string levelId = "001";
    /// <summary>
    /// Number of ground tiles Awake lays side by side; zero or a negative value lays none.
    /// </summary>
    public int length;
    public LevelBuilder.TimeOf timeOf;
    public Transform monsterSpawnPointL;
    public Transform monsterSpawnPointR;
    public Transform playerSpawnPoint;
    public Transform monsterTrans;
    public GameObject guiController;
    /// <summary>
    /// Awake picks one of these three at random for each tile and uses slot 0's sprite width as the
    /// tile spacing, so all three slots must be filled.
    /// </summary>
    public Transform[] groundElem = new Transform[3];


    public LevelBuilder.Scenes scene;
	private string sceneId;
    /// <summary>
    /// The field initializer reads GlobalManager.playerId once, when the component is created; a
    /// later change to that value is not seen here.
    /// </summary>
    private string playerId = GlobalManager.playerId;

    private DataManageSystem dataSystem;

    LevelData levelData;
    /// <summary>
    /// Holds one entry per wave in level order. Update removes the head when a wave ends, so
    /// waveDataSet[0] is the current wave and stays index-aligned with AllMonsterIDSequence.
    /// </summary>
    List<WaveData> waveDataSet = new List<WaveData>();

    /// <summary>
    /// Each of these three tables is keyed by ID string and filled in Init. Looking up a missing
    /// key yields null, which the item and skill lookups check for before use.
    /// </summary>
    Hashtable monsterDataSet;
    Hashtable itemDataSet;
    Hashtable skillDataSet;

    /// <summary>
    /// Seconds of scaled game time, accumulated in Update. reFreshTime keeps the levelTime of the
    /// last spawn so that spawns are spaced at least 2 seconds apart.
    /// </summary>
    private float levelTime;
    private float waveTime;
    private float reFreshTime;
    /// <summary>
    /// Counts monsters spawned in the current wave; Update resets it to 0 when a wave ends.
    /// </summary>
    private int wavaNum;

	/// <summary>
	/// Together with isLose, this flag makes sure LevelSummarize and LevelLose each run at most
	/// once. Either flag being set also stops the offense countdown.
	/// </summary>
	private bool isSummarize = false;
    private bool isLose = false;
    
    private Tower towerRole;

	public float angle = 0.7853982f;
	public float power = 600.0f;
    
    public bool RandomMonsterSpawnSize = false;
    /// <summary>
    /// The side SpawnMonsterRealTime places monsters on. MonsterSPManager, GoNextWarning and
    /// initPool set it; while RandomMonsterSpawnSize is false, MonsterSPManager keeps whatever
    /// value it already holds.
    /// </summary>
    public Size monsterSpawnSize;

    private List<Monster> monsters = new List<Monster>();
    private GamePool gamePool;
    private List<List<string>> AllMonsterIDSequence = new List<List<string>>();//每一关每一波怪物的对应的顺序。
    private List<Dictionary<string, int>> AllMidtable = new List<Dictionary<string, int>>();//每关每波怪物的类型及其对应的数量
    private List<string> moType = new List<string>();//每一关出现的怪物种类
    private Dictionary<string, int> moIDMaxNum = new Dictionary<string, int>();//每一关出现的每种怪物的数量
    private Audio_listener audioLis;
    /// <summary>
    /// Only WinImmediately sets this. Once it is true, SpawnMonsterRealTime returns false before
    /// parenting or placing the monster.
    /// </summary>
    private bool manulStopSpawnMonster = false;

    public GameObject DayCloud, NightCloud;

    /// <summary>
    /// ModifyTimeScaleInPeriod sets a duration. Update adds unscaled time to timeScaleTimer and
    /// restores Constant.gameSpeed once the duration is reached. Unscaled time is used because
    /// scaled time would itself be slowed, or stopped at scale 0.
    /// </summary>
    private float timeScaleChangeDuration;
    private float timeScaleTimer;
    private float timeScalePriority;
    
    public bool initedPool = false;
    public int isRmbContinue = 0;//-1表示正在进行橄榄枝选择,0表示橄榄枝尚未安排选择,1表示了做出选择

    /// <summary>
    /// Counts GoNextWarning calls, which happen on wave changes in offense levels. The first two
    /// calls pause spawning.
    /// </summary>
    private int attackWaveCount;

    /// <summary>
    /// Returns the same Hashtable instance that Init builds, so callers see all skills of monsters,
    /// current player skills and equipped items.
    /// </summary>
    public Hashtable SkillDataSet
    {
        get
        {
            return skillDataSet;
        }
    }

    public bool InitedPool
    {
        get
        {
            return initedPool;
        }
    }

    /// <summary>
    /// Order matters. Init must fill waveDataSet before ResetTimeLeft and monsterSeriation read it,
    /// and monsterSeriation must fill moType and AllMidtable before Start calls initPool, which
    /// Unity runs after Awake.
    /// </summary>
    void Awake()
    {
        GlobalManager.InitInGamePreExist();
        Application.targetFrameRate = 60;
		for (int i=0;i<length;++i)
        {
            // Tile i goes at x = i times the untrimmed bounds width of the first ground prefab, at
            // z 6. With a width of 10 and length 3, tiles land at x 0, 10 and 20. Random.Range
            // with int arguments excludes 3, so the index is 0 to 2.
            Object.Instantiate(groundElem[Random.Range(0, 3)], new Vector3(i * groundElem[0].GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x, 0, 6), Quaternion.identity);
        }

        PlayerData playerData = this.Init();
        this.SpawnPlayer(playerData);
        // SindeScene and Boss levels are defended with a tower, and every other type runs as
        // offense on a timer. The same split recurs in Update, monsterGOInit, IfWinConditions,
        // IfLoseConditions and LoseImmediately.
        if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
        {
            InitTower(playerData);
        }
        else
        {
            // Scene1 has no case, so no chapter object is made for it. For the other scenes the
            // object is constructed and no reference to it is kept here.
            switch (this.scene)
            {
                case Scenes.Scene2:
                    new Chapter2Offense();
                    break;
                case Scenes.Scene3:
                    new Chapter3Offense();
                    break;
                case Scenes.Scene4:
                    new Chapter4Offense();
                    break;
                case Scenes.Scene5:
                    new Chapter5Offense();
                    break;
            }
            // ResetTimeLeft reads waveDataSet[0], so an offense level needs at least one wave by
            // this point.
            ResetTimeLeft();
        }
        
        //实例化怪物顺序
        monsterSeriation();
        GlobalManager.InitInGameCreate();
		GlobalManager.playerScript.Move();

        if (AwakeEvent != null)
        {
            AwakeEvent();
        }

        // The GUI receives the same playerData that Init returned, including the practice-level
        // overrides when those applied.
        GlobalManager.guiControllerScript.Init(playerData);

	}

    /// <summary>
    /// 读取关卡、波次、怪物、道具和技能数据
    /// </summary>
    /// <returns>玩家数据</returns>
    public PlayerData Init()
    {
        // Until the practice level is finished, every run is forced to level "ty01" in Scene1,
        // whatever LevelRunning held before.
        if (!Constant.IsFinishPracticeLevel)
        {
            LevelRunning.LevelID = "ty01";
            LevelRunning.SceneID = Scenes.Scene1;
        }
        levelId = LevelRunning.LevelID;
        scene = LevelRunning.SceneID;
        sceneId = scene.ToString();
        Debug.Log(LevelRunning.SceneID + "-" + LevelRunning.LevelID);

        monsterDataSet = new Hashtable();
        itemDataSet = new Hashtable();
        skillDataSet = new Hashtable();

        dataSystem = GameObject.FindGameObjectWithTag("DataManager").GetComponent<DataManageSystem>();
        // Player data comes from prefs by playerId. LevelSummarize and LevelLose fetch their own
        // fresh copy rather than reusing this one.
        PlayerData playerData = dataSystem.DB_GetPlayerDataFromPrefs(playerId);

        //练习关使用固定的装备和属性
        if (!Constant.IsFinishPracticeLevel)
        {
            // Fixed gear and stats for the practice level, changed only on this in-memory object.
            // Slot 0 is armor and slot 1 is weapon, as SpawnPlayer reads them.
            playerData.currentItemIDs[0] = "020";
            playerData.currentItemIDs[1] = "010";
            playerData.strength = 50;
            playerData.agility = 50;
            playerData.magic = 50;
            playerData.health = 50;
            playerData.wallArmor = 50;
            playerData.wallHealth = 50;
            playerData.assault = 50;
            playerData.earthquake = 50;
            playerData.tornado = 50;
            playerData.wrap = 50;
            // Each practice skill is added only when absent, so repeated runs never duplicate an
            // ID in currentSkillIDs.
            if (!playerData.currentSkillIDs.Contains("002"))
            {
                playerData.currentSkillIDs.Add("002");
            }
            if (!playerData.currentSkillIDs.Contains("003"))
            {
                playerData.currentSkillIDs.Add("003");
            }
            if (!playerData.currentSkillIDs.Contains("004"))
            {
                playerData.currentSkillIDs.Add("004");
            }
            if (!playerData.currentSkillIDs.Contains("005"))
            {
                playerData.currentSkillIDs.Add("005");
            }
        }

        // Item data is loaded only for unlocked items. An equipped item that is not unlocked is
        // therefore missing from itemDataSet and is skipped later with a log.
        foreach (string itemId in playerData.unLockItemIDs)
        {
            if (!itemDataSet.ContainsKey(itemId))
            {
                itemDataSet.Add(itemId, dataSystem.DB_GetItemData(itemId));
            }
        }

        levelData = dataSystem.DB_GetLevelData(levelId);
        // Waves are appended in the order levelData lists them, which sets the order in which they
        // play.
        foreach (string waveId in levelData.waveIDs)
        {
            waveDataSet.Add(dataSystem.DB_GetWaveData(waveId));
        }

        foreach (WaveData waveData in waveDataSet)
        {
            // ContainsKey deduplicates, so a monster that appears in several waves is loaded once.
            foreach (string monsterId in waveData.monsterIDs)
            {
                if (!monsterDataSet.ContainsKey(monsterId))
                {
                    monsterDataSet.Add(monsterId, dataSystem.DB_GetMonsterData(monsterId));
                }
            }
        }

        // Skill data comes from three sources: each loaded monster's skills, the player's current
        // skills, and the skills of equipped items. "-1" marks an empty slot and is skipped in the
        // last two.
        foreach (DictionaryEntry entry in monsterDataSet)
        {
            foreach (string skillId in ((MonsterData)entry.Value).skillIDs)
            {
                if (!skillDataSet.ContainsKey(skillId))
                {
                    skillDataSet.Add(skillId, dataSystem.DB_GetSkillData(skillId));
                }
            }
        }

        foreach (string skillId in playerData.currentSkillIDs)
        {
            if (skillId == "-1")
            {
                continue;
            }
            if (!skillDataSet.ContainsKey(skillId))
            {
                skillDataSet.Add(skillId, dataSystem.DB_GetSkillData(skillId));
            }
        }

        foreach (string itemId in playerData.currentItemIDs)
        {
            if (itemId == "-1")
            {
                continue;
            }

            // The Hashtable indexer returns null for an absent key and the cast keeps that null,
            // hence the check below.
            ItemData itemData = (ItemData)itemDataSet[itemId];
            if (itemData == null)
            {
                Debug.Log("The item:" + itemId + "is not in unLockItemIDs");
                continue;
            }

            foreach (string skillId in itemData.skillID)
            {
                if (skillId == "-1")
                {
                    continue;
                }
                if (!skillDataSet.ContainsKey(skillId))
                {
                    skillDataSet.Add(skillId, dataSystem.DB_GetSkillData(skillId));
                }
            }
        }

        // Death counters are cleared so that the counts LevelSummarize and LevelLose read cover
        // only this level.
        RoleManager.GetInstance().ResetDeaths();
        // GoNextWarning and IfWinConditions use this reference on offense levels, so it must be
        // set before Update runs.
        levelScreenChanging = GlobalManager.levelScreenChangingScript;
        Umeng.GA.StartLevel(LevelRunning.SceneID + "-" + LevelRunning.LevelID);
        return playerData;
    }

    /// <summary>
    /// Setting initedPool to false keeps Update idle until initPool finishes and sets it back to
    /// true.
    /// </summary>
    void Start()
    {
        initedPool = false;
        initPool();//初始化对象池
    }

    /// <summary>
    /// maxTimeLeft is the starting value of the offense countdown and timeLeft is what remains;
    /// Update lowers timeLeft and LoseImmediately zeroes it.
    /// </summary>
    protected float maxTimeLeft = 0f;
    protected float timeLeft = 0f;

    public float GetMaxTimeLeft()
    {
        return maxTimeLeft;
    }

    public float GetTimeLeft()
    {
        return timeLeft;
    }
    /// <summary>
    /// 重新设置外敌入侵时间
    /// </summary>
    public void ResetTimeLeft()
    {
        // A waveTime of -1 on the first wave means the default Constant.attackModelTime applies. A
        // waveTime of 90 gives timeLeft = maxTimeLeft = 90.
        if (waveDataSet[0].waveTime != -1)
        {
            timeLeft = waveDataSet[0].waveTime;
        }
        else
        {
            timeLeft = Constant.attackModelTime;
        }

        maxTimeLeft = timeLeft;
    }

    public void UpdateSceneBound()
    {
        // Forwards to every subscribed OnMoveBound and does nothing when there are no subscribers.
        if (MoveSceneBoundEvent != null)
        {
            MoveSceneBoundEvent();
        }
    }

    public void RegisterLevelBuilderExtener(LevelBuilderExtener entener)
    {
        // Each call subscribes the extender to all three events, so registering the same extender
        // twice makes each of its callbacks run twice per raise.
        AwakeEvent += new AwakeEventHandler(entener.OnAwake);
        UpdateEvent += new UpdateEventHandler(entener.OnUpdate);
        MoveSceneBoundEvent += new MoveSceneBoundEventHandler(entener.OnMoveBound);
    }

    void Update()
    {
        // Before the pool is ready no timers advance and no monster spawns, because initPool runs
        // in Start.
        if (!initedPool)
        {
            return;
        }
        if (timeScaleChangeDuration > 0)
        {
            // Unscaled time keeps this timer running while Time.timeScale is changed or 0.
            timeScaleTimer += Time.unscaledDeltaTime;
            if (timeScaleTimer >= timeScaleChangeDuration)
            {
                timeScaleChangeDuration = 0f;
                timeScalePriority = 0;
                timeScaleTimer = 0f;
                // Restores Constant.gameSpeed rather than 1 and clears the priority to 0, so the
                // next request with a positive priority takes effect.
                Time.timeScale = Constant.gameSpeed;
            }
        }
        levelTime += Time.deltaTime;
        // The countdown runs only on offense levels and only while the level is unresolved. It
        // stops at or just below 0, which IfLoseConditions treats as a loss.
        if (levelData.type == LevelType.Offense)
        {
            if ((!isSummarize) && (!isLose) && timeLeft > 0)
            {
                timeLeft -= Time.deltaTime;
            }
        }

        if (AllMonsterIDSequence.Count >= 1)
        {
            if (AllMonsterIDSequence[0].Count >= 1)
            {
                // A monster spawns only when at least 2 seconds of levelTime have passed since the
                // last spawn, spawning is enabled, and monsterTrans holds fewer than
                // Constant.maxMonsterCountInScene children. At most one spawns per frame, and at
                // the cap the queue waits until a monster leaves monsterTrans.
                if (levelTime - reFreshTime >= 2f && isSwapMonster && monsterTrans.childCount < Constant.maxMonsterCountInScene)
                {
                    reFreshTime = levelTime;
                    string monsterId = string.Empty;
                    monsterId = AllMonsterIDSequence[0][0];
                    // Remove by value drops the first matching entry; because the value is the
                    // head itself, this removes the head.
                    AllMonsterIDSequence[0].Remove(AllMonsterIDSequence[0][0]);
                    // The returned bool is not checked, so the ID leaves the queue even when
                    // SpawnMonsterRealTime declines to place it.
                    SpawnMonsterRealTime(monsterId);
                    wavaNum++;
                }
            }

            else if (monsterTrans.childCount == 0)
            {
                // A wave ends only when its queue is empty and monsterTrans has no children left.
                // Both lists drop their head together so their indices stay aligned.
                waveDataSet.Remove(waveDataSet[0]);
                AllMonsterIDSequence.Remove(AllMonsterIDSequence[0]);
                wavaNum = 0;
                waveTime = levelTime;
                // After the last wave nothing new starts. The next frame finds
                // AllMonsterIDSequence empty and moves on to the win check.
                if (waveDataSet.Count > 0)
                {
                    // Defense levels pick a spawn side and show its warning, while offense levels
                    // go through GoNextWarning, which may pause spawning.
                    if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
                    {
                        MonsterSPManager();
                    }
                    else
                    {
                        GoNextWarning();
                    }
                }
            }
        }
        else
        {
			// Win is checked only after every wave queue has been consumed. Defense needs
			// monsterTrans empty; offense needs the door destroyed.
			if (!isLose)
			{
				if (!isSummarize && IfWinConditions())
				{
					LevelSummarize(RoleManager.GetInstance().GetPlayerDeaths(), RoleManager.GetInstance().GetMonsterDeaths());
					isSummarize = true;
				}
			}
		}

        //if is rmb continue,then stop time
        if (IfLoseConditions() && isRmbContinue == 0)
        {
            // The first time the lose condition holds, time is frozen, the continue prompt is
            // shown and the state moves to -1 so the prompt appears once. The freeze also stops
            // the countdown, because Time.deltaTime is 0 at scale 0.
            Time.timeScale = 0.0f;
            timeScaleChangeDuration = timeScaleTimer = 0f;
            guiController.GetComponent<GUIController>().GOrmbContinue();
            isRmbContinue = -1;
        }

        // Once the choice has been made (state 1), the loss is committed only if the lose
        // condition still holds; otherwise the level goes on.
        if ((isRmbContinue == 1) && !isLose && IfLoseConditions())
        {
            LevelLose();
            isLose = true;
        }

        if (UpdateEvent != null)
        {
            UpdateEvent();
        }
    }

    /// <summary>
    /// Builds one new, inactive monster for the pool. monsterId must be in monsterDataSet, and
    /// prefabs "GamePrefabs/prb&lt;animName&gt;GO" and "...BA" must exist.
    /// </summary>
    private GameObject monsterGOInit(string monsterId)
    {
        MonsterData monsterData = (MonsterData)monsterDataSet[monsterId];
        if (monsterData == null)
        {
            Debug.LogError("Monster " + monsterId + " didn't exist in the data set!");
        }
        GameObject monstResource = Instantiate(Resources.Load("GamePrefabs/prb" + monsterData.animName + "GO", typeof(GameObject))) as GameObject;
        GameObject monstResourceBoneAnimation = Instantiate(Resources.Load("GamePrefabs/prb" + monsterData.animName + "BA", typeof(GameObject))) as GameObject;

        if (monstResource == null)
        {
            Debug.LogError("Role " + monsterData.animName + " didn't instantiated correctly!");
        }
        if (monstResource.collider.enabled == false)
        {
            monstResource.collider.enabled = true;
        }
        // Starts at the left spawn point; SpawnMonsterRealTime moves it to its real spawn position
        // each time it is taken from the pool.
        monstResource.transform.position = new Vector3(monsterSpawnPointL.position.x, monsterSpawnPointL.position.y, monsterSpawnPointL.position.z);

        monstResource.name = monsterId;

        // The bone animation is parented at local origin so the visuals follow the root object.
        monstResourceBoneAnimation.transform.parent = monstResource.transform;
        monstResourceBoneAnimation.transform.localPosition = new Vector3(0, 0, 0);

        BoneAnimation monstResourceBA = monstResourceBoneAnimation.GetComponent<BoneAnimation>();

        Monster roleScript = monstResource.AddComponent<Monster>();
        roleScript.Init(monsterData.attack, monsterData.armor, monsterData.hp, monsterData.mp, monsterData.mpRegen, monsterData.dodgeRate, monsterData.attSpeed, monsterData.speed, monsterData.criticlRate, monsterData.range, Size.Left, monstResourceBA, monsterId, monsterData);

		string mType = monsterData.animName;
		if (monsterData.type == MonsterType.Boss)
		{
			mType = "BOSS";
		}
		// For a non-boss animName "X" this gives
		// "hurt:snd_X_hurt;hit:snd_X_hit,snd_monster_hit;attack:snd_X_attack;die:snd_X_die".
		// Bosses use "BOSS" in place of their animName.
		roleScript.SetupAllSound("hurt:" + "snd_" + mType + "_hurt" + ";" + "hit:" + "snd_" + mType + "_hit" + ",snd_monster_hit" + ";" + "attack:" + "snd_" + mType + "_attack" + ";" + "die:" + "snd_" + mType + "_die");

        //add controller script
        monstResource.AddComponent<MonsterController>();

        // Both overloads run for each skill. Their script-name cases do not overlap, so each skill
        // adds at most one component, and a name neither one knows adds nothing.
        foreach (string skillId in monsterData.skillIDs)
        {
            SkillData skillData = (SkillData)this.SkillDataSet[skillId];
            if (skillData == null)
            {
                Debug.Log("The Monster without this skill:" + skillId + " skill id");
                continue;
            }
            this.BuildRoleSkill(monstResource, monstResourceBA, roleScript, skillData);
            this.BuildRoleSkill(monstResource, monstResourceBA, roleScript, skillData, monsterData);
        }

        // Only skills whose script name is Dizzy, Frozen, Poison, Thump or Weakness feed the orb
        // code, in the order of monsterData.skillIDs.
        List<string> skillcodes = new List<string>();
        foreach (string skillId in monsterData.skillIDs)
        {
            SkillData skillData = (SkillData)this.SkillDataSet[skillId];
            if (skillData == null)
            {
                Debug.Log("The Role without this skill:" + skillId + " skill id");
                continue;
            }

            switch (skillData.skillScriptName)
            {
                case "Dizzy":
                    skillcodes.Add("Dizzy");
                    break;

                case "Frozen":
                    skillcodes.Add("Frozen");
                    break;

                case "Poison":
                    skillcodes.Add("Poison");
                    break;

                case "Thump":
                    skillcodes.Add("Thump");
                    break;

                case "Weakness":
                    skillcodes.Add("Weakness");
                    break;

            }
        }

        roleScript.OrbCode = OrbHelper.BuildOrbCodeFromName(skillcodes);


        foreach (string aiId in monsterData.aiScriptNames)
        {
            switch (aiId)
            {
                case "AssassinAttack":
					// AssassinAttack is attached only on SindeScene and Boss levels; on other
					// levels the entry is ignored without a log.
					if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
					{
						roleScript.AddAi<AssassinAttack>();
					}
                    break;

                case "BossAdvBlinkSkill":
                    roleScript.AddAi<BossAdvBlinkSkill>();
                    break;
                case "BossAdvFrenzy":
                    roleScript.AddAi<BossAdvFrenzy>();
                    break;
                case "BossAdvReflect":
                    roleScript.AddAi<BossAdvReflect>();
                    break;
                case "BossAdvRegenerateSkill":
                    roleScript.AddAi<BossAdvRegenerateSkill>();
                    break;
                case "BossIcyWindSkill":
                    roleScript.AddAi<BossIcyWindSkill>();
                    break;
                case "BossImpactWave":
                    roleScript.AddAi<BossImpactWave>();
                    break;
                case "BossManaSuck":
                    roleScript.AddAi<BossManaSuck>();
                    break;
                case "BossSoulTrap":
                    roleScript.AddAi<BossSoulTrap>();
                    break;
                case "BossThunderboltSkill":
                    roleScript.AddAi<BossThunderboltSkill>();
                    break;
                case "BossThunderClap":
                    roleScript.AddAi<BossThunderClap>();
                    break;
                case "MasterBlink":
                    roleScript.AddAi<MasterBlink>();
                    break;
                case "MasterRegenerate":
                    roleScript.AddAi<MasterRegenerate>();
                    break;
                case "MTInvincible":
                    roleScript.AddAi<MTInvincible>();
                    break;
                case "RangedMove":
                    roleScript.AddAi<RangedMove>();
                    break;
                case "WarriorFrenzy":
                    roleScript.AddAi<WarriorFrenzy>();
                    break;
                // "-1" is an empty AI slot. Unknown names are logged and skipped, so the monster
                // still builds.
                case "-1":
                    break;

                default:
                    Debug.Log("Can't find this AI:" + aiId);
                    break;
            }
        }

        // Every monster gets TraceTarget after its listed AIs.
        roleScript.AddAi<TraceTarget>();
        if (monsterData.type == MonsterType.Boss)
        {
            // Bosses get these immunities with -1 passed as the duration argument.
            BuffFactory.AddBuffToRole<DizzyImmune>(roleScript, -1, null);
            BuffFactory.AddBuffToRole<FrozenImmune>(roleScript, -1, null);
            BuffFactory.AddBuffToRole<AdvFrozenImmune>(roleScript, -1, null);
            BuffFactory.AddBuffToRole<WeaknessImmune>(roleScript, -1, null);
        }
        AudioManager.SetupEmitter(monstResource, 1f, 4);
        // Deactivated so the pooled instance stays hidden until SpawnMonsterRealTime takes it.
        monstResource.SetActive(false);
        return monstResource;
    }

    /// <summary>
    /// Takes an instance for monsterId from the pool. If none is free, it builds one with
    /// monsterGOInit, hands it to the pool and asks again, so the pool grows by one past initPool's
    /// count. Returns true once the monster is parented, scaled, placed and re-initialized.
    /// </summary>
    public bool SpawnMonsterRealTime(string monsterId)
    {
        MonsterData monsterData = (MonsterData)monsterDataSet[monsterId];
        GameObject monsterGO = gamePool.SpawnRolePrefabs(monsterId);

        if (monsterGO == null)
        {
            gamePool.UnspawnRolePrefabs(monsterGOInit(monsterId));
            monsterGO = gamePool.SpawnRolePrefabs(monsterId);
        }
        Monster roleScript = monsterGO.GetComponent<Monster>();

        if (monsterGO.collider.enabled == false)
        {
            monsterGO.collider.enabled = true;
        }

        // These two exits come after the instance has been taken from the pool and its collider
        // enabled.
        if (null == monsterTrans)
        {
            return false;
        }

        if (manulStopSpawnMonster)
        {
            return false;
        }

        // NOTICE I don't test of this If the monster move with animation
        monsterGO.transform.parent = monsterTrans;
        // Normal monsters get scale 0.8 on x and y. A SmallBoss gets 1 when its animName from
        // index 3 on equals "BOSS" and 1.2 otherwise. Every other type gets 1.
        if (monsterData.type == MonsterType.Normal)
        {
            monsterGO.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        }
        else if (monsterData.type == MonsterType.SmallBoss)
        {
            if (monsterData.animName.Substring(3) == "BOSS")
            {
                monsterGO.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                monsterGO.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
        else
        {
            monsterGO.transform.localScale = new Vector3(1, 1, 1);
        }

        // x is the chosen spawn point's x plus a random 0 to 200, while y and z always come from
        // the right point. Up picks the left or right point with even odds.
        switch (monsterSpawnSize)
        {
            case Size.Up:
                if (Random.value > 0.5)
                {
                    monsterGO.transform.position = new Vector3(monsterSpawnPointL.position.x + Random.value * 200, monsterSpawnPointR.position.y, monsterSpawnPointR.position.z);
                }
                else
                {
                    monsterGO.transform.position = new Vector3(monsterSpawnPointR.position.x + Random.value * 200, monsterSpawnPointR.position.y, monsterSpawnPointR.position.z);
                }
                break;

            case Size.Left:
                monsterGO.transform.position = new Vector3(monsterSpawnPointL.position.x + Random.value * 200, monsterSpawnPointR.position.y, monsterSpawnPointR.position.z);
                break;

            case Size.Right:
                monsterGO.transform.position = new Vector3(monsterSpawnPointR.position.x + Random.value * 200, monsterSpawnPointR.position.y, monsterSpawnPointR.position.z);
                break;
        }

        // This line may issue bug, if the Monster has a timer with it
        roleScript.Init(roleScript.AttPower, roleScript.Armor, roleScript.MaxHp, roleScript.MaxMp, roleScript.MpRegen, roleScript.DodgeRate, roleScript.AttSpeed, roleScript.Speed, roleScript.CriticalRate, roleScript.AttRange, roleScript.FaceDir);
        
        // The rigidbody check guards turning the collider on.
        if (roleScript.rigidbody != null)
        {
            roleScript.collider.enabled = true;
        }

        // Each Boss or SmallBoss spawn starts the looping boss music.
        if (roleScript.MonsterData.type == MonsterType.Boss || roleScript.MonsterData.type == MonsterType.SmallBoss)
        {
            GlobalManager.audio_listenerScript.bgmPlay("mus_bgm_05", true);
        }

        return true;
    }

    /// <summary>
    /// Handles skills shared by heroes and monsters. The case adds the matching component to
    /// roleGO, initializes it (mostly from skillData's mp cost and cooldown, with fixed animation
    /// clip names for the animated ones) and appends it to role.ListSkill. An unknown script name
    /// changes nothing.
    /// </summary>
    public void BuildRoleSkill(GameObject roleGO, BoneAnimation roleBoneAnimation, Character role, SkillData skillData)
    {
        switch (skillData.skillScriptName)
        {
            case "BlinkSkill":
                {
                    BlinkSkill blinkSkill = roleGO.AddComponent<BlinkSkill>();
                    blinkSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(blinkSkill);
                }
                break;

            case "FrenzySkill":
                {
                    FrenzySkill frenzySkill = roleGO.AddComponent<FrenzySkill>();
                    frenzySkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(frenzySkill);
                }
                break;

            case "ImmortalSkill":
                {
                    ImmortalSkill immortalSkill = roleGO.AddComponent<ImmortalSkill>();
                    // skillData.a is parsed with float.Parse, so a text that is not a number
                    // throws a FormatException here.
                    immortalSkill.Init(role, skillData.mpCost, skillData.coldDown, float.Parse(skillData.a));
                    role.ListSkill.Add(immortalSkill);
                }
                break;

            case "InvincibleSkill":
                {
                    InvincibleSkill invincibleSkill = roleGO.AddComponent<InvincibleSkill>();
                    invincibleSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(invincibleSkill);
                }
                break;

            case "InvisibleSkill":
                {
                    InvisibleSkill invisibleSkill = roleGO.AddComponent<InvisibleSkill>();
                    invisibleSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(invisibleSkill);
                }
                break;

            case "IronBodySkill":
                {
                    IronBodySkill ironBodySkill = roleGO.AddComponent<IronBodySkill>();
                    ironBodySkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(ironBodySkill);
                }
                break;

            case "ReflectSkill":
                {
                    ReflectSkill reflectSkill = roleGO.AddComponent<ReflectSkill>();
                    reflectSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(reflectSkill);
                }
                break;

            case "RegenerateSkill":
                {
                    RegenerateSkill regenerateSkill = roleGO.AddComponent<RegenerateSkill>();
                    regenerateSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(regenerateSkill);
                }
                break;

            case "AdvBlinkSkill":
                {
                    AdvBlinkSkill advBlinkSkill = roleGO.AddComponent<AdvBlinkSkill>();
                    advBlinkSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(advBlinkSkill);
                }
                break;
            case "AdvFrenzySkill":
                {
                    AdvFrenzySkill advFrenzySkill = roleGO.AddComponent<AdvFrenzySkill>();
                    advFrenzySkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(advFrenzySkill);
                }
                break;
            case "AdvReflectSkill":
                {
                    AdvReflectSkill advReflectSkill = roleGO.AddComponent<AdvReflectSkill>();
                    advReflectSkill.Init(role, roleBoneAnimation, "skill01", skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(advReflectSkill);

                }
                break;
            case "AdvRegenerateSkill":
                {
                    AdvRegenerateSkill advRegenerateSkill = roleGO.AddComponent<AdvRegenerateSkill>();
                    advRegenerateSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(advRegenerateSkill);
                }
                break;

            case "IcyWindSkill":
                {
                    IcyWindSkill icyWindSkill = roleGO.AddComponent<IcyWindSkill>();
                    icyWindSkill.Init(role, roleBoneAnimation, "skill03", skillData.mpCost, skillData.coldDown, "prbMonsterEffect", "collider", "bossskill_04_02_01");
                    role.ListSkill.Add(icyWindSkill);
                }
                break;

            case "ImpactWaveSkill":
                {
                    ImpactWaveSkill impactWaveSkill = roleGO.AddComponent<ImpactWaveSkill>();
                    impactWaveSkill.Init(role, roleBoneAnimation, "collider", "skill02", skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(impactWaveSkill);
                }
                break;

            case "ManaSuckSkill":
                {
                    ManaSuckSkill manaSuckSkill = roleGO.AddComponent<ManaSuckSkill>();
                    manaSuckSkill.Init(role, roleBoneAnimation, "collider", "skill00", skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(manaSuckSkill);
                }
                break;

            case "SoulTrapSkill":
                {
                    SoulTrapSkill soulTrapSkill = roleGO.AddComponent<SoulTrapSkill>();
                    soulTrapSkill.Init(role, roleBoneAnimation, "skill01", skillData.mpCost, skillData.coldDown, "prbMonsterEffect", "collider", "bossskill_05_02");
                    role.ListSkill.Add(soulTrapSkill);
                }
                break;

            case "ThunderboltSkill":
                {
                    ThunderboltSkill thunderboltkSkill = roleGO.AddComponent<ThunderboltSkill>();
                    thunderboltkSkill.Init(role, roleBoneAnimation, "collider", "skill02", skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(thunderboltkSkill);
                }
                break;

            case "ThunderClapSkill":
                {
                    ThunderClapSkill thunderClapSkill = roleGO.AddComponent<ThunderClapSkill>();
                    thunderClapSkill.Init(role, roleBoneAnimation, "collider", "skill", skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(thunderClapSkill);
                }
                break;

            case "NormalAttackSkill":
                {
                    NormalAttackSkill normalAttackSkill = roleGO.AddComponent<NormalAttackSkill>();
                    normalAttackSkill.Init(role, roleBoneAnimation, "collider", "attack", skillData.mpCost);
                    role.ListSkill.Add(normalAttackSkill);
                }
                break;
            // VIP的技能是反射，每次战斗开启反射技能
            case "AomorReflectSkill":
                {
                    AomorReflectSkill aomorReflectSkill = roleGO.AddComponent<AomorReflectSkill>();
                    aomorReflectSkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(aomorReflectSkill);
                }
                break;
            // VIP狂暴防御
            case "ArmorFrenzySkill":
                {
                    ArmorFrenzySkill ArmorFrenzySkill = roleGO.AddComponent<ArmorFrenzySkill>();
                    ArmorFrenzySkill.Init(role, skillData.mpCost, skillData.coldDown);
                    role.ListSkill.Add(ArmorFrenzySkill);
                }
                break;
        }
    }

    /// <summary>
    /// Monster-only normal attacks whose effect names come from the monster's animName. For
    /// animName "X", the ranged attack uses "prbXAttack" and the magic attack uses "XAttack".
    /// </summary>
    public void BuildRoleSkill(GameObject roleGO, BoneAnimation roleBoneAnimation, Character role, SkillData skillData, MonsterData monsterData)
    {
        switch (skillData.skillScriptName)
        {
            case "RemoteNormalAttackSkill":
                {
                    RemoteNormalAttackSkill remoteNormalAttackSkill = roleGO.AddComponent<RemoteNormalAttackSkill>();
                    remoteNormalAttackSkill.Init(role, roleBoneAnimation, "attack", skillData.mpCost, "prb" + monsterData.animName + "Attack");
                    role.ListSkill.Add(remoteNormalAttackSkill);
                }
                break;

            case "MagicNormalAttackSkill":
                {
                    MagicNormalAttackSkill magicNormalAttackSkill = roleGO.AddComponent<MagicNormalAttackSkill>();
                    magicNormalAttackSkill.Init(role, roleBoneAnimation, "attack", skillData.mpCost,"prbMagicAttackEffect","collider", monsterData.animName + "Attack");
                    role.ListSkill.Add(magicNormalAttackSkill);
                }
                break;
        }
    }


    /// <summary>
    /// Hero-only skills. Mp cost comes from each skill's static GetMP applied to the player's
    /// attribute level, not from skillData.mpCost, and that level is also passed to Init.
    /// </summary>
    public void BuildRoleSkill(GameObject roleGO, BoneAnimation roleBoneAnimation, Character role, SkillData skillData, PlayerData playerData)
    {
        int mp = 0;
        switch (skillData.skillScriptName)
        {
            case "RollSkill":
                {
                    RollSkill rollSkill = roleGO.AddComponent<RollSkill>();
                    // Roll takes fixed arguments 0 and 3 in place of the skill data's values.
                    rollSkill.Init(role, roleBoneAnimation, "roll", 0, 3);
                    role.ListSkill.Add(rollSkill);
                }
                break;

            case "WrapSkill":
                {
                    WrapSkill wrapSkill = roleGO.AddComponent<WrapSkill>();
                    mp = WrapSkill.GetMP(playerData.wrap);
                    wrapSkill.Init(role, mp, skillData.coldDown,playerData.wrap);
                    role.ListSkill.Add(wrapSkill);
                }
                break;

            case "AssaultSkill":
                {
                    AssaultSkill assaultSkill = roleGO.AddComponent<AssaultSkill>();
                    string ani = "skill 02_01_";
					// Below 30 picks lv1, 30 to 39 picks lv4, and 40 or more picks lv5; assault 35
					// gives "skill 02_01_lv4".
					if (playerData.assault < 30)
					{
						ani += "lv1";
					}
					else if(playerData.assault < 40)
					{
						ani += "lv4";
					}
					else
					{
						ani += "lv5";
					}
                    mp = AssaultSkill.GetMP(playerData.assault);
                    assaultSkill.Init(role, roleBoneAnimation, "collider", ani, mp, skillData.coldDown, playerData.assault);
                    role.ListSkill.Add(assaultSkill);
                }
                break;

            case "EarthquakeSkill":
                {
                    EarthquakeSkill earthquakeSkill = roleGO.AddComponent<EarthquakeSkill>();
                    string ani = "skill 03_lv";
					// Uses the same thresholds, with the number appended as text; earthquake 45
					// gives "skill 03_lv5".
					if (playerData.earthquake < 30)
					{
						ani += 1;
					}
					else if (playerData.earthquake < 40)
					{
						ani += 4;
					}
					else
					{
						ani += 5;
					}
                    mp = EarthquakeSkill.GetMP(playerData.earthquake);
                    earthquakeSkill.Init(role, roleBoneAnimation, "collider", ani, mp, skillData.coldDown, playerData.earthquake);
                    role.ListSkill.Add(earthquakeSkill);
                }
                break;

            case "TornadoSkill":
                {


                    TornadoSkill tornadoSkill = roleGO.AddComponent<TornadoSkill>();
                    mp = TornadoSkill.GetMP(playerData.tornado);
                    tornadoSkill.Init(role, roleBoneAnimation, "collider", "skill 04", mp, skillData.coldDown, playerData.tornado);
                    role.ListSkill.Add(tornadoSkill);
                }
                break;
        }
    }

    /// <summary>
    /// Creates the hero at playerSpawnPoint with base attributes, equipped items and skills, then
    /// adds the controller. It always returns true.
    /// </summary>
    public bool SpawnPlayer(PlayerData playerData)
    {
        GameObject heroResource = Instantiate(Resources.Load("GamePrefabs/prbHeroGO", typeof(GameObject))) as GameObject;
        GameObject heroResourceBoneAnimation = Instantiate(Resources.Load("GamePrefabs/prbHeroBA", typeof(GameObject))) as GameObject;


        heroResource.transform.position = playerSpawnPoint.position;

        heroResourceBoneAnimation.transform.parent = heroResource.transform;
        heroResourceBoneAnimation.transform.localPosition = new Vector3(0, 0, 0);

        BoneAnimation heroResourceBA = heroResourceBoneAnimation.GetComponent<BoneAnimation>();

        Player roleScript = heroResource.AddComponent<Player>();

        // Slot 0 supplies the armor texture and slot 1 the weapon texture, matching the practice
        // overrides in Init.
        Texture armor = Resources.Load("armor_" + playerData.currentItemIDs[0]) as Texture;
        Texture weapon = Resources.Load("weapon_" + playerData.currentItemIDs[1]) as Texture;

        PlayerAttribute playerAttribute = new PlayerAttribute();
        // The new PlayerAttribute is replaced at once by Constant.PlayerBaseAttribute; item
        // bonuses are applied afterward through AddItem.
        playerAttribute = Constant.PlayerBaseAttribute;
		roleScript.Init(playerAttribute.attPower, playerAttribute.armor, playerAttribute.hp, playerAttribute.mp, playerAttribute.mpRegen, playerAttribute.dodgeRate, playerAttribute.attSpeed, playerAttribute.speed, playerAttribute.criticalRate, playerAttribute.attRange, Size.Right, heroResourceBA, armor, weapon, playerData);
		roleScript.SetupAllSound("hurt:snd_Player_hurt;hit:snd_Player_hit;die:snd_Player_die");

        //Add Skill to Player
        List<string> skillIDs = new List<string>();
        // The skill list starts with the current skills and gains each equipped item's skills.
        skillIDs.AddRange(playerData.currentSkillIDs);

        foreach (string id in playerData.currentItemIDs)
        {
            if (id.Equals("-1"))
            {
                continue;
            }

            ItemData itemData = (ItemData)itemDataSet[id];
            if (itemData == null)
            {
                Debug.Log("This item not in unLockItemList:" + id);
                continue;
            }

            Item item = new Item(itemData.type, itemData.attack, itemData.armor, itemData.drinkBlood, itemData.criticalRate, itemData.speed, itemData.attackSpeed, itemData.mpRegen, itemData.hp, itemData.skillID);
            roleScript.AddItem(item);
            // Each item removes only one "-1" placeholder. Any "-1" left over is absent from
            // SkillDataSet, because Init skips it, so it is logged and skipped below.
            skillIDs.Remove("-1");
            skillIDs.AddRange(item.SkillID);
        }

        //Add skill to role 
        foreach (string skillId in skillIDs)
        {
            SkillData skillData = (SkillData)this.SkillDataSet[skillId];
            if (skillData == null)
            {
                Debug.Log("The Role without this skill:" + skillId + " skill id");
                continue;
            }
            // The shared overload handles common skills and the PlayerData overload handles hero
            // skills; their cases do not overlap.
            this.BuildRoleSkill(heroResource, heroResourceBA, roleScript, skillData);
            this.BuildRoleSkill(heroResource, heroResourceBA, roleScript, skillData, playerData);
        }

        List<string> skillcodes = new List<string>();
        foreach (string skillId in skillIDs)
        {
            SkillData skillData = (SkillData)this.SkillDataSet[skillId];
            if (skillData == null)
            {
                Debug.Log("The Role without this skill:" + skillId + " skill id");
                continue;
            }

            switch (skillData.skillScriptName)
            {
                case "Dizzy":
                    skillcodes.Add("Dizzy");
                    break;

                case "Frozen":
                    skillcodes.Add("Frozen");
                    break;

                case "Poison":
                    skillcodes.Add("Poison");
                    break;

                case "Thump":
                    skillcodes.Add("Thump");
                    break;

                case "Weakness":
                    skillcodes.Add("Weakness");
                    break;

            }
        }

        // The orb code uses the same five status names as monsters, collected in skill-list order.
        roleScript.OrbCode = OrbHelper.BuildOrbCodeFromName(skillcodes);

        //Add controller script
        heroResource.AddComponent<HeroController>();

        AudioManager.SetupEmitter(heroResource, 1f, 4);
        return true;
    }

    /// <summary>
    /// Builds the defended tower. Its animation prefab name ends in the scene ordinal plus 1 as two
    /// digits, so Scene1 (ordinal 0) loads "prbTowerBA01".
    /// </summary>
    public void InitTower(PlayerData playerData)
    {
        GameObject towerResource = Instantiate(Resources.Load("GamePrefabs/prbTowerGO", typeof(GameObject))) as GameObject;
        GameObject towerResourceBoneAnimation = Instantiate(Resources.Load("GamePrefabs/prbTowerBA" + string.Format("{0:D2}", (int)LevelRunning.SceneID + 1), typeof(GameObject))) as GameObject;


        towerResourceBoneAnimation.transform.parent = towerResource.transform;
        towerResourceBoneAnimation.transform.localPosition = new Vector3(0, 0, 0);

        BoneAnimation towerResourceBA = towerResourceBoneAnimation.GetComponent<BoneAnimation>();

        towerRole = towerResource.AddComponent<Tower>();
        // The tower has 2000 hp and zero for every other stat, and faces left. IfLoseConditions
        // reads its Hp through towerRole.
        towerRole.Init(0, 0, 2000, 0, 0, 0, 0, 0, 0, 0, Size.Left, towerResourceBA, playerData);
		towerRole.SetupAllSound("hurt:" + "snd_tower_hurt" + ";" + "die:snd_tower_die");
        // Knock-back and debuff immunities are added with -1 passed as the duration argument.
        BuffFactory.AddBuffToRole<BeKnockImmune>(towerRole, -1, null);
        BuffFactory.AddBuffToRole<DeBuffImmune>(towerRole, -1, null);
        AudioManager.SetupEmitter(towerResource, 1f, 4);
    }

    /// <summary>
    /// 昼夜初始化，背景音乐等
    /// </summary>
    private void InitDayNight()
    {
        // Called from initPool once the pool is ready. It needs a camera tagged MainCamera with
        // children named "sun" and "sky".
        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        if (timeOf == LevelBuilder.TimeOf.Auto)
        {
            if (UnityEngine.Random.value > 0.5)
            {
                timeOf = LevelBuilder.TimeOf.DAY;
            }
            else
            {
                timeOf = LevelBuilder.TimeOf.NIGHT;
            }
        }
        audioLis = GlobalManager.audio_listenerScript;
        if (timeOf == LevelBuilder.TimeOf.NIGHT)
        {
            // Night swaps the sun and sky sprites, shows the night clouds and loops night music.
            // Day shows the day clouds and loops day music.
            audioLis.InitFOH();
            audioLis.bgmPlay("mus_bgm_02", true);

            GameObject sun = mainCamera.transform.FindChild("sun").gameObject;
            sun.GetComponent<tk2dSprite>().spriteId = 21;

            GameObject sky = mainCamera.transform.FindChild("sky").gameObject;
            sky.GetComponent<tk2dSlicedSprite>().spriteId = 24;

            NightCloud.SetActive(true);
        }
        else
        {
            audioLis.InitFOH();
            audioLis.bgmPlay("mus_bgm_01", true);
            DayCloud.SetActive(true);
        }
    }

    /// <summary>
    ///判断这一关是否有魔头怪物BRAVO,进入战斗前提示
    /// </summary>
    /// <returns>返回真代表打开了魔头怪物</returns>
    public bool BravoWarning()
    {
        // Offense levels never warn. Otherwise each wave's monster IDs are parsed as integers, up
        // to that wave's rates count, and any ID from 43 to 48 inclusive returns true; "045"
        // parses to 45 and triggers it. Text that cannot be parsed yields 0.
        if (levelData.type == LevelType.Offense)
        {
            return false;
        }
        for (int i = 0; i < waveDataSet.Count; i++)
        {
            for (int j = 0; j < waveDataSet[i].rates.Count; j++)
            {
                int monsterIdNumber;
                int.TryParse(waveDataSet[i].monsterIDs[j], out monsterIdNumber);

                if ((monsterIdNumber >= 43) && (monsterIdNumber <= 48))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 安排怪物顺序，得到中间变量。
    /// </summary>
    private void monsterSeriation()
    {
        // Builds, for each wave in order, its spawn queue and a per-type count table, and records
        // each type that appears in moType. initPool uses the tables and Update uses the queues.
        for (int i = 0; i < waveDataSet.Count; i++)
        {
            Dictionary<string, int> midTable = new Dictionary<string, int>();
            List<string> monsterIDSequence = new List<string>();
            // Random waves draw monsterNum monsters. Other waves use rates as repeat counts for
            // the matching monster IDs.
            if (waveDataSet[i].type == WaveType.Random)
            {
                for (int j = 0; j < waveDataSet[i].monsterNum; j++)
                {
                    string monsterId = string.Empty;
                    float per = Random.value;
                    for (int k = 0; k < waveDataSet[i].rates.Count; k++)
                    {
                        // Cumulative pick. With rates 0.3 and 0.7 and a draw of 0.5, the first
                        // test fails and 0.5 becomes 0.2, which is at most 0.7, so monsterIDs[1]
                        // is chosen.
                        if (per <= waveDataSet[i].rates[k])
                        {
                            monsterId = waveDataSet[i].monsterIDs[k];

                            if (midTable.ContainsKey(monsterId))
                            {
                                midTable[monsterId]++;
                            }
                            else
                            {
                                midTable.Add(monsterId, 1);
                            }

                            if (!moType.Contains(monsterId))
                            {
                                moType.Add(monsterId);
                            }
                            break;
                        }
                        else
                        {
                            per -= waveDataSet[i].rates[k];
                        }
                    }
                    monsterIDSequence.Add(monsterId);
                }
            }
            else
            {
                for (int j = 0; j < waveDataSet[i].rates.Count; j++)
                {
                    string monsterId = waveDataSet[i].monsterIDs[j];
                    // rates[j] is treated as a count: 2 adds the ID twice, and 2.5 adds it three
                    // times because k = 0, 1 and 2 all fall below 2.5.
                    for (int k = 0; k < waveDataSet[i].rates[j]; k++)
                    {
                        monsterIDSequence.Add(monsterId);
                        if (midTable.ContainsKey(monsterId))
                        {
                            midTable[monsterId]++;
                        }
                        else
                        {
                            midTable.Add(monsterId, 1);
                        }

                        if (!moType.Contains(monsterId))
                        {
                            moType.Add(monsterId);
                        }
                    }
                }
            }
            AllMonsterIDSequence.Add(monsterIDSequence);
            AllMidtable.Add(midTable);
        }
    }

    /// <summary>
    /// 给对象池分配实例化的内存，计算并对当关每波中的每种怪物取最大可能的数量来实例化
    /// </summary>
    private void initPool()
    {
        // Sizes the pool by each monster type's largest count in any single wave, not the level
        // total. A type with 3 in wave one and 5 in wave two gets 5 prebuilt instances.
        gamePool = GlobalManager.gamePoolScript;
        for (int i = 0; i < moType.Count; i++)
        {
            int max = 0;
            for (int j = 0; j < AllMidtable.Count; j++)
            {
                string tem = moType[i];
                if (AllMidtable[j].ContainsKey(tem))
                {
                    if (AllMidtable[j][tem] > max)
                    {
                        max = AllMidtable[j][tem];
                    }
                }
                // The entry is rewritten on each pass of j, so after the last wave it holds the
                // maximum across all waves.
                if (!moIDMaxNum.ContainsKey(moType[i]))
                {
                    moIDMaxNum.Add(moType[i], max);
                }
                else
                {
                    moIDMaxNum[moType[i]] = max;
                }
            }
        }

        for (int i = 0; i < moType.Count; i++)
        {
            MonsterData moData = (MonsterData)monsterDataSet[moType[i]];
            // Each type's pool is reserved, then filled with exactly that many prebuilt inactive
            // monsters from monsterGOInit.
            gamePool.InitRolePrefabs(moType[i], moIDMaxNum[moType[i]]);
            for (int j = 0; j < moIDMaxNum[moType[i]]; j++)
            {
                gamePool.UnspawnRolePrefabs(monsterGOInit(moType[i]));
            }
            // Listed monster IDs also get extra effect prefabs, as many as that monster's maximum
            // count. Unlisted IDs add none.
            switch(moType[i])
            {
                case "013":
                    gamePool.InitPrefabs("prbLV1RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "014":
                    gamePool.InitPrefabs("prbLV1RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "015":
                    gamePool.InitPrefabs("prbLV2RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "016":
                    gamePool.InitPrefabs("prbLV2RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "017":
                    gamePool.InitPrefabs("prbLV3RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "018":
                    gamePool.InitPrefabs("prbLV3RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "019":
                    gamePool.InitPrefabs("prbLV4RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "020":
                    gamePool.InitPrefabs("prbLV4RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "021":
                    gamePool.InitPrefabs("prbLV5RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "022":
                    gamePool.InitPrefabs("prbLV5RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "023":
                    gamePool.InitPrefabs("prbLV6RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "024":
                    gamePool.InitPrefabs("prbLV6RemoteAttack", moIDMaxNum[moType[i]], true);
                    break;
                case "033":
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "034":
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "035":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "036":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "037":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "038":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "039":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "040":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "041":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "042":
                    gamePool.InitPrefabs("prbMagicAttackEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "049":
                    gamePool.InitPrefabs("prbMonsterEffect", moIDMaxNum[moType[i]], true);
                    break;
                case "050":
                    gamePool.InitPrefabs("prbMonsterEffect", moIDMaxNum[moType[i]], true);
                    break;
                case "051":
                    gamePool.InitPrefabs("prbMonsterEffect", moIDMaxNum[moType[i]], true);
                    break;
                case "052":
                    gamePool.InitPrefabs("prbMonsterEffect", moIDMaxNum[moType[i]], true);
                    gamePool.InitPrefabs("prbOtherAnimation", moIDMaxNum[moType[i]], true);
                    break;
                case "053":
                    gamePool.InitPrefabs("prbMonsterEffect", moIDMaxNum[moType[i]], true);
                    break;

            }
            // Runs once for each monster type, inside the loop, and not at all when the level has
            // no monsters.
            BoneAnimEffectEmitter.Init();
        }
        
        // Shared hero and hit effects are pooled in fixed counts, independent of the level's
        // monsters.
        gamePool.InitPrefabs("prbOtherAnimation", 5, false);
        gamePool.InitPrefabs("prbHeroSkillEffect", 2, false);
        gamePool.InitPrefabs("prbHeroEffect", 2, false);
        gamePool.InitPrefabs("prbAttackHitEffect", 20, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_01_lv1", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_01_lv2", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_01_lv4", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_01_lv5", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_03_lv1", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_03_lv2", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_03_lv3", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_03_lv4", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_03_lv5", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_04_lv1", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_04_lv2", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_04_lv3", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_04_lv4", 1, false);
        gamePool.InitPrefabs("prbHeroSkillEffect_04_lv5", 1, false);
        // Update starts working on the next frame; time scale is set to 1 here, not
        // Constant.gameSpeed.
        initedPool = true;
        Time.timeScale = 1.0f;

        this.guiController.GetComponent<GUIController>().DeleteLoadingGO();

        InitDayNight();
        //beginPlot,return true it will be scripted 
        //return false turn to normal init.
        if (!BeginPlot())
        {
            if (BravoWarning())
            {
                List<string> curWaveMessage = new List<string>();
                curWaveMessage.Add("有一波怪物正悄悄潜入村庄");
                GuiMessageHelper.GUIMessage(curWaveMessage, 1.0f, 0.2f);
            }
            if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
            {
                MonsterSPManager();
            }
            else
            {
                // The first offense wave comes from the right with spawning allowed, since it does
                // not pass through GoNextWarning.
                monsterSpawnSize = Size.Right;
                this.guiController.GetComponent<GUIController>().showUIWarning(Size.Right);


            }
            if(!Constant.IsFinishTeach03 || !Constant.IsFinishTeach04)
            {
                GameObject anchor = GameObject.Find("Anchor");
                GameObject heroteach = Instantiate(Resources.Load("GamePrefabs/PanelTeach", typeof(GameObject))) as GameObject;
                heroteach.transform.parent = anchor.transform;
                heroteach.transform.localPosition = new Vector3(0, 0, -3);
                heroteach.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// 怪物生成管理
    /// </summary>
    private void MonsterSPManager()
    {
        // Only when random sides are enabled: a draw above 2/3 picks Left, above 1/3 picks Right,
        // and the rest pick Up. Otherwise the current monsterSpawnSize stays.
        if (RandomMonsterSpawnSize == true)
        {
            float value = Random.value;
            if (value > 0.66666666f)
            {
                monsterSpawnSize = Size.Left;
            }
            else if (value > 0.33333333f)
            {
                monsterSpawnSize = Size.Right;
            }
            else
            {
                monsterSpawnSize = Size.Up;
            }
        }

        // Up warns on both sides because SpawnMonsterRealTime may place each monster at either
        // point.
        switch (monsterSpawnSize)
        {
            case Size.Up:
                this.guiController.GetComponent<GUIController>().showUIWarning(Size.Left);
                this.guiController.GetComponent<GUIController>().showUIWarning(Size.Right);
                break;

            case Size.Left:
                this.guiController.GetComponent<GUIController>().showUIWarning(Size.Left);
                break;

            case Size.Right:
                this.guiController.GetComponent<GUIController>().showUIWarning(Size.Right);
                break;
        }
    }

    /// <summary>
    /// 外敌入侵下一波提示，前两波暂停出怪并打开入口。
    /// </summary>
    private void GoNextWarning()
    {

        // Offense waves after the first always come from the right. attackWaveCount counts calls,
        // so waves two and three (counts 1 and 2) pause spawning and open the entrance, and from
        // wave four (count 3) spawning resumes.
        monsterSpawnSize = Size.Right;


        attackWaveCount++;
        if (attackWaveCount < 3)
        {
            SetSwapMonster(false);

            levelScreenChanging.SetEntrence(true);
        }
        else
        {
            SetSwapMonster(true);
        }
        this.guiController.GetComponent<GUIController>().SetGoNext(true);

    }

    /// <summary>
    /// Assigned in Init from GlobalManager; offense levels use it for the entrance and the door win
    /// check.
    /// </summary>
    public LevelScreenChanging levelScreenChanging;

    /// <summary>
    /// 判断是否需要前置播放剧情
    /// </summary>
    /// <returns></returns>
    private bool BeginPlot()
    {
        // Only level "001" opens the plot, under the "Anchor" object. Returning true tells
        // initPool to skip the start-of-level warnings.
        if (LevelRunning.LevelID == "001")
        {
            GameObject anchor = GameObject.Find("Anchor");
            GameObject heroPlot = Instantiate(Resources.Load("GamePrefabs/PanelPlot", typeof(GameObject))) as GameObject;
            heroPlot.transform.parent = anchor.transform;
            heroPlot.transform.localPosition = new Vector3(0, 0, -3);
            heroPlot.transform.localScale = new Vector3(1, 1, 1);
            return true;
        }
        return false;
    }

    public void afterPlot()
    {

            // Runs MonsterSPManager regardless of level type, then the hidden-wave message with a
            // first argument of 5.0f instead of the 1.0f initPool uses.
            MonsterSPManager();
            if (BravoWarning())
            {
                List<string> curWaveMessage = new List<string>();
                curWaveMessage.Add("有一波怪物正悄悄潜入村庄");
                GuiMessageHelper.GUIMessage(curWaveMessage, 5.0f, 0.2f);
            }

    }

    /// <summary>
    /// 判断是否赢得游戏，攻城关卡为怪物全部死亡，防守关卡防线被突破。
    /// </summary>
    /// <returns>是否赢得游戏</returns>
    private bool IfWinConditions()
    {
        // Defense wins once monsterTrans has no children. Offense wins when
        // levelScreenChanging.DestroyDoor returns true.
        if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
        {
            return monsterTrans.childCount <= 0;
        }
        else
        {
            return levelScreenChanging.DestroyDoor();
        }
    }

    /// <summary>
    /// 判断是否输得游戏，攻城关卡为防线被突破，防守关卡为规定时间未成功。
    /// </summary>
    /// <returns>是否输得游戏</returns>
    private bool IfLoseConditions()
    {
        if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
        {
            // towerRole is set only by InitTower, which Awake calls for exactly these level types.
            return towerRole.Hp <= 0;
        }
        else
        {
            return timeLeft <= 0;
        }
    }

    /// <summary>
    /// 游戏赢的统计
    /// </summary>
    public void LevelSummarize(int roleDeaths, List<string> monsterDeaths)
    {
		// Level "010" also opens the plot panel; the summary still runs in full.
		if (LevelRunning.LevelID == "010")
		{
			GameObject anchor = GameObject.Find("Anchor");
			GameObject heroPlot = Instantiate(Resources.Load("GamePrefabs/PanelPlot", typeof(GameObject))) as GameObject;
			heroPlot.transform.parent = anchor.transform;
			heroPlot.transform.localPosition = new Vector3(0, 0, -3);
			heroPlot.transform.localScale = new Vector3(1, 1, 1);
		}


        // Progress is applied to a fresh copy from prefs and saved at the end with
        // DB_SetPlayerDataToPrefs.
        PlayerData playerData = dataSystem.DB_GetPlayerDataFromPrefs(this.playerId);

        LevelAcquisition levelAcquisition = new LevelAcquisition();
        levelAcquisition.Deaths = roleDeaths;

        //UNLOCK SKILL
        foreach (string skillId in levelData.unLockSkillIDs)
        {
            // Each newly unlocked skill goes to the front of currentSkillIDs and replaces one "-1"
            // placeholder if any exists.
            if (!skillId.Equals("-1") && !playerData.currentSkillIDs.Contains(skillId))
            {
                levelAcquisition.SkillIDs.Add(skillId);
                playerData.currentSkillIDs.Remove("-1");
                playerData.currentSkillIDs.Insert(0, skillId);
            }
        }

        //UNLOCK ITEM
        foreach (string itemId in levelData.unLockItemIDs)
        {
            if (!itemId.Equals("-1") && !playerData.unLockItemIDs.Contains(itemId))
            {
                levelAcquisition.UnLockItemIDs.Add(itemId);
                playerData.unLockItemIDs.Remove("-1");
                playerData.unLockItemIDs.Add(itemId);
            }
        }

        //ADDMORE ITEM

        for (int i = 0; i < levelData.itemDropsRates.Count; i++)
        {
            // Each drop is rolled on its own; a rate of 0.25 drops with a one-in-four chance. A
            // dropped item goes into both unLockItemIDs and itemIDs, unless itemIDs already has
            // it.
            if (UnityEngine.Random.value < levelData.itemDropsRates[i])
            {
                if (!levelData.itemDropsIDs[i].Equals("-1") && !playerData.itemIDs.Contains(levelData.itemDropsIDs[i]))
                {
                    levelAcquisition.ItemIDs.Add(levelData.itemDropsIDs[i]);
                    playerData.unLockItemIDs.Remove("-1");
                    if (!playerData.unLockItemIDs.Contains(levelData.itemDropsIDs[i]))
                    {
                        playerData.unLockItemIDs.Add(levelData.itemDropsIDs[i]);
                    }
                    playerData.itemIDs.Remove("-1");
                    if (!playerData.itemIDs.Contains(levelData.itemDropsIDs[i]))
                    {
                        playerData.itemIDs.Add(levelData.itemDropsIDs[i]);
                    }
                }
            }
        }

        //为播放界面，该界面给出DropItem的ID组成的列表
        playerData.unLockItemIDs = SortItemList(playerData.unLockItemIDs);
        foreach (string itemId in levelAcquisition.UnLockItemIDs)
        {
            // New unlocks are appended to the "NewItemList" pref as comma-separated IDs; an
            // existing "003" plus a new "007" gives "003,007".
            string s = PlayerPrefs.GetString("NewItemList", string.Empty);
            PlayerPrefs.SetString("NewItemList", s == string.Empty ? itemId : (s + "," + itemId));
        }

        //GOLD 
        int goldAll = 0;
        // Base gold is the sum of each killed monster's gold value.
        foreach (string id in monsterDeaths)
        {
            MonsterData monsterData = (MonsterData)monsterDataSet[id];
            goldAll += monsterData.gold;
        }

        int levelNum = 0;
		if (levelId != "ty01")
		{
			// Scene2 (ordinal 1) with levelId "003" gives levelNum 13. This level's record sits at
			// index 12, and index 13 is the next level, which is unlocked from "Lock" to "New"
			// when below 50.
			levelNum = ((int)scene) * 10 + int.Parse(levelId);

			if ((levelNum < 50) && (playerData.levelData[levelNum] == "Lock"))
			{
				playerData.levelData[levelNum] = "New";
			}
		}

        // The grade comes from hero deaths: 0 gives S at 110% gold, down through D at 102%, and
        // more than 4 gives E at 100%. With 200 base gold and no deaths, Gold is (int)(200 * 1.1f)
        // = 220.
        switch (roleDeaths)
        {
            case 0:
                levelAcquisition.LevelScore = "S";
                levelAcquisition.Gold = (int)(goldAll * 1.1f);
                break;
            case 1:
                levelAcquisition.LevelScore = "A";
                levelAcquisition.Gold = (int)(goldAll * 1.08f);
                break;
            case 2:
                levelAcquisition.LevelScore = "B";
                levelAcquisition.Gold = (int)(goldAll * 1.06f);
                break;
            case 3:
                levelAcquisition.LevelScore = "C";
                levelAcquisition.Gold = (int)(goldAll * 1.04f);
                break;
            case 4:
                levelAcquisition.LevelScore = "D";
                levelAcquisition.Gold = (int)(goldAll * 1.02f);
                break;
            default:
                if (roleDeaths > 4)
                {
                    levelAcquisition.LevelScore = "E";
                    levelAcquisition.Gold = goldAll;
                }
                break;

        }

		if (levelId != "ty01")
		{
			// A diamond is awarded only when the grade is S and the stored record is not already
			// S, so repeating an S earns nothing more.
			if (playerData.levelData[levelNum - 1] != "S" && levelAcquisition.LevelScore == "S")
			{
				levelAcquisition.Diamon = 1;
			}

			// Only a better grade replaces the record. Non-grade values such as "New" map to -1,
			// so any grade replaces them.
			if (ScoreToInt(playerData.levelData[levelNum - 1]) < ScoreToInt(levelAcquisition.LevelScore))
			{
				playerData.levelData[levelNum - 1] = levelAcquisition.LevelScore;
			}

			// Gold and diamonds are added only outside the practice level.
			playerData.gold += levelAcquisition.Gold;
			playerData.diamond += levelAcquisition.Diamon;
		}

        if (levelId == "ty01")
        {
            // Marks the practice level done, so the next Init uses LevelRunning's real level.
            Constant.IsFinishPracticeLevel = true;
        }

        // SendMessage with DontRequireReceiver raises no error if nothing handles GetSummarize.
        this.guiController.SendMessage("GetSummarize", levelAcquisition, SendMessageOptions.DontRequireReceiver);

        GameObject audioListener = GameObject.Find("audioListener_BGM");
        audioListener.GetComponent<Audio_listener>().bgmPlay("mus_bgm_03", false);

        dataSystem.DB_SetPlayerDataToPrefs(playerData,playerId);
		if (levelId != "ty01")
		{
			GlobalManager.guiControllerScript.UpdateGUIContent(playerData);
		}
        // Removes the hero's ImmortalSkill once the level is won.
        GameObject.Destroy(GlobalManager.playerScript.GetComponent<ImmortalSkill>());
        Umeng.GA.FinishLevel(LevelRunning.SceneID + "-" + LevelRunning.LevelID);
    }

    /// <summary>
    /// 游戏输的统计
    /// </summary>
    public void LevelLose()
    {
        // On a loss the player keeps the plain gold of each kill, with no grade bonus. The data is
        // saved, the hero's skills are destroyed, auto control is turned off and all hero AI is
        // removed.
        PlayerData playerData = dataSystem.DB_GetPlayerDataFromPrefs(this.playerId);

        guiController.SendMessage("Lose", SendMessageOptions.DontRequireReceiver);

        GameObject audioListener = GameObject.Find("audioListener_BGM");
        audioListener.GetComponent<Audio_listener>().bgmPlay("mus_bgm_04", false);

        //GOLD
        foreach (string id in RoleManager.GetInstance().GetMonsterDeaths())
        {
            MonsterData monsterData = (MonsterData)(monsterDataSet[id]);
            playerData.gold += monsterData.gold;

        }

        dataSystem.DB_SetPlayerDataToPrefs(playerData, playerId);

        Skill[] skills = GlobalManager.playerScript.GetComponents<Skill>();
        for (int i = 0; i < skills.Length; ++i)
        {
            Destroy(skills[i]);
        }
        skills = null;

        GlobalManager.heroControllerScript.SetAutoConrol(false);
        GlobalManager.playerScript.RemoveAllAi();
        Umeng.GA.FailLevel(LevelRunning.SceneID + "-" + LevelRunning.LevelID);
    }

    /// <summary>
    /// 离开关卡
    /// </summary>
    public void LevelLeave()
    {
    }

    /// <summary>
    /// 重新开始关卡
    /// </summary>
    public void LevelRestart()
    {
    }

    /// <summary>
    /// 评分转化为整形
    /// </summary>
    /// <param name="score">判定等级</param>
    /// <returns></returns>
    private int ScoreToInt(string score)
    {
        // Ranks grades from E (0) to S (5); any other text returns -1, so it ranks below every
        // grade.
        switch (score)
        {
            case "E":
                return 0;
            case "D":
                return 1;
            case "C":
                return 2;
            case "B":
                return 3;
            case "A":
                return 4;
            case "S":
                return 5;
            default:
                return -1;
        }
    }

    /// <summary>
    /// 将数据存储中不规则的道具IDListb按序从小到大排序
    /// </summary>
    /// <param name="inlist"></param>
    /// <returns></returns>
    private List<string> SortItemList(List<string> inlist)
    {
        // Returns the IDs found in inlist, in the fixed order of the list below, and drops IDs not
        // in that list. Duplicates collapse: {"010","002","002"} gives "002","010", since 002
        // comes before 010 in that order.
        List<string> outlist = new List<string>();
        string[] sort = "001,002,003,004,005,011,012,013,014,015,010,006,007,008,009,020,016,017,018,019,-1".Split(',');
        foreach (string s in sort)
        {
            outlist.Add(s);
        }

        for (int i = 0; i < outlist.Count;)
        {
            if (!inlist.Contains(outlist[i]))
            {
                outlist.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        return outlist;
    }

    /// <summary>
    /// 战斗过程立即完成
    /// </summary>
    public void WinImmediately()
    {
        // Kills every monster, stops further spawning and clears all waves, so the next Update
        // finds no queues left and takes the win branch.
        GameObject monsterParent = GlobalManager.monsterParentGO;
        Monster[] monsters = monsterParent.GetComponentsInChildren<Monster>();
        foreach (Monster m in monsters)
        {
            m.ApplyDamage(new DamageEvent(float.PositiveInfinity, null, DamageType.Buff));
        }
        manulStopSpawnMonster = true;
        waveDataSet.Clear();
        AllMonsterIDSequence.Clear();
    }

    /// <summary>
    /// 战斗过程里输掉
    /// </summary>
    public void LoseImmediately()
    {
        // Defense levels destroy the tower with infinite damage and offense levels zero the timer;
        // either way the next Update's lose check starts the continue-or-lose flow.
        if (levelData.type == LevelType.SindeScene || levelData.type == LevelType.Boss)
        {
            GlobalManager.towerScript.ApplyDamage(new DamageEvent(float.PositiveInfinity, null, DamageType.Buff));
        }
        else
        {
            timeLeft = 0;
        }
    }

    /// <summary>
    /// 使场上所有怪物当场死亡，用于skill等。
    /// </summary>
    public void KillAllMonsterOnScene()
    {
        // Unlike WinImmediately, this leaves the waves and spawning alone, so queued monsters keep
        // coming.
        GameObject monsterParent = GlobalManager.monsterParentGO;
        Monster[] monsters = monsterParent.GetComponentsInChildren<Monster>();
        foreach (Monster m in monsters)
        {
            m.ApplyDamage(new DamageEvent(float.PositiveInfinity, null, DamageType.Buff));
        }
    }

    /// <summary>
    /// Spawning is enabled by default; GoNextWarning and external callers change it through
    /// SetSwapMonster.
    /// </summary>
    private bool isSwapMonster = true;

    /// <summary>
    /// 设置是否可以交换怪物
    /// </summary>
    public void SetSwapMonster(bool isSwap)
    {
        // Update reads this flag before each spawn; false holds the queue without dropping any
        // IDs.
        isSwapMonster = isSwap;
    }

    /// <summary>
    /// 调节战斗速度
    /// </summary>
    /// <param name="timeScale">调节的速度</param>
    /// <param name="duration">调节的区间</param>
    /// <param name="priority">优先级，暂时不设，永远比当前的优先级高</param>
    public void ModifyTimeScaleInPeriod(float timeScale, float duration, int priority)
    {
        // A paused game (Constant.gameSpeed 0) ignores the request so the pause is not lifted.
        if (Constant.gameSpeed == 0.0f)
        {
            // no need to change time scale if the game pause
            return;
        }

        // timeScalePriority is only ever reset to 0, so any positive priority applies, and Update
        // restores Constant.gameSpeed once the duration has passed in unscaled time.
        if (priority > timeScalePriority)
        {
            Time.timeScale = timeScale;
            timeScaleChangeDuration = duration;
        }
    }
}
