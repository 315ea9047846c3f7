/*
 * Shows a minimum and a maximum count through two number children, slot 1 for min and slot 0 for
 * max, each with zero display turned on.
 */
using UnityEngine;

//===================================================
//イケスアイコン
//
//===================================================
public class CguiGtIksName : CguiAe {
	
	private enum eChild {
		max,
		min
	}

	//-----------------------------------------
	
	//コスモスの名前
	public void	SetCosmosName( Sprite sp )
	{
	}
	
	//コスモスの数
	public void	SetCosmosNumber( int min, int max )
	{
		//新規に表示にするのはグレーにしない
		CguiNumberBase number = _childInfo[ (int)eChild.min ].gui as CguiNumberBase;
		number.InitSetShowZero( true );
		number.SetValue( min, 0.0f );
		
		number = _childInfo[ (int)eChild.max ].gui as CguiNumberBase;
		number.InitSetShowZero( true );
		number.SetValue( max, 0.0f );
	}
}
