/*
 * Adds eventt and kaihou layer toggles to an update-icon button. It also overrides Wait so that,
 * once idle, the button replays animation 0 from the start, looping it.
 */
using UnityEngine;

public class CguiHoIcnFishery : CguiHoIcnUpdate {

  enum eIcnFisheryLayer {
    eventt = 0,
    kaihou,
  };

  public CguiHoIcnFishery()
  {
  }

  //! イベント表示有効
  public void SetEvent( bool enable ) 
  {
    _ae.SetLayerActive(ConvLayerIdx((int)eIcnFisheryLayer.eventt), enable );
  }

  //! 解放表示有効
  public void SetKaihou( bool enable )
  {
    _ae.SetLayerActive(ConvLayerIdx((int)eIcnFisheryLayer.kaihou), enable);
  }

  /*! 
   *  @brief  待機状態
   *  再生終了したら再読み込みするためのオーバーライド
   */
  public override void  Wait() {
    if( _guiState == eGuiState.idle ) {
      Play(0, 0.0f );
    }
  }
}
