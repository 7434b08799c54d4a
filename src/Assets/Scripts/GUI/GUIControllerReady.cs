/*
 * Drives the pre-battle "ready" screen, where the player buys and equips gear, spends gold or
 * diamonds to level ten attributes and skills, opens the shop and payment panels, and starts the
 * level. Start waits for the Init coroutine, which loads the five strengthen-cost tables and the
 * item table and builds the item icons; after that it shows any tutorial panel and hides the
 * loading overlay. Every handler reloads the player record from prefs, changes it and writes it
 * back, so the saved record is the only shared state between calls. The fields selectItemID,
 * currentSTCost and currentSTproperty hold the current selection between a select call and the
 * later buy, equip or upgrade button.
 */
using UnityEngine;
using System.Collections ;
using System.Collections.Generic ;

public class GUIControllerReady : MonoBehaviour, GUIContentUpdater
{
	/// <summary>
	/// Used as the level cap for every attribute and skill, as the length of each cost table, and
	/// as the gold bonus granted in Start for each tutorial.
	/// </summary>
	[HideInInspector] private const int STMAX = 50;
	
	public GameObject panelEnhance;
	public GameObject panelEquipment;
	
	//backPack
	public UILabel labelGold;
	public UILabel labelDiamond;
	public UIPanel panelItemIcon;
	public GameObject prbItemIcon;
	public UISprite currentWeapon;
	public UISprite currentArmor;
	public GUIItemInfo itemInfo;
	/// <summary>
	/// Divisors that scale an item's attack or armor into a 0..1 slider fill; for example, attack
	/// 30 with attackMax 120 gives 0.25.
	/// </summary>
	public int attackMax ;
	public int armorMax ;
	public UISlider sliderWeapon;
	public UISlider sliderArmor;
	public GameObject itemEquiped;
	public GameObject buttonEquip;
	public GameObject itemBuyDiamond;
	public GameObject itemBuyGold;
	public UIButton buttonBuyItemG;
	public UIButton buttonBuyItemD;
	
	//property
	public UIButton buttonLvUpG;
	public UIButton buttonLvUpD;
	public UILabel labelUpGold ;
	public UILabel labelUpDiamond ;
	public UILabel labelSTIntroduction ;
	public UILabel labelSTInformation ;
	public GUIProperty roleProperty;
	public GameObject propertyUp ;
	public GameObject anchor ;
	public GameObject PanelShop;
	public GameObject PanelChannel;
	public GameObject teachGO;
	
	public GameObject LoadingGO;
	public UILabel Loading;
	
	/// <summary>
	/// Cleared by PayCancel.
	/// </summary>
	private string payCode = string.Empty;
	/// <summary>
	/// The loading label's full text, captured in Start before loadChanger begins to reveal it one
	/// character at a time.
	/// </summary>
	private string tempLoadingLabel ;
	private DataManageSystem dataManage;
	
	//backpack
	private Hashtable itemTable;
	
	//Property
	private StrengThenData[] stPropertyData;
	/// <summary>
	/// Each skill table is indexed by the skill's current level, so entry n holds the cost of
	/// moving from level n to n+1.
	/// </summary>
	private StrengThenData[] stWrapData;
	private StrengThenData[] stAssaultData;
	private StrengThenData[] stEarthquakeData;
	private StrengThenData[] stTornadoData;
	/// <summary>
	/// Holds the cost row for the selected property's next level, or null once that property is at
	/// STMAX; ButtonUpProperty does nothing while it is null.
	/// </summary>
	private StrengThenData   currentSTCost;
	/// <summary>
	/// Name of the checkbox last chosen in SelectProperty; ButtonUpProperty uses it to decide which
	/// stat to raise.
	/// </summary>
	private string currentSTproperty;
	
	/// <summary>
	/// Item ID without the "Item" prefix, set by SelectItemIcon and read by the equip and buy
	/// buttons.
	/// </summary>
	private string selectItemID;
	
	void Awake()
	{
		
	}
	
