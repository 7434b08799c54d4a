/*
 * Drives four scripted tutorials by moving the shou sprite, the info panel and the widgets being
 * pointed at, step by step. Num holds the current step. step(Num) picks a tutorial from the loaded
 * scene, the level and the Constant finish flags, then lays out that step. A step ends either
 * through teachContinue or by setting a wait flag. Update polls that flag each frame until the
 * expected UI change appears, then clears it and advances. The last step of each tutorial sets its
 * finish flag, and the last three tutorials also destroy the parent object.
 */
using UnityEngine;

public class teachHelper : MonoBehaviour
{
		public  UIButton btnContinue;
		public  UILabel LabelTeach;
	
		public  UISprite kuang;
		public  GameObject panelInfo;
		public  UISprite shou;
		public  GameObject bg;
		UICheckbox CheckboxAbility;
		UICheckbox CheckboxEquipment;
		UICheckbox CheckboxPower;
		UICheckbox Item001;
		bool checkedPower;
		bool checkPowerUP;
		string powerLevel;
		bool checkedEquipment;
		bool chechedItem001;
		string Label_Diamond;
		string Label_coin;
		bool checkedBuy;
		bool checkedButt_equip;
		GameObject Button_equip;
		GameObject  ItemBuy;

		/// <summary>
		/// Current step. It starts at 1, and Start shows that step before any input.
		/// </summary>
		int Num = 1;
		void Start ()
		{
				// Only the ready scene caches checkboxes here: ability and power for the first
				// tutorial, and equipment for the second once the first is finished. The in-level
				// tutorials look up their panels inside step.
				if (Application.loadedLevelName == "ready" && !Constant.IsFinishTeach01) {
						CheckboxAbility = GameObject.Find ("CheckboxAbility").GetComponent<UICheckbox> ();
						CheckboxPower = GameObject.Find ("CheckboxPower").GetComponent<UICheckbox> ();
						// Unchecked so that the wait set in step 2 reacts to a fresh selection
						// rather than an earlier one.
						CheckboxPower.isChecked = false;
				}
				if (Application.loadedLevelName == "ready" && Constant.IsFinishTeach01 && !Constant.IsFinishTeach02) {
						CheckboxEquipment = GameObject.Find ("CheckboxEquipment").GetComponent<UICheckbox> ();
				}
				step (Num);
		}

		void Update ()
		{
				// Each wait flag is set by one step and cleared right after it fires, so each wait
				// advances the tutorial only once.
				if (checkedPower && CheckboxPower.isChecked) {
						Num++;
						step (Num);
						checkedPower = false;
				}
				// The power level counts as raised once the label under the power checkbox no
				// longer matches the text saved in step 3.
				if (checkPowerUP && powerLevel != CheckboxPower.gameObject.transform.FindChild ("Label").GetComponent<UILabel> ().text) {
						Num++;
						step (Num);
						checkPowerUP = false;
				}
				if (checkedEquipment && CheckboxEquipment.isChecked) {
						Num++;
						step (Num);
						checkedEquipment = false;
				}
				if (chechedItem001 && Item001.isChecked) {
						Num++;
						step (Num);
						chechedItem001 = false;
				}
				// A purchase is detected when either currency label differs from the values saved
				// in step 4 of the equipment tutorial.
				if (checkedBuy) {
						if (Label_Diamond != GameObject.Find ("Label_Diamond").GetComponent<UILabel> ().text 
								|| Label_coin != GameObject.Find ("Label_coin").GetComponent<UILabel> ().text) {
								Num++;
								step (Num);
								checkedBuy = false;
						}
				}
				// Advances once the equip button is no longer active.
				if (checkedButt_equip && !Button_equip.activeSelf) {
						Num++;
						step (Num);
						checkedButt_equip = false;
				}
		}

		/// <summary>
		/// Advances one step without waiting on any flag; it shares Num with Update.
		/// </summary>
		public void teachContinue ()
		{
				Num++;
				step (Num);
		}

