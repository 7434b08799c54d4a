/*
 * Plays one effect clip on a pooled object and hands the object back to its GamePool afterwards.
 * Play stores the pool, animation and clip, sets the clip's speed when the clip exists and the
 * mesh color, then restarts playback and raises the playing flag. Update polls that flag each
 * frame and calls DestroyEffect once the clip stops.
 */
using UnityEngine;
using SmoothMoves;

/// <summary>
/// 特效对象上的组件：播放一次特效动画，播完（或被 DestroyEffect）后回到对象池。
/// </summary>
public class BoneAnimEffect : MonoBehaviour
{
	private BoneAnimation boneAnim;
	private string clip;
	private GamePool pool;
	private bool playing;

	public string Clip
	{
		get { return clip; }
	}

	public void Play(GamePool pool, BoneAnimation boneAnim, string clip, float speed, Color color)
	{
		this.pool = pool;
		this.boneAnim = boneAnim;
		this.clip = clip;
		AnimationState state = boneAnim.animation[clip];
		if (state != null)
		{
			state.speed = speed;
		}
		boneAnim.SetMeshColor(color);
		boneAnim.Stop();
		boneAnim.Play(clip);
		playing = true;
	}

	void Update()
	{
		if (playing && !boneAnim.IsPlaying(clip))
		{
			DestroyEffect();
		}
	}

	public void DestroyEffect()
	{
		//同一个对象可能已经回池并被别处重新使用
		if (!playing)
		{
			return;
		}
		playing = false;
		pool.UnspawnPrefabs(gameObject);
	}
}
