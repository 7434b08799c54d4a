/*
 * When the trigger clip emits "remote_fire", fires a pooled Bullet from the caster toward a target
 * Transform, after the subclass configures it in SetUpBullet.
 */
using UnityEngine;
using SmoothMoves;

public abstract class RemoteSkill : AnimSkill
{
    private string preName;
    protected Transform target;

    protected Bullet bullet;

    private GamePool prbSpawner;
    public void Init(Role caster, BoneAnimation triggerAnim, string triggerClip
        , int mpCost, float coldDown, string preName)
    {
        // The cooldown is stored as -1, which makes Skill.CastSkill skip its cooldown check.
        base.Init(caster, triggerAnim, triggerClip, mpCost, -1f);
       
        this.preName = preName;
        prbSpawner = GlobalManager.gamePoolScript;
    }
    public virtual bool CastSkill(Transform target)
    {
        if (!base.CastSkill()) { return false; }
        // Keeps the Transform itself, so the bullet aims wherever the target is when "remote_fire"
        // arrives.
        this.target = target;
        return true;
    }

    protected override void SkillStateListener(UserTriggerEvent triggerEvent)
    {
        base.SkillChantListener(triggerEvent);
        
        if (triggerEvent.animationName != TriggerClipName) { return; }
        
        if (triggerEvent.tag=="remote_fire")
        {
            if (target != null)
            {
                GameObject bullet = prbSpawner.SpawnPrefabs(preName);
                this.bullet = bullet.GetComponent<Bullet>();
                if (this.bullet == null)
				{
					this.bullet = bullet.AddComponent<Bullet>();
				}
				SetUpBullet();
				
                if (this.bullet != null)
                {
                    // Bullet.Fire returns early unless one of Bullet's Init overloads has run on
                    // this instance.
                    this.bullet.Fire(Caster, target);
                }
				AudioManager.PlaySoundInGameObject("snd_Remote_attack", Caster.gameObject, 0, 0, false);
            }
        }
    }
    protected abstract void SetUpBullet();
}
