/*
 * Switches a page dot's layer between the current-page sprite and the other-page sprite;
 * CguiHoIcnBanner calls SetIcon on each dot whenever the shown banner changes.
 */
using UnityEngine;

/// <summary>
/// ホームバナーページアイコンギア
/// </summary>
public class CguiHoIcnBannerPage : CguiAe {
  enum eLayer {
    icon = 0,
  }

  enum eTexture {
    now = 0,    //丸ポチ
    other,      //三角ポチ
  }

	public CguiHoIcnBannerPage()
	{
	}

  /**
	 * @breif 現在表示中のアイコンのテクスチャを設定
	 */
  public void SetIcon( bool now ) 
  {

    Sprite texture = _changeSprite[(int)eTexture.now];   //表示中のテクスチャ
    if( !now ) {
      texture = _changeSprite[(int)eTexture.other]; //それ以外のテクスチャ
    }

    //テクスチャ切り替え
    _ae.SetLayerSprite( (int)eLayer.icon, texture );
  }
}
