/*
 * Runs the cover menu scene. It picks the opening panel from the previous scene, restores the
 * sound and vibration toggles from PlayerPrefs, and fills five level panels from the player's
 * saved level states. Panels open and close through a two-slot CurrentPanel/LastPanel history:
 * opening records the covered panel, and closing swaps the two. Map and level pages scroll with
 * SpringPanel to minus the page index times panelMapWidth, while mapIndex and levelIndexs track
 * the visible pages. Init needs dataManage, which Start sets before calling it. Choosing a level
 * fills the LevelRunning fields and loads the "ready" scene.
 */
using UnityEngine;

/// <summary>
/// UpdateGUIContent is how outside code asks this menu to refresh. Here that only means hiding the
/// first-charge offer once it is completed.
/// </summary>
public class GUIControllerCover : MonoBehaviour,GUIContentUpdater
{
    public GameObject PanelAbout;
    public GameObject PanelCover;
    public GameObject PanelShop;
    public GameObject PanelSelectMap;
    public GameObject PanelFirstCharge;
    public GameObject PanelExitGame;
    public GameObject PanelChannel;
    public GameObject FirstChargeButton;

    public GameObject maps;
    public GameObject levels;

    public UIPanel panelMap;
    public UIPanel[] panelLevels;
    public float panelMapWidth;
    public float panelMapHeight;

    public UILabel mapTitle;
    /// <summary>
    /// Index of the visible map page, from 0 to the Map child count minus 1. It also indexes
    /// levelIndexs and becomes LevelRunning.SceneID.
    /// </summary>
    private int mapIndex;
    /// <summary>
    /// Current level page for each map, so each map keeps its own scroll position.
    /// </summary>
    private int[] levelIndexs;
    private UIPanel currentPanelLevel;
    private string[] levelData;

    /// <summary>
    /// This history holds one step back only: a second open overwrites LastPanel.
    /// </summary>
    private GameObject CurrentPanel;
    private GameObject LastPanel;

    public UISlicedSprite btnSoundBg;
    public UISlicedSprite btnShockBg;

    private DataManageSystem dataManage;

    private string payCode=string.Empty;

    public string[] theLevelData
    {
        get
        {
            return levelData;
        }
    }

    void Awake()
    {
        Application.targetFrameRate = 60;
        InitMenu();
    }

    void InitMenu()
    {
        //if last scene was a level
        if (GlobalManager.LastSceneName == "ready")
        {
            // Cover is set as the back target, so closing map selection through ClosePanel returns
            // to it.
            PanelSelectMap.SetActive(true);
            CurrentPanel = PanelSelectMap;
            LastPanel = PanelCover;
        }
        else
        {
            if(PanelCover.activeSelf==false)
            PanelCover.SetActive(true);
            CurrentPanel = PanelCover;
        }

        // The first-charge button is hidden once that offer is completed, or while the practice
        // level is unfinished.
        if (Constant.IsFinishFirstCharge || !Constant.IsFinishPracticeLevel)
        {
            FirstChargeButton.SetActive(false);
        }
        
    }

	void Start () 
    {
        dataManage = GlobalManager.dataManageSystemScript;
        
        // A missing key reads as 1, so sound defaults to on. The sprite name set here is the state
        // that BtnSound reads later.
        if (PlayerPrefs.GetInt("SoundOn", 1) != 0)
        {
            AudioListener.volume = 1;
            btnSoundBg.spriteName = "sound-on";
        }
        else 
        {
            AudioListener.volume = 0;
            btnSoundBg.spriteName = "sound-off";   
        }

        if (PlayerPrefs.GetInt("Shock", 1) != 0)
        {
            btnShockBg.spriteName = "Shock_01";
        }
        else
        {
            btnShockBg.spriteName = "Shock_00";
        }

        // Restores normal time scale and game speed, whatever the previous scene left behind.
        Time.timeScale = 1;
        Constant.gameSpeed = 1f;

        Init();
        //if last scene was from level,play menu music
        if (GlobalManager.LastSceneName != null)
        {
            // Only previous scenes whose names start with "Scene" restart the menu music. A name
            // shorter than five characters would make Substring throw.
            if (GlobalManager.LastSceneName.Substring(0, 5) == "Scene")
            {
                GameObject.Find("audioListener_BGM").GetComponent<Audio_listener>().bgmPlay("mus_bgm_00", true);
            }
        }
    }

