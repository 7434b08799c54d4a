/*
 * Spawns one or two Trap objects from the GamePool when the trigger clip emits the "magic_fire"
 * tag. CastSkill records the target positions at cast time, and a zero vector in a slot means no
 * trap there. Each spawned trap gets a Trap component if it lacks one and is initialised with the
 * effect bone and clip. The subclass then configures it through SetUpTrap, and it is turned to
 * match the caster's facing and moved to its target.
 */
using UnityEngine;
using SmoothMoves;

public abstract class MagicSkill : AnimSkill
{
    private string preName;

    private string effectClip;
    private string effectBone;

    private Vector3 target;
    private Vector3 target2;

    /// <summary>
    /// Holds the trap currently being set up; after two spawns it refers to the second one.
    /// </summary>
    protected Trap trap;
    
    private GamePool prbSpawner;
    public void Init(Role caster, BoneAnimation triggerAnim, string triggerClip,int mpCost,float coldDown, string preName, 
        string effectBone, string effectClip)
    {
        base.Init(caster, triggerAnim, triggerClip, mpCost, coldDown);   
        this.effectClip = effectClip;    
        this.preName = preName;
        this.effectBone = effectBone;
        prbSpawner = GlobalManager.gamePoolScript;        
    }
    public virtual bool CastSkill(Transform target)
    {
        if (!base.CastSkill()) { return false; }
        // Vector3 is a struct, so later movement of the target Transform does not move the trap.
        this.target = target.position;
        // Zero marks the second slot as unused.
        this.target2 = Vector3.zero;
        return true;
    }
    public virtual bool CastSkill(Transform target,Transform target2)
    {
        if (!base.CastSkill()) { return false; }
        this.target = target.position;
        this.target2 = target2.position;
        return true;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        base.SkillChantListener(triggerEvent);
        if (triggerEvent.animationName != TriggerClipName) { return; }
        // Only the trigger clip's "magic_fire" tag spawns traps, once per event.
        if (triggerEvent.tag == "magic_fire")
        {
            
            if (target != new Vector3(0, 0, 0))
            {
                GameObject magic = prbSpawner.SpawnPrefabs(preName);
                trap = magic.GetComponent<Trap>();
                if (trap == null)
                {
                    trap = magic.AddComponent<Trap>();
                    
                }
                // Trap.Init also casts the trap, so its animation has already started when
                // SetUpTrap runs.
                trap.Init(Caster, magic.GetComponent<BoneAnimation>(),effectBone,effectClip);
                SetUpTrap();
                switch (Caster.FaceDir)
                {
                    case Size.Left:
                        trap.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        break;
                    case Size.Right:
                        // Facing right mirrors the trap about the Y axis; facing left leaves it
                        // unrotated.
                        trap.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        break;
                }
                // The first trap is offset by -0.1 on Z; the second uses its target position
                // unchanged.
                if (trap != null)
                    trap.transform.position = target + new Vector3(0, 0, -0.1f);
            }
            if(target2!=new Vector3(0,0,0))
            {
                GameObject magic = prbSpawner.SpawnPrefabs(preName);
                trap = magic.GetComponent<Trap>();
                if (trap == null)
                {
                    trap = magic.AddComponent<Trap>();

                }
                trap.Init(Caster, magic.GetComponent<BoneAnimation>(), effectBone, effectClip);
                SetUpTrap();
                switch (Caster.FaceDir)
                {
                    case Size.Left:
                        trap.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        break;
                    case Size.Right:
                        trap.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        break;
                }
                if (trap != null)
				trap.transform.position = target2;

            }           
        }
    }
    
    /// <summary>
    /// Called once for each spawned trap, with the protected trap field already pointing at that
    /// trap.
    /// </summary>
    protected abstract void SetUpTrap();
}
