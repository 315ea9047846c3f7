/*
 * Forwards sprite, colour, position and visibility changes to layers of the wrapped animation
 * through ConvLayerIdx. It also sets text on the font objects of its font controller. Sprite
 * setters pick from _changeSprite by index, and GetChild exposes child GUIs that are themselves
 * animation objects.
 */
using UnityEngine;

//==============================
// スプライト変更aeクラス
//==============================
public class CguiChangeSprite : CguiAe
{
	/// Layers of a banner (CguiIkMnBanner): a single banner on layer 0, two banners on 0 and 1.
	public enum eBase { banner = 0, banner1 = 0, banner2 = 1, }

	//---

	// スプライトの変更
	public void SetSprite( int idx )
	{
		// An out-of-range sprite index is ignored; this overload always targets layer 0.
		if ( idx >= _changeSprite.Length ) return;
		_ae.SetLayerSprite( ConvLayerIdx( 0 ), _changeSprite[idx] );
	}

	// スプライトの変更
	public void SetSprite( int layerIdx, int spriteIdx )
	{
		// The call does nothing if the layer is at or beyond _layerIdx.Length or the sprite index
		// is beyond _changeSprite.
		if ( layerIdx >= _layerIdx.Length ) return;
		if ( spriteIdx >= _changeSprite.Length ) return;
		_ae.SetLayerSprite( ConvLayerIdx( layerIdx ), _changeSprite[spriteIdx] );
	}

	// スプライトの変更
	public void SetSprite( int layerIdx, Sprite sp )
	{
		if ( layerIdx >= _layerIdx.Length ) return;
		_ae.SetLayerSprite( ConvLayerIdx( layerIdx ), sp );
	}

	// レイヤーアクティブのセット
	public void SetLayerActive( int layerIdx, bool active )
	{
		if ( layerIdx >= _layerIdx.Length ) return;
		_ae.SetLayerActive( ConvLayerIdx( layerIdx ), active );
	}

	// フォントのテキスト
	public void SetFont( int idx, string str, float size = 32.0f, eFontAnchor anchor = eFontAnchor.mc )
	{
		// フォントが有効か確認
		if ( _fontCtrl != null )
		{
			// フォント取得
			var f = _fontCtrl.GetFontObject( idx );
			// A missing controller or font object makes the call a no-op.
			if ( f != null )
			{
				f.SetFontSize( size );
				f.SetAnchor( anchor );
				f.SetText( str );
			}
		}
	}
	// フォントのテキスト
	public void SetText( int idx, string str )
	{
		// フォントが有効か確認
		if ( _fontCtrl != null )
		{
			// フォント取得
			var f = _fontCtrl.GetFontObject( idx );
			if ( f != null )
			{
				f.SetText( str );
			}
		}
	}

	// フォントの取得
	public CfontObject GetFontObject( int idx )
	{
		CfontObject ret = null;
		// Returns null when there is no font controller or idx is not below its font count.
		if ( _fontCtrl != null && idx < _fontCtrl.GetFontCount() )
		{
			ret = _fontCtrl.GetFontObject( idx );
		}
		return ret;
	}

	// レイヤー取得
	public prironor.ae.CmtAELayer GetLayer( int layerIdx )
	{
		// No range check here; the index goes straight through ConvLayerIdx.
		return _ae.GetLayer( ConvLayerIdx( layerIdx ) );
	}

	// 色設定
	public void SetLayerColor( int layerIdx, Color color )
	{
		_ae.SetLayerColor( ConvLayerIdx( layerIdx ), color );
	}

	// 位置設定
	public void SetLayerPosition( int layerIdx, Vector3 pos )
	{
		_ae.SetLayerPosition( ConvLayerIdx( layerIdx ), pos );
	}

	// 子要素を取得
	public CguiAe GetChild( int idx )
	{
		// Returns null for an index outside _childInfo, and for a child that is not a CguiAe
		// because the as cast yields null.
		if ( _childInfo.Length <= idx || idx < 0 ) return null;

		return _childInfo[idx].gui as CguiAe;
	}
}
