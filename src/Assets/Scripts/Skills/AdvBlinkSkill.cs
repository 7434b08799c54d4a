/*
 * Teleports the caster to a random x between 0 and 5000, keeping y at 350 and z at 1, after
 * base.CastSkill passes, with a flash effect and a sound. The code tries to land at least
 * moveDistance away from the start and to head away from a nearby map edge.
 */
using UnityEngine;

public class AdvBlinkSkill : Skill{
	private float startPosX;
	private float moveDistance;
	
	public AdvBlinkSkill(){}
	
	protected override void Update() {
		base.Update();	
	}
	
	public override void Init(Role caster, int mpCost, float coldDown) {
		base.Init(caster, mpCost, coldDown);
		moveDistance = 600f;
	}
	
	public override bool CastSkill() {
		if (!base.CastSkill()) {
			return false;	
		}
		
		startPosX = gameObject.transform.position.x;
		BoneAnimEffectEmitter.EmitEffect(transform.position, Caster.FaceDir, "prbOtherAnimation", "flash", Vector3.zero);
		AudioManager.PlaySoundInGameObject("snd_Teleport", Caster.gameObject);

		// Example: start 1000 and a roll of 1200 is within 600, and the target is to the right, so
		// it becomes 1000 + 600 + up to 1000, which lands between 1600 and 2600.
		float dstPosX = Random.value*5000;
		if(Mathf.Abs(dstPosX-startPosX)<moveDistance)
		{
			if(dstPosX>=startPosX)
			{
				dstPosX = startPosX + moveDistance + Random.value*1000;
				if(dstPosX>5000)
					dstPosX = 5000;
			}
			else
			{
				dstPosX = startPosX - moveDistance - Random.value*1000;
				if(dstPosX<0)
					dstPosX = 0;
			}
		}
		// A start below 700 forces a move to the right, and a start above 4300 forces a move to
		// the left; the final clamp keeps the result inside 0 to 5000.
		if(startPosX-moveDistance<100)
		{
			if(dstPosX-startPosX<=0)
				dstPosX = startPosX + moveDistance + Random.value*4000;
		}
		else if(startPosX+moveDistance>4900)
		{
			if(dstPosX-startPosX>=0)
				dstPosX = startPosX - moveDistance - Random.value*4000;
		}
		dstPosX = Mathf.Clamp(dstPosX, 0, 5000);
		Caster.transform.position = new Vector3(dstPosX, 350, 1);
		return true;
	}
	
}