	/// <summary>
	/// Reads the player record before Init runs, so any gold bonus added here is applied to that
	/// copy and saved at the end of this method.
	/// </summary>
	IEnumerator Start()
	{
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
		tempLoadingLabel = Loading.text;
		// Starts the loading-text animation first, so it runs while Init yields on file loads.
		StartCoroutine(loadChanger());
		
		yield return StartCoroutine(Init());
		
		// The third entry of levelData decides whether the equipment tab can be clicked.
		if(playerData.levelData[2] == "Lock")
		{
			GameObject.Find("CheckboxEquipment").GetComponent<UIButton>().isEnabled = false;
		}
		
		// The first tutorial grants STMAX gold, refreshes the money labels and places the tutorial
		// panel under the "Anchor" object at local z -3, in front of the screen.
		if(!Constant.IsFinishTeach01)
		{
			// Only this in-memory copy is changed here; it reaches prefs through the save near the
			// end of Start.
			playerData.gold += STMAX;
			UpdateGUIContent(playerData);
			GameObject anchor = GameObject.Find("Anchor");
			GameObject PanelTeach = Instantiate(teachGO) as GameObject;
			PanelTeach.transform.parent = anchor.transform;
   	    	PanelTeach.transform.localPosition = new Vector3(0,0,-3);
			PanelTeach.transform.localScale = new Vector3(1,1,1);
		}

		// NewItemList is a comma-separated list of item IDs; when item "001" is in it, the second
		// tutorial may be needed.
		string[] newItems = PlayerPrefs.GetString("NewItemList").Split(',');
		bool needTeach02 = false;
		foreach(string newName in newItems){
			if(newName == "001"){
				needTeach02 = true;	
			}	
			
		}
		// The second tutorial grants its own STMAX gold; if both tutorials run, the record gains
		// 100.
		if(!Constant.IsFinishTeach02 && needTeach02)
		{
			playerData.gold += STMAX;
			UpdateGUIContent(playerData);
			GameObject anchor = GameObject.Find("Anchor");
			GameObject PanelTeach = Instantiate(teachGO) as GameObject;
			PanelTeach.transform.parent = anchor.transform;
   	    	PanelTeach.transform.localPosition = new Vector3(0,0,-3);
			PanelTeach.transform.localScale = new Vector3(1,1,1);
		}

		LoadingGO.SetActive(false);
		
		// Saves the record read at the top of Start, including any tutorial gold.
		GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(playerData,GlobalManager.playerId);
		// Background music restarts only when the previous scene's name begins with "Scene".
		if(GlobalManager.LastSceneName != null && GlobalManager.LastSceneName.Substring(0,5) == "Scene")
			GameObject.Find("audioListener_BGM").GetComponent<Audio_listener>().bgmPlay("mus_bgm_00",true);
	}
	
