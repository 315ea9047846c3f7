/*
 * Draws one entry of the scrolling list. SetBtnText writes into the icon child's text font object,
 * and SetUpdIcn stores the update badge flag and applies it, with Open applying it again. Begin
 * styles the text once and hides the number background. Wait and Select are overridden empty, so
 * the base handling for those states is skipped.
 */
using UnityEngine;

/**
 * @brief トップ画面ボタン
 */
public class CguiHoMnBtnTop : CguiAe {
  enum eChild {
    icon = 0,
    updIcn = 1,   //アップデートアイコン

    num,
  }

  enum eIconFont {
    text = 0,

    num,
  }

  //! レイヤー
  enum eLayer {
    numBack = 0, //数字背景
  }

  //! アップデートアイコンの表示
  bool _updIcn = false;

  /**
   * @brief ボタンのテキスト表示切り替え
   */ 
	public void SetBtnText( string text )
	{
    CguiChangeSprite icn = _childInfo[(int)eChild.icon].gui as CguiChangeSprite;

    //フォント情報取得
    CfontObject fontObj = icn.GetFontObject( (int)eIconFont.text );
    if( fontObj != null ) {
      fontObj.SetText( text );
    }
	}

  //! アップデートアイコン設定
  public void SetUpdIcn( bool enable ) 
  {
    _updIcn = enable;
    UpdateUpdIcn( _updIcn );
  }

  //! アップデートアイコンの状態更新
  void UpdateUpdIcn( bool enable ) 
  {
    bool isView = false;
    if( enable ) {
      isView = true;
    }
    _childInfo[(int)eChild.updIcn].gui.Hide( !isView );
  }

  public override void Wait() {
  }

  public override void Select() {
  }
  
  public override void Open( float time = 0.0f ) 
  {
    // The time argument is ignored, so the button always opens from 0.
    base.Open( 0.0f );

    UpdateUpdIcn( _updIcn );
  }

  protected override void Begin()
  {
    base.Begin();
    CguiChangeSprite icn = _childInfo[(int)eChild.icon].gui as CguiChangeSprite;

    //フォント情報取得
    CfontObject fontObj = icn.GetFontObject( (int)eIconFont.text );
    if ( fontObj != null ) {
      // Gives centred 36-point white text with a blue outline and a shadow.
      fontObj.SetAnchor( eFontAnchor.mc );
      fontObj.SetFontSize( 36.0f );
      fontObj.SetColor( Color.white );
      fontObj.SetOutline( true );
      fontObj.SetOutlineColor( new Color(0.0f, 0.356f, 0.686f) );
      fontObj.SetShadow( true );
    }

    //数字背景を非表示
    _ae.SetLayerActive( ConvLayerIdx( (int)eLayer.numBack), false );
	}
}
