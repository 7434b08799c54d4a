/*
 * Keeps one static table from prefab name to loaded prefab. Init(Hashtable) adopts a caller's
 * table, and Init() loads everything under the Resources folder GamePrefabs. GetResource returns a
 * new instance of the named prefab, or null when the name is absent.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Manager All Resoruces In Game. 
/// </summary>
public static class ResourceManager
{
    private static Hashtable prbTable = new Hashtable();

    #region Init & Clear

    //通过外部传入的prbTable来初始化，一般情况下使用他的初始化。但外边要求预加载场景absolutePrb
    public static void Init(Hashtable prbTableGet)
    {
        // The table is adopted by reference, not copied, so a later Clear empties the caller's
        // Hashtable too.
        prbTable = prbTableGet;                
    }

    public static void Init()
    {
        LoadResource();
    }

    public static void Clear()
    {
        prbTable.Clear();
    }

    #endregion
    /// <summary>
    /// Load all game prefabs from the resources folder
    /// </summary>
    private static void LoadResource()
    {
        UnityEngine.Object[] prbList = Resources.LoadAll("GamePrefabs");
        prbTable.Clear();  
        for (int i = 0; i < prbList.Length; i++)
        {
            // Hashtable.Add throws on a repeated key, so two assets sharing a name stop the load
            // partway through.
            prbTable.Add(prbList[i].name, prbList[i]);
        }
    }

    public static GameObject GetResource(string prefabName)
    {
        if (!prbTable.Contains(prefabName))
        {
            return null;
        }

        return UnityEngine.Object.Instantiate(prbTable[prefabName] as GameObject) as GameObject;
    }
}
