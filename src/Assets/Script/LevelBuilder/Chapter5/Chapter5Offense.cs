/*
 * OnAwake builds a black cloud enemy from two loaded prefabs: a collider object and a
 * bone-animation child. It gives the cloud the ten-percent hit skill and a target-tracing AI, then
 * hands it to the role pool unspawned. The first OnUpdate spawns it from the pool, once per
 * extension instance.
 */
using UnityEngine;

public class Chapter5Offense : LevelBuilderExtener{
	
	private LevelBuilder levelBuilder;
	private GamePool gamePool;
	private bool isCloudInScene;
	
	public Chapter5Offense(){
		levelBuilder = GlobalManager.levelBuilderScript;
		levelBuilder.RegisterLevelBuilderExtener(this);
		gamePool = GlobalManager.gamePoolScript;
	}
	
	public void OnAwake(){
        GameObject cGO = (GameObject)MonoBehaviour.Instantiate(Resources.Load("GamePrefabs/prbBlackCloudGO", typeof(GameObject)));
        GameObject cBA = (GameObject)MonoBehaviour.Instantiate(Resources.Load("GamePrefabs/prbBlackCloudBA", typeof(GameObject)));

        // A collider that exists but is disabled gets enabled; a missing collider is left alone.
        if(cGO.collider != null && !cGO.collider.enabled) cGO.collider.enabled = true;
        cGO.transform.position = new Vector3(levelBuilder.monsterSpawnPointL.position.x, levelBuilder.monsterSpawnPointL.position.y, levelBuilder.monsterSpawnPointL.position.z);
        cBA.transform.parent = cGO.transform;
        cBA.transform.localPosition = new Vector3(0, 0, 0);

        SmoothMoves.BoneAnimation cBA_BoneAnim = cBA.GetComponent<SmoothMoves.BoneAnimation>();

        BlackCloud cBC = cGO.AddComponent<BlackCloud>();
        cBC.Init(1, 400, 10, Size.Left, cBA_BoneAnim);

        TenPercentHitSkill cTPHS = cGO.AddComponent<TenPercentHitSkill>();
        cTPHS.Init(cBC, cBA_BoneAnim, "collider", "attack", -1);
        cBC.ListSkill.Add(cTPHS);

        cBC.AddAi<TraceTarget>();
        cBC.IsGoust = true;

        AudioManager.SetupEmitter(cGO, 1f, 4);
    
		cGO.SetActive(true);

        gamePool.InitRolePrefabs(cGO.name,1);
        gamePool.UnspawnRolePrefabs(cGO);

	}
	public void OnUpdate(){
		if(!isCloudInScene){
			isCloudInScene = true;
            // Instantiate names the object after its prefab with "(Clone)" appended, so this key
            // matches the cGO.name that was pooled in OnAwake.
            gamePool.SpawnRolePrefabs("prbBlackCloudGO(Clone)");
		}
	}
	
	public void OnMoveBound(){
		
	}
}
