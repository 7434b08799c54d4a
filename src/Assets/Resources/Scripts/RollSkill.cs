/*
 * A dodge roll. Casting makes the caster unattackable and starts movement, which Update applies
 * while the roll clip plays and no wall blocks it. Attackability returns at the roll_end tag, or
 * when the caster is knocked back, broken or dizzy.
 */
using UnityEngine;
using SM=SmoothMoves;
using Utility;

public class RollSkill : AnimSkill
{
    private bool onMove;
    private SM.BoneAnimation triggerAnim;
    public RollSkill()
    {
        
    }
    public void Init(Role caster, SM.BoneAnimation triggerAnim, string triggerClip, int mpCost, float coldDown)
    {
        base.Init(caster, triggerAnim, triggerClip, mpCost, coldDown);
        onMove = false; 
        this.triggerAnim = triggerAnim;
    }
    void Update()
    {
        base.Update();
        if(Input.GetButtonDown("RollSkill"))
        {
            CastSkill();
        }
        // Once the clip ends or a wall is hit, onMove is cleared and only a new cast sets it
        // again, so the roll does not resume.
        if (triggerAnim.IsPlaying("roll") && onMove && !Caster.IsWalled(Caster.FaceDir))
        {
            transform.Translate(new Vector3(-Caster.Speed * Constant.rollSpeedScale * Time.deltaTime, 0, 0));
        }
        else if(onMove)
        {
            onMove = false;
        }
        // Restores attackability when these states interrupt the roll, so an interrupted roll does
        // not leave the caster unattackable.
        if (Caster.State == RoleState.BeKnock || Caster.State == RoleState.Break || Caster.State == RoleState.Dizzying)
        {
            Caster.IsAttackable = true;
        }
    }

    public override bool CastSkill()
    {
        if (!base.CastSkill())
            return false;
        Caster.IsAttackable = false;
        onMove = true;
        AudioManager.PlaySoundInGameObject("snd_hero_roll", Caster.gameObject);
        return true;
    }

    protected override void SkillStateListener(SM.UserTriggerEvent triggerEvent)
    {

        // Events from other clips are dropped here before the base listener sees them.
        if (triggerEvent.animationName != TriggerClipName)
            return;
        base.SkillStateListener(triggerEvent);
        if (triggerEvent.tag == "roll_end")
        {
            Caster.IsAttackable = true;
        }
    }

    /// <summary>
    /// Speed × rollSpeedScale × 0.8. For example, a speed of 100 with a scale of 2 gives 160.
    /// </summary>
    public float GetRollDistance()
    {
        return Caster.Speed * Constant.rollSpeedScale * 0.8f;
    }
}
