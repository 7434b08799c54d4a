using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Maps prefab names under Resources/GamePrefabs to a GameObjectPool each. rolePrefabsTable maps
/// names to plain stacks that only UnspawnRolePrefabs fills.
/// </summary>
public class GamePool : MonoBehaviour
{
		Hashtable prefabsTable = new Hashtable ();
		Hashtable rolePrefabsTable = new Hashtable ();

		public GamePool ()
		{


		}

		#region 对象池自己扩展
		/// <summary>
		/// 初始化对象池。
		/// prefabsName ： 预制模匙子的名字;
		/// MyInitPrefabsNumber： 对象池中的初始化预制体数量
		/// isAdd： 是否是扩充添加 
		/// </summary>
		/// <param name="prefabsName">Prefabs name.</param>
		/// <param name="MyInitPrefabsNumber">My init prefabs number.</param>
		/// <param name="isAdd">If set to <c>true</c> is add.</param>
		public void InitPrefabs (string prefabName, int MyInitPrefabsNumber, bool isAdd)
		{  
				// The first call for a name loads the prefab and prepopulates it. Later calls
				// either add that many objects (isAdd) or resize the pool to that count.
				if (!prefabsTable.ContainsKey (prefabName)) {//如果对象池中不包含，则添加一个新的元素
						GameObject objPrefab = (GameObject)Resources.Load ("GamePrefabs/" + prefabName, typeof(GameObject));
			
						GameObjectPool gameObjectPool = new GameObjectPool ();
						gameObjectPool.gameObjectPoolInit (objPrefab, MyInitPrefabsNumber);
						gameObjectPool.PrePopulate (MyInitPrefabsNumber, gameObject);
						prefabsTable.Add (prefabName, gameObjectPool); //第一次存进池子中
				} else if (isAdd) {//包含则执行添加的方法
						((GameObjectPool)prefabsTable [prefabName]).gameObjectPoolAdd (MyInitPrefabsNumber, false);
				} else {
						((GameObjectPool)prefabsTable [prefabName]).gameObjectPoolUpdate (MyInitPrefabsNumber, false);	
				}
		}


		/// <summary>
		/// 取出预制体对象
		/// prefabsName :池子中对象名
		/// </summary>
		/// <param name="prefabsName">Prefabs name.</param>
		public GameObject SpawnPrefabs (string prefabName)
		{
				GameObject prefabsObj = null;
				if (prefabsTable.ContainsKey (prefabName)) {
						prefabsObj = ((GameObjectPool)prefabsTable [prefabName]).Spawn (gameObject);	
				} else {
						GameObject objPrefab = (GameObject)Resources.Load ("GamePrefabs/" + prefabName, typeof(GameObject));
						GameObjectPool gameObjectPool = new GameObjectPool ();
						gameObjectPool.gameObjectPoolInit (objPrefab, 1);
						gameObjectPool.PrePopulate (1, gameObject);
						prefabsTable.Add (prefabName, gameObjectPool); //第一次存进池子中
						prefabsObj = ((GameObjectPool)prefabsTable [prefabName]).Spawn (gameObject);
				}
				// The clone is renamed to the key because UnspawnPrefabs finds the pool by
				// obj.name, and Instantiate's default name has "(Clone)" appended.
				prefabsObj.name = prefabName;
				return prefabsObj;
		}


		/// <summary>
		/// 回收预制体对象
		/// obj : 预制体GameObject 对象
		/// </summary>
		/// <param name="prefabsName">Prefabs name.</param>
		public void UnspawnPrefabs (GameObject obj)
		{
				// obj.name must equal a key in prefabsTable, as set by SpawnPrefabs. The object is
				// reparented under the pool object before it goes back.
				obj.transform.parent = gameObject.transform;
				((GameObjectPool)prefabsTable [obj.name]).Unspawn (obj);
		}


	
		/// <summary>
		/// 全部回收>所有GameObject
		/// </summary>
		public void UnspawnAll ()
		{
		
				foreach (DictionaryEntry entry in prefabsTable) {
						((GameObjectPool)entry.Value).UnspawnAll ();	
				}
		}


		/// <summary>
		/// 释放池子子中的那一类型的对象
		/// prefabsName: 释放的名子
		/// </summary>
		/// <param name="prefabsName">Prefabs name.</param>
		public void ClearPool (string prefabName)
		{
				if (prefabsTable.ContainsKey (prefabName)) {
						((GameObjectPool)prefabsTable [prefabName]).Clear ();
				} 
		}

	
		/// <summary>
		/// 全部释放对象池中的对象
		/// </summary>
		public void ClearAllPool ()
		{
				foreach (DictionaryEntry entry in prefabsTable) {
						((GameObjectPool)entry.Value).Clear ();	
				}
		}


		/// <summary>
		/// 释放子对象池
		/// </summary>
		public void ClearAllPoolData ()
		{
				// Drops the pools without unspawning or destroying their objects.
				prefabsTable.Clear ();
		}


		/// <summary>
		/// 特殊的对象池哈希表
		/// </summary>
		/// <param name="prefabName">Prefab name.</param>
		public void InitRolePrefabs (string prefabName, int MyInitPrefabsNumber)
		{  
				// MyInitPrefabsNumber is not used here; the stack always starts empty.
				if (!rolePrefabsTable.ContainsKey (prefabName)) {//如果对象池中不包含，则添加一个新的元素
						Stack arrayStack = new Stack ();
						rolePrefabsTable.Add (prefabName, arrayStack); //第一次存进池子中
				} 
		}
		

		/// <summary>
		/// 取出对象
		/// </summary>
		/// <returns>The role prefabs.</returns>
		/// <param name="prefabName">Prefab name.</param>
		public GameObject SpawnRolePrefabs (string prefabName)
		{
				GameObject prefabsObj = null;
				// Returns null for an unknown name or an empty stack, so the caller must create
				// the object itself.
				if (rolePrefabsTable.ContainsKey (prefabName) && ((Stack)rolePrefabsTable [prefabName]).Count > 0) {
						prefabsObj = (GameObject)((Stack)rolePrefabsTable [prefabName]).Pop ();
						prefabsObj.SetActive (true);
				} 
			
				return prefabsObj;
		}


		/// <summary>
		/// 回收>特殊对象池（倒背如流的栈）
		/// </summary>
		/// <param name="obj">Object.</param>
		public void UnspawnRolePrefabs (GameObject obj)
		{
				obj.transform.parent = gameObject.transform;
				// Objects whose name was never registered are reparented but neither stored nor
				// deactivated.
				if (rolePrefabsTable.ContainsKey (obj.name)) {
						((Stack)rolePrefabsTable [obj.name]).Push (obj);
						obj.SetActive (false);
				} 
		}
		#endregion
}
