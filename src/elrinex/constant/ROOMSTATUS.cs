namespace elrinex.constant
{
	/// <summary>
	/// Room state sent with RequestRoomChangeState; a new room is first set to 0 (open).
	/// </summary>
	public enum ROOMSTATUS
	{
		START	= 1,	// the battle begins
	}
}
