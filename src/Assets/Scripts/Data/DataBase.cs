/*
 * Loads worksheets from SpreadsheetML workbooks, passes the file text through XmlDecrypt.Decrypt,
 * and caches each row of the chosen sheet as a string array under an XmlDataType key. Typed
 * getters read that cache with one layout: row 0 cell 0 names the table, row 1 holds column keys,
 * and later rows are records whose first cell is the ID, with cells mapped to fields by their
 * column's key. Player data can also round-trip through PlayerPrefs, or be written back into the
 * last loaded player workbook using the document and path that load kept. A type's load must
 * finish before its getter runs.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so that LoadWWW can run through StartCoroutine. DB_LoadFile is an iterator, so
/// none of its body runs until it is enumerated, typically as a coroutine.
/// </summary>
public class DataManageSystem : MonoBehaviour
{
    /// <summary>
    /// Type of the table last kept for saving. Only a PlayerData load assigns it, and
    /// DB_SetPlayerData refuses to write unless it equals PlayerData.
    /// </summary>
    XmlDataType _xmlType = 0;
    /// <summary>
    /// Worksheet name from the last PlayerData load. DB_SetPlayerData uses it to find the same
    /// sheet again in _nodeList.
    /// </summary>
    string _sheetName;
    /// <summary>
    /// File name from the last PlayerData load, appended to _dataPath when saving.
    /// </summary>
    string _playerDataName;
    /// <summary>
    /// Platform folder computed in DB_LoadFile for that load. On desktop and iOS the file name is
    /// appended with no separator, so the path argument must carry its own trailing separator
    /// there.
    /// </summary>
    string _dataPath;
    /// <summary>
    /// Parsed PlayerData document that DB_SetPlayerData edits and saves; it is replaced on each
    /// PlayerData load.
    /// </summary>
    XmlDocument _xmlDoc = new XmlDocument();
    /// <summary>
    /// Children of that document's Workbook element, kept so saving can walk the worksheets without
    /// querying the root again.
    /// </summary>
    XmlNodeList _nodeList;
    /// <summary>
    /// Prefix table built on the same document's name table; the row query during saving resolves
    /// ss through it.
    /// </summary>
    XmlNamespaceManager _nSpace;

    /// <summary>
    /// Cache of parsed tables, keyed by XmlDataType value, each holding a List&lt;string[]&gt; with
    /// one array per worksheet row. The Hashtable indexer returns null for a type never loaded, so
    /// every getter needs that type's load to have completed first.
    /// </summary>
    Hashtable allData = new Hashtable();

    /// <summary>
    /// Response text from the most recent LoadWWW. On Android, DB_LoadFile reads it right after
    /// waiting for that request.
    /// </summary>
    string _data = string.Empty;
    
    //路径
    public IEnumerator DB_LoadFile(string path, string fileName, string sheetName, XmlDataType type)
    {
        // Reads one workbook, keeps the rows of the sheet named sheetName under type in allData,
        // and, for PlayerData only, keeps the document and its location for later saving. Each
        // platform builds the folder differently, but all three branches decrypt the text before
        // LoadXml. A null XmlResolver stops the parser from fetching external DTDs or entities
        // named in the document.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        XmlDecrypt xmlDecrypt = new XmlDecrypt();
        string dataPath;
        // On iOS the bundled streaming files sit under the data folder's Raw directory and can be
        // read synchronously.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dataPath = Application.dataPath + "/Raw/" + path;
            xmlDoc.LoadXml(xmlDecrypt.Decrypt(File.ReadAllText(dataPath + fileName)));
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the streaming assets live inside the package rather than as plain files,
            // so they are fetched through LoadWWW. Unlike the other two branches, a separator is
            // inserted before the file name here.
            dataPath = Application.streamingAssetsPath + path;
            // Yielding on the nested coroutine suspends this one until the request completes, so
            // _data holds this file's text on the next line.
            yield return StartCoroutine(LoadWWW(dataPath + "/" + fileName));
            xmlDoc.LoadXml(xmlDecrypt.Decrypt(_data));
        }
        else
        {
            // Editor and desktop builds read from the project's StreamingAssets folder.
            dataPath = Application.dataPath + "/StreamingAssets/" + path;
            // A missing or unreadable file is only logged, and the method goes on with the still
            // empty document.
            try
            {

                // FileShare.Read lets other readers open the same file while it is being read.
                FileStream fileStream = new FileStream((dataPath + fileName), FileMode.Open, FileAccess.Read, FileShare.Read);
                StreamReader sReader = new StreamReader(fileStream);
                string data = sReader.ReadToEnd();

                sReader.Close();
                fileStream.Close();

                data = xmlDecrypt.Decrypt(data);

                xmlDoc.LoadXml(data);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }

        // The prefixes are bound to the SpreadsheetML namespaces of the Excel XML format. Because
        // excel and ss map to the same URI, excel:Workbook and ss:Table/ss:Row both match elements
        // in that namespace.
        XmlNamespaceManager nSpace = new XmlNamespaceManager(xmlDoc.NameTable);
        nSpace.AddNamespace("excel", "urn:schemas-microsoft-com:office:spreadsheet");
        nSpace.AddNamespace("o", "urn:schemas-microsoft-com:office:office");
        nSpace.AddNamespace("x", "urn:schemas-microsoft-com:office:excel");
        nSpace.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
        nSpace.AddNamespace("html", "http://www.w3.org/TR/REC-html40");

        // Children of the root Workbook element. Only those whose ss:Name equals sheetName are
        // read below.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("excel:Workbook", nSpace).ChildNodes;
        List<string[]> dataInfor = new List<string[]>();
        foreach (XmlElement xe in nodeList)
        {
            // GetAttribute with a single string compares against the attribute's qualified name as
            // written in the file, so the file must use the ss prefix literally; the namespace
            // manager plays no part here. Every sheet with a matching name is appended to the same
            // list.
            if (xe.GetAttribute("ss:Name") == sheetName)
            {
                // Row order in the file becomes list order. DB_SetPlayerData relies on this when
                // it writes values back by the same indexes.
                XmlNodeList tableList = xe.SelectNodes("ss:Table/ss:Row", nSpace);
                //解析
                for (int i = 0; i < tableList.Count; i++)
                {
                    XmlNodeList dataList = tableList[i].ChildNodes;
                    // Each array is as long as that row's cell count, so rows can differ in
                    // length. Getters index the header row with a record's column number, so the
                    // header row must have at least as many cells as any record.
                    string[] dataLine = new string[dataList.Count];
                    for (int j = 0; j < dataList.Count; j++)
                    {
                        // InnerText joins the text of everything inside the cell, normally its
                        // single data element.
                        dataLine[j] = dataList[j].InnerText;
                    }
                    dataInfor.Add(dataLine);
                }

            }
        }

        // Reloading a type replaces its cached table. Hashtable.Add would otherwise throw on the
        // duplicate key.
        if (allData.ContainsKey(type))
        {
            allData.Remove(type);
        }
        allData.Add(type, dataInfor);

        //保存信息
        if (type == XmlDataType.PlayerData)
        {
            // Only a PlayerData load records where its document came from. Loading any other type
            // leaves this state untouched, so a later save still targets the last player file.
            _playerDataName = fileName;
            _dataPath = dataPath;
            _nodeList = nodeList;
            _xmlDoc = xmlDoc;
            _nSpace = nSpace;
            _xmlType = type;
            _sheetName = sheetName;
        }
    }

    public PlayerData DB_GetPlayerDataFromPrefs(string playerID)
    {
        // Builds a PlayerData from PlayerPrefs keys made of playerID plus a fixed suffix, using
        // the Constant.PlayerInitData value for any key never written, so a new ID gets the
        // initial character. Numbers are stored as strings and read with int.Parse, which throws
        // FormatException on anything but an integer. The ID Clear returns a fresh object without
        // creating its lists.
        PlayerData playerData = new PlayerData();
        if (playerID == "Clear")
        {
            return playerData;
        }

        // The four lists are created before any read, so every result other than Clear has
        // non-null lists even when no key exists.
        playerData.currentItemIDs = new List<string>();
        playerData.itemIDs = new List<string>();
        playerData.unLockItemIDs = new List<string>();
        playerData.currentSkillIDs = new List<string>();

        playerData.strength = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerStr", Constant.PlayerInitData.strength));
        playerData.health = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerHea", Constant.PlayerInitData.health));
        playerData.agility = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerAgi", Constant.PlayerInitData.agility));
        playerData.magic = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerMag", Constant.PlayerInitData.magic));
        playerData.wallArmor = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerWArm", Constant.PlayerInitData.wallArmor));
        playerData.wallHealth = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerWHea", Constant.PlayerInitData.wallHealth));
        playerData.wrap = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerSWra", Constant.PlayerInitData.wrap));
        playerData.assault = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerSAss", Constant.PlayerInitData.assault));
        playerData.earthquake = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerSEar", Constant.PlayerInitData.earthquake));
        playerData.tornado = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerSTor", Constant.PlayerInitData.tornado));
        playerData.currentItemIDs.Add(PlayerPrefs.GetString(playerID + "_PlayerArm", Constant.PlayerInitData.playerArm));      //盔甲    索引为零
        playerData.currentItemIDs.Add(PlayerPrefs.GetString(playerID + "_PlayerWea", Constant.PlayerInitData.playerWea));      //武器    索引为一


        // Stored as a comma-joined list. Split on an empty string yields one empty element, so
        // "3,7" gives ["3","7"] and an empty stored list gives [""].
        string itemStr = PlayerPrefs.GetString(playerID + "_PlayerIte", Constant.PlayerInitData.playerIte);
        string[] items = itemStr.Split(',');
        foreach (string item in items)
        {
            playerData.itemIDs.Add(item);
        }

        string uitemStr = PlayerPrefs.GetString(playerID + "_PlayerUIte", Constant.PlayerInitData.playerUIte);
        string[] uitems = uitemStr.Split(',');
        foreach (string uitem in uitems)
        {
            playerData.unLockItemIDs.Add(uitem);
        }

        playerData.gold = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerGol", Constant.PlayerInitData.gold));
        playerData.diamond = int.Parse(PlayerPrefs.GetString(playerID + "_PlayerDia", Constant.PlayerInitData.diamond));

        // Level states are written into the levelData array PlayerData already holds, slot by
        // slot. It must have at least as many slots as the stored list has entries, and slots past
        // the list keep their previous values.
        string levelStr = PlayerPrefs.GetString(playerID + "_PlayerLev", Constant.PlayerInitData.level);
        string[] levels = levelStr.Split(',');
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] == null)
            {
                playerData.levelData[i] = "Lock";
            }
            else 
            {
                playerData.levelData[i] = levels[i];
            }
        }

        string skillStr = PlayerPrefs.GetString(playerID + "_PlayerSkill", Constant.PlayerInitData.skill);
        // -1 marks no skills, matching what DB_SetPlayerDataToPrefs writes for an empty list, so
        // the list stays empty instead of holding -1.
        if (skillStr != "-1")
        {
            string[] skills = skillStr.Split(',');
            foreach (string skill in skills)
            {
                playerData.currentSkillIDs.Add(skill);
            }
        }

        // Stored with SetInt rather than as a string, so it is read with GetInt and needs no
        // parsing.
        playerData.autoFightNum = PlayerPrefs.GetInt(playerID + "_AutoFightNum", Constant.PlayerInitData.autoFightNum);

        return playerData;
    }

    public PlayerData DB_GetPlayerData(string playerID)
    {
        // Looks up playerID in the cached PlayerData sheet and fills a PlayerData by matching each
        // cell's column key from row 1. Returns null when the sheet's first cell is not PlayerData
        // or no record has that ID. Keys missing from the switch are ignored, so column order
        // matters only for PlayerArm and PlayerWea.
        PlayerData playerData = new PlayerData();
        playerData.currentItemIDs = new List<string>();
        playerData.itemIDs = new List<string>();
        playerData.unLockItemIDs = new List<string>();
        playerData.currentSkillIDs = new List<string>();
        bool findPlayer = false;
        // Requires a completed PlayerData load. If none exists, or Clear ran since, this is null
        // and the next line throws.
        List<string[]> data = allData[XmlDataType.PlayerData] as List<string[]>;
        if (data[0][0] != "PlayerData")
        {
            Debug.Log("打开数据表非PLAYER表");
            return null;
        }
        // Row 0 holds the table name and row 1 the column keys, so records start at index 2.
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == playerID)
            {
                findPlayer = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "PlayerStr":
                            playerData.strength = int.Parse(data[i][j]);
                            break;
                        case "PlayerHea":
                            playerData.health = int.Parse(data[i][j]);
                            break;
                        case "PlayerAgi":
                            playerData.agility = int.Parse(data[i][j]);
                            break;
                        case "PlayerMag":
                            playerData.magic = int.Parse(data[i][j]);
                            break;
                        case "PlayerWArm":
                            playerData.wallArmor = int.Parse(data[i][j]);
                            break;
                        case "PlayerWHea":
                            playerData.wallHealth = int.Parse(data[i][j]);
                            break;
                        case "PlayerSWra":
                            playerData.wrap = int.Parse(data[i][j]);
                            break;
                        case "PlayerSAss":
                            playerData.assault = int.Parse(data[i][j]);
                            break;
                        case "PlayerSEar":
                            playerData.earthquake = int.Parse(data[i][j]);
                            break;
                        case "PlayerSTor":
                            playerData.tornado = int.Parse(data[i][j]);
                            break;
                        case "PlayerArm":
                            // Each armor ID is inserted at the front, so several IDs end up
                            // reversed: "A1,A2" gives [A2, A1].
                            string[] arms = data[i][j].Split(',');      //盔甲    索引为零
                            foreach (string arm in arms)
                            {
                                playerData.currentItemIDs.Insert(0, arm);
                            }
                            break;
                        case "PlayerWea":
                            // Insert at index 1 needs at least one entry already present, so the
                            // PlayerArm column must come before PlayerWea or this throws
                            // ArgumentOutOfRangeException. With armor A and weapon W the list is
                            // [A, W]; with armors A1,A2 it becomes [A2, W, A1].
                            string[] weas = data[i][j].Split(',');      //武器    索引为一
                            foreach (string wea in weas)
                            {
                                playerData.currentItemIDs.Insert(1, wea);
                            }
                            break;
                        case "PlayerIte":
                            string[] items = data[i][j].Split(',');
                            foreach (string item in items)
                            {
                                playerData.itemIDs.Add(item);
                            }
                            break;
                        case "PlayerUIte":
                            string[] uitems = data[i][j].Split(',');
                            foreach (string uitem in uitems)
                            {
                                playerData.unLockItemIDs.Add(uitem);
                            }
                            break;
                        case "PlayerGol":
                            playerData.gold = int.Parse(data[i][j]);
                            break;
                        case "PlayerDia":
                            playerData.diamond = int.Parse(data[i][j]);
                            break;
                        case "PlayerLev":
                            // Same fill as the PlayerPrefs reader: slot k takes the k-th
                            // comma-separated value, so levelData must have enough slots.
                            string levelStr = data[i][j];
                            string[] levels = levelStr.Split(',');
                            for (int k = 0; k < levels.Length; k++)
                            {
                                if (levels[k] == null)
                                {
                                    playerData.levelData[k] = "Lock";
                                }
                                else
                                {
                                    playerData.levelData[k] = levels[k];
                                }
                            }
                            break;
                        case "PlayerSkill":
                            // Unlike the PlayerPrefs reader, this keeps the marker -1 as the
                            // list's only entry.
                            if (data[i][j] == "-1")
                            {
                                playerData.currentSkillIDs.Add(data[i][j]);
                            }
                            else
                            {
                                string[] skills = data[i][j].Split(',');
                                foreach (string skill in skills)
                                {
                                    playerData.currentSkillIDs.Add(skill);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Stops at the first record with this ID; later records with the same ID are never
                // read.
                break;
            }
        }
        if (!findPlayer)
        {
            Debug.Log("没有此ID:" + playerID + "角色数据");
            return null;
        }
        return playerData;
    }

    public LevelData DB_GetLevelData(string levelId)
    {
        // Finds levelId in the cached LevelData sheet, whose first cell must read LevelDate, and
        // fills the wave, unlock and drop lists from the matching record. The ID Clear gives an
        // empty LevelData with null lists. A failed table check or an unknown ID gives null.
        LevelData levelData = new LevelData();
        if (levelId == "Clear")
        {
            return levelData;
        }

        levelData.waveIDs = new List<string>();
        levelData.unLockItemIDs = new List<string>();
        levelData.unLockSkillIDs = new List<string>();
        levelData.itemDropsIDs = new List<string>();
        levelData.itemDropsRates = new List<float>();
        bool findLevel = false;
        List<string[]> data = allData[XmlDataType.LevelData] as List<string[]>;
        if (data[0][0] != "LevelDate")
        {
            Debug.Log("打开数据表非LEVEL表");
            return null;
        }
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == levelId)
            {
                findLevel = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "LevelW1Id":
                            // Each comma-separated entry becomes a wave ID, in file order.
                            string[] waves = data[i][j].Split(',');
                            foreach (string wave in waves)
                            {
                                levelData.waveIDs.Add(wave);
                            }
                            break;
                        case "LevelType":
                            // The cell holds the enum's integer value. int.Parse throws on text,
                            // and the cast also accepts numbers outside the enum's named values.
                            levelData.type = (LevelType)(int.Parse(data[i][j]));
                            break;
                        case "LevelUnLIteId":
                            // -1 means none and is kept as the list's only entry, so callers see
                            // [-1] rather than an empty list.
                            if (data[i][j] == "-1")
                            {
                                levelData.unLockItemIDs.Add(data[i][j]);
                            }
                            else
                            {
                                string[] items = data[i][j].Split(',');
                                foreach (string item in items)
                                {
                                    levelData.unLockItemIDs.Add(item);
                                }
                            }
                            break;
                        case "LevelUnLSkiId":
                            if (data[i][j] == "-1")
                            {
                                levelData.unLockSkillIDs.Add(data[i][j]);
                            }
                            else
                            {
                                string[] skills = data[i][j].Split(',');
                                foreach (string skill in skills)
                                {
                                    levelData.unLockSkillIDs.Add(skill);
                                }
                            }
                            break;
                        case "LevelDrpIte":
                            // For -1 both lists get one entry, ID "-1" and rate -1.0, so the two
                            // lists stay the same length.
                            if (data[i][j] == "-1")
                            {
                                levelData.itemDropsIDs.Add(data[i][j]);
                                levelData.itemDropsRates.Add(float.Parse(data[i][j]));
                            }
                            else
                            {
                                // Otherwise each entry is ID:rate, paired by index.
                                // "101:0.5,102:0.25" gives IDs [101, 102] and rates [0.5, 0.25],
                                // and an entry without a colon makes equip[1] throw.
                                string[] items = data[i][j].Split(',');
                                foreach (string item in items)
                                {
                                    string[] equip = item.Split(':');
                                    levelData.itemDropsIDs.Add(equip[0]);
                                    levelData.itemDropsRates.Add(float.Parse(equip[1]));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
        if (!findLevel)
        {
            Debug.Log("没有此ID:" + levelId + "关卡数据");
            return null;
        }
        return levelData;
    }

    public WaveData DB_GetWaveData(string waveId)
    {
        // Finds waveId in the cached WaveData sheet and fills the wave type, monster pool, count
        // and time. Clear gives an empty object with null lists, and a wrong table or an unknown
        // ID gives null.
        WaveData waveData = new WaveData();
        if (waveId == "Clear")
        {
            return waveData;
        }

        waveData.monsterIDs = new List<string>();
        waveData.rates = new List<float>();
        bool findWave = false;
        List<string[]> data = allData[XmlDataType.WaveData] as List<string[]>;
        if (data[0][0] != "WaveData")
        {
            Debug.Log("打开数据表非WAVE表");
            return null;
        }
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == waveId)
            {
                findWave = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "WaveType":
                            waveData.type = (WaveType)(int.Parse(data[i][j]));
                            break;
                        case "WaveMTyp":
                            // Each entry is monsterID:rate, split into the parallel lists
                            // monsterIDs and rates. "5:0.7,6:0.3" gives [5, 6] and [0.7, 0.3];
                            // every entry must contain a colon.
                            string[] monsters = data[i][j].Split(',');
                            foreach (string monster in monsters)
                            {
                                string[] m = monster.Split(':');
                                waveData.monsterIDs.Add(m[0]);
                                waveData.rates.Add(float.Parse(m[1]));
                            }
                            break;
                        case "WaveMNum":
                            waveData.monsterNum = int.Parse(data[i][j]);
                            break;
                        case "WaveTime":
                            waveData.waveTime = int.Parse(data[i][j]);
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
        if (!findWave)
        {
            Debug.Log("没有此ID:" + waveId + "怪物波数据");
            return null;
        }
        return waveData;
    }

    public MonsterData DB_GetMonsterData(string monsterId)
    {
        // Same lookup pattern for the MonsterData sheet. Numeric columns go through int.Parse or
        // float.Parse, while skill IDs and AI script names are comma-separated lists copied in
        // file order.
        MonsterData monsterData = new MonsterData();
        if (monsterId == "Clear")
        {
            return monsterData;
        }

        monsterData.skillIDs = new List<string>();
        monsterData.aiScriptNames = new List<string>();
        bool findMonster = false;
        List<string[]> data = allData[XmlDataType.MonsterData] as List<string[]>;
        if (data[0][0] != "MonsterData")
        {
            Debug.Log("打开数据表非MONSTER表");
            return null;
        }
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == monsterId)
            {
                findMonster = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "MonsterANam":
                            monsterData.animName = data[i][j];
                            break;
                        case "MonsterTyp":
                            monsterData.type = (MonsterType)(int.Parse(data[i][j]));
                            break;
                        case "MonsterAtt":
                            monsterData.attack = int.Parse(data[i][j]);
                            break;
                        case "MonsterArm":
                            monsterData.armor = int.Parse(data[i][j]);
                            break;
                        case "MonsterHp":
                            monsterData.hp = int.Parse(data[i][j]);
                            break;
                        case "MonsterRan":
                            monsterData.range = int.Parse(data[i][j]);
                            break;
                        case "MonsterMp":
                            monsterData.mp = int.Parse(data[i][j]);
                            break;
                        case "MonsterDRat":
                            monsterData.dodgeRate = float.Parse(data[i][j]);
                            break;
                        case "MonsterMReg":
                            monsterData.mpRegen = int.Parse(data[i][j]);
                            break;
                        case "MonsterASpe":
                            monsterData.attSpeed = float.Parse(data[i][j]);
                            break;
                        case "MonsterSpe":
                            monsterData.speed = int.Parse(data[i][j]);
                            break;
                        case "MonsterCRat":
                            monsterData.criticlRate = float.Parse(data[i][j]);
                            break;
                        case "MonsterSki":
                            string[] skills = data[i][j].Split(',');
                            foreach (string skill in skills)
                            {
                                monsterData.skillIDs.Add(skill);
                            }
                            break;
                        case "MonsterAI":
                            string[] scripts = data[i][j].Split(',');
                            foreach (string script in scripts)
                            {
                                monsterData.aiScriptNames.Add(script);
                            }
                            break;
                        case "MonsterGol":
                            monsterData.gold = int.Parse(data[i][j]);
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
        if (!findMonster)
        {
            Debug.Log("没有此ID:" + monsterId + "怪物表数据");
            return null;
        }
        return monsterData;
    }

    public SkillData DB_GetSkillData(string skillID)
    {
        // Reads a SkillData record. The six value columns SkillVA to SkillVF and the two name
        // columns are copied as raw strings, and only mana cost and cooldown are parsed. No list
        // is created here.
        SkillData skillData = new SkillData();
        if (skillID == "Clear")
        {
            return skillData;
        }

        List<string[]> data = allData[XmlDataType.SkillData] as List<string[]>;
        bool findSkill = false;
        if (data[0][0] != "SkillData")
        {
            Debug.Log("打开数据表非SKILL表");
            return null;
        }
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == skillID)
            {
                findSkill = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "SkillCNam":
                            skillData.clipName = data[i][j];
                            break;
                        case "SkillVA":
                            skillData.a = data[i][j];
                            break;
                        case "SkillVB":
                            skillData.b = data[i][j];
                            break;
                        case "SkillVC":
                            skillData.c = data[i][j];
                            break;
                        case "SkillVD":
                            skillData.d = data[i][j];
                            break;
                        case "SkillVE":
                            skillData.e = data[i][j];
                            break;
                        case "SkillVF":
                            skillData.f = data[i][j];
                            break;
                        case "SkillMCos":
                            skillData.mpCost = int.Parse(data[i][j]);
                            break;
                        case "SkillCDow":
                            skillData.coldDown = float.Parse(data[i][j]);
                            break;
                        case "SkillSNam":
                            skillData.skillScriptName = data[i][j];
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
        if (!findSkill)
        {
            Debug.Log("没有此ID:" + skillID + "技能表数据");
            return null;
        }
        return skillData;
    }

    public ItemData DB_GetItemData(string itemID)
    {
        // Reads an ItemData record. Only the skill ID list is created; every other field is parsed
        // or copied from its matching cell.
        ItemData itemData = new ItemData();
        if (itemID == "Clear")
        {
            return itemData;
        }

        itemData.skillID = new List<string>();
        List<string[]> data = allData[XmlDataType.ItemData] as List<string[]>;
        bool findItem = false;
        if (data[0][0] != "ItemData")
        {
            Debug.Log("打开数据表非ITEM表");
            return null;
        }
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == itemID)
            {
                findItem = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "ItemTyp":
                            // The stored number is reduced modulo 2 before the cast, so 3 becomes
                            // 1 and 4 becomes 0. C# keeps the dividend's sign, so -3 becomes -1.
                            itemData.type = (ItemType)(int.Parse(data[i][j]) % 2);
                            break;
                        case "ItemNam":
                            itemData.itemName = data[i][j];
                            break;
                        case "ItemDes":
                            itemData.descrition = data[i][j];
                            break;
                        case "ItemAtt":
                            itemData.attack = int.Parse(data[i][j]);
                            break;
                        case "ItemArm":
                            itemData.armor = int.Parse(data[i][j]);
                            break;
                        case "ItemDBlo":
                            itemData.drinkBlood = float.Parse(data[i][j]);
                            break;
                        case "ItemCRat":
                            itemData.criticalRate = float.Parse(data[i][j]);
                            break;
                        case "ItemSpe":
                            itemData.speed = float.Parse(data[i][j]);
                            break;
                        case "ItemASpe":
                            itemData.attackSpeed = float.Parse(data[i][j]);
                            break;
                        case "ItemMReg":
                            itemData.mpRegen = float.Parse(data[i][j]);
                            break;
                        case "ItemHp":
                            itemData.hp = int.Parse(data[i][j]);
                            break;
                        case "ItemSId":
                            // An empty cell still yields one empty skill ID, because Split returns
                            // one element for an empty string.
                            string[] skills = data[i][j].Split(',');
                            foreach (string skill in skills)
                            {
                                itemData.skillID.Add(skill);
                            }
                            break;
                        case "ItemGCost":
                            itemData.goldCost = int.Parse(data[i][j]);
                            break;
                        case "ItemDCost":
                            itemData.diamondCost = int.Parse(data[i][j]);
                            break;
                        case "ItemSAbl":
                            itemData.specialAbility = data[i][j];
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
        if (!findItem)
        {
            Debug.Log("没有此ID:" + itemID + "物品数据");
            return null;
        }
        return itemData;
    }

    public StrengThenData DB_GetStrengThenData(int level)
    {
        // Matches the record whose first cell equals the decimal text of level, so level 3 matches
        // "3"; there is no Clear shortcut here. Costs use TryParse, so an empty or non-numeric
        // cell gives 0 instead of throwing.
        StrengThenData strengThenData = new StrengThenData();
        List<string[]> data = allData[XmlDataType.StrengThenData] as List<string[]>;
        bool findTable = false;
        if (data[0][0] != "StrengThenData")
        {
            Debug.Log("打开数据表非StrengThen表");
            return null;
        }
        for (int i = 2; i < data.Count; i++)
        {
            if (data[i][0] == level.ToString())
            {
                findTable = true;
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (data[1][j])
                    {
                        case "STGold":
                            int gold;
                            int.TryParse(data[i][j], out gold);
                            strengThenData.goldCost = gold;
                            break;
                        case "STDiamond":
                            int diamond;
                            int.TryParse(data[i][j], out diamond);
                            strengThenData.diamondCost = diamond;
                            break;
                        default:
                            break;
                    }
                }
                break;
            }
        }
        if (!findTable)
        {
            Debug.Log("没有此ID:" + level + "强化表数据");
            return null;
        }
        return strengThenData;
    }

    public bool DB_SetPlayerDataToPrefs(PlayerData data, string playerID)
    {
        // Writes every PlayerData field under the same key names DB_GetPlayerDataFromPrefs reads,
        // so a saved character round-trips through the two methods. currentItemIDs must hold at
        // least two entries, armor at index 0 and weapon at index 1, or the indexing throws.
        // Always returns true.
        PlayerPrefs.SetString(playerID + "_PlayerStr", data.strength.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerHea", data.health.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerAgi", data.agility.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerMag", data.magic.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerWArm", data.wallArmor.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerWHea", data.wallHealth.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerSWra", data.wrap.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerSAss", data.assault.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerSEar", data.earthquake.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerSTor", data.tornado.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerArm", data.currentItemIDs[0].ToString());
        PlayerPrefs.SetString(playerID + "_PlayerWea", data.currentItemIDs[1].ToString());
        string itemIDsStr = string.Empty;   //玩家角色所拥有的武器ID
        // Joins with a trailing comma that TrimEnd strips: ["a","b"] becomes "a,b". An empty list
        // becomes an empty string, which the reader turns into one empty ID.
        foreach (string itemID in data.itemIDs)
        {
            itemIDsStr += itemID + ",";
        }
        PlayerPrefs.SetString(playerID + "_PlayerIte", itemIDsStr.TrimEnd(','));
        string unlockItemIDsStr = string.Empty;   //玩家角色装备
        foreach (string unlockItemID in data.unLockItemIDs)
        {
            unlockItemIDsStr += unlockItemID + ",";
        }
        PlayerPrefs.SetString(playerID + "_PlayerUIte", unlockItemIDsStr.TrimEnd(','));
        PlayerPrefs.SetString(playerID + "_PlayerGol", data.gold.ToString());
        PlayerPrefs.SetString(playerID + "_PlayerDia", data.diamond.ToString());
        string levelDatastr = string.Empty;    //玩家关卡
        for (int i = 0; i < data.levelData.Length; i++)
        {
            // Null slots are replaced with Lock in the caller's own array before joining, so this
            // call changes the PlayerData passed in.
            if (data.levelData[i] == null)
            {
                data.levelData[i] = "Lock";
            }
            levelDatastr += data.levelData[i] + ",";
        }
        PlayerPrefs.SetString(playerID + "_PlayerLev", levelDatastr.TrimEnd(','));
        string currentSkillIDsStr = string.Empty;   //玩家角色技能
        foreach (string skillID in data.currentSkillIDs)
        {
            currentSkillIDsStr += skillID + ",";
        }
        // An empty skill list is stored as -1, the marker DB_GetPlayerDataFromPrefs skips when
        // reading.
        PlayerPrefs.SetString(playerID + "_PlayerSkill", currentSkillIDsStr == string.Empty ? "-1" : currentSkillIDsStr.TrimEnd(','));
        PlayerPrefs.SetInt(playerID + "_AutoFightNum", data.autoFightNum);

        return true;
    }

    public bool DB_SetPlayerData(PlayerData data, string playerId)
    {
        // Updates the record for playerId in the cached PlayerData table, copies the whole table
        // back into the document from the last PlayerData load, and saves it to the file it came
        // from. Returns false with a log message when no PlayerData load is recorded, the table
        // check fails, the ID is missing, or saving throws.
        if (_xmlDoc == null)
        {
            Debug.Log("文件没有载入");
            return false;
        }
        // _xmlType becomes PlayerData only in DB_LoadFile's PlayerData branch, which also sets the
        // document, path and sheet used below.
        if (_xmlType != XmlDataType.PlayerData)
        {
            Debug.Log("打开XML文件非PlayerData文件，无法保存数据");
            return false;
        }

        // This is the same list object held in allData, so the cell edits below change the cache
        // directly.
        List<string[]> dataInfor = allData[XmlDataType.PlayerData] as List<string[]>;
        bool findPlayer = false;
        if (dataInfor[0][0] != "PlayerData")
        {
            Debug.Log("打开数据表非PLAYER表");
            return false;
        }
        // There is no break after a match, so every record with this ID is rewritten, unlike the
        // getters, which stop at the first.
        for (int i = 2; i < dataInfor.Count; i++)
        {
            if (dataInfor[i][0] == playerId)
            {
                findPlayer = true;
                for (int j = 0; j < dataInfor[i].Length; j++)
                {
                    switch (dataInfor[1][j])
                    {
                        case "PlayerStr":
                            dataInfor[i][j] = data.strength.ToString();
                            break;
                        case "PlayerHea":
                            dataInfor[i][j] = data.health.ToString();
                            break;
                        case "PlayerAgi":
                            dataInfor[i][j] = data.agility.ToString();
                            break;
                        case "PlayerMag":
                            dataInfor[i][j] = data.magic.ToString();
                            break;
                        case "PlayerWArm":
                            Debug.Log("PlayerWArm: " + data.wallArmor.ToString());
                            dataInfor[i][j] = data.wallArmor.ToString();
                            break;
                        case "PlayerWHea":
                            dataInfor[i][j] = data.wallHealth.ToString();
                            break;
                        case "PlayerSWra":
                            dataInfor[i][j] = data.wrap.ToString();
                            break;
                        case "PlayerSAss":
                            dataInfor[i][j] = data.assault.ToString();
                            break;
                        case "PlayerSEar":
                            dataInfor[i][j] = data.earthquake.ToString();
                            break;
                        case "PlayerSTor":
                            dataInfor[i][j] = data.tornado.ToString();
                            break;
                        case "PlayerArm":
                            // Armor and weapon come from the fixed indexes 0 and 1, so
                            // currentItemIDs needs at least two entries.
                            dataInfor[i][j] = data.currentItemIDs[0];      //盔甲
                            break;
                        case "PlayerWea":
                            dataInfor[i][j] = data.currentItemIDs[1];      //武器
                            break;
                        case "PlayerIte":
                            string itemStr = string.Empty;
                            foreach (string item in data.itemIDs)
                            {
                                itemStr += item + ",";
                            }
                            dataInfor[i][j] = itemStr.TrimEnd(',');
                            break;
                        case "PlayerUIte":
                            string uitemStr = string.Empty;
                            foreach (string uitem in data.unLockItemIDs)
                            {
                                uitemStr += uitem + ",";
                            }
                            dataInfor[i][j] = uitemStr.TrimEnd(',');
                            break;
                        case "PlayerGol":
                            dataInfor[i][j] = data.gold.ToString();
                            break;
                        case "PlayerDia":
                            dataInfor[i][j] = data.diamond.ToString();
                            break;
                        case "PlayerLev":
                            string levelStr = string.Empty;
                            for (int k = 0; k < data.levelData.Length; k++)
                            {
                                if (data.levelData[k] == null)
                                {
                                    data.levelData[k] = "Lock";
                                }
                                levelStr += data.levelData[k] + ",";
                            }
                            dataInfor[i][j] = levelStr.TrimEnd(',');
                            break;
                        case "PlayerSkill":
                            // An empty skill list becomes an empty string here, whereas the
                            // PlayerPrefs writer stores -1 for the same case.
                            string skillStr = string.Empty;
                            foreach (string skill in data.currentSkillIDs)
                            {
                                skillStr += skill + ",";
                            }
                            dataInfor[i][j] = skillStr.TrimEnd(',');
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        if (!findPlayer)
        {
            Debug.Log("没有此ID" + playerId + "角色数据,无法保存");
            return false;
        }

        // Removing and re-adding stores the same list object under the same key; the cell edits
        // were already visible through the cache.
        allData.Remove(XmlDataType.PlayerData);
        allData.Add(XmlDataType.PlayerData, dataInfor);

        // Walks the kept sheet again and copies each cached cell into the XML cell with the same
        // row and column index. The indexes line up because both were built from the same rows in
        // the same order.
        foreach (XmlElement xe in _nodeList)
        {
            if (xe.GetAttribute("ss:Name") == _sheetName)
            {
                XmlNodeList tableList = xe.SelectNodes("ss:Table/ss:Row", _nSpace);
                for (int i = 0; i < tableList.Count; i++)
                {
                    XmlNodeList dataList = tableList[i].ChildNodes;
                    for (int j = 0; j < dataList.Count; j++)
                    {
                        // Writes into the cell's first child, the element holding its value, so
                        // every cell needs a child node. Header rows are rewritten too, with their
                        // unchanged text.
                        dataList[j].FirstChild.InnerText = dataInfor[i][j];
                    }
                }

            }
        }
        try
        {
            // Saves to the folder and file name recorded by the PlayerData load. Any exception
            // from the write is logged and reported as false.
            _xmlDoc.Save(_dataPath + _playerDataName);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            return false;
        }
        return true;
    }

    private IEnumerator LoadWWW(string url)
    {
        // Requests the URL with Unity's WWW class and suspends until it finishes, then leaves the
        // text in the shared _data field. The caller must read _data right after waiting, before
        // another request completes and overwrites it.
        WWW www = new WWW(url);
        yield return www;
        _data = www.text;
    }

    public void Clear()
    {
        // Empties only the table cache, while the kept PlayerData document fields stay. Every
        // getter and DB_SetPlayerData need their tables loaded again before use.
        allData.Clear();
    }
}
