namespace AnimationOrTween
{
	/// <summary>
	/// Whether the UITweener should be enabled or disabled when activated.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	/// <summary>
	/// Whether the UITweener should be disabled when the tween completes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction's: both reverse members are -1, both forward members 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Direction to play the tween in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Toggle is 0, so default(Direction) is Toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
