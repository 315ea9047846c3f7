/*
 * Runs a vertical scrolling list of entries, each showing a sprite, a name, an explanation and an
 * optional remaining-turn count. Init clones one template row into six rows plus a scroll bar
 * before base setup. Entry data lives in _info, sized by InitSetObjectNum. UpdateMenuIdx copies
 * the entries under the current scroll offset into the six rows, and UpdateChildColor fades rows
 * at the top and bottom edges as they scroll.
 */
using UnityEngine;

//===========================================
//スクロールセット
//
//===========================================
public class CguiGasDbfSet : CguiScrollBase {

	/// <summary>
	/// Layout after Init: rows 0 to 5, scroll bar at 6, num = 7; eOriginChild is the layout before
	/// Init rebuilds it.
	/// </summary>
	private enum eChild {
		info,
		info_end = info+6,
		scrBar = info_end,		//スクロールバー
		num
	}
	
	private enum eOriginChild {
		info,
		scrBar = 1
	}
	
	const	int	cInfoNum = 6;	//現在のバー内容数
	
	private struct	sInfo {
		public	Sprite	sp;
		public	string	name;
		public	string	explain;
		public	int		turn;
	}

	private sInfo[]	_info;
	
	bool	_update;

	//---------------------------------------

	public override void	InitSetObjectNum( int num )
	{
		base.InitSetObjectNum( num );
		_info = new sInfo[ num ];
	}
	
	//情報セット
	public void	SetInfo( int idx, string name, string explain, int turn )
	{
		// Requires InitSetObjectNum to have run, since _info is not null-checked here; indexes
		// past the end are dropped. Text set here shows when UpdateMenuIdx next runs.
		if( _info.Length <= idx ){
			return;
		}
		_info[ idx ].name = name;
		_info[ idx ].explain = explain;
		_info[ idx ].turn = turn;
	}
	
	public void	SetSprite( int idx, Sprite sp )
	{
		if( _info == null )
		{
			return;
		}

		if( _info.Length <= idx ){
			return;
		}
		_info[ idx ].sp = sp;
		
		// Only a non-null sprite flags a refresh, which Run performs on its next pass.
		if( sp != null ){
			_update = true;	
		}
	}

	//セット番号が変わった
	protected override void	UpdateMenuIdx()
	{
		//番号アップデート
		int offset = GetOfsBtnIdx( Offset );
		int i;
		for( i = 0; i < cInfoNum; i ++ )
		{
			// Row i shows entry offset + i; with offset 3 and five entries, rows 0 and 1 get
			// entries 3 and 4 and the loop stops, leaving later rows as they were.
			int idx = offset + i;
			
			if( idx >= _info.Length )
			{
				break;
			}
			
			CguiChangeSprite ce = _childInfo[ i ].gui as CguiChangeSprite;
			CfontObject fo = ce.GetFontObject( 0 );
			fo.SetText( _info[ idx ].name );
			
			fo = ce.GetFontObject( 1 );
			fo.SetText( _info[ idx ].explain );
			
			fo = ce.GetFontObject( 2 );
			if( _info[ idx ].turn != 0 ){
				fo.SetText( "残りターン " + _info[ idx ].turn );
			}else{
				fo.SetText( string.Empty );
			}
			
			ce.SetSprite( 0, _info[ idx ].sp );
		}
	}
	
