/*
 * Exposes the player status display by passing each value straight to the CguiHoPrmStatus child
 * cached in Init. Every setter dereferences that cached child, so they can only be called after
 * Init has run and only when the child really is a CguiHoPrmStatus.
 */
using UnityEngine;

public class CguiHoDspParameter : CguiAe {

  private CguiHoPrmStatus _parameter;

  enum eChild {
    parameter = 0,

    num,
  }

  public enum eBtnIdx
  {
    payDia = 0,
  }

  public CguiHoDspParameter()
  {
  }

  //! 名前設定
  public void SetPlayerName( string name ) 
  {
    _parameter.SetPlayerName( name );
  }

  //! APを設定
  public void SetAp( int nowAp, int maxAp, int restMilliSec )
  {
    _parameter.SetAp( nowAp, maxAp, restMilliSec );
  }

  //! ダイヤ数を設定
  public void SetDiaNum(int pay, int free)
  {
    _parameter.SetDiaNum( pay, free );
  }

  //! コイン数を設定
  public void SetCoinNum( uint coin )
  {
    _parameter.SetCoinNum( coin );
  }

  //! サーバーのお知らせを設定
  public void SetServerNotice( CguiHoPrmStatus.sNoticeStrInfo[] notice )
  {
    _parameter.SetServerNotice( notice );
  }
  public void SetServerNoticeDisp( int[] disp )
  {
    _parameter.SetServerNoticeDisp( disp );
  }

  //! アプリのお知らせを設定
  public void SetNotice( CguiHoPrmStatus.sNoticeStrInfo[] notice )
  {
    _parameter.SetNotice( notice );
  }
  public void SetNoticeDisp( int[] disp )
  {
    _parameter.SetNoticeDisp( disp );
  }

  //! レベルを設定
  public void SetLv( int lv )
  {
    _parameter.SetLv( lv );
  }

  //! 所持EXP設定
  public void SetNeedExp( int needExp, int percent )
  {
    _parameter.SetNeedExp( needExp, percent );
  }

  //!ボタンの押下状態取得
  public int GetPushBtn()
  {
    // The pressed button comes from the status child's own menu controller, not from this gear's.
    return _parameter.GetMenuCtrl().GetPushBtn();
  }

  //!ギアの初期設定
  protected override void Init()
  {
    base.Init();
    // Cached once here; the "as" cast yields null if the child is another type, and every setter
    // would then fail.
    _parameter = _childInfo[(int)eChild.parameter].gui as CguiHoPrmStatus;
  }
}
