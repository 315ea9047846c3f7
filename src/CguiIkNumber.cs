/*
 * Holds replacement digit sprites for the number base class, and sets the sprite of the board
 * layer.
 */
using UnityEngine;

public class CguiIkNumber : CguiNumberBase {
	private enum eLayer{
		num01=0,
		num02,
		board,
	}

	public void SetNumSprite(Sprite[] sp) {
		_changeSprite = sp;
	}

	public void SetBoardSprite(Sprite sp) {
		_ae.SetLayerSprite( (int) eLayer.board, sp);
	}
}
