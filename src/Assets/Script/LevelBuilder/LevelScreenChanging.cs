/*
 * A trigger zone at the screen edge. When the player enters, the walls, player, spawn point and
 * camera shift one attack-model width to the right. The entrance then closes and the level builder
 * restarts monsters and the timer. An entry count limits scene-bound updates to the first two
 * entries and shows the door on the second. DestroyDoor fades the door sprites with periodic
 * explosions and reports whether the fade has finished.
 */
using UnityEngine;
using SmoothMoves;

public class LevelScreenChanging : MonoBehaviour {

    public GameObject wallLeft, wallRight;

    private GameObject myHero;
    private GameCameraController cameraController;
    private BoxCollider boxcollider;
    private LevelBuilder levelBuilder;
    private int goinTime;
    public GameObject door;
	private tk2dSprite[] doorRenderer;
	
	private GUIController guiController;
	
	private float timeCounter;
	private bool isDestroyDoor;
	public float scaleSpeed = 0.3f; 
	public bool isDoorDestroied;
	float explosionTimeGap = 0.5f;
	
	// Use this for initialization
	void Start () {
        myHero = GlobalManager.playerGO;
        cameraController = Camera.mainCamera.GetComponent<GameCameraController>();
        boxcollider = GetComponent<BoxCollider>();
        // The entrance starts closed; SetEntrence(true) must be called before the player can pass
        // through.
        boxcollider.enabled = false;
        levelBuilder = GameObject.FindGameObjectWithTag("LevelBuilder").GetComponent<LevelBuilder>();
		
		// Briefly activating the door lets GetComponentsInChildren find its sprites, because
		// inactive children are skipped by default.
		door.SetActive(true);
		doorRenderer = door.GetComponentsInChildren<tk2dSprite>();
		door.SetActive(false);
		
		guiController = GlobalManager.guiControllerScript;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isDestroyDoor)
		{
			for (int i=0;i<doorRenderer.Length;i++)
			{	
				doorRenderer[i].color = new Color(doorRenderer[i].color.r, doorRenderer[i].color.g,
				                                   doorRenderer[i].color.b, doorRenderer[i].color.a - Time.deltaTime * scaleSpeed);
			}
			
			// Only the first sprite's alpha decides when the fade is done. At 0.3 per second from
			// alpha 1, that takes about 3.3 seconds.
			if (doorRenderer[0].color.a <= 0.01f)
				isDoorDestroied = true;
			else
			{
				timeCounter += Time.deltaTime;
				// Every 0.5 seconds during the fade, one explosion plays at a random offset around
				// the door.
				if(timeCounter >= explosionTimeGap)
				{
					BoneAnimEffectEmitter.EmitEffect(door.transform.position, Size.Left, "prbAttackHitEffect",
					                             "explosion", new Vector3(Random.Range(-50, 50), Random.Range(-300, 100), -0.1f), 1);
					timeCounter = 0;
				}
			}
		}
	}

    void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.tag == "Player")
        {
            goinTime++;
            // The old right wall becomes the new left wall, and the player is placed one collider
            // width plus 60 to the right of it.
            wallLeft.transform.position = wallRight.transform.position;
            other.gameObject.transform.position = wallRight.transform.position + new Vector3(GetComponent<BoxCollider>().extents.x * 2 + 60, 0, 0);
            wallRight.transform.position = wallRight.transform.position + new Vector3(Constant.attackModelWidth, 0, 0);
            GameObject.Find("PlayerSpawnPoint").transform.position = GameObject.Find("PlayerSpawnPoint").transform.position + new Vector3(Constant.attackModelWidth, 0, 0);
            cameraController.CalculateBoundary();
            cameraController.FocusOnHero();

            SetEntrence(false);
            levelBuilder.SetSwapMonster(true);
            levelBuilder.ResetTimeLeft();

            // Scene bounds are updated on entries 1 and 2 only.
            if (goinTime < 3)
                levelBuilder.UpdateSceneBound();

            guiController.showUIWarning(Size.Right);
            guiController.SetGoNext(false);

            // The door appears on the second entry only.
            if (goinTime == 2)
                door.SetActive(true);
        }
    }

    public void SetEntrence(bool enabled)
    {
        boxcollider.enabled = enabled;
        rigidbody.WakeUp();
    }

    public bool IsEntrenceOpen()
    {
        return boxcollider.enabled;
    }

    public bool DestroyDoor()
    {
		// The door-break sound plays only on the first call; later calls just return the finished
		// flag.
		if (!isDestroyDoor){
			GameObject.Find ("audioListener_BGM").GetComponent<Audio_listener>().effectPlay("snd_doorbreak", false);
		}
		isDestroyDoor = true;
		
		return isDoorDestroied;
    }
}
