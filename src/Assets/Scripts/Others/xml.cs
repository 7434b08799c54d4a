/*
 * Runs a data round trip at startup: it starts loading Sheet1 of PlayerData.xml as player data,
 * reads record "001" from prefs, changes strength and gold, stores the result under "002", then
 * reads "001" again.
 */
using UnityEngine;

public class xml : MonoBehaviour {

	DataManageSystem dms = GlobalManager.dataManageSystemScript;
	// Use this for initialization
	void Start () {
		StartCoroutine(dms.DB_LoadFile(string.Empty, "PlayerData.xml", "Sheet1", XmlDataType.PlayerData));
		PlayerData playerdata = dms.DB_GetPlayerDataFromPrefs("001");
		Debug.Log(playerdata.agility);
		playerdata.strength = 55;
		playerdata.gold = 5000;
		dms.DB_SetPlayerDataToPrefs(playerdata, "002");
		playerdata = dms.DB_GetPlayerDataFromPrefs("001");
		Debug.Log(playerdata.strength);;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
