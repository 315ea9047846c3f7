/*
 * Shows a selection-order badge using one of three sprites, for orders 0 to 2.
 */
using UnityEngine;

//--------------------------------------------------------
//  数字オーバー
//--------------------------------------------------------
public class CguiIsNumOrder : CguiAe
{	
	private enum eSprite {
		num01,
		num02,
		num03,
	}
	
	private enum  eLayer {	
		num,		// 数字
		add,		// 場所
	};
	
	public void SetOrder( int order ){
		
		// Orders of cOrderMax or more return early and leave the layers as they were; -1 hides
		// both layers.
		if( order >= CguiIsMnItem.cOrderMax ) return;


		bool active = order >= 0;
			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.add) , active);	
			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.num) , active);	
			
		if( active ){
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.num) , _changeSprite[ order]);		
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.add) , _changeSprite[ order]);		
		}
	}

}
