/*
 * Holds the player's owned characters in one shared box keyed by a long unique ID. Initialize
 * builds the instance only when none exists, so repeated calls keep the same data. Terminate
 * destroys it and clears the reference, so Instance is null before Initialize and after Terminate.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラボックス
/// </summary>
public class CcharaBox : CsortBox<CcharaParam>
{
	public enum eSort
	{
		non = -1,
		id = 0,
	}

	static private CcharaBox _charaBox;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CcharaBox()
	{
	}
	
	/// <summary>
	/// インスタンス
	/// </summary>
	static public CcharaBox Instance
	{
		get { return _charaBox; }
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	static public void Initialize()
	{
		if (_charaBox == null)
		{
			_charaBox = new CcharaBox();
			_charaBox.Create();
		}
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	static public void Terminate()
	{
		if (_charaBox != null)
		{
			_charaBox.Destroy();
			_charaBox = null;
		}
	}

	/// <summary>
	/// コンストラクトの後に呼ぶ初期関数
	/// </summary>
	public override void Create()
	{
		base.Create();
	}
	
	/// <summary>
	/// Each added param increments the inherited _uniqueCount before the base class stores it under
	/// uniqueID.
	/// </summary>
	public override void AddParam(CcharaParam param, long uniqueID)
	{
		_uniqueCount++;
		base.AddParam(param, uniqueID);
	}

	/// <summary>
	/// キャラがあるかチェック
	/// </summary>
	public long CheckChara(int charaID)
	{
		long ret = 0;

		// Linear scan over the stored keys. The first key whose param has the given charaID is
		// returned, and 0 is returned when nothing matches.
		foreach (long key in _dic.Keys)
		{
			CcharaParam param = GetParam(key);
			if (charaID == param.charaID)
			{
				ret = key;
				break;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// ソート値の比較
	/// </summary>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	/// <param name="sortType"></param>
	/// <returns></returns>
	protected override int CompareSort(CcharaParam param1, CcharaParam param2, int sortType)
	{
		int ret = 0;
		
		// Only eSort.id is handled. Any other value, including non, logs a message and returns 0,
		// so the two entries compare as equal.
		switch ((eSort)sortType)
		{
		case eSort.id:
			ret = param1.uniqueID.CompareTo(param2.uniqueID);
			break;
		default:
			UnityEngine.Debug.Log("CcharaBox.CompareSort() ソートの種類が不正");
			break;
		}
		
		return ret;
	}
}