	//カラー決める
	protected override void UpdateChildColor( int childIdx, Vector3 ofsVec )
	{
		//-------
		//タイプ
		//-------		
		
		int	childNum = childIdx - m_startScrChildIdx;	//スクロール用の子供idx
		int showObjNum	= m_dispObjColumn * m_dispObjRow;	//見える数
		int row			= m_dispObjColumn;					//行
		int differIdx_b	= showObjNum;

		//見えない位置を設定
		int differIdx	= differIdx_b + m_startSetBtn - 1;	//--前の始まり番号変わりに

		//-------
		//以下、比例計算用使用
		//-------
		float	ofsScrPer = ( ofsVec.y - m_initObjPos.y ) / m_objSize.y;

		// With Init's values (one column, five rows, m_startSetBtn 0), row = 1 and differIdx = 4,
		// and ofsScrPer is the offset from -90 in units of 90, e.g. ofsVec.y -45 gives 0.5.
		float	alpha = 1.0f;
		
		// Child 0 fades as it scrolls up: ofsScrPer 0.5 gives alpha 1 - 0.8 = 0.2. Child differIdx
		// uses the lerp ramp, children past it are fully transparent, and children between keep
		// their colour.
		if( childNum < row )
		{
			alpha = 1.0f - ofsScrPer * 1.6f;

			_childInfo[ childNum + m_startScrChildIdx ].gui.SetMasterColor(
				new Color( 1.0f, 1.0f, 1.0f, alpha ) );
		}
		else if( differIdx == childNum )
		{
			//アルファ決める
			alpha = -0.25f + Clerp.LerpAdd( ofsScrPer, 1.0f ) * 1.25f;
			
			_childInfo[ childNum + m_startScrChildIdx ].gui.SetMasterColor(	
				new Color( 1.0f, 1.0f, 1.0f, alpha ) );
		}
		else if( differIdx < childNum )
		{
			//年の為
			_childInfo[ childNum + m_startScrChildIdx ].gui.SetMasterColor(
				new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
		}
	}

	//---------------------------------------
	
	protected override void Init()
	{
		//-----------------
		//使用するオブジェクトセット
		CguiObject.sChild[] array = new CguiObject.sChild[ 7 ];
		int i;
		for( i = 0; i < cInfoNum; i ++ )
		{
			// Every row reuses the template child at origin slot 0; the scroll bar from origin
			// slot 1 goes last, giving the seven entries of eChild.
			array[ i ] = _childInfo[ (int)eOriginChild.info ];
		}
		array[ cInfoNum ]	= _childInfo[ (int)eOriginChild.scrBar ];
		SetChildInfoArray( array );
		//-----------------
		
		base.Init();

		//--以下セット
		m_startSetBtn		= 0;
		
		m_initObjPos		= new Vector3( 0.0f, -90.0f, 0.0f );
		m_objScrType		= eScrollType.vertical;
		m_dispObjRow		= 5;
		m_dispObjColumn		= 1;
		m_objSize			= new Vector2( 200, 90 );
		m_duplicateChild	= true;
		
		m_startScrChildIdx	= 0;
		m_endScrChildIdx	= (int)eChild.info_end - 1;
		
		m_scrStartDragOfsX	= 10;
		m_scrStartDragOfsY	= 10;

		m_ofsScrEnd			= 90.0f;
		
		//スクロールバー
		CguiScrollBarBase scrBar = _childInfo[ (int)eChild.scrBar ].gui as CguiScrollBarBase;
		scrBar.SetScrollBarSize( 400 );
		scrBar.SetScrollType( false );
		//スクロールバーだけ、InitFieldのSetを飛ばしているので、後で呼ぶ
		SetScrollBar( scrBar );
	}
	
	protected override void Begin()
	{
		base.Begin();
		
		for( int i = 0; i < 6; i ++ )
		{
			CguiChangeSprite cs = _childInfo[ i ].gui as CguiChangeSprite;
			CfontObject fo		= cs.GetFontObject( 0 );

			fo.SetAnchor( eFontAnchor.ml );
			fo.SetFontSize( 18.0f );
			fo.SetOutline(true);
			fo.SetOutlineColor( new Color( 0.0f, 0.13333334f, 0.58431375f ) );
			fo.SetShadow(true);
			fo.SetShadowColor( new Color( 0.20392157f, 0.58431375f, 1.0f ) );
			
			fo = cs.GetFontObject( 1 );
			fo.SetFontSize( 16.0f );
			fo.SetAnchor( eFontAnchor.ul );
			fo.SetLineSpacing( 0.65f );
			
			fo = cs.GetFontObject( 2 );
			fo.SetFontSize( 16.0f );
			fo.SetAnchor( eFontAnchor.ml );			
		}
	}
	
	protected override void Run()
	{
		base.Run();
		if( _update ){
			UpdateMenuIdx();
			_update = false;
		}
	}
}
