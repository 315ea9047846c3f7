/*
 * Shows a speech balloon with text, choosing the balloon sprite from the talk kind. The text
 * object is built from _font on first use. Every SetTalk call resets the text colour to white, the
 * anchor to eFontAnchor.mc and the size to 14.
 */
using UnityEngine;



// ============================================================CLASS
/// <summary>
/// CguiGaDspPopup.cs
/// </summary>

public class CguiGaDspPopup : CguiAe
{
// CONST & STRUCT --------------------------------------
	private enum eLayer
	{
		balloon = 0,
	}


	private enum eTexture
	{
		normal = 0,
		damage,
		chat,

		num
	}


// MEMBER VARIABLE -----------------------------------


	[SerializeField]
	GameObject _font;




// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------

	// トークを設定
	public void  SetTalk( string str, CtalkManager.eTalk talkID)
	{
		// カラー
        if (talkID == CtalkManager.eTalk.damage)
		{
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.balloon), _changeSprite[(int)eTexture.damage] );
		}
        else if ((int)talkID >= 11){
            _ae.SetLayerSprite( ConvLayerIdx((int)eLayer.balloon), _changeSprite[(int)eTexture.chat] );
        }
		else
		{
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.balloon), _changeSprite[(int)eTexture.normal] );
		}

		// テキスト
		if( _fontCtrl.GetFontCount() == 0 ) {
			_fontCtrl.CreateFont( _font );
		}
		CfontObject  text = _fontCtrl.GetFontObject(0);
		if( text != null ) {
			text.SetText( str );

			// カラー
			text.SetColor( new Color(1,1,1) );

			// 位置
			text.SetAnchor( eFontAnchor.mc );

			float  scale = 14f;
			text.SetFontSize(scale);
		}
	}
}
