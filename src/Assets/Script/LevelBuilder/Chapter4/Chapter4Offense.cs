/*
 * Once the pool is ready, spawns one stone and relaunches it from the right monster spawn point
 * every 10 seconds. While active it slides left at 300 units per second (6 units in a 0.02 s
 * frame). It deactivates after passing the left spawn point. OnMoveBound restarts the countdown.
 */
using UnityEngine;
using SmoothMoves;

public class Chapter4Offense : LevelBuilderExtener
{
	protected LevelBuilder levelBuilder;
	protected GamePool gamePool;
	
	protected bool isInit;
	protected bool needReset;
	
	protected GameObject traps = new GameObject("LevelTraps");   
	
	public Chapter4Offense()
	{
		levelBuilder = GlobalManager.levelBuilderScript;
		levelBuilder.RegisterLevelBuilderExtener(this);
		gamePool = GlobalManager.gamePoolScript;		
	}

	float timer = 0;
	float delayTime = 10;
	float stoneSpeed = 300;
	
	GameObject trapBA;	
	
	public void OnAwake()
	{
	
	}
	
	public void OnUpdate()
	{
		if(levelBuilder.initedPool)
		{
			if(!isInit)
			{
				isInit = true;
				InitTrap();
			}
			
			// The timer runs even while the stone is still travelling, so a relaunch can move it
			// back to the right mid-flight.
			timer += Time.deltaTime;
			if (timer > delayTime){
				timer = 0;
				SetTrap();
			}
			
			if (trapBA.activeSelf == true){
				trapBA.transform.Translate(new Vector3(-stoneSpeed*Time.deltaTime, 0, 0));
				
				if (trapBA.transform.position.x <levelBuilder.monsterSpawnPointL.position.x)
					trapBA.SetActive(false);
				
			}
		}
		
	}
	
	private void InitTrap()
	{
		// The pool is sized for a single prefab, and that one stone is reused for every launch.
		gamePool.InitPrefabs("prbStone", 1, true);
		GameObject go = gamePool.SpawnPrefabs("prbStone");
		
		Stone stone = go.GetComponent<Stone>();
		if (stone == null){
			stone = go.AddComponent<Stone>();
		}
		
		stone.Init(go.GetComponent<BoneAnimation>(), "stone");
		stone.transform.parent = traps.transform;
		
		trapBA = go;
	}
	
	private void SetTrap()
	{
		trapBA.SetActive(true);
		trapBA.transform.position = new Vector3(levelBuilder.monsterSpawnPointR.position.x, 240, 3);
		trapBA.GetComponent<Stone>().Cast();
		
	}
	
	public void OnMoveBound()
	{
		timer = 0;
	}
}
