/*
 * Player extends Character with buff effects, a stat modifier built from PlayerData, a normal
 * attack and an immortal skill, a PlayerAttack AI, and textures for armor, weapon and weapon
 * effect. PlayerEnhance holds the stat formulas. Its Base methods return amounts computed from the
 * growth stats, and its Current methods return origin with strength or health added, or origin
 * unchanged. After the shared death handling, the player is moved to the PlayerSpawnPoint object.
 */
using UnityEngine;

using SmoothMoves;

public class Player : Character
{
    public Player()
	{
    }

    public void Init(int attPower, int armor, int hp, int mp, float mpRegen,
                     float dodgeRate, float attSpeed, float speed, float criticalRate,
                     float attRange, Size faceDir, SmoothMoves.BoneAnimation charBoneAnim, Texture armorTex,
                     Texture weaponTex, PlayerData playerData)
    {
        base.Init(attPower, armor, hp, mp, mpRegen, dodgeRate, attSpeed, speed, criticalRate, attRange, faceDir, charBoneAnim);
        
        this.gameObject.AddComponent<BuffEffectController>();
        this.GetComponent<BuffEffectController>().Init(this);
		
        //Player的攻击需要根据攻击速度修改动画速度
        if (CharBoneAnim.animation["skill 04"] != null)
        {
            // This entry is added after base.Init, whose AORAttriModifierEnd call already ran this
            // class's override while the entry was missing; that is why the override checks it for
            // null.
            oriAnimSpeed.Add("skill 04", CharBoneAnim.animation["skill 04"].speed);
        }

        //根据属性变化修改角色动画
        AORAttriModifierEnd();

        //子类为对象赋予属性修改器
        if (playerData != null)
        {
            // Skipped when playerData is null, leaving the stats given to Init unmodified.
            var playerEnhance = new PlayerEnhance(playerData);
            AddAttriModifier(playerEnhance);
        }

        //初始化技能
        NormalAttackSkill normalAttackSkill = this.gameObject.AddComponent<NormalAttackSkill>();
        normalAttackSkill.Init(this, CharBoneAnim, "collider", "attack", 0);
        // Each skill goes into listSkill, so ResetAllSkill resets it when the death clip ends.
        listSkill.Add(normalAttackSkill);

        ImmortalSkill immortalsSkill = this.gameObject.AddComponent<ImmortalSkill>();
        immortalsSkill.Init(this, 0, 0f, 17f);
        listSkill.Add(immortalsSkill);

        this.AddAi<PlayerAttack>();

        // Materials 0 and 2 take the armor texture and 1 takes the weapon texture, so at least
        // three materials are required; index 3 is written only when present.
        charBoneAnim.mMaterials[0].mainTexture = armorTex;
        charBoneAnim.mMaterials[2].mainTexture = armorTex;
        charBoneAnim.mMaterials[1].mainTexture = weaponTex;

        int weaponLevel = 0;
        if (playerData != null)
        {
            // The level comes from currentItemIDs[1]; a failed parse or null playerData leaves 0,
            // which chooses the 00-05 texture, while "7" would choose 06-10.
            int.TryParse(playerData.currentItemIDs[1], out weaponLevel);
        }
        Texture weaponEffectTex;
        if (weaponLevel > 5)
        {
            weaponEffectTex = Resources.Load("weapon effect 06-10New") as Texture;
        }
        else
        {
            weaponEffectTex = Resources.Load("weapon effect 00-05New") as Texture;
        }
        if (charBoneAnim.mMaterials.Length > 3)
        {
            charBoneAnim.mMaterials[3].mainTexture = weaponEffectTex;
        }
    }

    public override void OnDieAnimEnd(UserTriggerEvent triggerEvent)
    {
        base.OnDieAnimEnd(triggerEvent);
        
        // Runs after the base handler, which in Death resets skills and returns the object to the
        // pool.
        if (triggerEvent.tag == "die_end")
        {
            //将死亡的角色移动到HomePoint
            this.gameObject.transform.position = GameObject.Find("PlayerSpawnPoint").transform.position;            
        }
    }

    // 根据属性修改器实时应用于动画播放
    protected override void AORAttriModifierEnd()
    {
        base.AORAttriModifierEnd();

        if (CharBoneAnim.animation.GetClip("skill 04") != null)
        {
            if (oriAnimSpeed["skill 04"] != null)
            {
                // Only part of the attack-speed bonus reaches this clip: with AttSpeed 1.4 and a
                // scale of 0.5, an original speed of 1.0 becomes 1.0 × (1 + 0.4 × 0.5) = 1.2.
                CharBoneAnim.animation["skill 04"].speed = (float)(oriAnimSpeed["skill 04"]) * (1 + (AttSpeed - 1) * Constant.tornadoAttackSpeedScale);
            }
        }
    }

}

//读取角色成长属性动态影响其普通属性
public class PlayerEnhance : AttriModifier, BaseAttriModifier, CurrentAttriModifier
{
    private PlayerData playerData;

    public PlayerEnhance(PlayerData playerData)
    {
        this.playerData = playerData;
    }

    public PlayerData PlayerData
    {
        get { return playerData; }
    }


    public float BaseAttPowerMod(float origin)
    {
        return 0;
    }

    public float BaseArmorMod(float origin)
    {
        return 0;
    }

    /// <summary>
    /// Gives 20 max HP per health point regardless of origin; for example, health 5 gives 100.
    /// </summary>
    public float BaseMaxHpMod(float origin)
    {
        return playerData.health * 20;
    }

    public float BaseMaxMpMod(float origin)
    {
        // Gives 2% of the original max MP per magic point: origin 200 with magic 10 gives 40.
        return origin * (playerData.magic * 0.02f);
    }

    public float BaseMpRegenMod(float origin)
    {
        return playerData.magic * 0.002f;
    }

    public float BaseDogeRateMod(float origin)
    {
        return 0;
    }

    public float BaseAttSpeedMod(float origin)
    {
        // Agility feeds both attack speed (0.01 each) and critical rate (0.004 each), so agility
        // 20 gives 0.2 and 0.08.
        return playerData.agility * 0.01f;
    }

    public float BaseSpeedMod(float origin)
    {
        return 0;
    }

    public float BaseCriticalRateMod(float origin)
    {
        return playerData.agility * 0.004f;
    }

    public float CurrentAttPowerMod(float origin)
    {
        // Adds 4 attack power per strength point on top of origin; health adds 3 armor per point
        // in the same way below.
        return origin + playerData.strength * 4;
    }

    public float CurrentArmorMod(float origin)
    {
        return origin + playerData.health * 3;
    }

    public float CurrentMaxHpMod(float origin)
    {
        return origin;
    }

    public float CurrentMaxMpMod(float origin)
    {
        return origin;
    }

    public float CurrentMpRegenMod(float origin)
    {
        return origin;
    }

    public float CurrentDogeRateMod(float origin)
    {
        return origin;
    }

    public float CurrentAttSpeedMod(float origin)
    {
        return origin;
    }

    public float CurrentSpeedMod(float origin)
    {
        return origin;
    }

    public float CurrentCriticalRateMod(float origin)
    {
        return origin;
    }
}
