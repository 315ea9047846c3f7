/*
 * Shows one of two serialized arrow sprites on the first child renderer, chosen by arrow colour.
 */
using UnityEngine;

//==============================
// 矢印クラス
//==============================
public class CguiArrow : CguiSprite
{
	public enum eArrow
	{
		green = 0,
		red = 1,
	};

    // スプライト
    enum eSprite
    {
        arrow = 0,
    };

	[SerializeField]
		UnityEngine.Sprite[]		_arrow = null;

	//---

	public void SetArrow( eArrow arrow )
	{
		// Arrow enum values index _arrow directly, so green is element 0 and red is element 1.
		_sr[(int)eSprite.arrow].sprite = _arrow[(int)arrow];
	}
}
