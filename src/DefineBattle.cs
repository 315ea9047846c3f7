// Battle enums and flags shared by the battle classes.

/// <summary>
/// Enemy kind. zako..boss index the first dimension (4) of the can counts; zako, target and boss
/// match the parts master's enemy types 0, 1 and 3. A rare boss is counted as rare.
/// </summary>
public enum eEnemyType
{
	non			= -1,
	zako		= 0,	// ザコ
	target		= 1,	// 取り巻き
	rare		= 2,	// レア
	boss		= 3,	// ボス
	num			= 4,
	rareBoss	= rare,	// レアボス
}

// 攻撃種別
public enum eAttackType
{
	non		= -1,
	normal	= 0,	// 通常弾
	support,		// サポート
	skill,			// スキル
	throww,			// 投げ
	splash,			// 投げの巻き添え
	touch,			// タッチ
	attack,			// 敵の攻撃
	kill,			// 即死
	heal,			// 回復
	debuff,			// デバフ
	gimmick,		// ギミック
}

/// <summary>
/// Can kind; indexes the last dimension (4) of the can counts and the spawn counts.
/// </summary>
public enum eCan
{
	silver	= 0,
	gold	= 1,
	rainbow	= 2,
	black	= 3,
	num		= 4,
}

/// <summary>
/// CcameraManager's cameras in array order: background and battle. world (objects) is the
/// battle camera and layer01 the background one.
/// </summary>
public enum eCamera
{
	bg		= 0,
	battle	= 1,
	world	= battle,
	layer01	= bg,
}

/// <summary>
/// Stage-wide achievement counters, slots 2 to 5 of CgameStatus.achievement (reported as
/// achievement types 55 to 58).
/// </summary>
public enum eJudge
{
	distance	= 2,	// 到達距離
	speed		= 3,	// 到達時速
	hit			= 4,	// ヒット数
	comboBonus	= 5,	// コンボボーナス
}

// 敵の行動
public enum eEnemyAction
{
	wait	= 0,
}

/// <summary>
/// Bits of a saved object's flags (Cobject.flg). A called-in enemy is the attacking escort,
/// which is also the one that comes back active instead of being born again.
/// </summary>
public enum eFlgEnemy
{
	INODE	= (int)Cobject.eCmnFlg.call,
}

public enum eFlgGameObject
{
	ACTIVE	= (int)Cobject.eCmnFlg.call,
}

/// <summary>
/// Ability master types; a kind (race) ability names the fish type in value1, as the killer
/// ability of CabilityManager does.
/// </summary>
public enum eSkillAbilityType
{
	Kind	= (int)CabilityManager.eType.killer,
}

// GUI部品のアニメ番号
public enum eMotion
{
	select	= 1,
	fix		= 2,
}
