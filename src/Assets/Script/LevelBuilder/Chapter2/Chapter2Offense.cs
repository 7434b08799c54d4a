/*
 * Once the level builder's pool is ready, this level extension spawns three thorn traps under one
 * "LevelTraps" parent and scatters them at random x positions. OnUpdate does the one-time setup
 * and then any pending reset. OnMoveBound only sets a flag, so repositioning happens on the next
 * update. Subclasses override InitTraps and ResetAllTraps to use other trap types.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;

public class Chapter2Offense : LevelBuilderExtener
{
	protected LevelBuilder levelBuilder;
	protected GamePool gamePool;
	
	protected bool isInit;
	protected bool needReset;
	
	/// <summary>
	/// This is a field initializer, so just constructing the extension creates this scene object.
	/// </summary>
	protected GameObject traps = new GameObject("LevelTraps");   
	
	public Chapter2Offense()
	{
		levelBuilder = GlobalManager.levelBuilderScript;
		// Registers itself with the level builder on construction; callers need no separate setup
		// call.
		levelBuilder.RegisterLevelBuilderExtener(this);
		gamePool = GlobalManager.gamePoolScript;		
	}

	protected List<GameObject> trapList = new List<GameObject>();
   
	public virtual void OnAwake()
	{
	
	}
	
	public virtual void OnUpdate()
	{
		if(levelBuilder.initedPool)
		{
			if(!isInit)
			{
				isInit = true;
				InitTraps();
			}
			
			if(needReset)
			{
				needReset = false;
				ResetAllTraps();
			}
		}
	}
	
	public virtual void OnMoveBound()
	{
		needReset = true;
	}
	
	protected virtual void InitTraps()
	{
		_InitTraps<Thorn>("prbThorn", "Thorn");
	}
	
	protected void _InitTraps<T>(string trapPrbName, string trapClipName) where T:Thorn
	{
		// Each of the three passes prepares one pooled instance of the prefab and spawns it.
		for (int i=0;i<3;i++)
		{
			gamePool.InitPrefabs(trapPrbName, 1, true);
			GameObject go = gamePool.SpawnPrefabs(trapPrbName);
			
			T thorn = go.GetComponent<T>();
			// Reuses a component already on the prefab and adds T only when it is absent.
			if (thorn == null)
				thorn = go.AddComponent<T>();
			
			thorn.Init(null, go.GetComponent<BoneAnimation>(), "collider", trapClipName);
			thorn.transform.parent = traps.transform;
			
			trapList.Add(thorn.gameObject);
		}
		
		// Newly spawned traps have no chosen position yet. This flag makes the next OnUpdate place
		// them.
		needReset = true;
	}
	
	protected virtual void ResetAllTraps()
	{
		for (int i=0;i<trapList.Count; i++)
		{
			ResetTapPos(trapList[i]);
			trapList[i].GetComponent<Thorn>().Reset();
			trapList[i].GetComponent<Thorn>().NeedShowUp = true;
		}
	}
	
	protected void ResetTapPos(GameObject trap)
	{
		List<float> listx = new List<float>();
		// The other traps' x positions, plus the player spawn point, form the list of places to
		// keep clear.
		foreach (GameObject o in trapList)
		{
			if (o != trap){
				listx.Add(o.transform.position.x);
			}
		}
		
		listx.Add(levelBuilder.playerSpawnPoint.transform.position.x);
		
		float randomX = 0;
		// Retries until x lies outside 150 of every excluded x, picking within 400 inside each
		// monster spawn point. For example, spawn points at 0 and 2000 give a range of 400 to
		// 1600.
		do{
			randomX = Random.Range(levelBuilder.monsterSpawnPointL.transform.position.x + 400,
			                       levelBuilder.monsterSpawnPointR.transform.position.x - 400);
		}while(isNear(randomX, listx, 150));
		
		trap.transform.position = new Vector3(randomX, 240, 4);
	}
	
	/// <summary>
	/// The band is inclusive: with dis 150 and f 1000, any x from 850 to 1150 counts as near.
	/// </summary>
	protected bool isNear(float x, List<float> listx, float dis)
	{
		foreach (float f in listx)
		{
			if (x >= f - dis && x <= f + dis)
			{
				return true;
			}
		}
		
		return false;
	}
}
