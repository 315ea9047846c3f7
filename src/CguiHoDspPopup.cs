/*
 * Shows a text popup that closes itself after a wait. SetText resets the state to wait and opens
 * the gear. Run then counts frame time and, once more than three seconds have passed, closes it
 * and returns to the idle state, in which Open hides the gear instead.
 */
using UnityEngine;

public class CguiHoDspPopup : CguiAe {

  private enum eChild {
    popup = 0,

    num,
  }
  //ポップアップ表示状態
  private enum ePopupState {
    wait = 0,

    non = -1,

  }
  
  const float c_dspTime = 3.0f;   //表示後の待機時間
  private float _timer;
  private ePopupState _popupState;

	//ポップアップ設定
	public void SetText(string text)
	{
    CguiHoPtPopup popup = _childInfo[(int)eChild.popup].gui as CguiHoPtPopup;
    popup.SetText( text );
    
		//待機状態を始める前に初期化を行う
		SetPopupState(ePopupState.wait);

		//オープンすることで初期位置から始めるようにする
		Open();
	}

  /**
   * @breif オープン
   * @param time
   */
  public override void Open( float time = 0.0f ) 
  {
    base.Open( time );
    // From Init or after auto-close the state is non, so a bare Open leaves the gear hidden;
    // SetText sets wait before opening, which lets it show.
    if( _popupState == ePopupState.non ) {
      Hide( true );
    }
  }
  //------------------------------------------------------------
  //!@brief	ポップアップ状態を設定
  //!@param state
  //------------------------------------------------------------
  private void SetPopupState( ePopupState state )
	{
		_popupState = state;
		//タイマー初期化
		_timer = 0.0f;
	}

  /**
   * @breif 初期化
   */
  protected override void Init() 
  {
    base.Init();
    SetPopupState( ePopupState.non );
  }

  /**
   * @breif 起動時実行関数
   */
  protected override void Run()
  {
    base.Run();
    // Zeroed while paused, so a paused popup stays up past the three seconds.
    float tm = Ctime.GetUpdate() * _animSpeed;
    if( _pause ) {
      tm = 0.0f;
    }

    switch( _popupState ) {
      case ePopupState.wait:
        if( _timer > c_dspTime ) {
          //ポップアップ削除
          Close();

          //次の状態を終了状態に
          SetPopupState( ePopupState.non );
        }
        break;

      default:
        break;
    }

    _timer += tm;
  }
}
