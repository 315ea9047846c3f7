/*
 * Boss HP gauge that reuses the enemy gauge but lays out debuff icons on layers 0–9 and element
 * icons from layer 10, plus one more slot for a rui icon. Begin tunes the offset and gap of the
 * child damage animation.
 */
using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGaGauBossHp.cs
/// </summary>

public class CguiGaGauBossHp : CguiGaGauEnemyHp
{
// CONST & STRUCT --------------------------------------

	private enum eTexture
	{
		element = 0,  // 属性(0〜6 ※7以降もあるけど使わない)

		debuff = eTexture.element + 9,  // デバフ
	}

	private enum eSprite
	{
		debuff = 0,  // デバフ用

		/// <summary>
		/// Elements occupy layers 10–15, and rui is layer 16, equal to element_end.
		/// </summary>
		element = eSprite.debuff + 10,  // 属性用
		element_end = eSprite.element + 6,  // (+6はスプライトが6つあるから、7つ目は知らない)
		rui = eSprite.element_end,
	}


// MEMBER VARIABLE -----------------------------------

// MEMBER FUNCTION -----------------------------------

	public override  void  SetElement( int idx, sbyte element )
	{
	}

	public override  void  SetElement( int idx, Sprite sp )
	{
		// idx 0–6 is accepted; idx 6 maps to layer 16, the same layer SetFishIcon uses.
		if( idx < 0 || idx >= 6+1 ) { // ルイの表記を付け足したので、+1しとく。
			return;
		}
		_ae.SetLayerSprite( ConvLayerIdx(idx + (int)eSprite.element), sp );
		// The layer is activated first so a non-null sprite always shows, then turned off again
		// for null.
		_ae.SetLayerActive( ConvLayerIdx(idx + (int)eSprite.element), true );  // 引数を座標にして呼ばれたとき用

		// spがnullなときは非表示にする
		if( sp == null ) {
			_ae.SetLayerActive( ConvLayerIdx(idx + (int)eSprite.element), false );
		}
	}

	public void  SetFishIcon( Sprite sp )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eSprite.rui), sp );
		_ae.SetLayerActive( ConvLayerIdx((int)eSprite.rui), sp != null );
	}

	public override  void  ClearElement()
	{
		// Clears layers 10–15 only; the rui layer at 16 is left as it is.
		for( int i = 0; i < (int)(eSprite.element_end - eSprite.element); i++ ) {
			_ae.SetLayerSprite( ConvLayerIdx(i + (int)eSprite.element), null );  // 数字の所に、0
			_ae.SetLayerActive( ConvLayerIdx(i + (int)eSprite.element), false );
		}
	}

	protected override void UpdateDebuff()
	{
		// Reads _debuffs for layers 0–9 and hides any slot that has no sprite.
		for( int i = (int)eSprite.debuff; i < (int)eSprite.element; i++ ) {
			if( _debuffs[i].sp == null ) {
				_ae.SetLayerActive( ConvLayerIdx(i), false );
			} else {
				_ae.SetLayerActive( ConvLayerIdx(i), true );
				_ae.SetLayerSprite( ConvLayerIdx(i), _debuffs[i].sp );
			}
		}
	}

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();

		// 減る時ののアニメ
		CguiGaGauAnim  hp = _childInfo[0].gui as CguiGaGauAnim;
		hp.SetOffset( -473f );
		hp.SetGap( -50f );
	}
}
