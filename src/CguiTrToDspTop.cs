/*
 * Turns the base class's horizontal scroll into a rotating carousel of three god pictures on an
 * ellipse, with a name panel for the displayed slot. Callers store per-slot data with SetGodInfo
 * and the sprite setters. During open or idle, each Run converts the scroll offset into an angle,
 * then places and tints the pictures, and refreshes the name panel when the slot changes. Tapping
 * a god more than 20 degrees away starts a scroll animation toward it. Closing fades the pictures
 * out over 0.5 seconds before the close counts as finished.
 */
using UnityEngine;

public class CguiTrToDspTop : CguiScrollBase {
	/// <summary>
	/// god01 to god03 are 3 to 5, godNum is 3 and num is 6, so the god buttons follow the three
	/// plain buttons.
	/// </summary>
	public	enum	eBtnIdx{
		godBox,
		deckEdit,
		menu,
		beginGod,
		god01 = beginGod,
		god02,
		god03,
		endGod,
		godNum = endGod - beginGod,
		num = endGod,
	};
	/// <summary>
	/// Slot order differs from eBtnIdx: the god pictures are child slots 4 to 6, and godNum is
	/// again 3.
	/// </summary>
	enum eChild{
		godName,
		godBoxBtn,
		menuBtn,
		deckEditBtn,
		beginGod,
		god01 = beginGod,
		god02,
		god03,
		endGod,
		godNum = endGod - beginGod,
		num = endGod,
	};
	/// <summary>
	/// Per-slot data reaches the name panel only when its slot becomes the displayed one, while spr
	/// is pushed to the picture at once by SetGodSprite.
	/// </summary>
	struct sGodInfo
	{
		public	int			godID;
		public	int			star;
		public	string		name;
		public	string		kana;
		public	Sprite		element;
		public	Sprite		frame;
		public	Sprite		spr;
	};
	private	const float								c_initGodY = 3.0f;
	private	const float								c_rotAnimTime = 0.4f;
	private	const float								c_rotRadiusX = 260.0f;
	private	const float								c_rotRadiusY = 50.0f;
	private	const float								c_frontScale = 1.1f;
	private	const float								c_backScaleMul = 0.35f;
	private static float						c_backColor = 0.6f;
	private const float								c_closeAnim = 0.5f;
	private const int							c_scrollMul = 3;
	/// <summary>
	/// Its length is godNum and it is allocated in Init. Every public accessor treats a missing
	/// array, or an index outside 0 to 2, as a no-op or as not empty.
	/// </summary>
	private	sGodInfo[]							_godInfo;
	private	float								_initGodY = c_initGodY;
	private	float								_rotRadiusX = c_rotRadiusX;
	private	float								_rotRadiusY = c_rotRadiusY;
	private	sRotInfo							_rotInfo;
	private	float								_closeTime = 0.0f;
	/// <summary>
	/// Slot whose data the name panel shows; it is -1 until the first UpdateGodInfo.
	/// </summary>
	private	int									_dispInfoIdx;
	private	enum	eRotState{
		move,
		end,
	};
	private	struct	sRotInfo{
		public	int		state;
		public	int		currentIdx;
		public	float	currentDeg;
		public	float	startDeg;
		public	float	moveDeg;
		public	float	timer;
	};
//---------------------------------
	public void SetUpdateIcon(bool update)
	{
		CguiTrToBtnTeam	trTeamBtn = _childInfo[(int)eChild.menuBtn].gui as CguiTrToBtnTeam;
		trTeamBtn.SetUpdateIcn( update );
	}

	public int GetInfoIdx() {
		return _dispInfoIdx;
	}

	public bool IsEmptySpr( int index )
	{
		// Unallocated or out-of-range slots report false, that is, not empty.
		if( _godInfo == null ) { return false; }
		if( index < 0 ) { return false; }
		if( index >= _godInfo.Length ) { return false; }
		return (_godInfo[index].spr == null);
	}

	public bool IsEmptyElement( int index )
	{
		if( _godInfo == null ) { return false; }
		if( index < 0 ) { return false; }
		if( index >= _godInfo.Length ) { return false; }
		return (_godInfo[index].element == null);
	}
	
	public bool IsEmptyFrame( int index )
	{
		if( _godInfo == null ) { return false; }
		if( index < 0 ) { return false; }
		if( index >= _godInfo.Length ) { return false; }
		return (_godInfo[index].frame == null);
	}
	
	public void SetGodInfo( int index, int godID,int star,string name,string kana, Sprite element,Sprite frame )
	{
		if( _godInfo == null ) { return; }
		if( index < 0 ) { return; }
		if( index >= _godInfo.Length ) { return; }

		// This only stores the data. The name panel picks it up the next time this slot becomes
		// the displayed one in UpdateGodInfo.
		_godInfo[index].godID = godID;
		_godInfo[index].star = star;
		_godInfo[index].name = name;
		_godInfo[index].kana = kana;
		_godInfo[index].element = element;
		_godInfo[index].frame = frame;
	}
	
