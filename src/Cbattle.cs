/// <summary>
/// Battle definitions. eAttackShape indexes a god's strength and critical tables (num entries);
/// CbattleManager.eAttack names the same slots by use.
/// </summary>
public static class Cbattle
{
	public enum eAttackShape
	{
		normal			= 0,	// 通常弾
		coop			= 1,	// 協力(サポート)
		maximizecannon	= 2,
		boundcannon		= 3,
		rapid			= 4,
		shoot			= 5,
		jet				= 6,
		page			= 7,
		user			= 8,	// スキル
		counter			= 9,	// ターン攻撃
		cutOff			= 10,	// 投げ
		num				= 11,
	}
}
