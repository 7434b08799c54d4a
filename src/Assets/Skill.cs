/*
 * Base class for skills. It tracks the caster, the MP cost, and a cooldown timer that Update
 * advances every frame. CastSkill checks and pays these costs, and subclasses build on it.
 */
using UnityEngine;

public class Skill : MonoBehaviour
{
    private Role caster;

    private int mpCost;
    private float coldDown;
    
    private float castGapTimer;

    public Role Caster
    {
        get { return caster; }
    }

    public int MpCost
    {
        get { return mpCost; }
    }

    public float ColdDown
    {
        get { return coldDown; }
    }

    public float CastGapTimer
    {
        get { return castGapTimer; }
    }

    public bool IsReady
    {
        get { return (castGapTimer>=ColdDown)&&(!(caster.Mp<mpCost)); }
    }

    public virtual void Init(Role caster,int mpCost,float coldDown)
    {
        this.caster = caster;
        this.mpCost = mpCost;
        this.coldDown = coldDown;
        // Starting the timer at the cooldown value makes the skill ready at once.
        castGapTimer = coldDown;
    }

    protected virtual void Update()
    {
        castGapTimer += Time.deltaTime;
    }


    public virtual bool CastSkill()
    {
    
        // Looks for a Dizzy component on this skill's own GameObject.
        Buff dizzy = gameObject.GetComponent<Dizzy>();
        if (dizzy != null) { return false; }
        if(Caster.Mp<mpCost){return false;}
        // A cooldown of -1 turns this check off; IsReady compares the timer against -1, which
        // always passes.
        if(coldDown!=-1f&&castGapTimer<coldDown){return false;}
        Caster.Mp -= mpCost;        
        castGapTimer = 0f;
        return true;
    }
    
    public virtual void Reset()
    {
        castGapTimer = coldDown;
    }
}