	public void SetGodSprite( int index, Sprite spr)
	{
		if( _godInfo == null ) { return; }
		if( index < 0 ) { return; }
		if( index >= _godInfo.Length ) { return; }

		_godInfo[index].spr = spr;

		// Picture children start at slot 4, so index 0 to 2 maps to child 4 to 6.
		CguiCoGodPicMove	god = _childInfo[(int)eChild.beginGod + index].gui as CguiCoGodPicMove;
		god.SetSprite( _godInfo[index].spr );
	}

	public void SetElementSpr( int index, Sprite spr )
	{
		if( _godInfo == null ) { return; }
		if( index < 0 ) { return; }
		if( index >= _godInfo.Length ) { return; }

		_godInfo[index].element = spr;
		
		CguiTrToDspName	part = _childInfo[(int)eChild.godName].gui as CguiTrToDspName;
		// The name panel is updated only when this index is the one being shown.
		if( index == _dispInfoIdx ) {
			part.SetElementSpr( spr );
		}
	}
	
	public void SetFrameSpr( int index, Sprite spr )
	{
		if( _godInfo == null ) { return; }
		if( index < 0 ) { return; }
		if( index >= _godInfo.Length ) { return; }

		_godInfo[index].frame = spr;
		
		CguiTrToDspName	part = _childInfo[(int)eChild.godName].gui as CguiTrToDspName;
		if( index == _dispInfoIdx ) {
			part.SetFrameSpr( spr );
		}
	}
	
	private	void	UpdateGodInfo( int index )
	{
		if( _godInfo == null ) { return; }

		// Wraps any index into 0 to 2. The % operator keeps the sign, so -1 stays -1 and then
		// becomes 2.
		index = index % _godInfo.Length;
		if( index < 0 ) {
			index += _godInfo.Length;
		}
		
		CguiTrToDspName	infoCtrl = _childInfo[(int)eChild.godName].gui as CguiTrToDspName;
		if( index != _dispInfoIdx ) {
			// Skips the sound on the first display, while _dispInfoIdx is still -1.
			if( _dispInfoIdx != -1 ) {
				((CsoundManager)CsoundManagerCri.Instance).Play((int)eSoundSe.SE_094,false,0,8,0,5);
			}
			_dispInfoIdx = index;
			// The IsGodBefore result is passed as the red flag, which the panel applies to its
			// stars.
			bool	isBefore = CmenuUtility.IsGodBefore( _godInfo[index].godID );
			infoCtrl.SetGodInfo( _godInfo[index].name,
			                     _godInfo[index].kana,
			                     _godInfo[index].star,
			                     _godInfo[index].element,
			                     _godInfo[index].frame,
			                     isBefore
			                   );
		}
	}

