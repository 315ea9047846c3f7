/// <summary>
/// Character motion states; a value indexes the 8 reaction lists of CreactionInfo.
/// </summary>
public class Cmotion
{
	public enum eState
	{
		idle		= 0,	// 待機
		move		= 1,	// 移動
		stop		= 2,	// 挨拶
		stop_long	= 3,	// やる気
		touch_face	= 4,
		touch_head	= 5,
		touch_body	= 6,
		touch_hand	= 7,
	}
}
