/*
 * Serializable record of one costume: server unique ID, costume data ID, display texts, ability
 * IDs, ordering and resource fields, each exposed as a get/set property with no checks.
 * CcostumeBox stores these under uniqueID, sorts by it, and matches costumeID in CheckCostume.
 */
using UnityEngine;

[System.Serializable]
public class CcostumeParam 
{
	private long		_uniqueID;		// サーバー管理のユニークID.
	private int			_costumeID;		// コスチュームデータID.
	private string		_name;			// コスチューム名.
	private string		_description;	// 説明文.
	private int			_useType;		// 使用制限.
	/// <summary>
	/// Setting abilityID stores the caller's array reference, so later changes to that array show
	/// through.
	/// </summary>
	private int[]		_abilityID;		// 特殊効果.
	private long		_cosFileID;		// コスチュームデータ管理用ファイルパス.
	private int			_orderNo;		// 順番.
	private int			_dictionaryNo;	// 図鑑登録番号.
	private int			_haveType;		// レアリティ.
	private int			_charaID;		// 所属キャラID.
	private int			_res_icon;		// 図鑑画像

	public long uniqueID{
		get{ return _uniqueID; }
		set{ _uniqueID = value; }
	}
	public int costumeID{
		get{ return _costumeID; }
		set{ _costumeID = value; }
	}
	public string name{
		get{ return _name; }
		set{ _name = value; }
	}
	public string description{
		get{ return _description; }
		set{ _description = value; }
	}
	public int useType{
		get{ return _useType; }
		set{ _useType = value; }
	}

	public int[] abilityID{
		get{ return _abilityID; }
		set{ _abilityID = value; }
	}
	public long cosFileID{
		get{ return _cosFileID; }
		set{ _cosFileID = value; }
	}
	public int orderNo{
		get{ return _orderNo; }
		set{ _orderNo = value; }
	}
	public int dictionaryNo{
		get{ return _dictionaryNo; }
		set{ _dictionaryNo = value; }
	}
	public int haveType{
		get{ return _haveType; }
		set{ _haveType = value; }
	}
	public int charaID{
		get{ return _charaID; }
		set{ _charaID = value; }
	}
	public int res_icon{
		get{ return _res_icon; }
		set{ _res_icon = value; }
	}
}
