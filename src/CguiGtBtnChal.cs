/*
 * Challenge button whose first child gets its text and frame sprites swapped by SetType; the stop
 * type uses _changeSprite entries 0 and 1 for the two layers.
 */
using UnityEngine;

//===================================================
//挑戦ボタン
//
//===================================================
public class CguiGtBtnChal : CguiAe {
	
	public enum eType {
		stop
	}
	
	private enum eLayer {
		str,
		waku
	}

	//-----------------------------------------
	
	public void	SetType( eType type )
	{
		CguiAe ae = _childInfo[ 0 ].gui as CguiAe;
		switch( type )
		{
		case eType.stop:
			ae.GetAe().SetLayerSprite( (int)eLayer.str,	_changeSprite[ (int)eType.stop ] );
			ae.GetAe().SetLayerSprite( (int)eLayer.waku,	_changeSprite[ (int)eType.stop + 1 ] );
			break;
		}
	}
}
