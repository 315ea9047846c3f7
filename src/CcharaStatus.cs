/*
 * Shows one character's status screen: level, name, stats with ability bonuses, elements, profile
 * and ability list, with art and icons loaded asynchronously. SetCharaParam, reached directly or
 * through SetCharaUniqueId or SetCharaId, fills every text at once and queues resource loads. Each
 * load ID is recorded in _loadFileList so UnloadFile can release it. Run then polls each frame,
 * placing sprites through SetSprite and SetElement until their flags report everything placed.
 * Open starts a state machine that may wait on a scenario-list request and then cycles the status,
 * profile and detail pages on each change-button press; Close cancels pending loads and waits for
 * them before the state returns to non, which IsEnd reports as finished.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using prironor.ui;


public class CcharaStatus : CcoverBase
{
	// 動作ステート.
	private enum eState
	{
		non = -1,						//!< 動作無し.
		open = 0,
		status,
		profile,
		detail,
		/// <summary>
		/// close runs its own three-step _wait sequence in Run before the state falls back to non.
		/// </summary>
		close,
	};

	// GUIエレメント.
	private enum eGui
	{
		// ウィンドウ.
		chara,						//!< キャラ絵.
		charaName,
		charaProfile,
		charaStatus,
		change,
		back,
		title,
		fade,
		charadetail,

		num,
	};

	// 管理のGUI.
	private enum eManagerState
	{
		non,
		status,
		profile,
		detail
	};

	private enum eStateType
	{
		main,
	};
	
	/// <summary>
	/// _scrPad scrolls the status page and _scrPadData the detail page; SetState enables at most
	/// one of them, depending on which page is shown.
	/// </summary>
	[SerializeField] private CbuttonCtrl	_scrPad = null;
	[SerializeField] private CbuttonCtrl _scrPadData = null;


	/// <summary>
	/// Resource IDs of the sprites wanted on screen: name plate, character art and one icon per
	/// listed ability, in display order; SetSprite polls exactly these.
	/// </summary>
	private struct sLoad
	{
		public int name;
		public int status;
		public int[]ability;
	};

	private enum eInput
	{
		input,
		scroll,
	}

	// パラメータ.
	private eState					_state	= eState.non;
	/// <summary>
	/// Counts sub-steps inside the open and close states; every SetState resets it to 0.
	/// </summary>
	private byte					_wait	= 0;
	private float					_time	= 0.0f;
	private bool					_pause	= false;
	
	// GUI.
	private CguiStcChara _guiChara = null;
	private CguiStcName _guiName = null;
	private CguiStcStatus _guiStatus = null;
	private CguiStcProfile _guiProfile = null;
	private CguiStcDetail _guiDetail = null;
	private CguiCoBtnChange	_btnChange = null;
	private CbuttonCtrl	_btnBack = null;			//!< もどるボタン

	/// <summary>
	/// Every resource ID this screen has asked the resource manager to load, kept without
	/// duplicates; UnloadFile releases each one and the close state cancels those still loading.
	/// </summary>
	private List<int>		_loadFileList	 = null;
	private sLoad _loadId;
	private int				_charaId = -1;
	/// <summary>
	/// _loadEnd and _elementEnd turn true once all wanted sprites or element textures are placed,
	/// which stops Run from polling them again.
	/// </summary>
	private bool			_loadEnd	= false;
	private bool			_elementEnd = false;
	/// <summary>
	/// Decides where the change button leads from the profile page: on to detail when true, back to
	/// status otherwise.
	/// </summary>
	private bool _prof = false;

	private List<ElementMasterData> _eleList = null;
	/// <summary>
	/// Indices into _eleList of the character's positive elements, in the order their values fill
	/// the element text slots.
	/// </summary>
	private int[] _charaEleIdx = null;

	/// <summary>
	/// Whether the change button is shown and enabled; read when the open state finishes and at
	/// each page switch.
	/// </summary>
	private bool _changeBtnF = true;

	/// <summary>
	/// フロー開始
	/// </summary>
	public override void Open(){ SetState( eState.open ); }
	/// <summary>
	/// フロー終了
	/// </summary>
	public override void Close(){ SetState( eState.close );  }
	/// <summary>
	/// フロー終了確認
	/// </summary>
	/// <returns>true:終了</returns>
	public override bool IsEnd() { return _state == eState.non; }
	/// <summary>
	/// ステート設定
	/// </summary>
	/// <param name="state">設定するステート</param>
	private void SetState( eState state )
	{
		// Every state change restarts the _wait counter and the timer, so each state begins at
		// sub-step 0.
		_state = state;
		_wait = 0;
		_time = 0.0f;

		switch ( state )
		{
			case eState.status:
				_scrPad.SetBtnEnable(true);
				_scrPadData.SetBtnEnable(false);
				break;

			// close has no case here, so the pads keep whatever enable state the previous page
			// gave them.
			case eState.non:
			case eState.open:
			case eState.profile:
				_scrPad.SetBtnEnable(false);
				_scrPadData.SetBtnEnable(false);
				break;

			case eState.detail:
				_scrPad.SetBtnEnable(false);
				_scrPadData.SetBtnEnable(true);
				break;
		}
	}
	/// <summary>
	/// 設定
	/// </summary>
	private void Setting()
	{
		// ウィンドウ.
		CguiStcInStatus status = _stateMgr[(int)eStateType.main].GetGui((int)eGui.charaStatus) as CguiStcInStatus;
		// Each panel is reached through a wrapper element of the main state manager; SetCharaParam
		// and Run write to these panel fields, so this lookup must happen before either is used.
		_guiStatus = status.GetChildClass();
		CguiStcInProfile profile = _stateMgr[(int)eStateType.main].GetGui((int)eGui.charaProfile) as CguiStcInProfile;
		_guiProfile = profile.GetChildClass();
		CguiObject detail = _stateMgr[(int)eStateType.main].GetGui((int)eGui.charadetail);
		_guiDetail = detail.GetChildInfo((int)CguiCoFrGr.eFrame.scr).gui as CguiStcDetail;

		CguiStcSetChara guiSetChara = _stateMgr[(int)eStateType.main].GetGui((int)eGui.chara) as CguiStcSetChara;
		CguiStcInChara chara = guiSetChara.GetChildClass();
		_guiChara = chara.GetChildClass();
		
		CguiStcInName name = _stateMgr[(int)eStateType.main].GetGui((int)eGui.charaName) as CguiStcInName;
		_guiName = name.GetChildClass();


		// Hands each scrollable panel its pad, so the pad enabled in SetState drives the visible
		// page.
		_guiStatus.SetScrollPad(_scrPad);
		_guiDetail.SetScrollPad(_scrPadData);

		// ボタン.
		_btnChange = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.change ) as CguiCoBtnChange;
		_btnBack   = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.back ).GetButtonCtrl();

		_elementEnd = false;
		// Queues the first resource of every element in the master list up front; SetElement later
		// picks textures from this same list by element index, so the list order matters.
		_eleList = Cserver.GetMasterElementSimple( false );
		for ( int i = 0;i < _eleList.Count; i++ )
		{
			if ( _eleList[ i ].resourceId != null && _eleList[ i ].resourceId.Length > 0 )
			{
				// The cast ID is added only once, so a resource shared by two elements is loaded,
				// and later unloaded, once.
				if ( !_loadFileList.Contains( ( int )_eleList[ i ].resourceId[ 0 ] ) )
				{
					_loadFileList.Add( ( int )_eleList[ i ].resourceId[ 0 ] );
					CresourceManager.Instance.Load( ( int )_eleList[ i ].resourceId[ 0 ], true, true, -1 );
				}
			}
		}
		

		// 初期化.
		SetState( eState.non );

		CfadeCtrl guiFade = _stateMgr[ (int)eStateType.main ].GetGui( (int)eGui.fade ) as CfadeCtrl;
		// Fade overlay colour: black at 70% alpha.
		guiFade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.7f ) );
	}
	/// <summary>
	/// UI入力設定
	/// </summary>
	public override void SetGuiInput( CmtUIEventSystem input )
	{
		// Only the change and back buttons and the status and detail panels receive UI input here.
		_stateMgr[(int)eStateType.main].SetGuiInput( (int)eGui.change, input );
		_stateMgr[(int)eStateType.main].SetGuiInput((int)eGui.back, input);
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.charaStatus, input );
		_stateMgr[ (int)eStateType.main ].SetGuiInput( (int)eGui.charadetail, input );
	}

	public override void SetScrollInput(CmtUIEventSystem input)
	{
		_scrPad.SetEventSystem(input);
		_scrPadData.SetEventSystem(input);
	}
	/// <summary>
	/// フロー開始時の情報の初期化
	/// </summary>
	protected override void Init(){
		_state	= eState.non;
		_time	= 0.0f;
		_wait = 0;
		_pause	= false;

		// Created here because Setting and SetCharaParam add to it and UnloadFile walks it.
		_loadFileList = new List<int >();
	}

	protected override void UnloadFile()
	{
		// Releases every resource this screen requested, including ones never displayed.
		for ( int i = 0; i < _loadFileList.Count; i++ )
		{
			CresourceManager.Instance.Unload( _loadFileList[ i ], true );
		}
	}
	/// <summary>
	/// 終了
	/// </summary>
	protected override void Term(){}
	/// <summary>
	/// フロー開始時に登録してあるGUIを表示する
	/// </summary>
	protected override void Begin() { Setting(); }
	/// <summary>
	/// 入力チェックと更新処理
	/// </summary>
	protected override void Run()
	{
		int pushBtn = -1;

		// デルタタイム取得 
		float	deleteTime = Ctime.GetUpdate();
		// Pausing only stops _time from growing; states still advance.
		if( _pause ){ deleteTime = 0.0f; }

		//Android用GUI処理
		if( IsEndDialog( (int)eManagerState.detail ) && IsEndDialog( (int)eManagerState.non ) 
		    && CresourceManager.Instance.IsEnd(false) && Input.GetKeyDown(KeyCode.Escape) ) {
			Close();
		}

		// With _charaEleIdx still null, SetElement does nothing and _elementEnd stays false.
		if( !_elementEnd )
		{
			SetElement();
		}

		if ( _state != eState.non )
		{
			// During open the back button, sprite polling and change button are skipped; pushBtn
			// stays -1, so no page switch happens.
			if ( _state != eState.open )
			{
				// ボタン処理.
				if ( _btnBack.ChangeButtonState( eButtonState.fix ) )
				{
					Close();
				}

				if( !_loadEnd )
				{
					SetSprite();
				}
				// pushBtn is -1 when nothing was pressed; any other value switches pages below,
				// whichever button index it is.
				pushBtn =  _btnChange.GetMenuCtrl().GetPushBtn() ;
			}

			switch ( _state )
			{
				//=========================================================================================
				case eState.open:
					// Sub-step 0: when IsFirstLoad is true for this character the request is
					// skipped; otherwise the scenario list is requested and sub-step 2 waits for
					// Cserver.IsEnd.
					if( _wait == 0 )
					{
						if ( CscenarioParam.IsFirstLoad( _charaId ) )
						{
							_wait = 1;
						}
						else
						{
							Cserver.RequestScenarioList( 2, _charaId );
							_wait = 2;
						}

					}
					else if ( _wait == 1 )
					{
						// Sub-step 1 sets the detail text, which fixes _prof, then shows the
						// status page and applies _changeBtnF to the change button's visibility
						// and enable state.
						SetDetailText();
						SetState( eState.status );
						_stateMgr[0].SetState( ( int )eManagerState.status );
						_stateMgr[ ( int )eManagerState.non ].SetDraw( (int)eGui.change, _changeBtnF, 0.0f );
						_btnChange.GetMenuCtrl().SetBtnEnableAll( _changeBtnF );
					}
					else if ( _wait == 2 && Cserver.IsEnd )
					{
						_wait = 1;
					}

					break;

				//=========================================================================================
				case eState.status:
					// Each press cycles pages: status to profile, profile to detail or status by
					// _prof, detail to status; the state manager switches screen and the change
					// button is redrawn with each move.
					if ( pushBtn != -1 )
					{
						SetState( eState.profile );
						_stateMgr[ ( int )eManagerState.non ].SetState( ( int )eManagerState.profile );
						if ( _changeBtnF ) {
							_stateMgr[ ( int )eManagerState.non ].SetDraw( (int)eGui.change, true, 0.0f );
						}
					}
					break;

				case eState.profile:
					if ( pushBtn != -1 )
					{
						if ( _prof )
						{
							SetState( eState.detail );
							_stateMgr[ ( int )eManagerState.non ].SetState( ( int )eManagerState.detail );
							if ( _changeBtnF ) {
								_stateMgr[ ( int )eManagerState.non ].SetDraw( (int)eGui.change, true, 0.0f );
							}
						}
						else
						{
							SetState( eState.status );
							_stateMgr[ ( int )eManagerState.non ].SetState( ( int )eManagerState.status );
							if ( _changeBtnF ) {
								_stateMgr[ ( int )eManagerState.non ].SetDraw( (int)eGui.change, true, 0.0f );
							}
						}
					}
					break;

				case eState.detail:
					if ( pushBtn != -1 )
					{
						SetState( eState.status );
						_stateMgr[ ( int )eManagerState.non ].SetState( ( int )eManagerState.status );
						if ( _changeBtnF ) {
							_stateMgr[ ( int )eManagerState.non ].SetDraw( (int)eGui.change, true, 0.0f );
						}
					}
					break;

				//=========================================================================================
				case eState.close:
					// Close sub-step 0 cancels each listed load that has not finished.
					if( _wait == 0 ){
						_wait = 1;
						
						for ( int i = 0; i < _loadFileList.Count; i++ )
						{
							if ( !CresourceManager.Instance.IsEnd( _loadFileList[ i ], false ) )
							{
								CresourceManager.Instance.Cancel( _loadFileList[ i ] );
							}
						}
					} else if( _wait == 1 ) {
						// Sub-step 1 waits until each listed load has either finished or been
						// cancelled.
						bool end = true;

						for ( int i = 0; i < _loadFileList.Count; i++ )
						{
							if ( !CresourceManager.Instance.IsEnd( _loadFileList[ i ], false ) && !CresourceManager.Instance.IsCancel( _loadFileList[ i ] ) )
							{
								end = false;
								break;
							}
						}
						if ( end )
						{
							_wait = 2;
						}
					} else if( _wait == 2 ){
						// Sub-step 2 hides the screen and sets state non, which makes IsEnd return
						// true.
						_wait = 3;
                        _stateMgr[(int)eManagerState.non].SetState((int)eManagerState.non);
						SetState( eState.non );
                        if ( _changeBtnF ) {
							_stateMgr[ ( int )eManagerState.non ].SetDraw( (int)eGui.change, false, 0.0f );
						}
					}
					break;

				default:
					break;
			}
		}
		_time += deleteTime;
	}
	/// <summary>
	/// 入力チェックやGUIの表示を更新する
	/// </summary>
	protected override void CalcGui() {}
	/// <summary>
	/// キャラのユニークIDから情報を格納
	/// </summary>
	public void SetCharaUniqueId(long uniqueId) 
	{
		// キャラパラメータセット.
		CcharaParam param = CcharaBox.Instance.GetParam( uniqueId );
		SetCharaParam( param );
	}
	public void SetCharaId( int charaId, int charaLv, uint exp = 0 ) {
		// Builds parameters from the character ID, level and experience rather than from the owned
		// box.
		CcharaParam param = Cserver.CreateCharaParam( ( long )charaId, charaLv, exp );
		SetCharaParam( param );
	}

	public void SetCharaParam( CcharaParam param )
	{
		// Fills all three pages and queues art loads; needs Setting to have run first, and a null
		// param leaves the screen unchanged.
		if ( param != null )
		{
			_charaId = param.charaID;

			CguiChangeSprite guiTitle    = _stateMgr[(int)eStateType.main].GetGui( (int)eGui.title ) as CguiChangeSprite;
			// Title sprite 0 when CheckChara returns a nonzero ID for this character, sprite 1
			// otherwise.
			if ( CcharaBox.Instance.CheckChara( param.charaID ) != 0L )
			{
				guiTitle.SetSprite( 0, 0 );
			}
			else
			{
				guiTitle.SetSprite( 0, 1 );
			}

			_guiStatus.SetLv( param.lv );
			_guiName.SetNameText( param.kana );
			_guiName.SetTension( param.motivation );

			// Element textures must be placed again for the new character.
			_elementEnd = false;
			if ( param.element != null )
			{
				// bef is a copy, so AddElementValue can change it without touching param.element;
				// the gap between the two becomes the bonus suffix.
				int[] bef = new int[ param.element.Length ];
				for ( int i = 0; i < param.element.Length; i++ )
				{
					bef[ i ] = param.element[ i ];
				}
				CabilityManager.AddElementValue( bef, param.abilityID, false );
				
				_guiStatus.SetText( CguiStcStatus.eFont.element1, string.Empty );
				_guiStatus.SetText( CguiStcStatus.eFont.element2, string.Empty );
				_guiStatus.SetText( CguiStcStatus.eFont.element3, string.Empty );
				_guiStatus.SetText( CguiStcStatus.eFont.element4, string.Empty );
				_guiStatus.SetText( CguiStcStatus.eFont.element5, string.Empty );
				_guiStatus.SetText( CguiStcStatus.eFont.element6, string.Empty );
	
				// Only positive elements are shown, packed into consecutive slots by casting the
				// counter num to eFont; elements {0,5,0,3} raised to {0,7,0,3} read "7(+2)" and
				// "3".
				int num = 0;
				SetNullElement();
				string font = string.Empty;
				for ( int i = 0; i < param.element.Length; i++ )
				{
					font = string.Empty;
					if ( param.element[ i ] > 0 )
					{
						font = bef[ i ].ToString();
						int add = bef[ i ] - param.element[ i ];
						if ( add > 0 )
						{
							font += AddValueText( add );
						}
						_guiStatus.SetText( ( CguiStcStatus.eFont )num, font );
						num++;
					}
				}

				// A second pass records which element index sits in each shown slot; for the
				// example above _charaEleIdx is {1,3}, used by SetElement to pick textures from
				// _eleList.
				_charaEleIdx = new int[ num ];
				num = 0;
				for ( int i = 0; i < param.element.Length; i++ )
				{
					if ( param.element[ i ] > 0 )
					{
						_charaEleIdx[ num ] = i;
						num++;
					}
				}
				SetElement();
			}

			// Each stat shows its base value with an optional bonus, e.g. charaHp 120 with
			// addAbilityHp 15 reads "120(+15)".
			int add2 = param.addAbilityHp;
			string font2 = param.charaHp.ToString();

			if ( add2 > 0 )
			{
				font2 += AddValueText( add2 );
			}
			_guiStatus.SetText( CguiStcStatus.eFont.hp, font2 );

			add2 = param.addAbilityDef;
			font2 = param.charaDef.ToString();
			if ( add2 > 0 )
			{
				font2 += AddValueText( add2 );
			}
			_guiStatus.SetText( CguiStcStatus.eFont.def, font2 );
			
			// The strength bonus is shown at a fifth of its value, truncated: addAbilityStr 12
			// gives "(+2)", while 4 gives 0 and no suffix.
			add2 = ( int )( param.addAbilityStr * 0.2f );
			font2 = param.charaStr.ToString();
			if ( add2 > 0 )
			{
				font2 += AddValueText( add2 );
			}
			_guiStatus.SetText( CguiStcStatus.eFont.str, font2 );
			
			add2 = param.addAbilityCoopStr;
			font2 = param.charaCoopStr.ToString();
			if ( add2 > 0 )
			{
				font2 += AddValueText( add2 );
			}
			_guiStatus.SetText( CguiStcStatus.eFont.coopStr, font2 );


			// The character master entry supplies the profile and level group IDs used by the next
			// two lookups.
			StudentMasterData charaData = Cserver.GetMasterChara( param.charaID );
			StudentProfileMasterData profData = Cserver.GetMasterCharaProfile( charaData.profileId );
			StudentLevelMasterData levelData = Cserver.GetMasterStudentLevelLevel( param.lv, charaData.levelGroupId );

			if ( profData != null )
			{
				_guiProfile.SetText( CguiStcProfile.eFont.height, profData.height.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.weight, profData.weight.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.bust, profData.bust.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.waist, profData.waist.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.hip, profData.hip.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.blood, profData.bloodType.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.constellation, profData.constellation.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.birthday, profData.birthday.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.age, profData.old.ToString());
				_guiProfile.SetText( CguiStcProfile.eFont.sex, profData.sex.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.birthplace, profData.birthplace.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.hobby, profData.hobby.ToString() );
				_guiProfile.SetText( CguiStcProfile.eFont.favFood, profData.favoriteFoods.ToString() );

			}
			_guiStatus.SetTrust( param.trust );

			// Gauge is exp / nextExp, e.g. 30 of 120 gives 0.25; nextExp 0 shows it full and
			// missing level data shows it empty.
			if ( levelData != null )
			{
				if ( levelData.nextExp != 0 )
				{
					_guiStatus.SetGauge( ( float )param.exp / ( float )levelData.nextExp );
				}
				else
				{
					_guiStatus.SetGauge( 1.0f );
				}
			}
			else
			{
				_guiStatus.SetGauge( 0.0f );
			}

			// Resets sprite tracking so Run polls the new character's sprites; the Contains checks
			// keep each ID in the load list once.
			_loadEnd = false;
			_loadId = new sLoad();
			if ( !_loadFileList.Contains( param.res_name ) )
			{
				_loadFileList.Add( param.res_name );
				CresourceManager.Instance.Load( param.res_name, true, true, -1 );	
			}

			_loadId.name = param.res_name;

			if ( !_loadFileList.Contains( param.res_status ) )
			{
				_loadFileList.Add( param.res_status );
				CresourceManager.Instance.Load( param.res_status, true, true, -1 );	
			}

			_loadId.status = param.res_status;



			// A first pass counts the costume's and the character's nonzero ability IDs to size
			// _loadId.ability and the item list; a second pass fills them, costume abilities
			// first.
			CostumeMasterData cosMaster = Cserver.GetMasterCostume( param.costumeID );
			AbilityMasterData abiMaster;
			int i2 = 0;
			int num2 = 0;
			if ( cosMaster != null && cosMaster.abilityId.Length > 0 )
			{
				for ( i2 = 0; i2 < cosMaster.abilityId.Length; i2++ )
				{
					if ( cosMaster.abilityId[ i2 ] != 0 )
					{
						num2++;
					}
				}
			}
			if ( param.abilityID != null && param.abilityID.Length > 0 )
			{
				for ( i2 = 0; i2 < param.abilityID.Length; i2++ )
				{
					if ( param.abilityID[ i2 ] != 0 )
					{
						num2++;
					}
				}
			}
			_guiStatus.SetItemNum( num2 );

			_loadId.ability = new int[ num2 ];
			num2 = 0;
			if ( cosMaster != null && cosMaster.abilityId.Length > 0 )
			{
				for ( i2 = 0; i2 < cosMaster.abilityId.Length; i2++ )
				{
					// Each found ability writes its name, description and first resource ID into
					// the next slot and queues that resource once.
					abiMaster = Cserver.GetMasterAbility( cosMaster.abilityId[ i2 ] );
					if ( abiMaster != null )
					{ 
						_guiStatus.SetAbilityText( num2, abiMaster.name, abiMaster.description );
						_loadId.ability[ num2 ] = ( int )abiMaster.resourceId[ 0 ];
						if ( !_loadFileList.Contains( ( int )abiMaster.resourceId[ 0 ] ) )
						{
							_loadFileList.Add( ( int )abiMaster.resourceId[ 0 ] );
							CresourceManager.Instance.Load( ( int )abiMaster.resourceId[ 0 ], true, true, -1 );	
						}
						num2++;
					}
				}
			}
			if ( param.abilityID != null && param.abilityID.Length > 0 )
			{
				for ( i2 = 0; i2 < param.abilityID.Length; i2++ )
				{
					abiMaster = Cserver.GetMasterAbility( param.abilityID[ i2 ] );
					if ( abiMaster != null )
					{
						_guiStatus.SetAbilityText( num2, abiMaster.name, abiMaster.description );
						_loadId.ability[ num2 ] = ( int )abiMaster.resourceId[ 0 ];
						if ( !_loadFileList.Contains( ( int )abiMaster.resourceId[ 0 ] ) )
						{
							_loadFileList.Add( ( int )abiMaster.resourceId[ 0 ] );
							CresourceManager.Instance.Load( ( int )abiMaster.resourceId[ 0 ], true, true, -1 );	
						}
						num2++;
					}
				}
			}

			// Clears the old art so the previous character's sprites are not left showing;
			// SetSprite then places any already loaded.
			InitSprite();
			SetSprite();

		}
	}

	/// <summary>
	/// Returns "(+val)" for positive val and an empty string otherwise, e.g. 3 gives "(+3)".
	/// </summary>
	private string AddValueText( int val )
	{
		string res = string.Empty;
		if ( val > 0 )
		{
			res = res + "(+" + val.ToString() + ")";
		}
		return res;
	}

	private void SetDetailText()
	{
		string text = string.Empty;

		// _prof follows whether the detail text is non-empty, which decides whether the profile
		// page leads on to detail.
		if ( !string.IsNullOrEmpty( text ) )
		{
			_prof = true;
		}
		else
		{
			_prof = false;
		}
		_guiDetail.SetText( text );
	}

	private void InitSprite()
	{
		_guiChara.SetCharaTex( null );
		_guiName.SetNameTex( null );
	}

	/// <summary>
	/// Places each sprite whose load has finished and sets _loadEnd only when the name, art and all
	/// ability icons are in place; Run calls it each frame until then.
	/// </summary>
	private void SetSprite()
	{
		bool end = true;
		Sprite sp = null;
		if ( CresourceManager.Instance.IsEnd( _loadId.status, false ) )
		{
			sp = CresourceManager.Instance.GetAsset( _loadId.status ) as Sprite;
			_guiChara.SetCharaTex( sp );
		}
		else
		{
			end = false;
		}
		if ( CresourceManager.Instance.IsEnd( _loadId.name, false ) )
		{
			sp = CresourceManager.Instance.GetAsset( _loadId.name ) as Sprite;
			_guiName.SetNameTex( sp );
		}
		else
		{
			end = false;
		}
		for ( int i = 0; i < _loadId.ability.Length; i++ )
		{
			if ( CresourceManager.Instance.IsEnd( _loadId.ability[ i ], false ) )
			{
				sp = CresourceManager.Instance.GetAsset( _loadId.ability[ i ] ) as Sprite;
				_guiStatus.SetAbilityIcon( i, sp );
			}
			else
			{
				end = false;
			}
		}

		_loadEnd = end;
	}
	/// <summary>
	/// Sets each shown element slot's texture from its _eleList entry once loaded; entries without
	/// resource IDs count as done, and any pending load keeps _elementEnd false.
	/// </summary>
	private void SetElement()
	{
		int i2;
		bool aa = true;
		if ( _charaEleIdx != null )
		{
			for ( i2 = 0; i2 < _charaEleIdx.Length; i2++ )
			{
				if ( _eleList[ _charaEleIdx[ i2 ] ].resourceId != null && _eleList[ _charaEleIdx[ i2 ] ].resourceId.Length > 0 )
				{
					if (CresourceManager.Instance.IsEnd( (int)_eleList[ _charaEleIdx[ i2 ] ].resourceId[ 0 ] , false ))
					{
						_guiStatus.SetElementTex( i2, CresourceManager.Instance.GetAsset( ( int )_eleList[ _charaEleIdx[ i2 ] ].resourceId[ 0 ] ) as Sprite );
					}
					else
					{
						aa = false;
					}
				}
			}
			_elementEnd = aa;
		}
	}
	private void SetNullElement()
	{
		// Six slots, matching the six element text fields cleared in SetCharaParam.
		for ( int i = 0; i < 6; i++ )
		{
			_guiStatus.SetElementTex(  i, null );
		}
	}
	
	/// <summary>
	/// Takes effect the next time _changeBtnF is read: at the end of the open state or at a page
	/// switch.
	/// </summary>
	public void ChangeBtnEnable(bool flg = true){
		_changeBtnF = flg;
	}
}