    private void Init()
    {
        mapIndex = 0;
        // One slot per map, matching the five level panels that SetLevelData fills.
        levelIndexs = new int[5];
        for (int i = 0; i < levelIndexs.Length; i++)
        {
            levelIndexs[i] = 0;
        }

        var playerData = dataManage.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
        // Kept for the theLevelData property. The same array also builds the buttons below.
        levelData = playerData.levelData;
        
        SetLevelData(playerData.levelData);
    }
	
	void Update () 
    {
        // Escape opens the exit dialog only from the cover while no shop, about, exit or
        // first-charge panel is showing.
        if (Input.GetKeyDown(KeyCode.Escape) && PanelCover.activeSelf && !PanelShop.activeSelf && !PanelAbout.activeSelf && !PanelExitGame.activeSelf && !PanelFirstCharge.activeSelf)
        {
            OpenExitGame();
        }
       
	}
    

    void SelectLevel(GameObject taget)
    {
        
        GlobalManager.LastSceneName = Application.loadedLevelName;
        Application.LoadLevelAsync("ready");
        // The map page index is cast straight to the scene enum, so page order must match the enum
        // order.
        LevelRunning.SceneID = (LevelBuilder.Scenes)mapIndex;
        // Takes two characters starting at index 11 of the button name and prefixes "0". For
        // example, "07" at that position gives LevelID "007".
        LevelRunning.LevelID = "0"+taget.name.Substring(11,2);
        
    }

    void SetLevelData(string[] levelData)
    {
        // Each map owns ten consecutive entries, read as i * 10 + j. For example, map 2's third
        // button reads levelData[22] and shows level number 3. A table with more than ten children
        // would read the next map's entries.
        for (int i = 0; i < 5; i++)
        {
            Transform table = panelLevels[i].gameObject.transform.FindChild("Level/LevelTable1");
            for (int j = 0; j < table.childCount; j++)
            {
                GUILevel guiLevel = table.GetChild(j).gameObject.GetComponent<GUILevel>();
                guiLevel.SetLevelButton(levelData[i * 10 + j], j + 1, gameObject);
            }

            UIGrid g = panelLevels[i].gameObject.transform.FindChild("Level").gameObject.GetComponent<UIGrid>();
            // Asks the UIGrid to lay its children out again after the buttons are configured.
            g.repositionNow = true;
        }
    }

    void SelectMap(GameObject taget)
    {
        maps.SetActive(false);
        levels.SetActive(true);
        foreach(UIPanel p in panelLevels)
        {
            p.gameObject.SetActive(false);
        }
        // The text after the first nine characters of the button name is a 1-based panel number.
        // For example, a suffix "3" selects panelLevels[2].
        int panelIndex = int.Parse(taget.name.Substring(9))-1;
        currentPanelLevel = panelLevels[panelIndex];
        panelLevels[panelIndex].gameObject.SetActive(true);
    }
    void ChangeMapTitle()
    {
        // Any index outside 0–4 falls back to the first town's title.
        switch (mapIndex)
        {
            case 0:
                mapTitle.text = "塔维小镇";
                break;
            case 1:
                mapTitle.text = "波波里小镇";
                break;
            case 2:
                mapTitle.text = "和风小镇";
                break;
            case 3:
                mapTitle.text = "稻香小镇";
                break;
            case 4:
                mapTitle.text = "拖鲁姆小镇";
                break;
            default:
                mapTitle.text = "塔维小镇";
                break;
        }
    }