	private	void	CalcRotate( float update )
	{
		// A pushed god button (3 to 5) becomes slot 0 to 2; any other button, or none, gives -1.
		int		backBtn = _menuCtrl.GetPushBtn();
		if( backBtn >= (int)eBtnIdx.god01 && backBtn < (int)eBtnIdx.num ){
			backBtn = backBtn - (int)eBtnIdx.god01;
		}else{
			backBtn = -1;
		}
		// Offset runs over 0 to 1080 (set in UpdateSetInfo), three scroll units per degree. The
		// result is wrapped into 0 to 360.
		float	ofs = Offset / (float)c_scrollMul;
		ofs = ofs % 360;
		if( ofs < 0 ) {
			ofs += 360.0f;
		}
		// Only while the scroll is at rest: the shortest turn to the tapped slot's angle (slot
		// times 120) is computed, and turns within 20 degrees are ignored. Example: ofs 0 and slot
		// 1 give 120, so Offset moves by 360 over 0.4 seconds.
		if( !IsScroll() && backBtn != -1 ) {
			float	moveDeg = GetMoveDeg( ofs, (((float)backBtn) *360/3) );
			if( moveDeg < -20 || moveDeg > 20 ) {
				SetScrollAnim( Offset+moveDeg*c_scrollMul, c_rotAnimTime );
			}
		}
		
		SetCurrentDeg( ofs );
		
		UpdateGodInfo( GetOfsBtnIdx( Offset ) );
	}
	private	void	SetCurrentIdx( int currentIdx )
	{
		// The target angle is currentIdx times 120. This method only fills the rotation record;
		// CalcRotate places the pictures from the scroll offset.
		_rotInfo.moveDeg = GetMoveDeg( _rotInfo.currentDeg, (currentIdx)*(360/(int)eChild.godNum) );
		_rotInfo.startDeg = _rotInfo.currentDeg % 360;
		_rotInfo.timer = c_rotAnimTime;
		_rotInfo.currentIdx = currentIdx;
		_rotInfo.state = (int)eRotState.move;
	}
	private	void	SetCurrentDeg( float deg )
	{
		// Reversing the angle and subtracting 90 puts slot 0 at 270 degrees when ofs is 0. That
		// gives cos 0 and sin -1, so x 0, y -47, z -24, the lowest point of the ellipse. The other
		// slots sit 120 degrees apart.
		deg = 360 - deg;
		for( int i = 0; i < (int)eChild.godNum; i++ ){
			Vector3			pos = Vector3.zero;
			Vector3			scale = new Vector3(c_frontScale,c_frontScale,1);
			float			godDeg = deg + ((360 / (int)eChild.godNum)*i) - 90;
			godDeg = godDeg % 360;
			pos.x = Mathf.Cos( Mathf.Deg2Rad * godDeg ) * _rotRadiusX;
			pos.y = Mathf.Sin( Mathf.Deg2Rad * godDeg ) * _rotRadiusY + _initGodY;
			pos.z = (Mathf.Sin( Mathf.Deg2Rad * godDeg )-1)*12;
			
			// -1～1の値を、0～2の値に変換する
			float	calcDeg = Mathf.Sin( Mathf.Deg2Rad * godDeg ) + 1;
			float	calcScale = Clerp.Lerp( calcDeg, 2 );
			// calcDeg is 0 at the lowest point and 2 at the highest. The scale is 1.1 times (1 -
			// 0.65 × the Clerp result), so a result of 1 leaves 0.35 of the full size.
			calcScale = 1 - (1 - c_backScaleMul) * calcScale;
			scale.x = scale.x * calcScale;
			scale.y = scale.y * calcScale;
			_childInfo[(int)eChild.beginGod+i].gui.SetPosition( pos );
			_childInfo[(int)eChild.beginGod+i].gui.SetScale( scale );
			
			// The tint uses the same curve: grey level 1 - 0.4 × result, down to 0.6 at result 1,
			// with alpha kept at 1.
			float	calcColor = Clerp.Lerp( calcDeg, 2 );
			Color	color = new Color( 1 - (1 - c_backColor) * calcColor,1 - (1 - c_backColor) * calcColor,1 - (1 - c_backColor) * calcColor, 1 );
			_childInfo[(int)eChild.beginGod+i].gui.SetMasterColor( color );
		}
	}
	/// <summary>
	/// Returns the signed shortest turn from start to end, in -180 to 180, after wrapping both into
	/// 0 to 360. For example, 350 to 10 gives +20, 10 to 350 gives -20, and 0 to 180 gives +180.
	/// </summary>
	private	float	GetMoveDeg( float startDeg, float endDeg )
	{
		startDeg = startDeg % 360;
		if( startDeg < 0 ) {
			startDeg += 360;
		}
		endDeg = endDeg % 360;
		if( endDeg < 0 ) {
			endDeg += 360;
		}
		float	moveDeg = 0;
		// 回り込みをチェック
		if( startDeg > endDeg ) {
			moveDeg = startDeg - endDeg;
			if( moveDeg > 180 ) {
				moveDeg = 360 - moveDeg;
			}else{
				moveDeg = -moveDeg;
			}
		}else{
			moveDeg = endDeg - startDeg;
			if( moveDeg > 180 ) {
				moveDeg = 360 - moveDeg;
				moveDeg = -moveDeg;
			}
		}
		return moveDeg;
	}
	
	
	
//---------------------------------
	private	void	CalcClose( float update )
	{
		// Alpha follows the Clerp.LerpSub curve over 0.5 seconds. Time advances after the colour
		// is applied, so the first close frame uses time 0.
		float	col = 1 - Clerp.LerpSub( _closeTime, c_closeAnim );
		
		Color color = new Color(1,1,1,1 * col);
		SetGodMasterColor( color );
		
		_closeTime += update;
	}

    private void SetGodMasterColor(Color color){
        for (int i = 0; i < (int)eChild.godNum; i++)
        {
            _childInfo[(int)eChild.beginGod + i].gui.SetMasterColor(color);
        }
    }
//---------------------------------
	public	override	void	UpdateSetInfo()
	{
		// The range is three turns of 360 scroll units, which the divide by c_scrollMul in
		// CalcRotate maps back to one 360-degree turn.
		m_scrollMax = ((int)eChild.godNum*360);
		Offset = Offset;
		UpdateScrollInfo();
		UpdateScroll( Offset,true );
	}
//---------------------------------
	public	override	void	Open(float time = 0)
	{
		base.Open( time );
		// Reopening re-arms the rotation record and shows the stored index on the name panel if it
		// differs from the displayed one. It then makes the pictures opaque again after any
		// earlier close fade.
		SetCurrentIdx( _rotInfo.currentIdx );
		UpdateGodInfo( _rotInfo.currentIdx );
        
		SetGodMasterColor( Color.white );
	}
	
