/// <summary>
/// A battle party: one unit per deck slot (a deck holds 4 units, one per player in multi play).
/// </summary>
public static class Cparty
{
	public enum eUnitIndex
	{
		num = 4,
	}
}
