/*
 * Runs the in-level HUD and its overlay panels. Init, called with the player's data, caches the
 * player, hero controller, tower and skill components. Update then polls those every frame to
 * refresh health, mana, tower health or a countdown, the skill cooldown bars, the revive countdown
 * and the item cooldowns, and turns the joystick slider into move commands. Item, revive and
 * continue buttons spend diamonds from player data that is read through the data manager and saved
 * back after each purchase. Pausing panels set Time.timeScale to 0, and each close handler
 * restores Constant.gameSpeed only when isAnyPauseUI finds no other pausing panel still open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIController : MonoBehaviour, GUIContentUpdater
{
	public UISlider heroLifeSlider;
	public UILabel LabellHeroHP;
	public UILabel LabellHeroMp;

	public UISlider towerLifeSlider;
	public GameObject towerIcon;
	public UILabel  LabelTowerHP;
	
	public UISlider timeLeftSlider;
	public GameObject TimeLeftIcon;
	public UILabel LablelTimeLeft;

	public UISlider moveJoy;
	private string payCode = "";
	public GameObject PanelShop;
	public GameObject PanelChannel;
	
	//控制相关
	private GameObject PlayerGO;
	/// <summary>
	/// Stays null until Init, so the movement and skill wrappers below do nothing if a button fires
	/// before Init.
	/// </summary>
	private HeroController heroController;
	private Player player;

	private GameObject TowerGO;
	/// <summary>
	/// Non-null only in levels that have a tower; this picks tower-health display over the
	/// countdown in Update, and which item buttons Init shows.
	/// </summary>
	private Tower tower;
	
	//面板相关
	public GameObject panelCenter;
	
	private string unlockSkill;
	private string getItem;
	private string unlockItem;
	private int gold;

	//复活相关
	private int DeathTime;
	/// <summary>
	/// Found by name under panelCenter in Init; Update toggles it while the player's state is
	/// Reviving.
	/// </summary>
	private GameObject Reviving;
	private UILabel LabelReviving;

	//Skill cooldown bar
	public UISlider Skill1CDBar;
	public UISlider Skill2CDBar;
	public UISlider Skill3CDBar;
	public UISlider Skill4CDBar;
	public UISlider SkillRollCDBar;
	
	/// <summary>
	/// The "Background" child of each cooldown slider, found in Init; Update hides it once that
	/// skill's cooldown fraction reaches 0.
	/// </summary>
	private GameObject Skill1CDBarBG;
	private GameObject Skill2CDBarBG;
	private GameObject Skill3CDBarBG;
	private GameObject Skill4CDBarBG;
	private GameObject SkillRollCDBarBG;
	
	/// <summary>
	/// The UIButton on each cooldown slider's parent; Update enables it only while the player's Mp
	/// covers the skill's MpCost.
	/// </summary>
	private UIButton Skill1CDBarBtn;
	private UIButton Skill2CDBarBtn;
	private UIButton Skill3CDBarBtn;
	private UIButton Skill4CDBarBtn;
	private UIButton SkillRollCDBarBtn;
	
	/// <summary>
	/// Read from the player object in Init and may be null if the component is absent, in which
	/// case Update skips that skill's bar.
	/// </summary>
	private WrapSkill wrSkill;
	private AssaultSkill asSkill;
	private EarthquakeSkill eaSkill;
	private TornadoSkill toSkill;
	private RollSkill roSkill;

	//伤害显示
	private GameObject LabelTowerHurt;

	//显示金币和钻石的label
	public UILabel labelGold;
	public UILabel labelDiamond;

	//技能面的东东
	public GUIInterfaceSkill guiInterfaceSkill;

	//胜利面板和Summarize
	public GUILevelWin guiLevelWin;
	
	//保证该类中可以随时调用LevelOperate中的方法
	private DataManageSystem dataManage;
	private LevelBuilder levelBuilder;
	private string playerId;
	private List<string> skillIDs;

	//左右提示
	public GameObject UI_warning_L;
	public GameObject UI_warning_R;

	//关卡未完成跳下一步
	public GameObject GONext;

	//音效开关
	private Audio_listener audioLis;
	public UISprite btnSoundBg;
	public UILabel Soundlabel;

	//BoSS关购买道具次数
	private int towerInvincibleTime;
	private int towerRecoveyTime;
	private int playerRevTime;
	private int addPowerTime;
	private int addArmorTime;
	
	//UIWGRID CD
	private float CDItem00;
	private float CDItem01;
	private float CDItem02;
	private float CDItem03;
	private float CDItem04;
	private float CDItem05;
	
	public UIButton BtnItem00;
	public UILabel LabItem00;
	public UIButton BtnItem01;
	public UILabel LabItem01;
	public UIButton BtnItem02;
	public UILabel LabItem02;
	public UIButton BtnItem03;
	public UILabel LabItem03;
	public UIButton BtnItem04;
	public UILabel LabItem04;
	public UIButton BtnItem05;
	public UILabel LabItem05;

	//加载
	public GameObject LoadingGO;
	public UILabel Info;
	//---------------
	//震动开关
	public UISprite btnShockBg;
	
	//send share website
	public GameObject ShareGO;
	//RMB continue
	public GameObject RMBContinueGO;
	private int rmbContinue;

	//钱不够
	public GameObject ChargeCallGO;
	// win / lose / pause uis
	public GameObject WinGO;
	public GameObject LoseGO;
	public GameObject PauseGO;
	public GameObject FirstChargeGO;
	public GameObject BuyAutoFinghtGO;

	public GameObject AutoAttackGO;
	public GameObject GameSpeedGO;

	public GameObject AutoAttackLock;
	public GameObject GameSpeedLock;

	// Auto Fight num
	public UILabel LabAutoNum;

	public TweenAlpha flash;
	public GameObject DebugPanel;
	/// <summary>
	/// The caller's own list from the pausing GUIMessage call; MessageContinue removes items from
	/// it, so the caller's list shrinks too.
	/// </summary>
	private List<string> thisMessage;
	
	void Awake(){
		//只在Windows编辑器中显示调试面板
		if(Application.platform == RuntimePlatform.WindowsEditor)	DebugPanel.SetActive(true);
	}
	
	/// <summary>
	/// GlobalManager.Info values 0 to 6 pick a tip; any other value leaves Info.text as it is. Both
	/// PlayerPrefs reads default to 1, so a fresh install starts with sound and vibration on.
	/// </summary>
	void Start () {
		switch (GlobalManager.Info) {
			case 0:Info.text = "BOSS有一定的几率掉落稀有装备\r\n它是衡量高富帅的标准";
				break;
			case 1:Info.text = "当玩家的HP快见底时，可以使用\r\n恢复道具，从此只信自己不信春哥";
				break;
			case 2:Info.text = "当BOSS开始吟唱施法时，你要毫不\r\n犹豫的远离他，否则你会吃苦头的";
				break;
			case 3:Info.text = "翻滚，无论是在逃跑，追杀，突围时\r\n都是个非常实用的技巧";
				break;
			case 4:Info.text = "两面受敌，是兵家大忌";
				break;
			case 5:Info.text = "逃跑并不完全是一种懦弱的行为\r\n聪明的人会将逃跑与战斗利用得游刃有余";
				break;
			case 6:Info.text = "是不是觉得吐痰幽灵很烦人？\r\n也可以利用翻滚接近再暴打它们一顿";
				break;
		}
		//音效开关判断
		if(PlayerPrefs.GetInt("SoundOn", 1) == 0) //若上次开关状态为 off ，关闭音效
		{			
			AudioListener.volume = 0;
			btnSoundBg.spriteName = "sound-off";
			Soundlabel.text = "OFF";
		}else{
			AudioListener.volume = 1;
			btnSoundBg.spriteName = "sound-on";
			Soundlabel.text = "ON";
		}
		
		//震动开关判断
		if(PlayerPrefs.GetInt("Shock", 1) != 0){
			btnShockBg.spriteName = "Shock_01";
		}else{
			btnShockBg.spriteName = "Shock_00";
		}
		
		dataManage = GlobalManager.dataManageSystemScript;
		levelBuilder = GlobalManager.levelBuilderScript;
		playerId = GlobalManager.playerId;
		
		//刷新GUI显示
		UpdateGUIContent();
	}
	
	/// <summary>
	/// Update reads player and levelBuilder without null checks, so Init must have run before the
	/// first frame this component updates.
	/// </summary>
	void Update () {
		//是否控制遥杆
		if(moveJoy.enabled)
		{
			// The joystick is a slider centred at 0.5, with a dead zone from 0.4 to 0.6. For
			// example 0.7 moves right, 0.3 moves left and 0.5 sends Stop every frame.
			if(moveJoy.sliderValue > 0.6)
			{
				MoveRight();
			}
			else if(moveJoy.sliderValue < 0.4)
			{
				MoveLeft();
			}
			else
			{
				Stop();
			}
		}
		
		//控制滑动条
		heroLifeSlider.sliderValue = (float)player.Hp / (float)player.MaxHp;
		LabellHeroHP.text = player.Hp.ToString();
		LabellHeroMp.text = player.Mp.ToString();

		if(tower != null)
		{
			towerLifeSlider.sliderValue = (float)tower.Hp / (float)tower.MaxHp;
			LabelTowerHP.text = tower.Hp.ToString();
		}
		else
		{
			// Countdown text as minutes and zero-padded seconds. Example: 75.8 truncates to 75,
			// giving 75 % 60 = 15 and 75 / 60 = 1, so "1:15"; 65 gives "1:05". A negative time
			// such as -3.2 gives -3 % 60 = -3, clamped to 0, so "0:00".
			float timeLeft = levelBuilder.GetTimeLeft();
			float maxTimeLeft = levelBuilder.GetMaxTimeLeft();
			int seceonds = (int)timeLeft % 60;
			if(seceonds < 0)
			{
				seceonds = 0;
			}
			int minutes = (int)timeLeft / 60;
			if(minutes < 0)
			{
				minutes = 0;
			}
			if(seceonds >= 10)
			{
				LablelTimeLeft.text = minutes + ":" + seceonds;
			}
			else{
				LablelTimeLeft.text = minutes + ":0" + seceonds;
			}
			
			// The label turns red at 30 seconds or less and goes back to white above that.
			if(timeLeft <= 30)
			{
				LablelTimeLeft.color = Color.red;
			}
			else
			{
				LablelTimeLeft.color = Color.white;
			}
			
			timeLeftSlider.sliderValue = timeLeft / maxTimeLeft;
		}

		
		//——————技能冷却条-锁定与恢复控制—————
		//控制Skill的CD与当前法力
		if(wrSkill != null){
			// Cooldown fraction. With ColdDown 10 and CastGapTimer 4 the bar shows 0.6. It reaches
			// 0, and the background hides, when CastGapTimer reaches ColdDown.
			Skill1CDBar.sliderValue = (wrSkill.ColdDown - wrSkill.CastGapTimer)/ wrSkill.ColdDown;
			if(Skill1CDBar.sliderValue <= 0){
				Skill1CDBarBG.SetActive(false);
			}else{
				Skill1CDBarBG.SetActive(true);
			}
			
			// Mana alone decides whether the button is enabled; the cooldown is only shown, not
			// enforced here.
			if(player.Mp >= wrSkill.MpCost){
				Skill1CDBarBtn.isEnabled = true;
			}else{
				Skill1CDBarBtn.isEnabled = false;
			}
		}
		
		if(asSkill != null){
			Skill2CDBar.sliderValue = (asSkill.ColdDown - asSkill.CastGapTimer)/ asSkill.ColdDown;
			if(Skill2CDBar.sliderValue <= 0){
				Skill2CDBarBG.SetActive(false);
			}else{
				Skill2CDBarBG.SetActive(true);
			}
			
			if(player.Mp >= asSkill.MpCost){
				Skill2CDBarBtn.isEnabled = true;
			}else{
				Skill2CDBarBtn.isEnabled = false;
			}
		}
		
		if(eaSkill != null){
			Skill3CDBar.sliderValue = (eaSkill.ColdDown - eaSkill.CastGapTimer)/ eaSkill.ColdDown;
			if(Skill3CDBar.sliderValue <= 0){
				Skill3CDBarBG.SetActive(false);
			}else{
				Skill3CDBarBG.SetActive(true);
			}
			
			if(player.Mp >= eaSkill.MpCost){
				Skill3CDBarBtn.isEnabled = true;
			}else{
				Skill3CDBarBtn.isEnabled = false;
			}
		}
		
		if(toSkill != null){
			Skill4CDBar.sliderValue = (toSkill.ColdDown - toSkill.CastGapTimer)/ toSkill.ColdDown;
			if(Skill4CDBar.sliderValue <= 0){
				Skill4CDBarBG.SetActive(false);
			}else{
				Skill4CDBarBG.SetActive(true);
			}
			
			if(player.Mp >= toSkill.MpCost){
				Skill4CDBarBtn.isEnabled = true;
			}else{
				Skill4CDBarBtn.isEnabled = false;
			}
		}
		
		if(roSkill != null){
			SkillRollCDBar.sliderValue = (roSkill.ColdDown - roSkill.CastGapTimer)/ roSkill.ColdDown;
			if(SkillRollCDBar.sliderValue <= 0){
				SkillRollCDBarBG.SetActive(false);
			}else{
				SkillRollCDBarBG.SetActive(true);
			}
			
			if(player.Mp >= roSkill.MpCost){
				SkillRollCDBarBtn.isEnabled = true;
			}else{
				SkillRollCDBarBtn.isEnabled = false;
			}
		}

		//玩家复活
		if(player.State == RoleState.Reviving){
			Reviving.SetActive(true);
			ImmortalSkill imSkill = PlayerGO.GetComponent<ImmortalSkill>();
			// Whole seconds left, truncated. For example ReviveTime 5 and ReviveTimer 1.3 leave
			// 3.7, shown as 3.
			LabelReviving.text = ((int)(imSkill.ReviveTime - imSkill.ReviveTimer)).ToString() + "秒";
		}else{
			if(Reviving.activeSelf) Reviving.SetActive(false);
		}

		// Time.deltaTime is scaled, so this countdown freezes while a panel has set timeScale to
		// 0. A value of 29.4 shows as "29". At 0 or below the button is re-enabled.
		if(CDItem00 > 0){
			CDItem00 -= Time.deltaTime;
			LabItem00.gameObject.SetActive(true);
			LabItem00.text = ((int)CDItem00).ToString();
			BtnItem00.isEnabled = false;
		}else{
			LabItem00.gameObject.SetActive(false);
			BtnItem00.isEnabled = true;
		}
		
		if(CDItem01 > 0){
			CDItem01 -= Time.deltaTime;
			LabItem01.gameObject.SetActive(true);
			LabItem01.text = ((int)CDItem01).ToString();
			BtnItem01.isEnabled = false;
		}else{
			LabItem01.gameObject.SetActive(false);
			BtnItem01.isEnabled = true;
		}
			
		// Once three purchases are used the countdown stops, leaving CDItem02 above 0, so the
		// button stays disabled with its label hidden for the rest of the level. Items 03 to 05
		// follow the same pattern.
		if(CDItem02 > 0){
			if(towerInvincibleTime < 3){
				CDItem02 -= Time.deltaTime;
				LabItem02.gameObject.SetActive(true);
				LabItem02.text = ((int)CDItem02).ToString();
				BtnItem02.isEnabled = false;
			}else{
				LabItem02.gameObject.SetActive(false);
				BtnItem02.isEnabled = false;
			}
		}else{
			LabItem02.gameObject.SetActive(false);
			BtnItem02.isEnabled = true;
		}
		
		if(CDItem03 > 0){
			if(towerRecoveyTime < 3){
				CDItem03 -= Time.deltaTime;
				LabItem03.gameObject.SetActive(true);
				LabItem03.text = ((int)CDItem03).ToString();
				BtnItem03.isEnabled = false;
			}else{
				LabItem03.gameObject.SetActive(false);
				BtnItem03.isEnabled = false;
			}
		}else{
			LabItem03.gameObject.SetActive(false);
			BtnItem03.isEnabled = true;
		}
			
		if(CDItem04 > 0){
			if(addPowerTime < 3){
				CDItem04 -= Time.deltaTime;
				LabItem04.gameObject.SetActive(true);
				LabItem04.text = ((int)CDItem04).ToString();
				BtnItem04.isEnabled = false;
			}else{
				LabItem04.gameObject.SetActive(false);
				BtnItem04.isEnabled = false;
			}
		}else{
			LabItem04.gameObject.SetActive(false);
			BtnItem04.isEnabled = true;
		}
		
		if(CDItem05 > 0){
			if(addArmorTime < 3){
				CDItem05 -= Time.deltaTime;
				LabItem05.gameObject.SetActive(true);
				LabItem05.text = ((int)CDItem05).ToString();
				BtnItem05.isEnabled = false;
			}else{
				LabItem05.gameObject.SetActive(false);
				BtnItem05.isEnabled = false;
			}
		}else{
			LabItem05.gameObject.SetActive(false);
			BtnItem05.isEnabled = true;
		}
	}

	//角色、怪物、柱子、金币的初始状态设置
	public void Init(PlayerData playerData){
		UpdateGUIContent(playerData);
		guiInterfaceSkill.SetSkills(playerData.currentSkillIDs);
		
		PlayerGO = GlobalManager.playerGO;
		heroController = GlobalManager.heroControllerScript;
		player = GlobalManager.playerScript;

		TowerGO = GlobalManager.towerGO;
		// Tower levels show tower health and items 02 and 03, which act on the tower. Other levels
		// show the countdown and items 04 and 05, which buff the player.
		if(TowerGO != null)
		{
			tower = TowerGO.GetComponent<Tower>();
			towerLifeSlider.gameObject.SetActive(true);
			towerIcon.SetActive(true);
			BtnItem02.gameObject.SetActive(true);
			BtnItem03.gameObject.SetActive(true);
		}
		else
		{
			timeLeftSlider.gameObject.SetActive(true);
			TimeLeftIcon.SetActive(true);
			BtnItem04.gameObject.SetActive(true);
			BtnItem05.gameObject.SetActive(true);
		}

		// Centres the joystick so the first Update sends Stop rather than a move.
		moveJoy.sliderValue = 0.5f;
		
		Skill1CDBarBG = Skill1CDBar.transform.FindChild("Background").gameObject;
		Skill2CDBarBG = Skill2CDBar.transform.FindChild("Background").gameObject;
		Skill3CDBarBG = Skill3CDBar.transform.FindChild("Background").gameObject;
		Skill4CDBarBG = Skill4CDBar.transform.FindChild("Background").gameObject;
		SkillRollCDBarBG = SkillRollCDBar.transform.FindChild("Background").gameObject;
		
		Skill1CDBarBtn = Skill1CDBar.transform.parent.gameObject.GetComponent<UIButton>();
		Skill2CDBarBtn = Skill2CDBar.transform.parent.gameObject.GetComponent<UIButton>();
		Skill3CDBarBtn = Skill3CDBar.transform.parent.gameObject.GetComponent<UIButton>();
		Skill4CDBarBtn = Skill4CDBar.transform.parent.gameObject.GetComponent<UIButton>();
		SkillRollCDBarBtn = SkillRollCDBar.transform.parent.gameObject.GetComponent<UIButton>();
		
		wrSkill = PlayerGO.GetComponent<WrapSkill>();
		asSkill = PlayerGO.GetComponent<AssaultSkill>();
		eaSkill = PlayerGO.GetComponent<EarthquakeSkill>();
		toSkill = PlayerGO.GetComponent<TornadoSkill>();
		roSkill = PlayerGO.GetComponent<RollSkill>();
		
		//复活
		Reviving = panelCenter.transform.FindChild("Reviving").gameObject;
		LabelReviving = Reviving.transform.FindChild("LabelReviving").gameObject.GetComponent<UILabel>();

		//获取引用
		audioLis = GlobalManager.audio_listenerScript;
		
		// Takes the sixth character of the scene enum's name. For example Scene3 gives
		// "Scene3".Substring(5, 1) = "3", so the sprite becomes "Status_tower_03".
		towerIcon.GetComponent<UISprite>().spriteName = "Status_tower_0" + LevelRunning.SceneID.ToString().Substring(5, 1);
	}
	
	
	//操控Hero，英雄左右移动，可以适当延长移动幅度
	public void MoveLeft(){
		if(heroController != null)
		{
			heroController.MoveLeft();
		}
	}
	public void MoveRight(){
		if(heroController != null)
		{
			heroController.MoveRight();
		}
	}
	public void Stop(){
		if(heroController != null)
		{
			heroController.Stop();
		}
	}
	//翻滚&攻击
	public void Roll(){
		if(heroController != null)
		{
			heroController.Roll();
		}
	}
	//技能
	public void Skill1(){
		if(heroController != null)
		{
			heroController.Skill1();
		}
	}
	public void Skill2(){
		if(heroController != null)
		{
			heroController.Skill2();
		}
	}
	public void Skill3(){
		if(heroController != null)
		{
			heroController.Skill3();
		}
	}
	public void Skill4(){
		if(heroController != null)
		{
			heroController.Skill4();
		}
	}
	
	//重置遥杆位置
	public void reSetMoveJoy() {
		if(heroController != null)
		{
			moveJoy.sliderValue = 0.5f;
		}
	}
	
	/// <summary>
	/// While disabled, Update sends no movement command at all, not even Stop.
	/// </summary>
	public void SetMoveJoy(bool enabled) {
		moveJoy.enabled = enabled;
	}
	//暂停游戏
	public void Pause(){
		// Freezes the game through timeScale; the close handlers resume it only when isAnyPauseUI
		// is false.
		GameObject pause = panelCenter.transform.FindChild("Pause").gameObject;
		if(pause != null)
		{
			pause.SetActive(true);
			Time.timeScale = 0;
		}
	}
	
	//换sound开关状态
	public void changeBtnSound()
	{
		// The state is taken from the current sprite name and saved under "SoundOn", the key Start
		// reads on the next load.
		if(btnSoundBg.spriteName == "sound-on")	//当按钮图标在on状态，则：
		{
			btnSoundBg.spriteName = "sound-off";		//设置图标为off状态
			
			AudioListener.volume = 0;		//关闭音效
			PlayerPrefs.SetInt("SoundOn", 0); //修改配置文件
			Soundlabel.text = "OFF";
		}else{
			btnSoundBg.spriteName = "sound-on";	//否则：设置图标为on状态
			AudioListener.volume = 1;	//音效正常
			PlayerPrefs.SetInt("SoundOn", 1);		//修改配置文件
			Soundlabel.text = "ON";
		}
	}
	
	//关闭界面
	public void closeWindow (GameObject closeWin){							//close window
		// Hides the parent of the object that was passed in, which is the panel holding the close
		// button. For example, closing the shop while the Lose panel is open keeps the game
		// frozen.
		closeWin.transform.parent.gameObject.SetActive(false);
		if(!isAnyPauseUI())
		{
			Time.timeScale = Constant.gameSpeed;
		}
	}
	
	//显示结算界面和信息
	public void GetSummarize(LevelAcquisition acquisition){
		// On level "010", until the first kill has been shared, the share window opens before the
		// win panel.
		if(LevelRunning.LevelID == "010" && !Constant.IsCurrentBossFirstKillShared)
		{
			ShowShareOnBossFirstKill(true);
		}
		if(guiLevelWin == null){
			Debug.Log("Something wrong with LevelSummarize!");
			return;
		}
		guiLevelWin.gameObject.SetActive(true);
		guiLevelWin.Init(acquisition);
	}
	
	private void ShowShareOnBossFirstKill(bool show)
	{
		ShareGO.SetActive(show);
		if(show)
		{
			// The win panel's local z goes to 1000 while the share window is shown and back to -10
			// otherwise, the same value CloseShareWin restores.
			guiLevelWin.gameObject.transform.localPosition = new Vector3(0, 0 ,1000);
		}
		else
		{
			guiLevelWin.gameObject.transform.localPosition = new Vector3(0, 0 ,-10);
			ShareGO.SetActive(false);
		}
	}
	
	//ButtonWinContinue
	public void ButtonWinContinue(){
		guiLevelWin.NextObject();
	}
	
	//显示失败界面
	public void Lose(){
		GameObject lose = panelCenter.transform.FindChild("Lose").gameObject;
		if(lose != null)
		{
			lose.SetActive(true);
		}
	}
	
	//退出关卡
	public void Quit(){
		// Order: the level is torn down and pooled objects are cleared before the scene changes.
		// Time is unfrozen so the Loading scene does not start at timeScale 0, and BGM is stopped
		// last.
		levelBuilder.LevelLeave();
		GlobalManager.gamePoolScript.ClearAllPoolData();
		//加载loading界面
		GlobalManager.LastSceneName = Application.loadedLevelName;
		Time.timeScale = Constant.gameSpeed;		//开始时间
		GlobalManager.loadName = "MainMenu";			//加载场景名称字符串
		Application.LoadLevelAsync("Loading");

		//停止当前场景BGM
		audioLis.stopBGM();
	}
	
	//重玩关卡
	public void Restart(){
		// Reloads the current scene by its enum name. Unlike Back it neither records LastSceneName
		// nor clears the data manager.
		levelBuilder.LevelRestart();
		GlobalManager.gamePoolScript.ClearAllPoolData();
		Time.timeScale = Constant.gameSpeed;		//开始时间
		GlobalManager.loadName = LevelRunning.SceneID.ToString();
		Application.LoadLevelAsync("Loading");		//加载场景名称字符串"Loading"

		//停止当前场景BGM
		audioLis.stopBGM();

	}
	
	//Back
	public void Back(){
		//删除场景中GameObject
		levelBuilder.LevelLeave();
		GlobalManager.gamePoolScript.ClearAllPoolData();
		//加载loading界面
		GlobalManager.LastSceneName = Application.loadedLevelName;
		Time.timeScale = Constant.gameSpeed;		//开始时间
		GlobalManager.loadName = "MainMenu";			//加载场景名称字符串
		// The data manager is cleared here, which Quit does not do.
		dataManage.Clear();
		Application.LoadLevelAsync("Loading");
						
		//停止当前场景BGM
		audioLis.stopBGM();
	}
	
	//NextLevel
	public void NextLevel(){
		GlobalManager.gamePoolScript.ClearAllPoolData();
		Time.timeScale = Constant.gameSpeed;		//开始时间

		// The "ty01" level has no successor and returns to the main menu through Back.
		if(LevelRunning.LevelID == "ty01")
		{
			Back();
			return;
		}

		int levelId;
		// Level IDs are three-digit strings. "007" parses to 7 and becomes "008". An unparsable ID
		// leaves levelId at 0, so it becomes "001".
		int.TryParse(LevelRunning.LevelID, out levelId);
		
		levelId += 1;
		// After level "010" the count passes 10. From Scene5 the game returns to the main menu;
		// from any other scene the switch moves SceneID one scene forward for Scene2 through
		// Scene5 and restarts at "001".
		if(levelId > 10)
		{
			if(LevelRunning.SceneID == LevelBuilder.Scenes.Scene5)
			{
				ResourceManager.Clear();
				GlobalManager.loadName = "MainMenu";			//加载场景名称字符串
				dataManage.Clear();
				Application.LoadLevelAsync("Loading");
				//停止当前场景BGM
				audioLis.stopBGM();
			}
			else
			{
				switch(LevelRunning.SceneID + 1)
				{
				case LevelBuilder.Scenes.Scene1:
					break;
				case LevelBuilder.Scenes.Scene2:
					LevelRunning.SceneID = LevelBuilder.Scenes.Scene2;
					break;
				case LevelBuilder.Scenes.Scene3:
					LevelRunning.SceneID = LevelBuilder.Scenes.Scene3;
					break;
				case LevelBuilder.Scenes.Scene4:
					LevelRunning.SceneID = LevelBuilder.Scenes.Scene4;
					break;
				case LevelBuilder.Scenes.Scene5:
					LevelRunning.SceneID = LevelBuilder.Scenes.Scene5;
					break;
				}
				
				GlobalManager.LastSceneName = Application.loadedLevelName;
				LevelRunning.LevelID = "001";
				GlobalManager.loadName = "ready";			//加载场景名称字符串
				dataManage.Clear();
				Application.LoadLevelAsync("Loading");
				//停止当前场景BGM
				audioLis.stopBGM();
			}
		}else{
			GlobalManager.LastSceneName = Application.loadedLevelName;
			LevelRunning.LevelID = string.Format("{0:D3}", levelId);
			GlobalManager.loadName = "ready";			//加载场景名称字符串
			dataManage.Clear();
			Application.LoadLevelAsync("Loading");
			//停止当前场景BGM
			audioLis.stopBGM();
		}
	}
	
	//GUIMessage
	public void GUIMessage(List<string> message, bool isPause)
	{
		// Pausing message mode. The coroutine keeps Update and the caller from blocking while the
		// panel is filled on the next frame.
		StartCoroutine(guiMsg(message, isPause));
	}
	
	IEnumerator guiMsg(List<string> message, bool isPause)
	{
		// Waits one frame; frame yields still advance while timeScale is 0.
		yield return 1;
		thisMessage = message;
		GameObject GMGO = panelCenter.transform.FindChild("GUIMessage").gameObject;
		// Shows only the head of the list; an empty list hides the label, so passing an empty list
		// is how the panel is cleared.
		if(message.Count >= 1)
		{
			GMGO.transform.FindChild("LabelMessage").gameObject.SetActive(true);
			GMGO.transform.FindChild("LabelMessage").GetComponent<UILabel>().text = message[0];
		}
		else
		{
			GMGO.transform.FindChild("LabelMessage").gameObject.SetActive(false);
		}
		
		if(isPause)
		{
			GMGO.transform.FindChild("btnContinue").gameObject.SetActive(true);
			Time.timeScale = 0;
		}
		else
		{
			GMGO.transform.FindChild("btnContinue").gameObject.SetActive(false);
		}
	}
	
	public void MessageContinue()
	{
		// Needs at least one message in thisMessage, since element 0 is read before removal. When
		// the last one is removed, the call with an empty list hides the label and Continue
		// button, and speed returns only if no pausing panel is open.
		thisMessage.Remove(thisMessage[0]);
		if(thisMessage.Count < 1)
		{
			GUIMessage(thisMessage, false);
			if(!isAnyPauseUI())
			{
				Time.timeScale = Constant.gameSpeed;
			}
		}
		else
		{
			GUIMessage(thisMessage, true);
		}
	}
	
	
	//GUIMessage Glint
	public void GUIMessage(List<string> message, float PritTime, float glintLag)
	{
		StartCoroutine(guiMsg(message, PritTime, glintLag));
	}
	
	IEnumerator guiMsg(List<string> message, float PritTime, float glintLag)
	{
		yield return 1;
		GameObject GMGO = panelCenter.transform.FindChild("GUIMessage").gameObject;
		if(message.Count >= 1)
		{
			GMGO.transform.FindChild("LabelMessage").gameObject.SetActive(true);
			GMGO.transform.FindChild("LabelMessage").GetComponent<UILabel>().text = message[0];
			
			if(PritTime > 0)
			{
				StartCoroutine(guiMsgWait(message, PritTime, glintLag, GMGO));
			}
		}
		else
		{
			GMGO.transform.FindChild("LabelMessage").gameObject.SetActive(false);
		}
		
	}
	
	IEnumerator guiMsgWait(List<string> message, float time, float glint, GameObject GMGO)
	{
		if(glint > 0)
		{
			// Each loop pass lasts two glint periods. For example time 3 and glint 0.5 run 6
			// passes of 1 second, so a message stays about 6 seconds. With glint 0 or less it
			// simply waits time seconds.
			for(int i = 0; i < time/glint; i++)
			{
				yield return new WaitForSeconds(glint);
				GMGO.transform.FindChild("LabelMessage").gameObject.SetActive(false);
				yield return new WaitForSeconds(glint);
				GMGO.transform.FindChild("LabelMessage").gameObject.SetActive(true);
			}
		}
		else
		{
			yield return new WaitForSeconds(time);
		}
		
		// Removes the head and recurses into GUIMessage, which hides the label once the list is
		// empty and so ends the chain.
		message.Remove(message[0]);
		GUIMessage(message, time, glint);
	}
	
	
	//出现左右升起警告
	public void showUIWarning(Size dir) {
		// Any direction other than Left shows the right-hand warning. Both warnings last 3 scaled
		// seconds.
		if(dir == Size.Left) {
			StartCoroutine(showForSecond(UI_warning_L, 3));
		} else {
			StartCoroutine(showForSecond(UI_warning_R, 3));
		}

		// The audio object is looked up by name on every call rather than through the cached
		// audioLis.
		GameObject.Find("audioListener_BGM").GetComponent<Audio_listener>().effectPlay("snd_warning", false);
	}
	
	IEnumerator showForSecond(GameObject GO, float time) {
		GO.SetActive(true);
		yield return new WaitForSeconds(time);
		GO.SetActive(false);
	}
	
	//SetGoNext
	public void SetGoNext(bool goNext)
	{
		GONext.SetActive(goNext);
	}
	
	public void UseItem00(){
		//用道具扣除钻石
		double cost = 0;
		// Player data is reloaded on every purchase, and saved only after a successful one. On too
		// few diamonds the charge panel opens and pauses the game, and nothing is charged.
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足
		if(playerData.diamond < 10)
		{
			GOChargeCall();
			return;
		}
		
		// Restores the player through a buff and sets a 30-second cooldown for the button.
		BuffFactory.AddBuffToRole<HpRecovey1>(player, 300f);
		
		playerData.diamond -= 10;
		cost = 10;
		
		UpdateGUIContent(playerData);
		
		CDItem00 = 30f;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		
		// Reports the use with its diamond cost to the analytics service.
		Umeng.GA.Use("Item00", 1, cost);
	}
	
	public void UseItem01(){
		//用道具扣除钻石
		double cost = 0;
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足
		if(playerData.diamond < 10)
		{
			GOChargeCall();
			return;
		}
		
		// Same flow as UseItem00, but the buff restores mana instead of health.
		BuffFactory.AddBuffToRole<MpRecovey1>(player, 300f);
		
		playerData.diamond -= 10;
		cost = 10;
		
		UpdateGUIContent(playerData);
		
		CDItem01 = 30f;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		
		Umeng.GA.Use("Item01", 1, cost);
	}
	
	public void UseItem02(GameObject taget){
		//用道具扣除钻石
		double cost = 0;
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足

		switch(towerInvincibleTime)
		{
		case 0:
			if(playerData.diamond < 10)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 10;
				cost = 10;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "20";
			}
			break;
		case 1:
			if(playerData.diamond < 20)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 20;
				cost = 20;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "40";
			}
			break;
		case 2:
			if(playerData.diamond < 40)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 40;
				cost = 40;
			}
			break;
		case 3:
			return;
		}
		
		UpdateGUIContent(playerData);
		
		UILabel label = taget.transform.FindChild("Expense").FindChild("LabeLeft").GetComponent<UILabel>();
		// Remaining purchases after this one. For example, a first purchase (count 0) shows 3 - 1
		// = 2.
		int lestTime = 3 - (towerInvincibleTime + 1);
		label.text = lestTime.ToString();
		
		// Makes the tower invincible and sets a 30-second cooldown; that cooldown freezes for good
		// once the count reaches 3.
		BuffFactory.AddBuffToRole<Invincible>(tower, 30);
		towerInvincibleTime += 1;
		CDItem02 = 30f;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		
		Umeng.GA.Use("Item02", 1, cost);
	}
	
	public void UseItem03(GameObject taget){
		//用道具扣除钻石
		double cost = 0;
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足
		switch(towerRecoveyTime)
		{
		case 0:
			if(playerData.diamond < 10)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 10;
				cost = 10;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "20";
			}
			break;
		case 1:
			if(playerData.diamond < 20)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 20;
				cost = 20;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "40";
			}
			break;
		case 2:
			if(playerData.diamond < 40)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 40;
				cost = 40;
			}
			break;
		case 3:
			return;
		}
		
		UpdateGUIContent(playerData);
		
		UILabel label = taget.transform.FindChild("Expense").FindChild("LabeLeft").GetComponent<UILabel>();
		int lestTime = 3 - (towerRecoveyTime + 1);
		label.text = lestTime.ToString();
		
		BuffFactory.AddBuffToRole<HpRecovey1>(tower, 100f);
		towerRecoveyTime += 1;
		CDItem03 = 100f;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		
		Umeng.GA.Use("Item03", 1, cost);
	}
	
	public void UseItem04(GameObject taget){	//set addPower
		//用道具扣除钻石
		double cost = 0;
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足
		switch(addPowerTime)
		{
		case 0:
			if(playerData.diamond < 10)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 10;
				cost = 10;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "20";
			}
			break;
		case 1:
			if(playerData.diamond < 20)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 20;
				cost = 20;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "40";
			}
			break;
		case 2:
			if(playerData.diamond < 40)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 40;
				cost = 40;
			}
			break;
		case 3:
			return;
		}
		
		UpdateGUIContent(playerData);
		
		UILabel label = taget.transform.FindChild("Expense").FindChild("LabeLeft").GetComponent<UILabel>();
		int lestTime = 3 - (addPowerTime + 1);
		label.text = lestTime.ToString();
		
		BuffFactory.AddBuffToRole<AddPower>(player, 100);
		addPowerTime += 1;
		CDItem04 = 30f;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		Umeng.GA.Use("Item04", 1, cost);
	}
    
	public void UseItem05(GameObject taget){
		//用道具扣除钻石
		double cost = 0;
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足
		switch(addArmorTime)
		{
		case 0:
			if(playerData.diamond < 10)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 10;
				cost = 10;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "20";
			}
			break;
		case 1:
			if(playerData.diamond < 20)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 20;
				cost = 20;
				taget.transform.FindChild("Expense").FindChild("LabelCost").GetComponent<UILabel>().text = "40";
			}
			break;
		case 2:
			if(playerData.diamond < 40)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 40;
				cost = 40;
			}
			break;
		case 3:
			return;
		}
		
		UpdateGUIContent(playerData);
		
		UILabel label = taget.transform.FindChild("Expense").FindChild("LabeLeft").GetComponent<UILabel>();
		int lestTime = 3 - (addArmorTime + 1);
		label.text = lestTime.ToString();
		
		BuffFactory.AddBuffToRole<AddArmor>(player, 100);
		addArmorTime += 1;
		CDItem05 = 30f;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		Umeng.GA.Use("Item05", 1, cost);
	}
	
	//打开商店
	void OpenShop(){
		// The charge panel is closed first so two pausing panels are not stacked. Its close may
		// briefly restore speed, but the timeScale = 0 below applies in the same call.
		if(ChargeCallGO.activeSelf)
		{
			CloseChargeCall();
		}

		PanelShop.SetActive(true);
		Time.timeScale = 0;
	}
	
	//关闭商店
	void CloseShop(){
		PanelShop.SetActive(false);
		if(!isAnyPauseUI())
		{
			Time.timeScale = Constant.gameSpeed;
		}
	}
	
	//显示Channel界面
	void OpenChannel(){
		// Unlike the shop, the channel panel neither pauses the game nor is counted by
		// isAnyPauseUI.
		PanelChannel.SetActive(true);
	}
	
	//关闭Channel界面
	void CloseChannel(){
		PanelChannel.SetActive(false);
	}
	//删除加载界面
	public void DeleteLoadingGO(){
		Destroy(LoadingGO);
	}

	//震动开关按钮,
	void BtnShock(){
		// The state is taken from the sprite name and saved under "Shock", which Start reads.
		// Switching on triggers one 200 vibration through the Android interface.
		if(btnShockBg.spriteName == "Shock_00"){	//在关闭状态时，开启震动
			btnShockBg.spriteName = "Shock_01";
			PlayerPrefs.SetInt("Shock", 1);
			if(PlayerPrefs.GetInt("Shock", 1) != 0)
			{
				GlobalManager.androidInterfaceScript.ShakeWithAndroidAPI(200);
			}
		}else{
			btnShockBg.spriteName = "Shock_00";
			PlayerPrefs.SetInt("Shock", 0);
		}
	}

	//分享BossKilled信息按钮
	void share(){
		GlobalManager.androidInterfaceScript.ShareOnBossFirstKill();
	}
	
	//关闭分享BossKilled信息按钮
	void CloseShareWin(){
		ShareGO.SetActive(false);
		guiLevelWin.gameObject.transform.localPosition = new Vector3(0, 0 ,-10);
	}
	
	void ButtonRev(GameObject taget){
		//用道具扣除钻石
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		//判断钻石是否充足
		switch(playerRevTime)
		{
		case 0:
			if(playerData.diamond < 10)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 10;
				taget.transform.FindChild("LabelDimo").GetComponent<UILabel>().text = "20";
			}
			break;
		case 1:
			if(playerData.diamond < 20)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 20;
				taget.transform.FindChild("LabelDimo").GetComponent<UILabel>().text = "40";
			}
			break;
		case 2:
			if(playerData.diamond < 40)
			{
				GOChargeCall();
				return;
			}
			else
			{
				playerData.diamond -= 40;
				taget.SetActive(false);
			}
			break;
		case 3:
			return;
		}
		
		//复活计时器直接走完
		PlayerGO.GetComponent<ImmortalSkill>().ReviveTimer = 200;
		
		UpdateGUIContent(playerData);
		playerRevTime += 1;
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
	}
	
	//获取钻石继续计时器
	public void GOrmbContinue(){
		// Shows the continue offer without pausing; its close handlers resume at gameSpeed only
		// when no other pausing panel is open.
		RMBContinueGO.SetActive(true);
	}
	
	//关闭继续挑战
	void CloseRMBContinueWin(){
		RMBContinueGO.SetActive(false);
		if(!isAnyPauseUI())
		{
			Time.timeScale = Constant.gameSpeed;
		}
		// Declining sets the same isRmbContinue flag as buying does.
		GlobalManager.levelBuilderScript.isRmbContinue = 1;
	}
	
	//继续挑战按钮
	void ButtonRMBContinue(){
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(playerId);
		LevelBuilder builder = GlobalManager.levelBuilderScript;
		//续费200钻石
		if(playerData.diamond < 200)
		{
			GOChargeCall();
			return;
		}
		else
		{
			playerData.diamond -= 200;
			UpdateGUIContent(playerData);
			if(tower != null)
			{
				tower.Init(tower.AttPower, tower.Armor, tower.MaxHp, tower.MaxMp, tower.MpRegen, tower.DodgeRate, tower.AttSpeed, tower.Speed, tower.CriticalRate,tower.AttRange, tower.FaceDir);
				if(tower.rigidbody != null)
				{
					tower.collider.enabled = true;
				}
			}
			else
			{
				builder.ResetTimeLeft();
			}
			
			RMBContinueGO.SetActive(false);
			if(!isAnyPauseUI())
			{
				Time.timeScale = Constant.gameSpeed;
			}
			builder.isRmbContinue = 1;
			GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData, playerId);
		}
	}

	//钻石不足弹出充值本面
	void GOChargeCall(){
		// Every failed purchase ends here, freezing the game until CloseChargeCall or OpenShop
		// replaces the panel.
		ChargeCallGO.SetActive(true);
		Time.timeScale = 0;
	}

	//关闭充值面板
	void CloseChargeCall(){
		ChargeCallGO.SetActive(false);
		if(!isAnyPauseUI())
		{
			Time.timeScale = Constant.gameSpeed;
		}
	}

	//开启首次充值
	public void OpenFirstCharge() {
		FirstChargeGO.SetActive(true);
		Time.timeScale = 0;
	}
	
	//关闭首次充值
	void CloseFirstCharge() {
		FirstChargeGO.SetActive(false);

		if(!isAnyPauseUI())
		{
			Time.timeScale = Constant.gameSpeed;
		}
	}

	//开启购买自动战斗
	public void OpenBuyAutoFight() {
		BuyAutoFinghtGO.SetActive(true);
		Time.timeScale = 0;
	}
	
	//关闭购买自动战斗
	void CloseBuyAutoFight() {
		BuyAutoFinghtGO.SetActive(false);
		
		if(!isAnyPauseUI())
		{
			Time.timeScale = Constant.gameSpeed;
		}
	}
	
	//checkUI show/hide
	private bool isAnyPauseUI()
	{
		// The single check behind every resume. These eight panels pause the game; the message
		// panel, share window and channel panel are not counted.
		return RMBContinueGO.activeSelf || ChargeCallGO.activeSelf || PanelShop.activeSelf || WinGO.activeSelf 
			|| LoseGO.activeSelf || PauseGO.activeSelf || FirstChargeGO.activeSelf || BuyAutoFinghtGO.activeSelf;
	}
	
	//Auto changed
	public void OnAutoChanged()
	{
		// The hero controller gets the checkbox state, then the refresh recomputes the lock icon,
		// which depends on that state.
		GlobalManager.heroControllerScript.SetAutoConrol(AutoAttackGO.GetComponent<UICheckbox>().isChecked);
		UpdateGUIContent();
	}
	
	//game speed changed
	void OnGameSpeedChanged()
	{
		if(GameSpeedGO.GetComponent<UICheckbox>().isChecked)
		{
			Constant.gameSpeed = 2.0f;
		}
		else
		{
			Constant.gameSpeed = 1.0f;
		}
		
		// A paused game keeps timeScale 0, and the new speed takes effect when a close handler
		// resumes it.
		if(Time.timeScale != 0)
		{
			Time.timeScale = Constant.gameSpeed;
		}
	}
	
	//Flash
	public void Flash()
	{
		// Two-stage alpha flash: 0 to 0.6 over 0.01 s, then the finish callback named
		// FlashShowDone fades 0.6 to 0 over 0.04 s and hands off to FlashDone, which hides the
		// object.
		flash.gameObject.SetActive(true);
		flash.enabled = true;
		flash.from = 0;
		flash.to = 0.6f;
		flash.duration = 0.01f;
		flash.Reset();
		flash.callWhenFinished = "FlashShowDone";
	}
	
	private void FlashShowDone()
	{
		flash.from = 0.6f;
		flash.to = 0;
		flash.duration = 0.04f;
		flash.Reset();
		flash.callWhenFinished = "FlashDone";
	}
	
	private void FlashDone()
	{
		flash.gameObject.SetActive(false);
		flash.enabled = false;
	}

	//支付，点券,跨界之翼
	void PayPoint1(){
		// Each PayPoint forwards one Constant pay code to the Android interface's Pay.
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode1);
	}
	//支付，一朵太阳花,想要停止激光
	void PayPoint2(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode2);
	}
	//支付，一瓶泰坦之血,吃豆豆
	void PayPoint3(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode3);
	}
	//支付，泰坦的眼泪,谁先出手谁就赢了
	void PayPoint4(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode4);
	}
	//支付，战士坦克钻石,给你一台小金鱼
	void PayPoint5(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode5);
	}
	//支付，圣骑士坦克钻石,一头驴
	void PayPoint6(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode6);
	}
	//支付，冰雪皇后钻石,我是坦克我怕谁
	void PayPoint7(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode7);
	}
	//支付，至尊VIP7天,给你一堆神盾
	void PayPoint8(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode8);
	}
	//支付，至尊华服皮肤,贱人就是矜持
	void PayPoint9(){
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode9);
	}

	void PayWithChannelMM(){
	}
	void PayWithChannelAlipay(){
	}
	void PayCancel(){
		// Clears the pending code and closes the channel panel without touching the time scale.
		payCode = "";
		CloseChannel();
		
	}
	
	//刷新所有GUI显示
	public void UpdateGUIContent()
	{
		// Reloads player data for GlobalManager.playerId, so the labels show what was last saved.
		PlayerData playerData =  GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
		UpdateGUIContent(playerData);
	}
	
	//刷新具体数值
	public void UpdateGUIContent(PlayerData playerData)
	{
		labelDiamond.text = playerData.diamond.ToString();
		labelGold.text = playerData.gold.ToString();
		// The lock shows only when no auto-fight uses remain and auto-fight is not already on. The
		// remaining-uses counter appears only above 0.
		AutoAttackLock.SetActive(playerData.autoFightNum == 0 && !AutoAttackGO.GetComponent<UICheckbox>().isChecked);
		LabAutoNum.gameObject.SetActive(playerData.autoFightNum > 0);
		LabAutoNum.text = "剩余" + playerData.autoFightNum + "次";
		
		// Once the first charge is complete, an open first-charge panel is closed here, which also
		// resumes the game if nothing else is pausing it.
		if(Constant.IsFinishFirstCharge && FirstChargeGO.activeSelf)
		{
			CloseFirstCharge();
		}
	}
}