    void DragPanelMap()
    {
        // Pages sit at x = -index * width, so result is zero or negative. The int cast truncates
        // toward zero, and the difference is the fractional drag. For example, with width 800 and
        // x -1000, result is -1.25, wholeResult is -1 and the fraction is 0.25.
        float result = panelMap.gameObject.transform.localPosition.x / panelMapWidth;
        int wholeResult = (int)result;
        //change left to right
        if ((mapIndex == Mathf.Abs(wholeResult) && Mathf.Abs(result-wholeResult)>0.2f) || Mathf.Abs(result-wholeResult)>=0.8f)
        {
            SpringPanel.Begin(panelMap.gameObject,new Vector3((wholeResult-1)*panelMapWidth,0,0),10);
            mapIndex = Mathf.Abs(wholeResult - 1);
        }
        //change right to left
        else if(Mathf.Abs(result-wholeResult)<0.8f)
        {
            // Otherwise it snaps back to the truncated page. With mapIndex 2 and x -1000, it
            // springs to -800 and mapIndex becomes 1.
            SpringPanel.Begin(panelMap.gameObject, new Vector3(wholeResult * panelMapWidth, 0, 0), 10);
            mapIndex = Mathf.Abs(wholeResult);
        }
        ChangeMapTitle();
    }

    void SelectMapLeft()
    {
        if (mapIndex <= 0)
            return;
        else
        {
            mapIndex--;
            SpringPanel.Begin(panelMap.gameObject,new Vector3(-mapIndex* panelMapWidth, 0, 0), 10);
            ChangeMapTitle();
        }
    }

    void SelectMapRight()
    {
        // The last page index is the Map child count minus one.
        if (mapIndex >= panelMap.gameObject.transform.FindChild("Map").childCount-1)
            return;
        else
        {
            mapIndex++;
            SpringPanel.Begin(panelMap.gameObject, new Vector3(-mapIndex * panelMapWidth, 0, 0), 10);
            ChangeMapTitle();
        }
    }

    void SelectLevelLeft()
    {
        if (levelIndexs[mapIndex] <= 0)
        {
            return;
        }
        else
        {
            levelIndexs[mapIndex]--;
            // Level pages use panelMapWidth as their page width too.
            SpringPanel.Begin(currentPanelLevel.gameObject,
                     new Vector3(-levelIndexs[mapIndex] * panelMapWidth, 0, 0), 10);
        }
    }

    void SelectLevelRight()
    {
        if (levelIndexs[mapIndex] >= currentPanelLevel.gameObject.transform.FindChild("Level").childCount - 1)
        {
            return;
        }
        else
        {
            levelIndexs[mapIndex]++;
            SpringPanel.Begin(currentPanelLevel.gameObject,
                     new Vector3(-levelIndexs[mapIndex] * panelMapWidth, 0, 0), 10);
        }
    }

    void BackSelectMap()
    {
        // From the map list, Back closes the whole selection panel through the history. From a
        // level list, it returns to the map list.
        if (maps.activeSelf)
        {
            ClosePanel();
        }          
        else
        {
            levels.SetActive(false);
            maps.SetActive(true);
        }    
    }

    void StartGame()
    {
        // Until the practice level is finished, Start skips map selection and loads the current
        // SceneID through the Loading scene.
        if (!Constant.IsFinishPracticeLevel)
        {
            GlobalManager.LastSceneName = Application.loadedLevelName;
            GlobalManager.loadName = LevelRunning.SceneID.ToString();
            Application.LoadLevel("Loading");
        }
        else
        {
            LastPanel = CurrentPanel;
            // The covered panel is hidden here, which is why ClosePanel reactivates LastPanel.
            CurrentPanel.SetActive(false);
            PanelSelectMap.SetActive(true);
            CurrentPanel = PanelSelectMap;

            PlayerData playerData = dataManage.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
            // Every "New" level state becomes "NA". The result is written back so the change
            // persists.
            for (int i = 0; i < playerData.levelData.Length; i++)
            {
                if (playerData.levelData[i] == "New")
                {
                    playerData.levelData[i] = "NA";
                }
            }
            dataManage.DB_SetPlayerDataToPrefs(playerData,GlobalManager.playerId);
        }
    }

