/*
 * A Thorn that deactivates its whole GameObject when the trap clip's "_end" tag fires, and plays
 * its own sound on cast. It keeps Thorn's arming delay and damage.
 */
using UnityEngine;
using SmoothMoves;

/// <summary>
/// Animaltrap.
/// </summary>
public class Animaltrap : Thorn
{
	protected override void SkillStateListener (UserTriggerEvent triggerEvent)
	{
		base.SkillStateListener (triggerEvent);

		if (triggerEvent.tag == TriggerClipName+"_end")
		{
			gameObject.SetActive(false);
		}
	}

	public override bool CastSkill ()
	{
		if(!TriggerAnim.IsPlaying(TriggerClipName))
		{
			BoneAnimationUtility.ForceStopAndPlay(TriggerAnim, TriggerClipName);

			GlobalManager.audio_listenerScript.effectPlay ("snd_Animaltrap", false);
		}

		return true;
	}
}
