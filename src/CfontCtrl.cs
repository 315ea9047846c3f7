using System.Collections.Generic;
using UnityEngine;

//==============================
// テキストオブジェクトの管理
//==============================
/// <summary>
/// The texts of a GUI element (CguiObject._fontCtrl): those set on it, then those made with
/// CreateFont, in that order.
/// </summary>
public class CfontCtrl : MonoBehaviour
{
	[SerializeField] private CfontObject[]	_font	= new CfontObject[0];
	private List<CfontObject>				_list;

	private List<CfontObject> GetList()
	{
		if ( _list == null ) {
			_list = new List<CfontObject>( _font );
		}
		return _list;
	}

	// テキストを作る (fontObj の複製をこの下に置く、なければ空のテキスト)
	public void CreateFont( GameObject fontObj )
	{
		GameObject obj = ( fontObj != null ) ? Instantiate( fontObj ) : new GameObject( "font" );
		if ( fontObj != null ) obj.name = fontObj.name;
		obj.transform.SetParent( transform, false );
		CfontObject font = obj.GetComponent<CfontObject>();
		if ( font == null ) font = obj.AddComponent<CfontObject>();
		GetList().Add( font );
	}

	public int GetFontCount()
	{
		return GetList().Count;
	}

	// 範囲外は null
	public CfontObject GetFontObject( int idx )
	{
		List<CfontObject> list = GetList();
		if ( idx < 0 || idx >= list.Count ) return null;
		return list[idx];
	}
}
