/*
 * Resolves a normal attack hit. It picks the hit-effect clip from the attacker and rejects invalid
 * targets. It then runs, in order, the base damage roll, dodge, critical multiplier, damage,
 * sound, stagger, knockback, life drain and orb effects. It returns false when the hit is rejected
 * or dodged; otherwise it returns OrbExecutor's result or true.
 */
using UnityEngine;

public class NormalAttackSkillEffect : SkillEffect
{
	private GameCameraController ShakeGlint=GlobalManager.gameCameraControllerScript;
    public override bool OnHit(Role caster, Role hitted)
    {		
		if (caster is Player)
        {
			GlobalManager.levelBuilderScript.ModifyTimeScaleInPeriod(0f,0.035f, 5);
        }

        string animName="prbAttackHitEffect";
		string clipName="heroHitted";
		Color effectColor=Color.white;
		// The clip depends on the monster's animName; names not listed keep the default clip.
		if (caster is Monster)
		{
			switch (((Monster)caster).MonsterData.animName)
			{
                case "LV1BOSS":
                    clipName = "LV1BOSS";  break;
				case "LV2Bravo":
				clipName="explosion";
				break;
				case "LV1Remote":
				clipName="LV1Remote";
				break;
				case "LV6Remote":
				clipName="LV1Remote";
				effectColor=new Color(0.796f,0.596f,0.2f,1.0f);
				break;
				case "LV5Remote":
				clipName="LV5Remote";
				break;
			}
		}		
		
				
		// These tag checks run after the switch and override its choice, with the tower check
		// applied last.
		if(caster.gameObject.tag=="Player"){ clipName="monsterHitted";}		
		if(hitted.gameObject.tag=="Tower"){ clipName="towerhitted";}		
		

		// An attacker and a target of the same type never damage each other.
		if (caster.GetType() == hitted.GetType())
        {
            return false;
        }
		if(caster is Monster)
		{
			// A monster damages only the role it is currently attacking.
			if(((Monster)caster).AttackTarget!=hitted){ return false;}
		}
        

		// The effect lists persist on this object between calls, so clearing first leaves exactly
		// one hit effect per hit.
		base.ClearHittedEffect();
        base.AddHittedEffect(animName,clipName,effectColor);
        int OrbCode = ((Character)caster).OrbCode;
        // Computes BasicDamage and shows the hit effect, even when the dodge roll below then
        // cancels the hit.
        if (!base.OnHit(caster, hitted))
        {
            return false;
        }
		
		// DodgeRate and, below, CriticalRate are compared with Random.value in [0,1], so a rate of
		// 0.25 means about a 25 percent chance.
		if (Random.value <=hitted.DodgeRate)
		{				
			BoneAnimEffectEmitter.EmitHitNumber(hitted.transform.position, "丢失",new Vector3(0f,200f,0f), 0.8f,Color.white,Color.black);
			return false;
		}
		

        float damage = BasicDamage;
        bool isCritical=false;
		if (Random.value <= caster.CriticalRate)
        {
			damage *= Constant.basicCriMul;
			isCritical=true;						
			BoneAnimEffectEmitter.EmitEffect(hitted.transform.position, hitted.FaceDir, "prbAttackHitEffect", "baoji", new Vector3(0f,150f,-0.1f),1f);
        }	
		
        DamageEvent atkEvent = new DamageEvent(damage, caster, DamageType.Skill);
        atkEvent.isCritical = isCritical;
       
        int realDamage = hitted.ApplyDamage(atkEvent);

		//播放击打的声音
		string[] hitted_sound=((Character)caster).GetSound("hit");
		if(hitted_sound!=null)
		{
			AudioManager.PlaySoundInGameObject(hitted_sound, hitted.gameObject,0,0,false);
		}
		
							
		((Character)hitted).Break();
		
		// The float cast avoids integer division: 30 damage against 100 MaxHp gives 0.3. The
		// target is knocked back only if that exceeds Constant.breakHpPercent, and only for
		// Player-tagged attackers.
		if ((float)realDamage / hitted.MaxHp > Constant.breakHpPercent)
		{
			if (caster.tag == "Player")
            {
				hitted.BeKnock(hitted.OnSizeOf(caster), Constant.norHitX, Constant.norHitY);
            }			
		}								
						
		//血值吸收
		caster.Hp += (int)caster.DrinkBlood;
		
		
		// A non-zero orb code hands the final result to OrbExecutor.
		if(OrbCode!=0)//计算附魔值
		{
			if(caster.gameObject.tag=="Player") { return OrbExecutor.orb_Hero(OrbCode, caster, hitted); }
			else { return OrbExecutor.orb_Monster(OrbCode, caster, hitted); }
		}	

			
			

      return true;
	}

  
}
