/*
 * Switches a bone animation to a clip, leaving it untouched when that clip already plays.
 */
using SmoothMoves;

public static class BoneAnimationUtility
{
	/// <summary>
	/// 停掉其他动画并播放 clipName；该动画已在播放时什么都不做（每帧都会被调用，不能重头播放）。
	/// </summary>
	public static void ForceStopAndPlay(BoneAnimation anim, string clipName)
	{
		if (anim.IsPlaying(clipName))
		{
			return;
		}
		anim.Stop();
		anim.Play(clipName);
	}
}
