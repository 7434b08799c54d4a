using UnityEngine;

/// <summary>
/// On the boot scene's kept object: keeps the data, music and pay bridge objects across scenes,
/// binds them in GlobalManager, starts the menu music and opens the main menu.
/// </summary>
[RequireComponent(typeof(AndroidInterface))]
public class BootManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        GlobalManager.playerId = "001";
        GlobalManager.androidInterfaceScript = GetComponent<AndroidInterface>();

        GameObject dataManager = GameObject.FindGameObjectWithTag("DataManager");
        DontDestroyOnLoad(dataManager);
        GlobalManager.dataManageSystemScript = dataManager.GetComponent<DataManageSystem>();

        GameObject audioListener = GameObject.Find("audioListener_BGM");
        DontDestroyOnLoad(audioListener);
        GlobalManager.audio_listenerScript = audioListener.GetComponent<Audio_listener>();
        GlobalManager.audio_listenerScript.Init();
        GlobalManager.audio_listenerScript.bgmPlay("mus_bgm_00", true);

        Application.LoadLevel("MainMenu");
    }
}