    void PayPoint1()
    {
        // Each PayPoint method passes its own Constant pay code to the Android interface.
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

    void PayCancel()
    {
        // Drops any pending pay code before hiding the channel chooser.
        payCode = string.Empty;
        CloseChannel();
    }

    void OpenShop()
    {
        LastPanel = CurrentPanel;
        // The shop opens on top without hiding the current panel. CloseShop therefore only hides
        // the shop and swaps the history.
        PanelShop.SetActive(true);
        CurrentPanel = PanelShop;
        
    }

    void CloseShop()
    {
        CurrentPanel.SetActive(false);
        GameObject temp = CurrentPanel;
        CurrentPanel = LastPanel;
        LastPanel = temp;
    }
    
    void OpenFirstCharge()
    {
        LastPanel = CurrentPanel;
        PanelFirstCharge.SetActive(true);
        CurrentPanel = PanelFirstCharge;
        
    }

    void CloseFirstCharge()
    {
        CurrentPanel.SetActive(false);
        GameObject temp = CurrentPanel;
        CurrentPanel = LastPanel;
        LastPanel = temp;
        
    }

    void CloseAndHideFirstCharge()
    {
        // Closes through the history first, then removes the entry button so the offer cannot be
        // reopened.
        CloseFirstCharge();
        FirstChargeButton.SetActive(false);
    }

    void OpenExitGame()
    {
        LastPanel = CurrentPanel;
        PanelExitGame.SetActive(true);
        CurrentPanel = PanelExitGame;
        
    }

    void ExitGame()
    {
        Application.Quit();
    }

    void OpenAbout()
    {
        LastPanel = CurrentPanel;
        PanelAbout.SetActive(true);
        CurrentPanel = PanelAbout;
        
    }

    void ClosePanel()
    {
        CurrentPanel.SetActive(false);
        // LastPanel is reactivated because StartGame may have hidden it. After the swap, LastPanel
        // points at the panel just closed.
        LastPanel.SetActive(true);
        GameObject temp = CurrentPanel;
        CurrentPanel = LastPanel;
        LastPanel = temp;
        
    }

    void OpenChannel()
    {
        PanelChannel.SetActive(true);
    }

    void CloseChannel()
    {
        PanelChannel.SetActive(false);
    }
    
    public void BtnSound()
    {
 	    // The sprite name is the toggle state. The saved 0/1 preference is read back in Start.
 	    if (btnSoundBg.spriteName == "sound-on")
        {
            btnSoundBg.spriteName = "sound-off";
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("SoundOn", 0);
        }
        else
        {
            btnSoundBg.spriteName = "sound-on";
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("SoundOn", 1);
        }
        
    }

    /// <summary>
    /// 设置声音开关
    /// </summary>
    public void BtnSound(bool isSoundOn)
    {
        // Toggles only when the requested state differs from the shown one, so asking for the
        // current state does nothing.
        if((btnSoundBg.spriteName == "sound-on" && !isSoundOn)
            || (btnSoundBg.spriteName == "sound-off" && isSoundOn))
        {
            BtnSound();
        }
    }
    
    void share()
    {
        GlobalManager.androidInterfaceScript.Share();
    }

    void BtnShock()
    {
        // Turning vibration on saves 1 and triggers a 200 vibration through the Android interface
        // as feedback. Turning it off stays silent.
        if (btnShockBg.spriteName == "Shock_00")
        {
            btnShockBg.spriteName = "Shock_01";
            PlayerPrefs.SetInt("Shock", 1);
            if (PlayerPrefs.GetInt("Shock", 1) != 0)
            {
                GlobalManager.androidInterfaceScript.ShakeWithAndroidAPI(200);
            }
        }
        else
        {
            btnShockBg.spriteName = "Shock_00";
            PlayerPrefs.SetInt("Shock", 0);
        }
    }

    public void UpdateGUIContent()
    {
        // Passes a blank PlayerData. The overload decides only from Constant.IsFinishFirstCharge.
        UpdateGUIContent(new PlayerData());
    }

    public void UpdateGUIContent(PlayerData playerData)
    {
        if (Constant.IsFinishFirstCharge)
        {
            CloseAndHideFirstCharge();
        }
    }
}
