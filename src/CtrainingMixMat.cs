using UnityEngine;

using mt;



/// <summary>
/// 素材情報格納用クラス.
/// </summary>
public class CtrainingMixMat
{
	//--------------------------------------------------------------------
	/// <summary>
	/// 素材名.
	/// </summary>
	string				_name;
	/// <summary>
	/// アイテムID.
	/// </summary>
	long				_itemId;
	/// <summary>
	/// エレメントID.
	/// </summary>
	long				_elementID;
	/// <summary>
	/// アイコン画像.
	/// </summary>
	Sprite				_icon;
	/// <summary>
	/// 所持数.
	/// </summary>
	int					_haveCnt;
	/// <summary>
	/// 使用数.
	/// </summary>
	int					_useCnt;
	/// <summary>
	/// 上昇値.
	/// </summary>
	int					_value;
	/// <summary>
	/// 格納ページ番号.
	/// </summary>
	int					_orderNo;
	//--------------------------------------------------------------------
	public string name
	{
		get { return _name; }
		set { _name = value; }
	}

	public long itemId
	{
		get { return _itemId; }
		set { _itemId = value; }
	}

	public long elementID
	{
		get { return _elementID; }
		set { _elementID = value; }
	}

	public Sprite icon
	{
		get { return _icon; }
		set { _icon = value; }
	}

	public int haveCnt
	{
		get { return _haveCnt; }
		set { _haveCnt = value; }
	}

	public int useCnt
	{
		get { return _useCnt; }
		set { _useCnt = value; }
	}

	public int value
	{
		// This getter and setter read and write the field _value; the bare word value inside the
		// setter is the incoming argument.
		get { return _value; }
		set { _value = value; }
	}

	public int orderNo
	{
		get { return _orderNo; }
		set { _orderNo = value; }
	}
}
