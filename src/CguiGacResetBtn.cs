/*
 * Shows the reset button of a box gacha: Begin styles the single count label once,
 * SetResetUnlimited swaps the button's base layer between two sprites from _changeSprite, and
 * SetNokori shows or hides the remaining count. CguiGlAll.SetResetNum calls both setters together
 * and passes a negative count for unlimited resets.
 */
using UnityEngine;
using CommCheck;
using CommLogic;
using CommData;

////////////////////////////////////////////////////////////////////////////////
// ガチャリセットボタン.
////////////////////////////////////////////////////////////////////////////////
public class CguiGacResetBtn : CguiAe
{
	//============================================================================
	// private enum.
	//============================================================================
	private enum eLayer
	{
		btnbase = 0,	// ベース
	}
	private enum eTexture
	{
		/// <summary>
		/// These values double as indexes into _changeSprite, so their order must match the order
		/// of the sprites assigned to it.
		/// </summary>
		reset_unlimited = 0,		// ボタンテクスチャ resetUnlimited
		reset_limited,				// ボタンテクスチャ resetLimited
	}
	private enum eFont
	{
		box = 0,		//	箱の数
	}
	
	//============================================================================
	// protected 関数.
	//============================================================================
	protected override void Begin()
	{
		base.Begin();
		
		// フォントの処理
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.box );
		// The count label is centered and white at size 22, with an outline offset of 2,2. It is
		// styled once here so SetNokori only has to change its text and visibility.
		fontObj.SetFontSize( 22.0f );
		fontObj.SetAnchor( eFontAnchor.mc );
		fontObj.SetColor( Color.white );
		fontObj.SetOutline( true );
		fontObj.SetOutlineColor( new Color32( 113, 37, 91, 255 ) );
		fontObj.SetOutlineOffset( new Vector2( 2.0f, 2.0f ) );
	}
	
	//============================================================================
	// set関数.
	//============================================================================
	//============================================================
	/*!
	 * @brief	リセットボタンのセット.(これでリセット回数を管理).
	 * @param	flg	true = 無制限.
	 * @return	void	
	*///============================================================
	public void SetResetUnlimited( bool flg )
	{
		if( flg == true ){
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.btnbase), _changeSprite[(int)eTexture.reset_unlimited] );
		}else{
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.btnbase), _changeSprite[(int)eTexture.reset_limited] );
		}
	}
	//============================================================
	/*!
	 * @brief	リセットボタンのセット.(箱の残りの数用).
	 * @param	num	-1 = 無制限.
	 * @return	void	
	*///============================================================
	public void SetNokori( int num )
	{
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)eFont.box );
		
		// Only exactly -1 hides the label. Any other value, such as 3, unhides it and shows "3",
		// so a hidden label is shown again through this same path.
		if( num == -1 ){
			
			fontObj.Hide(true);
			
		}else{
			
			fontObj.Hide(false);
			string nokoriText = num.ToString();
			fontObj.SetText( nokoriText );
		}
	}
}
