/*
 * Shows up to three items. Each item uses a pair of children and layers, at i*2 and i*2+1, that
 * both get the item's first sprite. The row is centred on x = 0.
 */
using UnityEngine;

public class CguiGaEffPreItem : CguiAe
{
	private enum eChild
	{
		eff01 = 0,
		item01,
	};

	private const int	cItemMax = 3;	// アイテムの最大数
	private const float	cOfsItem = 120;	// アイテムの表示幅

	//-------------------------------------------------

	/**
	 * @brief アイテムの格納
	 */
	public void SetItem( params CgameItemRes[] sp )
	{
		if ( sp == null ) {
			return;
		}

		// Slots past the number of items given are hidden; items past the third are ignored.
		for ( int i = 0; i < cItemMax; ++i ) {
			bool active = i < sp.Length;

			if ( active ) {
				
				// x = -60*(n-1) + 120*i. With three items this gives -120, 0 and 120; with one
				// item, 0.
				Vector3 pos = new Vector3(-(120)/2 * (sp.Length-1) + (i*cOfsItem), 0);
				_ae.SetLayerPosition( ConvLayerIdx(i*2), pos );
				_ae.SetLayerPosition( ConvLayerIdx(i*2+1), pos );

				CguiChangeSprite obj = _childInfo[i*2].gui as CguiChangeSprite;
				obj.SetSprite( 0, sp[i].sprite[0] );

				CguiChangeSprite obj1 = _childInfo[i*2+1].gui as CguiChangeSprite;
				obj1.SetSprite( 0, sp[i].sprite[0] );
			}
			_ae.SetLayerActive( ConvLayerIdx(i*2), active );
			_ae.SetLayerActive( ConvLayerIdx(i*2+1), active );

		}
	}
}
