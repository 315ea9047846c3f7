/*
 * Keeps the player's costumes keyed by unique ID in one shared instance that exists between
 * Initialize and Terminate. It adds a lookup by costume data ID and a single sort order.
 */
using UnityEngine;

/// <summary>
/// コスチューム管理
/// </summary>
public class CcostumeBox : CsortBox< CcostumeParam > 
{
	public enum eSort
	{
		non	= -1,
		id,
	}
	
	private static CcostumeBox _costumeBox = null;

	public static CcostumeBox Instance
	{
		get{ return _costumeBox; }
	}
	/// <summary>
	/// クラス生成と初期化
	/// </summary>
	public static void Initialize()
	{
		// Repeated calls keep the existing instance.
		if( _costumeBox == null )
		{
			_costumeBox = new CcostumeBox();
			
			_costumeBox.Create();
		}
	}
	/// <summary>
	/// 終了とクラス破棄
	/// </summary>
	public static void Terminate()
	{
		if( _costumeBox != null )
		{
			_costumeBox.Destroy();
			
			_costumeBox = null;
		}
	}
	
	public override void Create()
	{
		// 親の初期化.
		base.Create();
	}
	public override void AddParam(CcostumeParam param, long uniqueID)
	{
		// 親の処理.
		base.AddParam (param, uniqueID);
	}

	public long CheckCostume( int costumeID )
	{
		long res = 0;
		// Returns the key of the first entry whose costumeID matches, in dictionary order, or 0
		// when none does.
		foreach ( long idx in _dic.Keys )
		{
			CcostumeParam param = GetParam( idx );
			if ( costumeID == param.costumeID )
			{
				res = idx;
				break;
			}
			
		}
		return res;
	}
	
	/// <summary>
	/// Only eSort.id sorts, ascending by uniqueID; any other type leaves every pair equal.
	/// </summary>
	protected override int CompareSort( CcostumeParam param1, CcostumeParam param2, int sortType ){
		int compare = 0;

		eSort sort = (eSort)sortType;

		switch ( sort )
		{
			case CcostumeBox.eSort.id:
				compare = param1.uniqueID.CompareTo( param2.uniqueID ) ;
				break;
		}

		return compare;
	}
}
