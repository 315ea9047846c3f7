/*
 * A rarity star that sets both of its layers, rare and rare_add, to one sprite from _changeSprite:
 * index 0 normally and index 1 when red.
 */
using UnityEngine;

public class CguiCoIcnRare : CguiAe
{
	/// <summary>
	/// 星の赤色の設定.
	/// </summary>
	public void SetStarRed(bool red){
		int setSprite = 0;
		if(red){
			setSprite = 1;
		}

		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rare), _changeSprite[setSprite]);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.rare_add), _changeSprite[setSprite]);
	}

	private enum eLayer{
		rare,
		rare_add,
	};

	private enum eSprite{
		normal,
		red,
	}
}
