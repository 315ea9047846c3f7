/*
 * Shows a number text with left and right buttons. HideBtn switches the buttons' layers and input
 * together, and SetText sizes the font to the text length.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
// □ソロプレイ中のキャラ表示画面
//--------------------------------------------------------------------------------
public class CguiIkMnNumber : CguiChangeSprite
{
	// 行動情報
	public enum eBtn
	{
		right,	// 右ボタン
		left,	// 左ボタン
	};

	private enum eLayer
	{
		board,        	
		d01,        	
		d02,        	
	};

	// フォント情報
	private enum eFont
	{
		number,	// ?/?
	};

	private const int cTextLengthMin = 10;

	//---------------------------------
	//! メンバー関数
	//---------------------------------
	//----------------
	// ● コンストラクタ
	//----------------
	public CguiIkMnNumber() : base()
	{
	}

	///<summary>
	///ボタン非表示
	///</summary>
	public void HideBtn( bool hide )
	{
		_ae.SetLayerActive(ConvLayerIdx( (int)eLayer.d01 ), !hide);
		_ae.SetLayerActive(ConvLayerIdx( (int)eLayer.d02 ), !hide);
		_menuCtrl.SetBtnEnableAll( !hide );
	}

	///<summary>
	///ハイカン情報をだす
	///</summary>
	public void SetText(string str)
	{
		CfontObject fontObj = _fontCtrl.GetFontObject((int)eFont.number);

		// Font size is 240 over one less than the length; e.g. a 5-character text gets 240 / 4 =
		// 60.
		float divide = 240.0f / ((float)str.Length - 1);

		fontObj.SetFontSize(divide);
		fontObj.SetText(str);
	}

	//----------------
	//● 初動
	//----------------
	protected override void Begin()
	{
		base.Begin();
		// Two buttons, each registered under its own enum value as its button number.
		_menuCtrl.InitSetBtnNum( 2 );
		_menuCtrl.SetBtnInfo( (int)eBtn.left , _childInfo[ (int)eBtn.left ].gui.GetButtonCtrl() , (int)eBtn.left );
		_menuCtrl.SetBtnInfo( (int)eBtn.right , _childInfo[ (int)eBtn.right ].gui.GetButtonCtrl() , (int)eBtn.right );
	}
}
