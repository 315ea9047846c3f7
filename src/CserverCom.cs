/// <summary>
/// Values shared with the server.
/// </summary>
public class CserverCom
{
	/// <summary>
	/// FixedChatMasterData.type: 1 in the multi room, 2 in battle (Cgame).
	/// </summary>
	public enum CHAT_TYPE
	{
		MULTIROOM	= 1,
	}
}
