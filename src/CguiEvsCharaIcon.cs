using UnityEngine;

//————————————————————
/// <summary>
///	キャラクター選択標準アイコンクラス
/// </summary>
//————————————————————
public class CguiEvsCharaIcon : CguiAe {

	//————————————————————
	//★定数・列挙
	//————————————————————
	/// <summary>レイヤー区分</summary>
	private enum eLayer {
		waku = 0,
		charaImg,
		num,
	};

	/// <summary>テクスチャ区分</summary>
	private enum eTexture {
		select_off = 0,
		select_on,
	};

	//————————————————————
	//★関数定義
	//————————————————————
	/// <summary>
	/// テクスチャ設定
	/// </summary>
	/// <param name="chara">素材</param>
	public void SetSprite(Sprite chara) {
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.charaImg), chara);
	}

	public void SetWakuActive(bool flg)
	{
		if(flg) {
			// Picks the selected or unselected frame sprite from the change sprites by the
			// eTexture index.
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.waku), _changeSprite[(int)eTexture.select_on]);
		} else {
			_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.waku), _changeSprite[(int)eTexture.select_off]);
		}
	}

	public void SetBtnEnable(bool flg)
	{
		_buttonCtrl.SetBtnEnable(flg);
	}

	/// <summary>
	/// 表示非表示
	/// </summary>
	/// <param name="flg">フラグ</param>
	public void SetActive(bool flg) {
		// Converts layer indexes through ConvLayerIdx, like the other setters.
		for(int i = 0; i < (int)eLayer.num; i++) {
			_ae.SetLayerActive(ConvLayerIdx(i), flg);
		}
	}
}
