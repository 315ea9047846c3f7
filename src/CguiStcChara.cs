/*
 * Puts a character picture on the first layer of its animation; the other overrides only pass
 * through to the base class.
 */
using UnityEngine;

/*=========================================================================================================

	キャラリスト詳細
	
=========================================================================================================*/
public class CguiStcChara : CguiAe
{
	private enum eLayer
	{
		chara,	// キャラクター
	}

	public CguiStcChara()
	{
	}

	/// <summary>
	/// The layer is taken by index 0, which is the position of chara in eLayer.
	/// </summary>
	public void SetCharaTex(Sprite tex)
	{
		// レイヤのスプライト
		_ae.SetLayerSprite( ConvLayerIdx(0), tex);
	}

	public override void Open( float time=0.0f )
	{
		base.Open( time );
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
	}
}
