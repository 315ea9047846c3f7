/*
 * Moves the finger effect layer to the given position.
 */
using UnityEngine;

public class CguiGaEffFinger : CguiAe
{
	private enum eLayer
	{
		eff = 0,
	}

	//-----------------------------------------------------

	/**
	 * @brief 座標の格納
	 */
	public void SetPos( Vector3 pos )
	{
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.eff ), pos );
	}
}
