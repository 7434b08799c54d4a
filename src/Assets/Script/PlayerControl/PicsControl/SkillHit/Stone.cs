using UnityEngine;
using SmoothMoves;

/// <summary>
/// Stone.
/// </summary>
public class Stone : MonoBehaviour
{

		private BoneAnimation triggerAnim;
		private string triggerClip;

		void Start ()
		{
		}

		void Update ()
		{
		}

		/// <summary>
		/// Init the specified object.
		/// </summary>
		/// <param name='triggerAnim'>
		/// Trigger anim.
		/// </param>
		/// <param name='triggerClip'>
		/// Trigger clip.
		/// </param>
		public void Init (BoneAnimation triggerAnim, string triggerClip)
		{
				this.triggerAnim = triggerAnim;
				this.triggerClip = triggerClip;
		}
	
	public void Cast()
	{
		BoneAnimationUtility.ForceStopAndPlay(triggerAnim, triggerClip);
		// The listener is looked up by name on every cast.
		GameObject.Find ("audioListener_BGM").GetComponent<Audio_listener>().effectPlay("snd_stone", false);
	}
	
	/// <summary>
	/// Any player touching the stone takes 10% of max HP, with no caster; each new entry hits
	/// again.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		
		Role charRole = other.GetComponent<Role> ();
		if (charRole != null && charRole is Player) {
			TenPercentHitEffect e = new TenPercentHitEffect ();
			e.OnHit (null, charRole);
		}
	}
}
