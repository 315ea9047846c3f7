/*
 * Base for button icons with an update badge child. Visibility is kept in _updHide, which Init
 * sets to hidden, so Open can reapply it after the base opening. Begin registers the btn child as
 * the single menu button when both a menu and a button controller exist. GetUpdIcnAnimPos and
 * SetUpdIcnStartPos read and set the badge animation's position so callers can keep several badges
 * in step.
 */
using UnityEngine;

/**
 * @brief アップデートアイコンが必要な部品アイコン
 */
public class CguiHoIcnUpdate : CguiAe {
  protected enum eChild {
    updIcn = 0,
    btn = 1,
  }

  protected enum eLayer {
    update = 0,
  }

  bool _updHide;

	public CguiHoIcnUpdate()
	{
	}

  /**
   * @breif アップデートアイコンの表示、非表示設定
   */
  public void SetUpdateIcon( bool enable ) {
    _updHide = !enable;
    _childInfo[(int)eChild.updIcn].gui.Hide( !enable );
  }

  //! アップデートアイコン開始位置設定
  public void SetUpdIcnStartPos( float animTime ) 
  {
    CguiAe updChild = _childInfo[(int)eChild.updIcn].gui as CguiAe;
    if( updChild.GetAe().Visible ) {
      // A hidden badge is left alone; a visible one is replayed in its current animation from the
      // given time.
      updChild.Play( updChild.GetPlayNo(), animTime );
    }
  }

  //! アップデートアイコンアニメ位置取得
  public float GetUpdIcnAnimPos()
  {
    // −1 means the badge is hidden or not playing, and callers treat it as no position.
    float animTime = -1.0f;

    CguiAe updChild = _childInfo[(int)eChild.updIcn].gui as CguiAe;
    if( updChild.GetAe().Visible && updChild.IsPlaying( -1 ) ) {
      animTime = updChild.GetAe().PlaybackPos;
    }

    return animTime;
  }

  /**
   * @breif ボタンのGUIを取得
   */
  public virtual CguiObject GetBtnGui()
  {
    return _childInfo[(int)eChild.btn].gui;
  }
  
  public override void Open( float time = 0.0f ) 
  {
    base.Open( time );
    _childInfo[(int)eChild.updIcn].gui.Hide( _updHide );
  }

  /**
   * @breif 初期化
   */
  protected override void Init()
  {
    base.Init();
    _updHide = true;
  }

  protected override void Begin()
  {
    base.Begin();

    if( _menuCtrl != null ) {
      CbuttonCtrl btnCtrl = _childInfo[(int)eChild.btn].gui.GetButtonCtrl();
      if( btnCtrl != null ) {
        _menuCtrl.InitSetBtnNum( 1 );
        _menuCtrl.SetBtnInfo(0, btnCtrl, 0 );
      }
    }
  }
}
