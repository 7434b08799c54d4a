using UnityEngine;

/// <summary>
/// Shared references: the objects kept across scenes (bound by BootManager) and the current level's objects.
/// </summary>
public static class GlobalManager
{
    #region Kept across scenes

    public static string playerId;
    public static DataManageSystem dataManageSystemScript;
    public static Audio_listener audio_listenerScript;
    public static AndroidInterface androidInterfaceScript;

    public static string LastSceneName;     //scene left last, set just before a load
    public static string loadName;          //scene the Loading scene opens next
    public static int Info;                 //tip shown while a level loads (0..6)

    #endregion

    #region Current level

    public static LevelBuilder levelBuilderScript;
    public static GUIController guiControllerScript;
    public static GamePool gamePoolScript;
    public static GameCameraController gameCameraControllerScript;
    public static LevelScreenChanging levelScreenChangingScript;    //offense levels only
    public static GameObject monsterParentGO;
    public static GameObject wallLeftGO;
    public static GameObject wallRightGO;

    public static GameObject playerGO;
    public static Player playerScript;
    public static HeroController heroControllerScript;
    public static GameObject towerGO;                               //null in offense levels
    public static Tower towerScript;

    #endregion

    /// <summary>
    /// Binds the objects the level scene holds; the first thing LevelBuilder.Awake does.
    /// </summary>
    public static void InitInGamePreExist()
    {
        levelBuilderScript = GameObject.FindGameObjectWithTag("LevelBuilder").GetComponent<LevelBuilder>();
        guiControllerScript = levelBuilderScript.guiController.GetComponent<GUIController>();
        monsterParentGO = levelBuilderScript.monsterTrans.gameObject;

        gameCameraControllerScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCameraController>();
        wallLeftGO = gameCameraControllerScript.wallLeft;
        wallRightGO = gameCameraControllerScript.wallRight;

        gamePoolScript = GameObject.Find("GamePool").GetComponent<GamePool>();

        GameObject screenChangingGO = GameObject.Find("LevelScreenChanging");
        levelScreenChangingScript = screenChangingGO != null ? screenChangingGO.GetComponent<LevelScreenChanging>() : null;
    }

    /// <summary>
    /// Binds the hero and the tower once LevelBuilder has spawned them.
    /// </summary>
    public static void InitInGameCreate()
    {
        playerGO = GameObject.FindGameObjectWithTag("Player");
        playerScript = playerGO.GetComponent<Player>();
        heroControllerScript = playerGO.GetComponent<HeroController>();

        towerGO = GameObject.FindGameObjectWithTag("Tower");
        towerScript = towerGO != null ? towerGO.GetComponent<Tower>() : null;
    }
}
