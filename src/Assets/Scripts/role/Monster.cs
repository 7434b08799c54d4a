/*
 * Specializes Character for monsters. Init adds and initializes a BuffEffectController, aims at
 * the global player, registers a camera-shake handler on the run clip, and stores the monster's ID
 * and data. When the die clip ends while Reviving, it leaves a tombstone effect before the shared
 * death handling.
 */
using UnityEngine;
using SmoothMoves;

public class Monster : Character
{
    MonsterData monsterData;
    string monsterID;

    public string MonsterID
    {
        get { return monsterID; }
    }

    public MonsterData MonsterData
    {
        get { return monsterData; }
    }

    public virtual void Init(int attPower, int armor, int hp, int mp, float mpRegen, 
                             float dodgeRate, float attSpeed, float speed, float criticalRate, 
                             float attRange, Size faceDir, SmoothMoves.BoneAnimation charBoneAnim,
                             string mosterID, MonsterData mData)
    {

        base.Init(attPower, armor, hp, mp, mpRegen, dodgeRate, attSpeed, speed, criticalRate, attRange, faceDir, charBoneAnim);
        
		this.gameObject.AddComponent<BuffEffectController>();
		this.GetComponent<BuffEffectController>().Init(this);

        // Sets the protected Character field, so the monster targets GlobalManager.playerScript
        // from the start.
        attackTarget = GlobalManager.playerScript;

        CharBoneAnim.RegisterUserTriggerDelegate(MoveShake);

        monsterID = mosterID;
        monsterData = mData;
    }

    public override void OnDieAnimEnd(UserTriggerEvent triggerEvent)
    {    
        if (triggerEvent.tag == "die_end" && State == RoleState.Reviving)
        {            
            // 在怪物回归点创建一个墓碑
            BoneAnimEffectEmitter.EmitEffect(this.transform, FaceDir, "prbOtherAnimation",
                                             "Tombstone", new Vector3(0, 0, -0.1f), 1f);
        }
        // Character's handler acts only in Death, so in Reviving the tombstone is the only effect
        // of die_end.
        base.OnDieAnimEnd(triggerEvent);
    }

    public void MoveShake(UserTriggerEvent triggerEvent)
    {
        if (triggerEvent.animationName != "run")
        {
            return;
        }

        // Only the move_shake trigger of the run clip shakes the camera and plays the step sound.
        if (triggerEvent.tag == "move_shake")
        {        
            GlobalManager.gameCameraControllerScript.Shake(0, 3, 0.15f, false);

            AudioManager.PlaySoundInGameObject("snd_BOSS_run", this.gameObject, 0, 0, false);
        }
    }
}
