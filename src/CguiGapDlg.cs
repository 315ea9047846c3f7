/*
 * Pause or continue dialog. Its frame size and button layout depend on the display type and the
 * title, and the text, timer, counts and missions are passed to a CguiGapSet child. SetDispType,
 * SetTitle and SetContinueAble store values that Open reads, so they must be called before Open.
 * Open sizes the frame and picks the child layout before base.Open, then places and enables the
 * buttons after it. The third button is always hidden and disabled.
 */
using UnityEngine;

public class CguiGapDlg : CguiCoMnButton
{
	public enum eDispType
	{
		solo = 0, 
		multi = 1, 
		multi_guest = 2, 
	}

	public enum eTitle
	{
		pause, 
		continuee, 
	}

	public enum eBtn
	{
		blue = 0,
		red,
	}

	// 子の順番
	private enum eChild
	{
		btn1 = 0,
		btn2,
		btn3,
		waku,
		pause,
	};

	// カテゴリの順序
	enum eLayer
	{
		dummy,
		btn,
		hide,
	};

	private int				_continueNum;
	private eDispType		_dispType;
	private eTitle			_title;
	/// <summary>
	/// Defaults to true. When false, the continue button is hidden and disabled in the layouts that
	/// show it.
	/// </summary>
	private bool			_continueAble = true;

	//---------------------------------------------------------

	/**
	 * @brief タイトルの設定
	 */
	public void SetTitle( eTitle title )
	{
		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;

		pause.SetTitle((int)title);

		// Also stored for Open, which uses the title to choose the frame size and buttons.
		_title = title;
	}

	public override void Open( float time = 0f )
	{
		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;
		CguiCoDlgFrame waku = _childInfo[(int)eChild.waku].gui as CguiCoDlgFrame;

		// 表示の設定
		switch ( _dispType )
		{
		// Solo and multi use the tall 600x750 frame with the mission rows shown.
		case eDispType.solo:
		case eDispType.multi:
			waku.SetSize( 600, 750 );
			pause.SetLayout( true );
			break;
		// A multi guest has no mission rows. The frame is 580 high for continue and 520 high for
		// pause.
		case eDispType.multi_guest:
			switch ( _title ) {
			case eTitle.continuee:
				waku.SetSize( 600, 580 );
				break;
			case eTitle.pause:
				waku.SetSize( 600, 520 );
				break;
			}
			pause.SetLayout( false );
			break;
		}

		base.Open( time );

		// ボタンの設定
		switch ( _dispType )
		{
		case eDispType.solo:
			{
				// Continue sits at -125 and give up at 125. Give up is always shown, played and
				// enabled.
				_childInfo[(int)eChild.btn1].gui.SetPositionXY( new Vector3( -125f, 0f ) );
				_childInfo[(int)eChild.btn1].gui.Hide( !_continueAble );
				_childInfo[(int)eChild.btn1].gui.GetButtonCtrl().SetBtnEnable( _continueAble );

				_childInfo[(int)eChild.btn2].gui.SetPositionXY( new Vector3( 125f, 0f ) );
				_childInfo[(int)eChild.btn2].gui.Hide( false );
				_childInfo[(int)eChild.btn2].gui.Play();	// 白
				_childInfo[(int)eChild.btn2].gui.GetButtonCtrl().SetBtnEnable( true );
			}
			break;
		case eDispType.multi:
		case eDispType.multi_guest:
			{
				switch ( _title ) {
				case eTitle.continuee:
					_childInfo[(int)eChild.btn1].gui.SetPositionXY( new Vector3( -125f, 0f ) );
					_childInfo[(int)eChild.btn1].gui.Hide( !_continueAble );
					_childInfo[(int)eChild.btn1].gui.GetButtonCtrl().SetBtnEnable( _continueAble );

					_childInfo[(int)eChild.btn2].gui.SetPositionXY( new Vector3( 125f, 0f ) );
					_childInfo[(int)eChild.btn2].gui.Hide( false );
					_childInfo[(int)eChild.btn2].gui.Play();	// 白
					_childInfo[(int)eChild.btn2].gui.GetButtonCtrl().SetBtnEnable( true );
					break;
				case eTitle.pause:
					// A multi pause keeps only button 1, centred, and hides and disables button 2.
					// Button 1's visibility is not changed here.
					_childInfo[(int)eChild.btn1].gui.SetPositionXY( new Vector3( 0, 0f ) );
					_childInfo[(int)eChild.btn2].gui.Hide( true );
					_childInfo[(int)eChild.btn2].gui.GetButtonCtrl().SetBtnEnable( false );
					break;
				}
			}
			break;
		}

		_childInfo[(int)eChild.btn3].gui.Hide( true );
		_childInfo[(int)eChild.btn3].gui.GetButtonCtrl().SetBtnEnable( false );

		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.hide), false );
	}

	public void SetDispType( eDispType dispType )
	{
		_dispType = dispType;
	}

	public void SetContinueNum( int num )
	{
		_continueNum = num;
	}

	public void SetContinueAble( bool able )
	{
		_continueAble = able;
	}

	public void SetText( string text )
	{
		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;

		// Uses the count stored by SetContinueNum, so that call must come first.
		pause.SetContinueNum( _continueNum, text );
	}

	public void SetTime( int time )
	{
		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;

		pause.SetTime( time );
	}

	public void SetCan( int idx, int can )
	{
		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;
		
		pause.SetCan( idx, can );
	}

	public void SetMission( int idx, string mission, bool clear )
	{
		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;

		pause.SetMission( idx, mission, clear );
	}

	protected override void Init()
	{
		base.Init();

		CguiCoDlgFrame waku = _childInfo[(int)eChild.waku].gui as CguiCoDlgFrame;
		waku.SetSize( 600, 750 );

		CguiGapSet pause = _childInfo[(int)eChild.pause].gui as CguiGapSet;
		// Binds the frame to this dialog's button layer and to the pause set's layers 0 and 1,
		// which are its title and text layers.
		waku.SetLayout(
			_ae.GetLayer( ConvLayerIdx((int)eLayer.btn) ),
			pause.GetLayer(0),
			pause.GetLayer(1),
			null );
	}

	protected override void Begin()
	{
		base.Begin();

		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.dummy), false );

		// Button 1 gets the "continu" text texture. Button 2 gets the pink button and the "giveup"
		// text.
		CguiGaBtnDlg btn = _childInfo[(int)eChild.btn1].gui as CguiGaBtnDlg;
		btn.SetTextureMoji( CguiGaBtnDlg.eTexture.continu );
		btn = _childInfo[(int)eChild.btn2].gui as CguiGaBtnDlg;
		btn.SetTextureButton( CguiGaBtnDlg.eTexture.pink );
		btn.SetTextureMoji( CguiGaBtnDlg.eTexture.giveup );
	}
}