	/// <summary>
	/// Loads all data the screen needs and then draws the initial state; Start waits for it to
	/// finish before it shows tutorials or hides the loading overlay.
	/// </summary>
	IEnumerator Init()
	{
		dataManage = GlobalManager.dataManageSystemScript;
		
		itemTable = new Hashtable();
		
		stPropertyData = new StrengThenData[STMAX];
		stWrapData = new StrengThenData[STMAX];
		stAssaultData = new StrengThenData[STMAX];
		stEarthquakeData = new StrengThenData[STMAX];
		stTornadoData = new StrengThenData[STMAX];
		currentSTCost = new StrengThenData();
		
		// Every table comes from the same XML file, one section per call, and each fill loop reads
		// from whichever section was loaded last, so each loop must run right after its own load
		// and before the next one.
		yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "StrengThenData.xml", 
							"Property", XmlDataType.StrengThenData));
    	for (int i = 0; i < stPropertyData.Length; i++)
    	{
    		// Rows are numbered from 1, so array index 0 (level 0) holds row 1, the cost of
    		// reaching level 1.
    		stPropertyData[i] = dataManage.DB_GetStrengThenData(i + 1);
    	}
		
		yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "StrengThenData.xml", 
							"WrapSkill", XmlDataType.StrengThenData));
    	for (int i = 0; i < stWrapData.Length; i++)
    	{
    		stWrapData[i] = dataManage.DB_GetStrengThenData(i + 1);
    	}
		
		yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "StrengThenData.xml", 
							"AssaultSkill", XmlDataType.StrengThenData));
    	for (int i = 0; i < stAssaultData.Length; i++)
    	{
    		stAssaultData[i] = dataManage.DB_GetStrengThenData(i + 1);
    	}
		
		yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "StrengThenData.xml", 
							"EarthquakeSkill", XmlDataType.StrengThenData));
    	for (int i = 0; i < stEarthquakeData.Length; i++)
    	{
    		stEarthquakeData[i] = dataManage.DB_GetStrengThenData(i + 1);
    	}
		
		yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "StrengThenData.xml", 
							"TornadoSkill", XmlDataType.StrengThenData));
    	for (int i = 0; i < stTornadoData.Length; i++)
    	{
    		stTornadoData[i] = dataManage.DB_GetStrengThenData(i + 1);
    	}
		
		// The record is read here under the fixed ID "001", while Start uses
		// GlobalManager.playerId.
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
    	
		//intial the gui content
		UpdateGUIContent(playerData);
		
    	//init ItemTable    
		yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "ItemData.xml", 
							"ItemData", XmlDataType.ItemData));
		
		// Hashtable.Add throws on a duplicate key, so each unlocked ID must appear once in the
		// list.
		foreach (string s in playerData.unLockItemIDs)
		{
			itemTable.Add(s, dataManage.DB_GetItemData(s));
		}
		
		// Slot 0 is the armor slot and slot 1 is the weapon slot (see ButtonEquipItem); "-1" marks
		// an empty slot.
		foreach (string s in playerData.currentItemIDs)
		{
			if (s == "-1")
				continue;
			
			SetCurrentItemInfo(s);
		}
		
		// Builds the icons after itemTable is filled, because SetItemIcon reads the item type from
		// it.
		SetItemIcon();
		
		// Preselects the Power property only after the first tutorial is done.
		if(Constant.IsFinishTeach01)
		{
			SelectProperty(roleProperty.transform.FindChild("CheckboxPower").gameObject);
		}
	}
	
	/// <summary>
	/// Creates one draggable icon for each unlocked item, marks it as new and/or bought, and then
	/// selects item 001 once the second tutorial is done.
	/// </summary>
	void SetItemIcon()
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		string[] newItems = PlayerPrefs.GetString("NewItemList").Split(',');
		
		//set the drag panel
		float halfWidth = 1155 * anchor.transform.localScale.x;
		// The panel spans 1155 units scaled by the anchor; at scale 1 it sits at x = -577.5 + 47.5
		// = -530, and the clip centre is at +530 with a width of 1155.
		panelItemIcon.transform.localPosition = new Vector3(-halfWidth / 2 + 47.5f, -150, -3);
		panelItemIcon.clipRange = new Vector4(halfWidth / 2 - 47.5f , 0, halfWidth , 0);

		//init the itemIcon
		Transform itemParent = panelItemIcon.gameObject.transform.FindChild("ItemIcon");
		
		// Each item ID is checked against the whole NewItemList, so the new flag follows that list
		// and not the order of the icons.
		foreach (string s in playerData.unLockItemIDs)
		{
			if (s == "-1")
				continue;
			
		    GameObject itemGO = Instantiate(prbItemIcon) as GameObject;
			itemGO.transform.parent = itemParent;
			// SelectItemIcon and ButtonBuyItem find this icon through the "Item" + ID name, so the
			// two must stay matched.
			itemGO.name = "Item" + s;
		    itemGO.transform.localPosition = new Vector3(0, 0, 0);
			itemGO.transform.localScale = new Vector3(1, 1, 1);
		    GUIItemIcon itemIconScript = itemGO.GetComponent<GUIItemIcon>();
			itemIconScript.Init(itemParent.gameObject.GetComponent<UIDraggablePanel>(), gameObject);
			
			// This is null when the ID was never added to itemTable; the SetItemIcon call below
			// dereferences it without a check.
			ItemData itemData = (ItemData)itemTable[s];
			
			bool itemIsNew = false;
			foreach (string ns in newItems)
			{
				if (ns == s)
				{
					itemIsNew = true;
				}
			}
			
		    itemIconScript.SetItemIcon(s, itemData.type, itemIsNew, playerData.itemIDs.Contains(s));
			
			// Asks the grid to lay out its children again, so each new icon takes its slot.
			itemParent.gameObject.GetComponent<UIGrid>().repositionNow = true;
		}
		
		// The Item001 icon exists only when "001" is unlocked.
		if (itemParent.FindChild("Item001") != null && Constant.IsFinishTeach02)
		{
			SelectItemIcon(itemParent.FindChild("Item001").gameObject);
		}
	}
	
	/// <summary>
	/// Logs and returns without change when either label is not assigned.
	/// </summary>
	void SetMoneyLable(int gold, int diamond)
	{
		if (labelGold == null || labelDiamond == null)
		{
			Debug.Log("no money label");
			return;
		}
		
		labelGold.text = gold.ToString();
		labelDiamond.text = diamond.ToString();
	}
	
	/// <summary>
	/// Shows the equipped weapon or armor icon and sets the fixed "current" fill on that slider;
	/// the slot it updates comes from the item's type, not from its position in currentItemIDs.
	/// </summary>
	void SetCurrentItemInfo(string itemID)
	{
		if (itemID == "-1") return;
		
		// Hashtable returns null for a missing key, which leads to the log-and-return below.
		ItemData itemData = (ItemData)itemTable[itemID];

		if (itemData == null) 
		{
			Debug.Log(itemID + "not in itemTable ");
			return;
		}
		
		if (itemData.type == ItemType.Weapon)
		{
			currentWeapon.spriteName = "icon_weapon_" + itemID;
			
			UIFilledSprite currentBackGround = 
				sliderWeapon.transform.FindChild("CurrentForeground").GetComponent<UIFilledSprite>();
			UIFilledSprite changeBackGround = 
				sliderWeapon.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
			
			// Depth 7 puts the comparison fill at the same level used when the candidate is at
			// least as good.
			changeBackGround.depth = 7;
			currentBackGround.fillAmount = (float)itemData.attack / (float)attackMax; 
			
			currentWeapon.gameObject.SetActive(true);
		}
		else if (itemData.type == ItemType.Armor)	
		{
			currentArmor.spriteName = "icon_armor_" + itemID;
			
			UIFilledSprite currentBackGround = 
				sliderArmor.transform.FindChild("CurrentForeground").GetComponent<UIFilledSprite>();
			UIFilledSprite changeBackGround = 
				sliderArmor.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
			
			changeBackGround.depth = 7; 
			currentBackGround.fillAmount = (float)itemData.armor / (float)armorMax; 
			
			currentArmor.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Handles a click on an item icon: it records the selection, fills the info panel, compares
	/// the item with the equipped one on the slider, and chooses which of the equipped label, equip
	/// button or buy buttons to show.
	/// </summary>
	void SelectItemIcon(GameObject target)
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		
		target.GetComponent<UICheckbox>().isChecked = true;		
		
		// Strips the four-character "Item" prefix from the icon name, so "Item012" gives "012".
		string itemID = target.name.Substring(4);
		
		selectItemID = itemID;
		
		ItemData itemData = (ItemData)itemTable[itemID];

		if (itemData == null) 
		{
			Debug.Log(itemID + "not in itemTable ");
			return;
		}
		
		itemInfo.SetItemInfo(itemData, itemID);
		
		if (itemData.type == ItemType.Weapon)
		{
			UIFilledSprite lastBackGround = 
				sliderWeapon.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
			UIFilledSprite currentBackGround = 
				sliderWeapon.transform.FindChild("CurrentForeground").GetComponent<UIFilledSprite>();
			
			// The weapon is compared with slot 1; if that slot is empty, the lookup gives null and
			// the colour step is skipped.
			string currentWeaponID = playerData.currentItemIDs[1]; 
			ItemData currentWeaponData = (ItemData)itemTable[currentWeaponID];

			if (currentWeaponData != null)
			{
				// An equal or better item shows yellow at depth 7; a weaker one shows red at depth
				// 9, above the current fill. For example, attack 40 against an equipped 50 is red.
				if (itemData.attack >= currentWeaponData.attack)
				{
					lastBackGround.depth = 7;
					lastBackGround.spriteName = "fill_yellow";
				}
				else
				{
					lastBackGround.depth = 9;
					lastBackGround.spriteName = "fill_red";
				}
			}
			
			// Only the slider for the item's own type shows a value; the other one is reset to 0.
			sliderWeapon.sliderValue = (float)itemData.attack / (float)attackMax; 
			sliderArmor.sliderValue = 0;
		}
		else if (itemData.type == ItemType.Armor)
		{
			UIFilledSprite lastBackGround = 
				sliderArmor.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
			UIFilledSprite currentBackGround = 
				sliderArmor.transform.FindChild("CurrentForeground").GetComponent<UIFilledSprite>();
			
			string currentArmorID = playerData.currentItemIDs[0];
			ItemData currentArmorData = (ItemData)itemTable[currentArmorID];

			if (currentArmorData != null)
			{
				if (itemData.armor >= currentArmorData.armor)
				{
					lastBackGround.depth = 7;
					lastBackGround.spriteName = "fill_yellow";
				}
				else
				{
					lastBackGround.depth = 9;
					lastBackGround.spriteName = "fill_red";
				}
			}
			
			sliderWeapon.sliderValue = 0;
			sliderArmor.sliderValue = (float)itemData.armor / (float)armorMax; 
		}
		
		// Being equipped takes priority over being owned, and owning takes priority over buy
		// offers.
		if (playerData.currentItemIDs.Contains(itemID))
		{
			itemEquiped.SetActive(true);
			buttonEquip.SetActive(false);
			itemBuyGold.SetActive(false);
			itemBuyDiamond.SetActive(false);
		}
		else if (playerData.itemIDs.Contains(itemID))
		{
			itemEquiped.SetActive(false);
			buttonEquip.SetActive(true);
			itemBuyGold.SetActive(false);
			itemBuyDiamond.SetActive(false);
		}
		else 
		{
			// A cost of -1 means the item cannot be bought with that currency, so its buy button
			// is hidden.
			if (itemData.goldCost != -1)
				itemBuyGold.SetActive(true);
			else
				itemBuyGold.SetActive(false);
			
			if (itemData.diamondCost != -1)
				itemBuyDiamond.SetActive(true);
			else
				itemBuyDiamond.SetActive(false);
			
			itemEquiped.SetActive(false);
			buttonEquip.SetActive(false);
			
			GUIBuyItem buyItemScript = itemBuyGold.GetComponent<GUIBuyItem>();
			buyItemScript.SetBuyItemInfo(itemData.goldCost);
			GUIBuyItem diamondBuyItemScript = itemBuyDiamond.GetComponent<GUIBuyItem>();
			diamondBuyItemScript.SetBuyItemInfo(itemData.diamondCost);
		}
		
		// Enabling depends only on whether the price exceeds the balance, and it runs even when
		// the buy buttons are hidden.
		if(itemData.goldCost > playerData.gold)
		{
			buttonBuyItemG.isEnabled = false;
		}
		else
		{
			buttonBuyItemG.isEnabled = true;
		}
		
		if(itemData.diamondCost > playerData.diamond)
		{
			buttonBuyItemD.isEnabled = false;
		}
		else
		{
			buttonBuyItemD.isEnabled = true;
		}
		
	}
	
	/// <summary>
	/// Puts the selected item into the armor slot (0) or weapon slot (1) by its type, redraws both
	/// equipped slots and saves the record.
	/// </summary>
	void ButtonEquipItem()
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		
		ItemData itemData = (ItemData)itemTable[selectItemID];
		
		if (itemData != null)
		{
			if (itemData.type == ItemType.Armor)
			{
				playerData.currentItemIDs[0] = selectItemID;
			} 
			else if (itemData.type == ItemType.Weapon)
			{
				playerData.currentItemIDs[1] = selectItemID;
			}

			// Redraws both slots, since the call below fills in only the slot that matches each
			// item's type.
			foreach (string s in playerData.currentItemIDs)
			{
				if (s == "-1")
					continue;
				SetCurrentItemInfo(s);
			}
			
			itemEquiped.SetActive(true);
			buttonEquip.SetActive(false);
			
			dataManage.DB_SetPlayerDataToPrefs(playerData, "001");
		}
	}
	
	/// <summary>
	/// Charges gold or diamonds for the selected item depending on which button was pressed; the
	/// button's GameObject name decides the currency.
	/// </summary>
	void ButtonBuyItem(GameObject target)
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		
		ItemData itemData = (ItemData)itemTable[selectItemID];
		
		if (itemData != null)
		{
			string currency = string.Empty;
			double price = 0;
			// Returns before any change when the balance is too low, so nothing is saved.
			if (target.name == "ButtonBuyItemGold")
			{
				if (playerData.gold < itemData.goldCost)
				{
					Debug.Log("Gold not enough");
					return;
				}
				else
				{
					playerData.gold -= itemData.goldCost;
					currency = "gold";
					price = itemData.goldCost;
				}
			}
			else if (target.name == "ButtonBuyItemDiamond")
			{
				if (playerData.diamond < itemData.diamondCost)
				{
					Debug.Log("Diamond not enough");
					return;
				}
				else
				{
					playerData.diamond -= itemData.diamondCost;
					currency = "diamond";
					price = itemData.diamondCost;
				}
			}
			
			// The purchase adds the ID to owned items, and then the first "-1" placeholder in that
			// list, if any, is removed.
			playerData.itemIDs.Add(selectItemID);
			playerData.itemIDs.Remove("-1");
			
			UpdateGUIContent(playerData);
			
			itemBuyGold.SetActive(false);
			itemBuyDiamond.SetActive(false);
			buttonEquip.SetActive(true);
			
			Transform itemParent = panelItemIcon.gameObject.transform.FindChild("ItemIcon");
			// Finds the icon by the same "Item" + ID name given in SetItemIcon, so its bought and
			// new marks update without a rebuild.
			GUIItemIcon itemIconScript = itemParent.FindChild("Item" + selectItemID).GetComponent<GUIItemIcon>();
			itemIconScript.SetItemIsBought(true);
			itemIconScript.SetItemIsNew(false);
			dataManage.DB_SetPlayerDataToPrefs(playerData, "001");
			
			Debug.Log("Gear" + selectItemID);
			// Only diamond purchases are reported to analytics, with a count of 1 and the diamond
			// price.
			if(currency == "diamond")
			{
				Umeng.GA.Buy("Gear" + selectItemID, 1, price);
			}
		}
	}
	
	/// <summary>
	/// Scene 1, level "001" goes to the "Comic" scene first; every other level passes its scene
	/// name to the "Loading" scene through GlobalManager.loadName.
	/// </summary>
	void StartGame()
	{
		if (LevelRunning.SceneID == LevelBuilder.Scenes.Scene1 && LevelRunning.LevelID == "001")
		{
			GlobalManager.LastSceneName = Application.loadedLevelName;
			Application.LoadLevel("Comic");
		}
		else
		{ 
			GlobalManager.LastSceneName = Application.loadedLevelName;
			GlobalManager.loadName = LevelRunning.SceneID.ToString();
	        Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Checks the clicked property box, fills the cost and description labels for it, and records
	/// its name for the upgrade buttons.
	/// </summary>
	void SelectProperty(GameObject target)
	{
		target.GetComponent<UICheckbox>().isChecked = true;
		
		SetPropertyInfo(target.name);
		
		currentSTproperty = target.name;
		
		propertyUp.SetActive(true);
	}
	
	/// <summary>
	/// Shows a property's next-level cost and text, and stores that cost row in currentSTCost for
	/// ButtonUpProperty.
	/// </summary>
	void SetStrengThenInfo(StrengThenData stData, string introdoction, string information)
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		
		// A null row means the property is at the cap, so the prices go blank and both upgrade
		// buttons are turned off.
		if (stData == null)
		{
			labelUpGold.text = string.Empty;
			labelUpDiamond.text = string.Empty;
			buttonLvUpG.isEnabled = false;
			buttonLvUpD.isEnabled = false;
		}
		else 
		{
			labelUpGold.text = stData.goldCost.ToString();
			labelUpDiamond.text = stData.diamondCost.ToString();
		
			if(stData.goldCost > playerData.gold)
			{
				buttonLvUpG.isEnabled = false;
			}
			else
			{
				buttonLvUpG.isEnabled = true;
			}
			
			if(stData.diamondCost > playerData.diamond)
			{
				buttonLvUpD.isEnabled = false;
			}
			else
			{
				buttonLvUpD.isEnabled = true;
			}
		}
		
		labelSTIntroduction.text = introdoction;
		labelSTInformation.text = information;
		// Stored even when null, which turns the upgrade buttons into no-ops at the cap.
		currentSTCost = stData;
	}
	
	/// <summary>
	/// Builds the description and current-bonus text for one property and picks its next-level cost
	/// row; the six attribute cases share stPropertyData, and each skill uses its own table.
	/// </summary>
	void SetPropertyInfo(string name)
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		
		string introdution = string.Empty;
		string information = string.Empty;
		
		switch (name)
		{
			case "CheckboxPower":
				introdution = "每提升一级强化角色攻击提升4点"; 
				information = string.Concat("LV", playerData.strength, "  攻击力增加", playerData.strength * 4, "点");
				// At level 50 the lookup would fall outside the 50-entry table, so the cap case
				// passes null instead.
				if (playerData.strength >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					// The current level is the index: strength 3 reads stPropertyData[3], which
					// was loaded from row 4.
					SetStrengThenInfo(stPropertyData[playerData.strength], introdution, information);
				}
				break;
			
			case "CheckboxPhysique":
				introdution = "每提升一级强化角色防御提升3点，HP提升20点"; 
				information = string.Concat("LV", playerData.health, "  防御力增加", playerData.health * 3f, "，HP增加", playerData.health * 20);
				if (playerData.health >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stPropertyData[playerData.health], introdution, information);
				}
				break;
			
			case "CheckboxAgility":
				introdution = "每提升一级强化角色暴击率增加0.4%，攻击速度增加1%"; 
				information = string.Concat("LV", playerData.agility, "  暴击率增加", string.Format("{0:P1}", playerData.agility * 0.004f), "，攻击速度增加", string.Format("{0:P0}",  playerData.agility * 0.01f));
				if (playerData.agility >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stPropertyData[playerData.agility], introdution, information);
				}
				break;
			
			case "CheckboxMagic":
				introdution = "每提升一级增加角色MP增加2%,回魔速度增加0.2%"; 
				information = string.Concat("LV", playerData.magic, "  MP增加", string.Format("{0:P1}", playerData.magic * 0.02f), 
				                            "，回魔速度增加", string.Format("{0:P1}", Constant.PlayerBaseAttribute.mpRegen + playerData.magic * 0.002f));
				if (playerData.magic >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stPropertyData[playerData.magic], introdution, information);
				}
				break;
			
			case "CheckboxSolid":
				introdution = "每提升一级提升城墙防御增加6点"; 
				information = string.Concat("LV", playerData.wallArmor, "  城墙防御力增加", playerData.wallArmor * 6, "点");
				if (playerData.wallArmor >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stPropertyData[playerData.wallArmor], introdution, information);
				}
				break;
			
			case "CheckboxConstruct":
				introdution = "每提升一级提升城墙HP增加200点"; 
				information = string.Concat("LV", playerData.wallHealth, "  城墙HP增加", playerData.wallHealth * 200, "点");
				if (playerData.wallHealth >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stPropertyData[playerData.wallHealth], introdution, information);
				}
				break;
			
			case "CheckboxWrapSkill":
				string upgradeExtraInfo = string.Empty;

				// Below level 40 the text names the next tier, 10 * (1 + level / 10) with integer
				// division; for example, level 23 gives 10 * 3 = 30.
				if (playerData.wrap < 40)
					upgradeExtraInfo = "，" + (10 * (1 + playerData.wrap / 10) + "级进阶");
				
				introdution = string.Concat("回复自身血量，可以边跑边加", upgradeExtraInfo);
				information = string.Concat("回复", WrapSkill.GetFixHeal(playerData.wrap), 
				                                                             " + ", (WrapSkill.GetPerHeal(playerData.wrap) * 100).ToString("f1"), "%血量");
				// From level 20 a heal-over-time line is added; assault adds its slow line from
				// level 10 and earthquake its burn line from 20.
				if (playerData.wrap >= 20)
				{
					information = string.Concat(information, " 额外每秒恢复", (WrapSkill.GetPerReco(playerData.wrap) * 100).ToString("f1"), "%血量 持续", WrapSkill.GetRecoTime(playerData.wrap), "秒");
				}
				information = string.Concat(information, " 消耗", WrapSkill.GetMP(playerData.wrap), "MP");
				
				if (playerData.wrap >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					// Skill costs come from the skill's own table, indexed by the skill level.
					SetStrengThenInfo(stWrapData[playerData.wrap], introdution, information);
				}
				break;
			
			case "CheckboxAssaultSkill":
				upgradeExtraInfo = string.Empty;
				if (playerData.assault < 40)
					upgradeExtraInfo = "，" + (10 * (1 + playerData.assault / 10) + "级进阶");
				
				introdution = string.Concat("冲撞前方最近的敌人，并给予强力一击", upgradeExtraInfo);
				information = string.Concat("对", AssaultSkill.GetEnemyNum(playerData.assault), 
				                                                             "个敌人造成 ", (AssaultSkill.GetPerDam(playerData.assault) * 100).ToString("f1"), "%基础伤害");
				if (playerData.assault >= 10)
				{
					information = string.Concat(information, " 目标减速", (AssaultSkill.GetSlowDown(playerData.assault) * 100).ToString("f1"), "%");
				}
				information = string.Concat(information, " 消耗", AssaultSkill.GetMP(playerData.assault), "MP");
				
				if (playerData.assault >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stAssaultData[playerData.assault], introdution, information);
				}
				break;
			
			case "CheckboxEarthquakeSkill":
				upgradeExtraInfo = string.Empty;
				if (playerData.earthquake < 40)
					upgradeExtraInfo = "，" + (10 * (1 + playerData.earthquake / 10) + "级进阶");
				
				introdution = string.Concat("用大剑向前重砍敌人", upgradeExtraInfo);
				information = string.Concat("对", EarthquakeSkill.GetEnemyNum(playerData.earthquake), 
				                                                                 "个敌人造成 ", (EarthquakeSkill.GetPerDam(playerData.earthquake) * 100).ToString("f1"), "%基础伤害 ");
				if (playerData.earthquake >= 20)
				{
					information = string.Concat(information, "造成每秒", (EarthquakeSkill.GetBurnPerDam(playerData.earthquake) * 100).ToString("f1"),
					                            "%灼烧伤害 持续", EarthquakeSkill.GetBurnTime(playerData.earthquake), "秒");
				}
				information = string.Concat(information, " 消耗", EarthquakeSkill.GetMP(playerData.earthquake), "MP");
				
				if (playerData.earthquake >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stEarthquakeData[playerData.earthquake], introdution, information);
				}
				break;
			
			case "CheckboxTornadoSkill":
				upgradeExtraInfo = string.Empty;
				if (playerData.tornado < 40)
					upgradeExtraInfo = "，" + (10 * (1 + playerData.tornado / 10) + "级进阶");
				
				introdution = string.Concat("旋转武器对两侧敌人造成巨大伤害", upgradeExtraInfo);
				information = string.Concat("对", TornadoSkill.GetEnemyNum(playerData.tornado), 
				                                                                 "个敌人造成 3*", (TornadoSkill.GetPerDam(playerData.tornado) * 100).ToString("f1"), "%基础伤害 ");
				information = string.Concat(information, " 消耗", TornadoSkill.GetMP(playerData.tornado), "MP");
				
				if (playerData.tornado >= STMAX)
				{
					SetStrengThenInfo(null, introdution, information);
				}	
				else
				{
					SetStrengThenInfo(stTornadoData[playerData.tornado], introdution, information);
				}
				break;
		}
	}
	
	/// <summary>
	/// Spends the currency named by the pressed button on currentSTCost, raises the selected
	/// property by one level (capped at STMAX), saves, and then redraws.
	/// </summary>
	void ButtonUpProperty(GameObject target)
	{
		PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs("001");
		
		if (currentSTCost != null)
		{
			// Only one currency is charged, chosen by the button's name.
			if (target.name == "ButtonlvUpCoin")
			{
				if (playerData.gold < currentSTCost.goldCost)
				{
					Debug.Log("not enough gold to strengthen");
					return;
				}
				else
				{
					playerData.gold -= currentSTCost.goldCost;
				}
			}
			else if (target.name == "ButtonlvUpDiamond")
			{
				if (playerData.diamond < currentSTCost.diamondCost)
				{
					Debug.Log("not enough diamond to strengthen");
					return;
				}
				else
				{
					playerData.diamond -= currentSTCost.diamondCost;
				}
			}
			
			// The cap check here also stops a level from going past STMAX.
			switch (currentSTproperty)
			{
				case "CheckboxPower":
					if (playerData.strength < STMAX)
						playerData.strength++;
					break;
				case "CheckboxPhysique":
					if (playerData.health < STMAX)
						playerData.health++;
					break;
				case "CheckboxAgility":
					if (playerData.agility < STMAX)
						playerData.agility++;
					break;
				case "CheckboxMagic":
					if (playerData.magic < STMAX)
						playerData.magic++;
					break;
				case "CheckboxSolid":
					if (playerData.wallArmor < STMAX)
						playerData.wallArmor++;
					break;
				case "CheckboxConstruct":
					if (playerData.wallHealth < STMAX)
						playerData.wallHealth++;
					break;
				case "CheckboxWrapSkill":
					if (playerData.wrap < STMAX)
						playerData.wrap++;
					break;
				case "CheckboxAssaultSkill":
					if (playerData.assault < STMAX)
						playerData.assault++;
					break;
				case "CheckboxEarthquakeSkill":
					if (playerData.earthquake < STMAX)
						playerData.earthquake++;
					break;
				case "CheckboxTornadoSkill":
					if (playerData.tornado < STMAX)
						playerData.tornado++;
					break;
			}
			
			// Saving must come before SetPropertyInfo, because that method reloads the record from
			// prefs to show the next level's cost.
			dataManage.DB_SetPlayerDataToPrefs(playerData, "001");
			
			SetPropertyInfo(currentSTproperty);
			UpdateGUIContent(playerData);
			
			// Sends all ten levels to analytics as one labelled string.
			Umeng.GA.SetUserLevel("力量:"+ playerData.strength
									+" 体力:"+ playerData.health
									+" 敏捷:"+ playerData.agility
									+" 魔法:"+ playerData.magic
									+" 坚化防御:"+ playerData.wallArmor
									+" 加筑防御:"+ playerData.wallHealth
									+" 急救:"+ playerData.wrap
									+" 突刺:"+ playerData.assault
									+" 地裂斩:"+ playerData.earthquake
									+" 旋风斩:"+ playerData.tornado
									);
		}
	}
	
	void ButtonBack()
	{
		GlobalManager.LastSceneName = Application.loadedLevelName;
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Only the checked event swaps panels; the unchecked event is ignored.
	/// </summary>
	void CheckboxAbility(bool isCheck)
	{
		if (isCheck)
		{
			panelEnhance.SetActive(true);
			panelEquipment.SetActive(false);
		}
	}
	
	void CheckboxEquipment(bool isCheck)
	{
		if (isCheck)
		{
			panelEquipment.SetActive(true);
			// Opening the equipment tab clears NewItemList, so icons built later are no longer
			// marked new and the second tutorial check in Start no longer finds item "001".
			PlayerPrefs.SetString("NewItemList", string.Empty);
			panelEnhance.SetActive(false);
		}
	}
	
	void OpenShop()
	{
		PanelShop.SetActive(true);
	}
	
	void CloseShop()
	{
		PanelShop.SetActive(false);
	}
	
	void OpenChannel()
	{
		PanelChannel.SetActive(true);
	}
	
	void CloseChannel()
	{
		PanelChannel.SetActive(false);
	}
	
	/// <summary>
	/// Shows more of the loading text every 0.2 seconds and then starts again from empty. For
	/// "Loading", it shows "" through "Loading", eight steps, and then repeats. The loop has no
	/// exit.
	/// </summary>
	IEnumerator loadChanger()
	{
		// Waits one frame before the first step.
		yield return 0;
		int count =0;
		while(count <= tempLoadingLabel.Length)
		{
			yield return new WaitForSeconds(0.2f);
			Loading.text = tempLoadingLabel.Substring(0, count);
			count ++;
			// Once count passes the length, it goes back to 0, so the Substring call always stays
			// within range.
			if(count > tempLoadingLabel.Length)
				count =0;
		}
	}
	
	/// <summary>
	/// Each pay point forwards a fixed pay code from Constant to the Android interface.
	/// </summary>
	void PayPoint1()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode1);
	}
	
	void PayPoint2()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode2);
	}
	
	void PayPoint3()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode3);
	}
	
	void PayPoint4()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode4);
	}
	
	void PayPoint5()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode5);
	}
	
	void PayPoint6()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode6);
	}
	
	void PayPoint7()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode7);
	}
	
	void PayPoint8()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode8);
	}
	
	void PayPoint9()
	{
		GlobalManager.androidInterfaceScript.Pay(Constant.payCode9);
	}

	void PayWithChannelMM()
	{
	}
	
	void PayWithChannelAlipay()
	{
	}
	
	/// <summary>
	/// Drops any pending pay code and hides the payment channel panel.
	/// </summary>
	void PayCancel()
	{
		payCode = string.Empty;
		CloseChannel();
	}
	
	/// <summary>
	/// Refreshes from the stored record of GlobalManager.playerId, for callers that do not hold a
	/// record.
	/// </summary>
	public void UpdateGUIContent()
	{
		PlayerData playerData = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
		UpdateGUIContent(playerData);
	}
	
	/// <summary>
	/// Redraws only the money labels and the property levels; the item views are not redrawn here.
	/// </summary>
	public void UpdateGUIContent(PlayerData playerData)
	{
		SetMoneyLable(playerData.gold, playerData.diamond);
		roleProperty.SetPropertyLevel(playerData);
	}
}