	public	override	void	Close()
	{
		base.Close();
		_closeTime = 0;
	}
	protected	override	bool	IsCloseEnd()
	{
		bool	anim = base.IsCloseEnd();
		if( anim ) {
			// The close counts as finished only once the base reports it and the 0.5-second fade
			// has run.
			anim = _closeTime >= c_closeAnim;
		}
		return anim;
	}
//---------------------------------
	protected	override	void	Init()
	{
		base.Init();
		// One entry per god picture; setting _dispInfoIdx to -1 below makes the first
		// UpdateGodInfo fill the panel.
		_godInfo = new sGodInfo[(int)eChild.godNum];
		for( int i = 0; i < _godInfo.Length; i++ ){
			_godInfo[i] = new sGodInfo(); 
		}
		_rotInfo = new sRotInfo();
		_rotInfo.state = (int)eRotState.end;
		
		m_objScrType = CguiScrollBase.eScrollType.horizontal;
		m_dispObjRow = 1;
		m_dispObjColumn = 1;
		m_objSize = new Vector2(360,360);
		m_scrStartDragOfsX = 5;
		m_scrStartDragOfsY = 5;
		m_scrRepeat = true;
		m_justScroll = true;
		
		m_startScrChildIdx = (int)eChild.godName;
		m_endScrChildIdx = -1;
		m_justPlayTime = c_rotAnimTime;
		m_scrPlayTime = c_rotAnimTime;
		m_onePowerOfs = 30;
		// These overwrite the drag thresholds of 5 set above, so 10 is the value in effect.
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;

		_dispInfoIdx = -1;
	}
	
	protected	override	void	Begin()
	{
		base.Begin();
		// ボタン設定
		InitSetObjectNum((int)eChild.godNum);
		
		_menuCtrl.InitSetBtnNum((int)eBtnIdx.num);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.godBox, _childInfo[(int)eChild.godBoxBtn].gui.GetButtonCtrl(), (int)eBtnIdx.godBox);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.deckEdit, _childInfo[(int)eChild.deckEditBtn].gui.GetButtonCtrl(), (int)eBtnIdx.deckEdit);
		_menuCtrl.SetBtnInfo((int)eBtnIdx.menu, _childInfo[(int)eChild.menuBtn].gui.GetButtonCtrl(), (int)eBtnIdx.menu);
		for( int i = 0; i < (int)eChild.godNum; i++ ){
			_menuCtrl.SetBtnInfo((int)eBtnIdx.god01+i, _childInfo[(int)eChild.god01+i].gui.GetButtonCtrl(), (int)eBtnIdx.god01+i );
			// Each god picture button gets a long-press threshold of 0.3 seconds.
			_childInfo[(int)eChild.god01+i].gui.GetButtonCtrl().SetTimeToLongPress(0.3f);
		}
		CguiTrToBtnTeam	trTeamBtn = _childInfo[(int)eChild.menuBtn].gui as CguiTrToBtnTeam;
		trTeamBtn.SetSpriteType(CguiTrToBtnTeam.eSprite.menu);
		trTeamBtn = _childInfo[(int)eChild.deckEditBtn].gui as CguiTrToBtnTeam;
		trTeamBtn.SetSpriteType(CguiTrToBtnTeam.eSprite.edit);
		trTeamBtn = _childInfo[(int)eChild.godBoxBtn].gui as CguiTrToBtnTeam;
		trTeamBtn.SetSpriteType(CguiTrToBtnTeam.eSprite.endMenuSpr);
	}

	protected	override	void	Run()
	{
		base.Run();
		float	update = 0;
		// Frame time is scaled by _animSpeed and is zero while paused, so the close fade halts
		// during a pause.
		update = Ctime.GetUpdate() * _animSpeed;
		if( _pause ) {
			update = 0;
		}

		
		
		switch( _guiState ){
		case eGuiState.open:
		case eGuiState.idle:
			CalcRotate( update );
			break;
		case eGuiState.close:
			CalcClose( update );
			break;
		}
		// ボタンのリセット
		if( _menuCtrl != null ){
			for( int i = 0; i < (int)eChild.godNum; i++ ){
				// While the carousel scrolls, god button presses are cleared and the buttons
				// disabled, so CalcRotate sees no tap mid-spin. The buttons are enabled again once
				// scrolling stops.
				if( IsScroll() ){
					_menuCtrl.ClearBtn((int)eBtnIdx.god01 + i );
				}
				_menuCtrl.SetBtnEnable((int)eBtnIdx.god01 + i, !IsScroll() );
			}
		}
	}
}
