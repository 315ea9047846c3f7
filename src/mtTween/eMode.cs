namespace mtTween
{
	/// <summary>
	/// Playback modes of a button's animation: skip is its fix animation (see CguiAe.eState).
	/// </summary>
	public enum eMode
	{
		skip = 2,
	}
}
