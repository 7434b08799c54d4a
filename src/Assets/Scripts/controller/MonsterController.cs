/*
 * Lets number keys 1 to 8 apply buffs to the Monster on the same GameObject, each for 6 seconds,
 * passing that monster for both role arguments of BuffFactory.AddBuffToRole.
 */
using UnityEngine;

public class MonsterController : MonoBehaviour
{

    Monster monsterObject;
	// Use this for initialization
	void Start ()
    {
        // Cached once in Start and used by every Update, so a GameObject without a Monster passes
        // null to each buff call.
        monsterObject = this.gameObject.GetComponent<Monster>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // GetKeyDown is true only on the frame a key goes down, so holding a key adds one buff,
        // not one per frame; keys pressed in the same frame each add theirs.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1))
        {
            BuffFactory.AddBuffToRole<Frozen>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha2))
        {
            BuffFactory.AddBuffToRole<Frenzy>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha3))
        {
            BuffFactory.AddBuffToRole<Poison>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha4))
        {
            BuffFactory.AddBuffToRole<IronBody>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha5))
        {
            BuffFactory.AddBuffToRole<Invincible>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha6))
        {
            BuffFactory.AddBuffToRole<AdvReflect>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha7))
        {
            BuffFactory.AddBuffToRole<Poison>(monsterObject, 6f, monsterObject);
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha8))
        {
            BuffFactory.AddBuffToRole<Weakness>(monsterObject, 6f, monsterObject);
        }
    }
}
