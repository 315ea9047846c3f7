using UnityEngine;

//————————————————————
/// <summary>
///	キャラクター選択ハートロッククラス
/// </summary>
//————————————————————
public class CguiEvsHLock : CguiAe {

	//————————————————————
	//★定数・列挙
	//————————————————————
	/// <summary>レイヤー区分</summary>
	private enum eLayer {
		body		= 0,	/// <summary>本体</summary>
		haps		,		/// <summary>ハート</summary>

		num			,
	};

	//————————————————————
	//★関数定義
	//————————————————————
	/// <summary>
	/// 色設定
	/// </summary>
	/// <param name="body">本体色</param>
	/// <param name="haps">ハート色</param>
	public void SetColor(Sprite body, Sprite haps) {
		// Sets the heart layer before the body layer; each one takes its own sprite.
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.haps), haps);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.body), body);
	}
}
