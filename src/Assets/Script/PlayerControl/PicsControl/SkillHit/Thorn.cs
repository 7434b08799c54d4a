/*
 * A trap skill that is armed when a Player enters its trigger. After 2 seconds armed, it plays its
 * trap clip, whose hits apply the ten-percent effect; the clip's "_end" tag disarms it. While
 * unarmed it forces the "_0" clip every frame. NeedShowUp fades the mesh in from alpha 0 at 4 per
 * second, which takes about a quarter second.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;

/// <summary>
/// Thorn.
/// </summary>
public class Thorn : AnimTriggerSkill
{
	protected float timer;
	protected bool isCast;
	protected bool needShowUp;
	
	public bool NeedShowUp {
		get{
			return needShowUp;
		}
		set{
			needShowUp = value;
			// Setting true hides the mesh at alpha 0 so it can fade in; setting false shows it
			// fully at once.
			if (needShowUp){
				showUpAlpha = 0;
			}else
				showUpAlpha = 1f;
			
			TriggerAnim.SetMeshColor(new Color(TriggerAnim.mMeshColor.r, TriggerAnim.mMeshColor.g,
			                           TriggerAnim.mMeshColor.b, showUpAlpha));
		}
	}
	
	protected float delayTime = 2;
	protected float showUpSpeed = 4f;
	
	private float showUpAlpha;
	
	void Update ()
	{
		base.Update ();
		
		if (isCast){
			timer += Time.deltaTime;
			// The timer runs only while armed and resets on each cast, so a trap that stays armed
			// recasts every 2 seconds. CastSkill skips the replay while the clip is still playing.
			if (timer >= delayTime){
				timer = 0;
				CastSkill();
			}
		}
		else{
            BoneAnimationUtility.ForceStopAndPlay(TriggerAnim, TriggerClipName + "_0");
			
		}
		
		if (needShowUp)
		{
			showUpAlpha += Time.deltaTime * showUpSpeed;
			
			TriggerAnim.SetMeshColor(new Color(TriggerAnim.mMeshColor.r, TriggerAnim.mMeshColor.g,
			                           TriggerAnim.mMeshColor.b, showUpAlpha));
			
			// Once alpha passes 1 the fade stops. showUpAlpha goes back to 0, but the mesh keeps
			// the last alpha that was set.
			if (showUpAlpha > 1) {
				showUpAlpha = 0;
				needShowUp = false;
			}
		}
	}

	public void Init (Role caster, BoneAnimation triggerAnim, string triggerBone, string triggerClip)
	{
		// Without a collider on the animation object, Init logs an error and skips all setup, so
		// nothing is hooked up.
		if(triggerAnim.GetComponent<Collider>()==null)
		{
			Debug.LogError(this.GetType() + " can't attach to a GO without Collider!");
			return;
		}
		base.Init(caster, triggerAnim, triggerBone, triggerClip, 0, 0);
		SkillHittedEvent += new TenPercentHitEffect().OnHit;
		triggerType = TriggerType.InstantOnce;
	
		Reset();
	}
	
	public void Reset(){
		isCast = false;
	}

	void OnTriggerEnter(Collider other)
	{
		Role charRole = other.GetComponent<Role>();
		if (charRole != null && charRole is Player)
		{
			isCast = true;
		}
	}

	public override bool CastSkill ()
	{
		
		if(!TriggerAnim.IsPlaying(TriggerClipName))
		{
            BoneAnimationUtility.ForceStopAndPlay(TriggerAnim, TriggerClipName);

			GlobalManager.audio_listenerScript.effectPlay ("snd_Nail", false);
		}

		return true;
	}

	protected override void SkillStateListener (UserTriggerEvent triggerEvent)
	{
		base.SkillStateListener (triggerEvent);

		if (triggerEvent.tag == TriggerClipName+"_end")
		{
			//finish
			isCast = false;
		}
	}

	/// <summary>
	/// Every hit role is passed through with no filtering.
	/// </summary>
	protected override List<Role> HittedRoleFilter (List<Role> hittedRoles)
	{
		return hittedRoles;
	}

}
