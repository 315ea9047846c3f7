/*
 * Shows a present button with a count badge. SetNum stores the count and shows the number and its
 * background for positive values, and Open reapplies that from the stored count. Begin registers
 * the btn child as the menu's single button.
 */
using UnityEngine;

public class CguiHoIcnPresent : CguiAe {
	enum eChild
	{
		number = 0,
		btn = 1,

		num 
	};

  enum eLayer 
  {
    numBack = 0,
  };

  int _num;

	public CguiHoIcnPresent()
	{
	}

  /**
   * @breif 数値設定
   */
  public void SetNum( int num ) 
  {
    CguiNumberBase numGui = _childInfo[(int)eChild.number].gui as CguiNumberBase;
    _num = num;
    numGui.SetValue( num );

    //数値がなければバックを表示しない
    numGui.Hide( num == 0 );
    // For a negative count the number stays shown while its background is turned off; Open later
    // hides both, because it tests _num > 0.
    _ae.SetLayerActive( ConvLayerIdx((int)eLayer.numBack ), (num > 0) );
  }

  //! ボタンGUI取得
  public CguiObject GetBtnGui()
  {
    return _childInfo[(int)eChild.btn].gui;
  }

  /**
   * @breif オープン
   * @param time
   */
  public override void Open( float time )
  {
    base.Open( time );

    bool disp = false;
    if( _num > 0 ) {
      disp = true;
    }

    _childInfo[(int)eChild.number].gui.Hide( !disp );
    _ae.SetLayerActive( ConvLayerIdx((int)eLayer.numBack), disp );
  }

  protected override void Init()
  {
    base.Init();

		//位置調整
		CguiNumberBase numCount = _childInfo[(int)eChild.number].gui as CguiNumberBase;
		// The number child's spacing and centre anchor are set once here.
		numCount.InitSetNumberOfs( 17.0f );
    numCount.InitSetAnchor( CguiNumberBase.eAnchor.center );
  }

  protected override void Begin()
	{
		base.Begin();
    _menuCtrl.InitSetBtnNum( 1 );
    _menuCtrl.SetBtnInfo( 0, _childInfo[(int)eChild.btn].gui.GetButtonCtrl(), 0 );
	}
}
