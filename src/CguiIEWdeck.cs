/*
 * Exposes its first child, cast with as to CguiIEWdeckPt, so callers get null if that child has
 * another type.
 */
using UnityEngine;

//----=================----
//
//	Web用デッキ
//	　デッキのセット
//
//----=================----
public class CguiIEWdeck : CguiAe
{
	enum eChild
	{
		deck,
		num
	}
	//== 取得 =================================
	public CguiIEWdeckPt GetDeckClass()
	{ 
		return _childInfo[(int)eChild.deck].gui as CguiIEWdeckPt;
	}

}
