/*
 * A Character whose attack target is fixed to the global player. When the "attack" clip reaches
 * its "flash" tag, the screen flashes and a thunder sound plays on this object.
 */
using UnityEngine;
using SmoothMoves;

/// <summary>
/// BlackCloud.
/// </summary>
public class BlackCloud : Character
{
	private GameCameraController ShakeGlint;
	
	public void Init(float attSpeed, float speed, float attRange, Size faceDir, BoneAnimation charBoneAnim)
	{
		base.Init(0, 0, 1, 0, 0, 0, attSpeed, speed, 0, 10, faceDir, charBoneAnim);
		attackTarget = GlobalManager.playerScript;
		CharBoneAnim.RegisterUserTriggerDelegate(new UserTriggerDelegate(OnBlackCloudFlash));
		ShakeGlint = GlobalManager.gameCameraControllerScript;
	}
	
	public void OnBlackCloudFlash(UserTriggerEvent triggerEvent)
	{
		// Trigger events from any other clip are ignored.
		if (triggerEvent.animationName != "attack")
			return;
		
		if (triggerEvent.tag == "flash")
		{
			GlobalManager.guiControllerScript.Flash();
			AudioManager.PlaySoundInGameObject("snd_thunderstrike", gameObject, 0, 0, false);
		}
	}
}