		void step (int stepNum)
		{
				// This first tutorial covers stat upgrades in the ready scene. A widget being
				// pointed at is pulled to a negative z, and the following step returns it to z 0
				// at the same x and y.
				if (Application.loadedLevelName == "ready" && !Constant.IsFinishTeach01) {
						switch (stepNum) {
						case 1:
								bg.SetActive (true);
								CheckboxAbility.gameObject.transform.localPosition = new Vector3 (-300, 325, -9);
								shou.gameObject.SetActive (true);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -90));
								shou.gameObject.transform.localPosition = new Vector3 (-190, 290, -3);
								panelInfo.SetActive (true);
								panelInfo.transform.localPosition = new Vector3 (196, 256, -3);
								LabelTeach.text = "在这里可以通过强化各项属性\r\n提升自身战斗力。";
								btnContinue.gameObject.SetActive (true);
								break;
						case 2:
								CheckboxAbility.gameObject.transform.localPosition = new Vector3 (-300, 325, 0);
								shou.gameObject.transform.localPosition = new Vector3 (-150, 150, -3);
				
				
								panelInfo.transform.localPosition = new Vector3 (250, 160, -3);
								LabelTeach.text = "现在来尝试一下强化吧，\r\n先选择力量强化项目。";
								CheckboxPower.gameObject.transform.localPosition = new Vector3 (-365, 160, -10);
								btnContinue.gameObject.SetActive (false);
								// The continue button is hidden here, and Update advances once the
								// power checkbox is checked.
								checkedPower = true;
								break;
						case 3:
								CheckboxPower.gameObject.transform.localPosition = new Vector3 (-365, 160, 0);
								GameObject.Find ("PropertyUP").transform.localPosition = new Vector3 (0, 0, -6);
								shou.gameObject.transform.localPosition = new Vector3 (160, -180, -3);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
								panelInfo.transform.localPosition = new Vector3 (250, -25, -3);
								LabelTeach.text = "使用金币或者钻石来强化，钻石\r\n比金币更划算，没钻石了也可以\r\n去黑市购买，亲，现在就试试吧";
								// Snapshot of the power label, used for the comparison in Update.
								powerLevel = CheckboxPower.gameObject.transform.FindChild ("Label").GetComponent<UILabel> ().text;
								checkPowerUP = true;
								break;
						case 4:
								GameObject.Find ("PropertyUP").transform.localPosition = new Vector3 (0, 0, 0);
								GameObject.Find ("Button_fight").transform.localPosition = new Vector3 (450, -310, -9);
								shou.gameObject.transform.localPosition = new Vector3 (460, -180, -3);
								LabelTeach.text = "一切准备OK之后，\r\n点击这里进入战斗吧。";
								// Marks the first tutorial finished; this step sets no wait flag
								// and leaves the tutorial object in place.
								Constant.IsFinishTeach01 = true;
				
								break;
				
				
						}
				
				} else if (Application.loadedLevelName == "ready" && Constant.IsFinishTeach01 && !Constant.IsFinishTeach02 && CheckboxEquipment.GetComponent<UIButton> ().isEnabled) {
						// This equipment tutorial runs only when the first one is finished and the
						// equipment button is enabled.
						switch (stepNum) {
						case 1:
				
								bg.SetActive (true);
								CheckboxEquipment.gameObject.transform.localPosition = new Vector3 (-100, 320, -9);
								shou.gameObject.SetActive (true);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
								shou.gameObject.transform.localPosition = new Vector3 (-110, 200, -3);
								panelInfo.SetActive (true);
								panelInfo.transform.localPosition = new Vector3 (-50, 45, -3);
								LabelTeach.text = "在这里可以更换装备，也可以\r\n购买新装备，点击武器装备按钮";
								checkedEquipment = true;
								break;
						case 2:
				
								CheckboxEquipment.gameObject.transform.localPosition = new Vector3 (-100, 320, 0);
								Item001 = GameObject.Find ("Item001").GetComponent<UICheckbox> ();
								// Unchecked for the same reason as the power checkbox: the wait in
								// Update needs a new selection.
								Item001.isChecked = false;
								Item001.gameObject.transform.localPosition = new Vector3 (0, 0, -11);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
								shou.gameObject.transform.localPosition = new Vector3 (-500, -30, -3);
								panelInfo.transform.localPosition = new Vector3 (-200, 135, -3);
								LabelTeach.text = "物品栏，后期出现的新武器装备都\r\n集中在这里，点选能看到详细信息。\r\n现在选择这把武器";
								chechedItem001 = true;
								break;
						case 3:
								Item001.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
								bg.SetActive (false);
								shou.gameObject.transform.localPosition = new Vector3 (65, -30, -3);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 90));
								panelInfo.transform.localPosition = new Vector3 (265, -190, -3);
								LabelTeach.text = "这里是武器的详细介绍";
								btnContinue.gameObject.SetActive (true);
								break;
						case 4:
								bg.SetActive (true);
								btnContinue.gameObject.SetActive (false);
								shou.gameObject.transform.localPosition = new Vector3 (-380, 115, -3);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -90));
								panelInfo.transform.localPosition = new Vector3 (0, 270, -3);
								ItemBuy = GameObject.Find ("ItemBuyGold");
								// If the gold purchase item is not found, the buy step is skipped
								// by advancing Num and laying out step 5 within this same call.
								if (ItemBuy == null) {
										Num++;
										step (Num);
								} else {
										ItemBuy.transform.localPosition = new Vector3 (-518.5f, 204.5f, -10);
										LabelTeach.text = "现在我们要将这把武器购买下来，\r\n点击金币购买。";
										// Both currency labels are saved so that Update can spot a
										// change in either one.
										Label_Diamond = GameObject.Find ("Label_Diamond").GetComponent<UILabel> ().text;
										Label_coin = GameObject.Find ("Label_coin").GetComponent<UILabel> ().text;
										checkedBuy = true;
								}
								break;
						case 5:
								// ItemBuy is null when step 4 skipped the purchase, so only a
								// found item is moved back to z 0.
								if (ItemBuy != null) {
										ItemBuy.transform.localPosition = new Vector3 (-518.5f, 204.5f, 0);
								}
								LabelTeach.text = "武器购买了之后，\r\n点击“装备”带上武器。";
								Button_equip = GameObject.Find ("Button_equip");
								// A missing equip button skips straight to step 6, the same way
								// step 4 skips.
								if (Button_equip == null) {
										Num++;
										step (Num);
								} else {
										Button_equip.transform.localPosition = new Vector3 (-523.17f, 205.27f, -10);
										checkedButt_equip = true;
								}
								break;
						case 6:
								bg.SetActive (false);
								shou.gameObject.transform.localPosition = new Vector3 (-380, -185, -3);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
								panelInfo.transform.localPosition = new Vector3 (0, -110, -3);
								LabelTeach.text = "武器带上了之后，这里会\r\n显示出自己正在使用的装备。";
								btnContinue.gameObject.SetActive (true);
								break;
						case 7:
								btnContinue.gameObject.SetActive (false);
								Constant.IsFinishTeach02 = true;
								// Destroying the parent removes that object and this helper along
								// with it, so no further steps run.
								Destroy (transform.parent.gameObject);
								break;
						}
			
				} else if (!Constant.IsFinishTeach03 && LevelRunning.SceneID == LevelBuilder.Scenes.Scene1 && LevelRunning.LevelID == "ty01") {
						// The in-level tours freeze game time on every step. Update still runs at
						// timeScale 0, and teachContinue still advances them.
						Time.timeScale = 0;
						// The panels are looked up again on each step so the sprite can be placed
						// relative to their current local x.
						GameObject Panelbr = GameObject.Find ("PanelBR");
						GameObject Panelbl = GameObject.Find ("PanelBL");
						GameObject Paneltl = GameObject.Find ("PanelTL");
						GameObject Paneltr = GameObject.Find ("PanelTR");
			
						switch (stepNum) {
						case 1:
								shou.gameObject.SetActive (true);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
								shou.gameObject.transform.localPosition = new Vector3 (Panelbl.transform.localPosition.x + 300, -185, -3);
								panelInfo.SetActive (true);
								panelInfo.transform.localPosition = new Vector3 (0, 0, -3);
								LabelTeach.text = "左右拖动按键进行键移动，\r\n接近敌人后就会自动攻击。";
								btnContinue.gameObject.SetActive (true);
								break;
						case 2:
								shou.gameObject.transform.localPosition = new Vector3 (Panelbr.transform.localPosition.x - 640, -185, -3);
								LabelTeach.text = "技能魔法值，虽然会慢慢恢复，\r\n但还是要谨慎利用。";
								break;
						case 3:
								// This is relative to where step 2 left the sprite: PanelBR.x -
								// 640 + 200 gives PanelBR.x - 440.
								shou.gameObject.transform.localPosition = new Vector3 (shou.gameObject.transform.localPosition.x + 200, -185, -3);
								LabelTeach.text = "技能栏，后期技能会逐渐解锁，\r\n越来越劲爆哦。";
								break;
						case 4:
								shou.gameObject.transform.localPosition = new Vector3 (Panelbr.transform.localPosition.x - 200, -185, -3);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 90));
								LabelTeach.text = "翻滚键，角色在翻滚时，\r\n可以穿过敌人，也可以躲避\r\n敌人的攻击。";
								break;
						case 5:
								shou.gameObject.transform.localPosition = new Vector3 (Paneltr.transform.localPosition.x - 140, 250, -3);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
								LabelTeach.text = "点击这里可暂停游戏";
								break;
						case 6:
								shou.gameObject.transform.localPosition = new Vector3 (Paneltr.transform.localPosition.x - 350, 250, -3);
								LabelTeach.text = "道具栏，会消耗少量钻石，回血、\r\n回蓝可加快主角的生命值与魔法值\r\n恢复速度，无敌、修理可在避难所\r\n危机时使用。";
								break;
						case 7:
								shou.gameObject.transform.localPosition = new Vector3 (Paneltl.transform.localPosition.x + 500, 250, -3);
								LabelTeach.text = "避难所的生命值，这是我们要保护\r\n的目标，村民们都躲藏在里面，\r\n当避难所被攻破，任务就失败了。";
								break;
						case 8:
								shou.gameObject.transform.localPosition = new Vector3 (Paneltl.transform.localPosition.x + 200, 250, -3);
								LabelTeach.text = "主角的生命值，角色死亡，\r\n一定时间后会自动复活，但是\r\n对游戏的评价会造成影响哦。";
								break;
						case 9:
								// Restores normal time before finishing, because every earlier
								// step set it to 0.
								Time.timeScale = 1;
								Constant.IsFinishTeach03 = true;
								Destroy (transform.parent.gameObject);
								break;
				
						}
			
				} else if (!Constant.IsFinishTeach04 && LevelRunning.SceneID == LevelBuilder.Scenes.Scene1 && LevelRunning.LevelID == "003") {
						// Level 003 follows the same pattern: pause on each step, then resume and
						// destroy the parent on step 3.
						Time.timeScale = 0;
						GameObject Paneltr = GameObject.Find ("PanelTR");
						GameObject Paneltl = GameObject.Find ("PanelTL");
						switch (stepNum) {
						case 1:
								shou.gameObject.SetActive (true);
								shou.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
								panelInfo.SetActive (true);
								panelInfo.transform.localPosition = new Vector3 (0, 0, -3);
								shou.gameObject.transform.localPosition = new Vector3 (Paneltr.transform.localPosition.x - 350, 250, -3);
								LabelTeach.text = "道具栏，会消耗少量钻石，回血、\r\n回蓝可加快主角的生命值与魔法值\r\n恢复速度，加攻、加防可提升主角\r\n30%的攻防。";
								btnContinue.gameObject.SetActive (true);
								break;
						case 2:
								shou.gameObject.transform.localPosition = new Vector3 (Paneltl.transform.localPosition.x + 500, 250, -3);
								LabelTeach.text = "任务时间，务必在时间结束时将场\r\n景内的怪物全部消灭，否则任务失败。";
								break;
						case 3:
								Time.timeScale = 1;
								Constant.IsFinishTeach04 = true;
								Destroy (transform.parent.gameObject);
								break;
				
						}
			
				}
		
		}
}
