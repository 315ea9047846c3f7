/// <summary>
/// Names for CwtsCtrl's 2D screen layers (1 is the upper one, over the battle, as used for damage
/// numbers) and for the state of a pooled marker GUI.
/// </summary>
public static class CwtsFlag
{
	public enum ScreenType
	{
		MarkerObj	= 1,
	}

	public enum StayType
	{
		Upper		= 1,
	}

	public static class ActiveState
	{
		// closed and idle again
		public const eGuiState wait = eGuiState.non;
	}
}
