/// <summary>
/// Event reward definitions as the master data numbers them.
/// </summary>
public static class Cdefine
{
	// 特別報酬タイプ (EventMasterData.rewardType)
	public enum EVENT_REWARD_TYPE
	{
		COUNT				= 1,	// 累計
		RANK				= 2,	// 順位
		USER_POINT_RESULT	= 3,	// 個人ポイント
		USER_RANK_RESULT	= 4,	// 個人ランク
	}

	public enum EVENT_REWARD_GROUP_TYPE
	{
		REWARD_POINT		= 0,
	}

	// 報酬データの種類: the server's reward types (1 god, 6 gift, 7 gem)
	public enum REWARD_DATA_TYPE
	{
		GOD		= 1,
		MEDAL	= 6,
		YEN		= 7,
	}

	// EventPointRewardMasterData.dispType
	public enum EVENT_REWARD_DISP_TYPE
	{
		NORMAL				= 0,
		CHARACTER_NUM		= 1,
		USE_CHARACTER_NAME	= 2,
	}
}
