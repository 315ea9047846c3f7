/*
 * Plain data holder for one owned character. Each stored value has a matching get/set property
 * with no checks. The derived stats add ability bonuses from CabilityManager, looked up by type
 * over _abilityID, to the base values on every read, and none of the results is cached.
 */
using UnityEngine;
using System;

[System.Serializable]
/// <summary>
/// キャラパラメータ
/// </summary>
public class CcharaParam
{
	private long	_uniqueID;			// ユニークID
	private int		_charaID;			// キャラID
	private string	_name;				// 名前
	private string	_kana;				// かな名前
	private uint	_exp;				// 経験値
	private int		_lv;				// 育成レベル
	private int		_costumeID;			// コスチュームID
	private long	_userCostumeID;		// ユーザーコスチュームID
	private int		_hp;				// HP
	/// <summary>
	/// charaStr reads index 0 and charaCoopStr reads index 1, so the array must have at least two
	/// entries before those are read.
	/// </summary>
	private int[]	_str;				// STR
	private int		_def;				// DEF
	private int		_elementID;			// エレメントID
	private int[]	_element;			// 属性相性
	private int		_trust;				// 好感度
	private int		_res_game;			// リソースID（バトルモデル）
	private int		_res_icon;			// リソースID（アイコン）
	private int		_res_status;		// リソースID（ステータス）
	private int		_res_cutin;			// リソースID（カットイン）
	private int		_res_training;		// リソースID（教授室）
	private int		_res_name;			// リソースID（名前）
	private int		_res_frame;			// リソースID（フレーム）
	private int		_res_date;			// リソースID（デート）
	private int		_motivation;		// やる気
	private bool	_favorite;			// お気に入り
	private long	_giftId;			// プレゼントウーマの贈り物表示判定ビット
	private DateTime _giftendEffectTime;// プレゼントウーマ効果が切れる時間
	private int[]	_abilityID;			// アビリティID
	
	/// <summary>
	/// Every field keeps its default until set: numbers are 0, arrays and strings are null, and
	/// giftendEffectTime is DateTime.MinValue.
	/// </summary>
	public CcharaParam(){}

	public long	uniqueID
	{
		get { return _uniqueID;	}
		set { _uniqueID = value; }
	}
	
	public int	charaID
	{
		get { return _charaID;	}
		set { _charaID = value; }
	}
	
	public string name
	{
		get { return _name;	}
		set { _name = value; }
	}
	
	public string kana
	{
		get { return _kana;	}
		set { _kana = value; }
	}
	
	public uint exp
	{
		get { return _exp;	}
		set { _exp = value; }
	}
	
	public int lv
	{
		get { return _lv;	}
		set { _lv = value; }
	}
	
	public int costumeID
	{
		get { return _costumeID;	}
		set { _costumeID = value; }
	}
	
	public long userCostumeID
	{
		get { return _userCostumeID; }
		set { _userCostumeID = value; }
	}
	
	public int	hp
	{
		get { return _hp;	}
		set { _hp = value; }
	}
	
	public int[]	str
	{
		get { return _str;	}
		set { _str = value; }
	}

	public int	def
	{
		get { return _def;	}
		set { _def = value; }
	}

	public int	elementID
	{
		get { return _elementID;	}
		set { _elementID = value; }
	}
	
	public int[]	element
	{
		get { return _element;	}
		set { _element = value; }
	}
	
	public int	trust
	{
		get { return _trust;	}
		set { _trust = value; }
	}

	public int	res_game
	{
		get { return _res_game;	}
		set { _res_game = value; }
	}

	public int	res_icon
	{
		get { return _res_icon;	}
		set { _res_icon = value; }
	}

	public int	res_status
	{
		get { return _res_status;	}
		set { _res_status = value; }
	}

	public int	res_cutin
	{
		get { return _res_cutin;	}
		set { _res_cutin = value; }
	}

	public int	res_training
	{
		get { return _res_training;	}
		set { _res_training = value; }
	}

	public int	res_name
	{
		get { return _res_name;	}
		set { _res_name = value; }
	}

	public int	res_frame
	{
		get { return _res_frame;	}
		set { _res_frame = value; }
	}

	public int	res_date
	{
		get { return _res_date;	}
		set { _res_date = value; }
	}

	public int motivation
	{
		get { return _motivation; }
		set { _motivation = value; }
	}
	
	public bool favorite
	{
		get { return _favorite; }
		set { _favorite = value; }
	}

	public long giftID
	{
		get { return _giftId; }
		set { _giftId = value; }
	}

	public DateTime giftendEffectTime
	{
		get { return _giftendEffectTime; }
		set { _giftendEffectTime = value; }
	}

	public int[]	abilityID
	{
		get { return _abilityID;	}
		set { _abilityID = value; }
	}

	/// <summary>
	/// 総合キャラ特攻の取得
	/// </summary>
	/// <returns></returns>
	public int charaStr
	{
		// Base shot STR plus its ability bonus, scaled to a fifth and truncated toward zero. For
		// example, a base of 100 with a bonus of 13 gives 113 * 0.2 = 22.6, returned as 22.
		get { return (int)((_str[0] + addAbilityStr) * 0.2f); }
	}

	/// <summary>
	/// キャラ特攻のアビリティ試算
	/// </summary>
	/// <returns></returns>
	public int addAbilityStr
	{
		// Looked up again on each read from the current _abilityID, so replacing abilityID changes
		// charaStr right away.
		get { return CabilityManager.GetTypeValue(CabilityManager.eType.str_shot, _abilityID); }
	}

	/// <summary>
	/// サポートキャラ合体特攻の取得
	/// </summary>
	/// <returns></returns>
	public int charaCoopStr
	{
		// Unlike charaStr, this value is not scaled. It is base index 1 plus the bonus, so 50 + 5
		// gives 55.
		get { return _str[1] + addAbilityCoopStr; }
	}

	/// <summary>
	/// サポートキャラ合体特攻アビリティ試算
	/// </summary>
	/// <returns></returns>
	public int addAbilityCoopStr
	{
		get { return CabilityManager.GetTypeValue(CabilityManager.eType.str_support, _abilityID); }
	}

	/// <summary>
	/// HPの取得
	/// </summary>
	/// <returns></returns>
	public int charaHp
	{
		// HP follows the same unscaled pattern as charaCoopStr: base value plus the matching
		// ability bonus, for example 300 + 20 gives 320.
		get { return _hp + addAbilityHp; }
	}

	/// <summary>
	/// HPアビリティ試算
	/// </summary>
	/// <returns></returns>
	public int addAbilityHp
	{
		get { return CabilityManager.GetTypeValue(CabilityManager.eType.hp, _abilityID); }
	}

	/// <summary>
	/// 防御力の取得
	/// </summary>
	/// <returns></returns>
	public int charaDef
	{
		// Defence is likewise the stored _def plus the def ability bonus, with no scaling or
		// truncation.
		get { return _def + addAbilityDef; }
	}

	/// <summary>
	/// 防御力アビリティ試算
	/// </summary>
	/// <returns></returns>
	public int addAbilityDef
	{
		get { return CabilityManager.GetTypeValue(CabilityManager.eType.def, _abilityID); }
	}
}
