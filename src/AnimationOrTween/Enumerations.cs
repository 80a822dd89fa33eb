namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tweens should play on activation, regardless of whether the action is to play, pause, or toggle.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward have opposite signs, with Toggle at zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do if the tweening game object is disabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// What to do after the tweening has finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Follows the same sign convention as Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
