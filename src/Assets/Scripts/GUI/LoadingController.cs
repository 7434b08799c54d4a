using UnityEngine;
using System.Collections;

/// <summary>
/// The "Loading" scene: picks the tip the level shows while it starts, reads the tables a level needs
/// (the level sheet of the map being played, waves, monsters, skills, items), then opens GlobalManager.loadName.
/// </summary>
public class LoadingController : MonoBehaviour
{
    IEnumerator Start()
    {
        GlobalManager.Info = Random.Range(0, 7);
        DataManageSystem dataManage = GlobalManager.dataManageSystemScript;

        yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "LevelData.xml",
                            LevelRunning.SceneID.ToString(), XmlDataType.LevelData));
        yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "WaveData.xml",
                            "WaveData", XmlDataType.WaveData));
        yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "MonsterData.xml",
                            "MonsterData", XmlDataType.MonsterData));
        yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "SkillData.xml",
                            "SkillData", XmlDataType.SkillData));
        yield return StartCoroutine(dataManage.DB_LoadFile(string.Empty, "ItemData.xml",
                            "ItemData", XmlDataType.ItemData));

        Application.LoadLevel(GlobalManager.loadName);
    }
}
