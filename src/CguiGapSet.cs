/*
 * Lays out the body of the pause or continue dialog: title sprite, timer, count row, mission list
 * and a text block. SetLayout chooses between a tall layout with missions and a short one without,
 * and records the text block's y. Open applies that y, so SetLayout must come before Open. Begin
 * styles the count row's three fonts.
 */
using UnityEngine;
using prironor.ae;

public class CguiGapSet : CguiAe
{
	// 子の順番
	private enum eChild
	{
		time = 0,
		kan,
		mission,
	};

	// カテゴリの順序
	enum eLayer
	{
		title = 0,
		text,
		mission,
	};

	/// <summary>
	/// A mid grey, about 0.333 on each channel, shared by the text block and the count fonts.
	/// </summary>
	private static readonly Color	cFontColor = new Color( 85 / 255f, 85 / 255f, 85 / 255f );

	/// <summary>
	/// Y of the text layer, chosen by SetLayout and applied in Open.
	/// </summary>
	private float	_txtY;

	//---------------------------------------------------------

	/**
	 * @brief タイトルの設定
	 */
	public void SetTitle( int title )
	{
		// The title value indexes _changeSprite directly. CguiGapDlg passes eTitle, so pause is 0
		// and continuee is 1.
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.title), _changeSprite[title] );
	}

	/**
	 * @brief レイアウトの設定
	 */
	public void SetLayout( bool mission )
	{
		// With missions, time, count and mission rows sit at y 225, 135 and 0, and the text moves
		// to -165. Without them, time and count move to 114 and 32, and the text moves to -80. The
		// mission button is disabled either way.
		if ( mission ) {
			_childInfo[(int)eChild.time].gui.SetPositionXY( new Vector3( 0, 225 ) );
			_childInfo[(int)eChild.kan].gui.SetPositionXY( new Vector3( 0, 135 ) );
			_childInfo[(int)eChild.mission].gui.SetPositionXY( new Vector3( 0, 0 ) );
			_childInfo[(int)eChild.mission].gui.GetButtonCtrl().SetBtnEnable( false );
			_txtY = -165f;

			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.mission), true );

		} else {
			_childInfo[(int)eChild.time].gui.SetPositionXY( new Vector3( 0, 114f ) );
			_childInfo[(int)eChild.kan].gui.SetPositionXY( new Vector3( 0, 32f ) );
			_childInfo[(int)eChild.mission].gui.GetButtonCtrl().SetBtnEnable( false );
			_txtY = -80f;

			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.mission), false );
		}
	}

	/**
	 * @brief レイヤを取得
	 */
	public CmtAELayer GetLayer( int idx )
	{
		return _ae.GetLayer( ConvLayerIdx( idx ) );
	}

	/**
	 * @brief 残り回数の設定
	 */
	public void SetContinueNum( int num, string text )
	{
		// The count is not used here; only the given text is drawn, at size 22 with line spacing
		// 0.65.
		string str = text;

		// フォントの設定
		CfontObject fontObj = _fontCtrl.GetFontObject( 0 );
		fontObj.SetLineSpacing( 0.65f );
		fontObj.SetFontSize( 22 );
		fontObj.SetColor( cFontColor );
		fontObj.SetText(str);
	}

	public void SetTime( int time )
	{
		// The time child is a CguiParent whose first child is the timer.
		CguiGaTimer timer = (_childInfo[(int)eChild.time].gui as CguiParent).GetChild(0) as CguiGaTimer;

		timer.SetTime( time, false );
	}

	public void SetCan( int idx, int can )
	{
		CguiChangeSprite can_num = _childInfo[(int)eChild.kan].gui as CguiChangeSprite;
		// The index picks one of the count row's font objects. Begin styles 0 to 2.
		CfontObject canNumFont = can_num.GetFontObject(idx);
		canNumFont.SetText( can.ToString() );
	}

	public void SetMission( int idx, string mission, bool clear )
	{
		CguiGtSelectInfo missionInfo = _childInfo[(int)eChild.mission].gui as CguiGtSelectInfo;
		missionInfo.SetMission( idx, mission );
		missionInfo.SetIsMission( idx, clear );
	}

	public override void Open( float time = 0f )
	{
		CguiGtSelectInfo info = _childInfo[(int)eChild.mission].gui as CguiGtSelectInfo;
		// The gate number is switched off before base.Open runs.
		info.SetActiveGateNumber(false);

		base.Open(time);

		_ae.SetLayerPosition(
			ConvLayerIdx( (int)eLayer.text ),
			new Vector3( 0f, _txtY , 0f ) );
	}

	protected override void Begin()
	{
		base.Begin();
		const float FONTSIZE = 30f;

		CguiChangeSprite can_num = _childInfo[(int)eChild.kan].gui as CguiChangeSprite;
		CfontObject canNumFont = can_num.GetFontObject (0);
		canNumFont.SetFontSize (FONTSIZE);
		canNumFont.SetColor( cFontColor );

		canNumFont = can_num.GetFontObject (1);
		canNumFont.SetFontSize (FONTSIZE);
		canNumFont.SetColor( cFontColor );

		canNumFont = can_num.GetFontObject (2);
		canNumFont.SetFontSize (FONTSIZE);
		canNumFont.SetColor( cFontColor );
	}
}
