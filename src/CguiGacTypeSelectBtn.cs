/*
 * A single gacha-type button: SetTexture picks which type's art its button layer shows, and
 * SetUpdate toggles an update mark child. The update flag is stored so that Open can re-apply it,
 * which keeps the mark's visibility after the button reopens.
 */
using UnityEngine;
using CommCheck;
using CommLogic;
using CommData;

////////////////////////////////////////////////////////////////////////////////
// ガチャタイプ選択.
////////////////////////////////////////////////////////////////////////////////
public class CguiGacTypeSelectBtn : CguiAe
{
	//============================================================================
	// private enum.
	//============================================================================
	private enum eChild
	{
		update = 0,	// 更新マーク.
	}
	// Ae.
	private enum eLayer
	{
		btn = 0,		// ボタン.
	}
	
	/// <summary>
	/// This enum is public so CguiGacTypeSelect can name the art. Its values index _changeSprite
	/// and must stay in the same order as those sprites.
	/// </summary>
	public enum eTexture
	{
		main = 0,	// メインガシャのテクスチャ.
		cos,		// コスチュームガシャのテクスチャ.
		spe,		// スペシャルガシャのテクスチャ.
		
		num,
	}
	
	//============================================================================
	// private 変数.
	//============================================================================
	private bool _update;	// 更新ありか無しか.
	//============================================================================
	// オーバーライド
	//============================================================================
	//============================================================
	/*!
	 * @brief	開く.
	 * @param	
	 * @return	void	
	*///============================================================
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		
		// 更新フラグのセット.
		SetUpdate( _update );
	}
	//============================================================
	/*! テクスチャのセット.
	 * @param	tex	テクスチャ.
	 * @return	void	
	*///============================================================
	public void SetTexture( eTexture tex )
	{
		// テクスチャの追加.
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.btn ), _changeSprite[(int)tex] );
	}
	//============================================================
	/*! 更新ありか無しかのセット.
	 * @param	update	更新ありか無しか
	 * @return	void	
	*///============================================================
	public void SetUpdate( bool update )
	{
		_update = update;
		
		// Child 0 is hidden when the flag is false and shown when it is true.
		_childInfo[(int)eChild.update].gui.Hide( !_update );
	}
}
