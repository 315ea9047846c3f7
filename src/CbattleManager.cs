/// <summary>
/// Battle attack slots by use; the values are Cbattle.eAttackShape slots.
/// </summary>
public static class CbattleManager
{
	public enum eAttack
	{
		shot		= (int)Cbattle.eAttackShape.normal,		// 射撃
		support		= (int)Cbattle.eAttackShape.coop,		// サポート
		skill		= (int)Cbattle.eAttackShape.user,		// スキル
		customSkill	= (int)Cbattle.eAttackShape.counter,	// 射撃(カスタムスキル発動時)
		throww		= (int)Cbattle.eAttackShape.cutOff,		// 投げ
	}
}
