/*
 * Runs the home screen. It fetches home info, fills the left, center and right home GUIs with
 * badges and counts, loads the featured character model with a drawn set of reactions, and runs a
 * per-frame state machine that answers button presses. While _dispLoginBonus is set, the server,
 * load and unload overrides return early and Setting passes control to the login bonus flow. Once
 * the main server work has ended, Run steps a separate chain of banner, telop and purchase-resume
 * requests, one step per frame. The displayed model and the character and costume IDs are kept in
 * CmenuStatus so the character room flow can reuse them.
 */
using UnityEngine;
using System;
using elrinex.entity;
using prironor.ui;

public class Chome : CflowBase
{
	enum eCollision
	{
		head,
		body,

		num,
	};

	enum eFaceMotion
	{
		normal,		//!<平常.
		laugh,		//!<笑顔.
		bigLaugh,	//!<満面の笑み.
		cry,		//!<泣き顔（ポロポロ）.
		crying,		//!<泣き顔（涙ボロボロ）.
		angry,		//!<怒り顔.
		rage,		//!<激怒.
		shock,		//!<ショック.
		hurry,		//!<焦り.
		worry,		//!<不安.
		surprise,	//!<驚き.
		shy,		//!<照れ.
	};
	enum eBodyMotion
	{
		idle01,
		idle02,
		laugh,
		laughEnd,
		angry,
		near,
		far,
	};
	enum eVoiceIdx
	{
		hello,
		angry,
		sigh,
	}

	/// <summary>
	/// Steps of the request chain advanced in Run. Setting sets bannerStart, and non (-1) marks the
	/// chain as finished.
	/// </summary>
	enum eServerState
	{
		non = -1,

		bannerStart,
		banner,
		telop,
		gold,
	}
	enum eMotionPlayNo
	{
		face,
		body,
		num
	};
	/// <summary>
	/// States handled by Run. present, work and training wait for their cover to close and then
	/// return to idle. end and non have no work, so Run only advances the timer until the flow
	/// ends.
	/// </summary>
	enum eState
	{
		non = -1,

		friendStartDlg,
		friendDlg,
		multiWarning,
		idle,

		present,
		work,
		training,

		loginBonus,
		end,
	}
	/// <summary>
	/// Indices into _input. menu drives the buttons and home GUIs, scroll drives scrolling, and
	/// chara drives the model's touch and the capture pad.
	/// </summary>
	enum eInput
	{
		menu = 0,
		scroll,
		chara,
	}
	/// <summary>
	/// Indices passed to GetGui on the home state manager.
	/// </summary>
	enum eGui
	{
		home_left,
		home_center,
		home_right,
		debug,
	}
	enum eStateType
	{
		mainMenu,
		home,
	};
	/// <summary>
	/// Indices into _coverBase for the present list, the web view and the shared work/training
	/// overlay.
	/// </summary>
	enum eCover
	{
		present = 0,
		webview,
		work,
		num,
	}
	enum eCharaBlockPad
	{
		capture,
	}

	[SerializeField]CmtUIEventSystem[]	_input;

	float				_timer;
	eState				_state;
	/// <summary>
	/// Lets friendStartDlg spend one frame after fade-in before it polls the dialog. SetState
	/// resets it to 0.
	/// </summary>
	int					_wait;
	eServerState		_serverState;
	/// <summary>
	/// Built in Run's banner step with one entry per server banner. The right GUI's banner index
	/// selects an entry here.
	/// </summary>
	sBannerInfo[]		_bannerInfo;
	[SerializeField]CbuttonCtrl			_charaDirPad;
	[SerializeField]CbuttonCtrl[]		_charaBlockPad;
	[SerializeField]Transform			_live2DDir;
	/// <summary>
	/// True when the login bonus must be shown first. While it is set, RequestServer,
	/// SettingServerInfo, LoadFile and UnloadFile do nothing.
	/// </summary>
	bool				_dispLoginBonus;
	/// <summary>
	/// Filled by CreactionGet.GetReactionID in LoadFile, then drawn from to choose the reactions
	/// passed to the model loader.
	/// </summary>
	CreactionInfo		_reactionInfo;

	/// <summary>
	/// Set by LoadFile. When true, EndFlowProc hands the loaded model to CmenuStatus. When false,
	/// it unloads the costume itself.
	/// </summary>
	bool	_loadModel = false;
	/// <summary>
	/// Becomes true once banner sprites have been passed to the right GUI, so BannerSpriteSetting
	/// stops polling.
	/// </summary>
	bool	_bannerSetEnd;
	/// <summary>
	/// Present count shown on the left GUI. It is seeded from the server and then updated by the
	/// present and work covers.
	/// </summary>
	int		_presentNum;


	/// <summary>
	/// urlId is the web view target opened by a banner tap. A res_banner of 0 means the banner has
	/// no resource to load or unload.
	/// </summary>
	struct	 sBannerInfo
	{
		public long			urlId;
		public int			res_banner;
	}
	
	/// <summary>
	/// Only index 0 sends a request, for home info. Other indices send nothing, and so does the
	/// login bonus case.
	/// </summary>
	protected override void RequestServer()
	{
		if ( _dispLoginBonus )	return;
		switch( _requestServerIdx )
		{
			case 0:
				Cserver.RequestHomeInfo();
				break;
			case 1:
				break;
			case 2:
				break;
		}
		return;
	}

	protected override void SettingServerInfo()
	{
		CguiHoDspHomeLeft	guiLeft = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_left) as CguiHoDspHomeLeft;
		CguiHoDspHomeCenter	guiCenter = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_center) as CguiHoDspHomeCenter;
		CguiHoDspHomeRight	guiRight = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_right) as CguiHoDspHomeRight;
		if ( _dispLoginBonus )	return;

		switch( _requestServerIdx )
		{
			case 0:
			{
				// Copies the response into CmenuStatus, which the rest of this class reads from
				// then on.
				CmenuStatus.homeResponse = Cserver.homeResponse;

				// The login bonus is shown only when its data is non-empty and no tutorial is
				// running. Once set, the later load steps are skipped.
				_dispLoginBonus = false;
				if ( Cserver.homeResponse.loginBonusData != null && Cserver.homeResponse.loginBonusData.Count > 0 )
				{
					if ( IsTutorial() == false )
					{
						_dispLoginBonus = true;
					}
				}

				if ( CmenuStatus.homeResponse != null )
				{
					// Each flag is true only when its array is non-null and has at least one
					// element.
					bool	trainingUpdate = CmenuStatus.homeResponse.mainData.campaignType != null && 0 < CmenuStatus.homeResponse.mainData.campaignType.Length;
					bool	scenarioUpdate = CmenuStatus.homeResponse.mainData.scenarioType != null && 0 < CmenuStatus.homeResponse.mainData.scenarioType.Length;
					bool	shopUpdate     = CmenuStatus.homeResponse.mainData.shopType     != null && 0 < CmenuStatus.homeResponse.mainData.shopType.Length;
					bool	storyUpdate    = CmenuStatus.homeResponse.mainData.spScenarioStudentId != null && 0 < CmenuStatus.homeResponse.mainData.spScenarioStudentId.Length;

					SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.home,     false );
					SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.fishery,  CmenuStatus.homeResponse.mainData.eventFlag );
					SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.gacha,    CmenuStatus.homeResponse.mainData.gachaFlag );
					SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.scenario, scenarioUpdate );
					SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.shop,     shopUpdate );
					SetMenuBtnUpdate( CguiHoDspMenuBtn.eBtnIdx.training, trainingUpdate );

					_presentNum = CmenuStatus.homeResponse.mainData.presentNum;

					// While the HOME tutorial is unfinished (flag array null, empty or false),
					// tutorial IDs 910 and 1301 show zero presents. Other IDs show any positive
					// count as 1. For example, 7 presents at another ID show as 1.
					if ( IsTutorial() )
					{
						if ( CuserStatus.GetUserData().tutorialFinishFlag == null || CuserStatus.GetUserData().tutorialFinishFlag.Length == 0 || !CuserStatus.GetUserData().tutorialFinishFlag[(int)CuserData.eFinishTutorial.HOME] )
						{
							if ( CmenuStatus.tutorialID == 910  ||  CmenuStatus.tutorialID == 1301 )
							{
								_presentNum = 0;
							}
							else if ( CmenuStatus.homeResponse.mainData.presentNum > 0 )
							{
								_presentNum = 1;
							}
						}
					}

					guiLeft.SetPresentNum( _presentNum );
					// Slot 1 lights when the saved infoVersion differs from the server's. Opening
					// the notice in Run saves the new version and clears the icon.
					guiLeft.SetUpdateIcn( 1, ( CsaveData.infoVersion != CmenuStatus.homeResponse.mainData.infoVersion ) );
					guiLeft.SetUpdateIcn( 2, ( CmenuStatus.homeResponse.mainData.workRewardNum > 0 ) );
					guiLeft.SetUpdateIcn( 3, ( CmenuStatus.homeResponse.mainData.trainingRewardNum > 0 ) );
					guiRight.SetUpdateIcn( 2, CmenuStatus.homeResponse.mainData.catLoadFlag );
					guiRight.SetUpdateIcn( 1, CmenuStatus.homeResponse.mainData.friendFlag );
					CmenuStatus.OfferNum =  CmenuStatus.homeResponse.mainData.friendFlag ? (int)1 : (int)0;
					guiRight.SetUpdateIcn( 3, storyUpdate );

					guiCenter.SetEvent( CmenuStatus.homeResponse.mainData.eventFlag );
					guiCenter.SetKaihou( CitemBox.Instance.GetPlayRestMinute()>=0 );
					guiCenter.SetUpdateIcn( 1, scenarioUpdate );
					guiCenter.SetUpdateIcn( 0, false );
					guiCenter.SetUpdateIcn( 2, false );
				}
			}
			break;
			case 1:
				break;
			case 2:
				break;
		}
		return;
	}
	
	/// <summary>
	/// Chooses the character from dispStudentId, or 0 without a response. It drops the previous
	/// model when the character changed, builds the reaction list and starts loading the model.
	/// </summary>
	protected override void LoadFile()
	{
		if ( _dispLoginBonus )	return;

		_motionResMgr.InitSetCharaNum( 1 );
		_motionResMgr.InitSetInfo( _input[(int)eInput.chara], CmainMenu.Instance.transform, _live2DDir );
		_charaDirPad.SetEventSystem(_input[(int)eInput.menu]);
		int	workCharaID = 0;
		if ( CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null )
		{
			workCharaID = (int)CmenuStatus.homeResponse.mainData.dispStudentId;
		}

		// When a different, non-zero character was shown before, its costume is unloaded and the
		// kept model destroyed. Load then receives null instead of the old character's model.
		if ( workCharaID != CmenuStatus.dispHomeCharaId && CmenuStatus.dispHomeCharaId != 0 )
		{
			CcostumeLoader.UnloadCostumeAtCostumeID( CmenuStatus.dispHomeCharaId, CmenuStatus.dispHomeCostumeId, eFlowList.non );
			if ( CmenuStatus.model != null )
			{
				Destroy( CmenuStatus.model.gameObject );
				CmenuStatus.model = null;
			}
		}

		// If no param is found, GetReactionID is skipped and _reactionInfo keeps whatever it
		// already held.
		long charaUserID = CcharaBox.Instance.CheckChara( workCharaID );
		CcharaParam param = CcharaBox.Instance.GetParam( charaUserID );
		CreactionRec rec = CreactionRec.GetReactionRec( workCharaID, CmenuStatus.reactionRecList );

		bool motivation = false;
		int  lastGreetID = 0;
		int  workCostumeID = 0;
		if ( rec != null )
		{
			motivation = rec.motivation;
			lastGreetID = rec.lastGreetID;
		}

		if( param != null )
		{
			// Starts from the character's base costume and switches to the equipped user costume
			// when one is set and found.
			workCostumeID = param.costumeID;
			if ( param.userCostumeID != 0L )
			{
				CcostumeParam costumePara = CcostumeBox.Instance.GetParam(param.userCostumeID);
				if (costumePara != null)
				{
					workCostumeID = costumePara.costumeID;
				}
			}
			// room is false here, so only home greetings and plain motivation reactions qualify,
			// not the room variants.
			CreactionGet.GetReactionID( ref _reactionInfo, Cserver.GetMasterReactionAll(), param.charaID, lastGreetID, param.trust, param.motivation, motivation, DateTime.Now, false, IsTutorial(), workCostumeID );
		}

		_loadModel = true;
		// The same drawn array goes to the model loader and, when a record exists, into that
		// record.
		int[]		reaction = _reactionInfo.GetLotteryReactionArray( true );
		_motionResMgr.Load(0, workCharaID, _flowMgr.GetFlow(),reaction,CmenuStatus.model,false,true );

		if ( rec != null )
		{
			rec.SettingReactionInfo( workCharaID, reaction, true );
		}

		// Stored for the next LoadFile comparison and for EndFlowProc.
		CmenuStatus.dispHomeCharaId = workCharaID;
		CmenuStatus.dispHomeCostumeId = workCostumeID;

		return;
	}

	/// <summary>
	/// Called from Begin. It clears scenario status and either leaves for the login bonus or starts
	/// the home states and wires the inputs.
	/// </summary>
	private void Setting()
	{
		CscenarioStatus.Clear();

		if ( _dispLoginBonus )
		{
			// The login bonus path returns before any input is wired.
			EndProc( eFlowList.login_bonus, 0f, 0.25f, true );
			SetState( eState.loginBonus );
			return;
		}
		else
		{
			// Starts the banner, telop and purchase-resume chain that Run steps.
			_serverState = eServerState.bannerStart;
			FadeIn( 0.25f );

			if ( CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null )
			{
				// When friend points were earned outside a tutorial, master text 335 is formatted
				// with the co-op count and the point total and queued as a dialog. friendStartDlg
				// then waits for the fade before showing it.
				if ( CmenuStatus.homeResponse.mainData.totalFriendPoint > 0 && IsTutorial() == false )
				{
					string strDlg = Cserver.GetMasterTextText( 335 );
					strDlg = string.Format( strDlg, CmenuStatus.homeResponse.mainData.totalCoopNum.ToString(), CmenuStatus.homeResponse.mainData.totalFriendPoint.ToString() );
					ClearDialogInfo();
					RequestDialog( CguiCoDlgConv.eTitle.confirm, strDlg, new sDlgConvBtnInfo[]{ new sDlgConvBtnInfo(0, CguiGaBtnDlg.eTexture.close, CguiGaBtnDlg.eTexture.pink, true) } );	//「友達ポイントをもらいました」
					SetState( eState.friendStartDlg );
				}
				else
				{
					SetState( eState.idle );
				}
			}
			else
			{
				SetState( eState.idle );
			}
		}

		_stateMgr[(int)eStateType.home].SetState( (int)0, false );
		SetInput( _input[(int)eInput.menu] );
		SetScrollInput( _input[(int)eInput.scroll] );
		_stateMgr[(int)eStateType.home].SetGuiInput( (int)eGui.home_left, _input[(int)eInput.menu] );
		_stateMgr[(int)eStateType.home].SetGuiInput( (int)eGui.home_center, _input[(int)eInput.menu] );
		_stateMgr[(int)eStateType.home].SetGuiInput( (int)eGui.home_right, _input[(int)eInput.menu] );
		// Only the capture pad at index 0 is bound, to the character input.
		if ( _charaBlockPad != null )
		{
			_charaBlockPad[(int)eCharaBlockPad.capture].SetEventSystem( _input[(int)eInput.chara] );
		}
		CguiHoDspHomeCenter	guiCenter = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_center) as CguiHoDspHomeCenter;
		guiCenter.SetMulti( !IsOnlyFirstGate() );
		guiCenter.SetMulti( false );

		return;
	}

	/// <summary>
	/// Resets the timer and the wait counter so each state starts fresh.
	/// </summary>
	private void SetState( eState state )
	{
		_timer = 0f;
		_state = state;
		_wait = 0;
	}

	/// <summary>
	/// Called every frame from Run. It waits until every banner with a non-zero resource reports
	/// IsEnd, then builds a sprite array with null for banners that have no resource. The array
	/// goes to the right GUI once. While _bannerInfo is null or empty, it keeps polling.
	/// </summary>
	private void	BannerSpriteSetting()
	{
		if ( _bannerSetEnd ) return;

		Sprite[]	spriteBanner = null;
		if (_bannerInfo != null && _bannerInfo.Length > 0)
		{
			bool	ok = true;
			for (int i = 0; i < _bannerInfo.Length; ++i)
			{
				if (_bannerInfo[i].res_banner != 0 && CresourceManager.Instance.IsEnd(_bannerInfo[i].res_banner, false) == false )
				{
					ok = false;
					break;
				}
			}
			if (ok)
			{
				spriteBanner = new Sprite[_bannerInfo.Length];
				for (int i = 0; i < _bannerInfo.Length; ++i)
				{
					if (_bannerInfo[i].res_banner != 0)
					{
						spriteBanner[i] = CresourceManager.Instance.GetAsset(_bannerInfo[i].res_banner) as Sprite;
					}
				}
				CguiHoDspHomeRight guiRight = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_right) as CguiHoDspHomeRight; 
				guiRight.SetBannerTex(spriteBanner);

				_bannerSetEnd = true;
			}
		}
	}

	/// <summary>
	/// Creates _reactionInfo here because LoadFile passes it by ref to GetReactionID.
	/// </summary>
	protected override void Init()
	{
		_flowMgr.AttachFlow( eFlowList.home, this );

		_requestServerLoopNum = 1;
		_dispLoginBonus = false;
		_reactionInfo = new CreactionInfo();
		return;
	}

	/// <summary>
	/// Releases the banner resources that Run started loading, then terms the motion manager.
	/// Nothing is released on the login bonus path.
	/// </summary>
	protected override void UnloadFile()
	{
		if ( _dispLoginBonus )	return;
		if ( CresourceManager.Instance != null )
		{
			if ( _bannerInfo != null && _bannerInfo.Length > 0 )
			{
				for ( int loop=0; loop<_bannerInfo.Length; loop++ )
				{
					if ( _bannerInfo[loop].res_banner != 0 )
					{
						CresourceManager.Instance.Unload( _bannerInfo[loop].res_banner, true );
					}
				}
			}
		}
		_motionResMgr.Term();
		return;
	}

	protected override void Term()
	{
		// The model is kept when the next flow is chara_room so that flow can reuse
		// CmenuStatus.model. Otherwise it is destroyed here.
		if ( NextFlowNo != eFlowList.chara_room )
		{
			if ( CmenuStatus.model != null )
			{
				Destroy( CmenuStatus.model.gameObject );
				CmenuStatus.model = null;
			}
		}
		_flowMgr.DetachFlow( eFlowList.home, false );
		return;
	}
	
	protected override void Begin()
	{
		Setting();
		return;
	}
	
	protected override void Run()
	{
		float	timeUpdate = Ctime.GetUpdate();
		// Pause only stops _timer. The states below still run.
		if (_flowPause)
		{
			timeUpdate = 0f;
		}

		// One step per frame while no request is pending. Each step sends the next request and
		// advances, so it waits for the previous response. The order is bannerStart, banner,
		// telop, gold, then non.
		if ( IsEndServer() && _dispLoginBonus == false )
		{
			switch( _serverState )
			{
				case eServerState.bannerStart:
					Cserver.RequestHomeBannerList();
					_serverState = eServerState.banner;
					break;

				case eServerState.banner:
					// For each banner, only the first resourceId of its master entry is used.
					// Loading starts here and BannerSpriteSetting polls for completion. Banners
					// with no master entry keep urlId 0 and res_banner 0.
					if ( Cserver.homeResponse.bannerData != null && Cserver.homeResponse.bannerData.Count > 0 )
					{
						_bannerInfo = new sBannerInfo[Cserver.homeResponse.bannerData.Count];
						for (int loop = 0; loop < _bannerInfo.Length; loop++)
						{
							_bannerInfo[loop] = new sBannerInfo();
							BannerMasterData	master = Cserver.GetMasterBanner( Cserver.homeResponse.bannerData[loop].bannerId );
							if ( master != null )
							{
								_bannerInfo[loop].urlId = master.urlId;
								if ( master.resourceId != null && 0 < master.resourceId.Length )
								{
									_bannerInfo[loop].res_banner = (int)master.resourceId[0];
									if ( _bannerInfo[loop].res_banner != 0 )
									{
										CresourceManager.Instance.Load( _bannerInfo[loop].res_banner, true, true, -1 );
									}
								}
							}
						}
					}
					Cserver.RequestHomeTelopList( 1, CmenuStatus.telopVersion );
					_serverState = eServerState.telop;
					break;

				case eServerState.telop:
					SetTelopID( Cserver.eTelopDisplayID.home );
					CiapManager.Instance.ResumeCheck();
					_serverState = eServerState.gold;
					break;

				// The chain ends only after the purchase resume check reports it is finished.
				case eServerState.gold:
					if ( CiapManager.Instance.IsEndResumeCheck() )
					{
						_serverState = eServerState.non;
					}
					break;
			}
		}

		BannerSpriteSetting();

		Cwork	guiWork = null;
		CguiHoDspHomeRight	guiRight = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_right) as CguiHoDspHomeRight; 
		CguiHoDspHomeLeft	guiLeft = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_left) as CguiHoDspHomeLeft;
		// The model accepts touches only on master layer 0 with no pending server work.
		_motionResMgr.SetTouchEnable( (GetCurrentMasterLayer() == 0 && IsEndServer()) );

		switch( _state )
		{
			case eState.friendStartDlg:
				// After fade-in ends, the first frame only sets _wait. Later frames wait for
				// IsEndDialog(2) and then open the dialog.
				if ( CfadeManager.Instance.IsFadeIn() == false )
				{
					if ( _wait == 0 )
					{
						_wait = 1;
					}
					else
					{
						if ( IsEndDialog(2) )
						{
							StartDialog( -900f );
							SetState( eState.friendDlg );
						}
					}
				}
				break;

			case eState.friendDlg:
				if ( IsEndDialog() )
				{
					SetState( eState.idle );
				}
				break;

			case eState.multiWarning:
				if ( IsEndDialog() )
				{
					SetState( eState.idle );
				}
				break;

			case eState.idle:
				if ( CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.loginBonusData != null && CmenuStatus.homeResponse.loginBonusData.Count > 0 )
				{
					// With login bonus data present, the HOME tutorial finished and no tutorial
					// ID, the flow leaves for the login bonus. State non stops idle handling on
					// later frames.
					if ( CuserStatus.GetUserData().tutorialFinishFlag != null && CuserStatus.GetUserData().tutorialFinishFlag.Length > 0 && CuserStatus.GetUserData().tutorialFinishFlag[(int)CuserData.eFinishTutorial.HOME] && GetTutorialID() == 0 )
					{
						EndProc( eFlowList.login_bonus, 0.55f, 0.25f, true );
						SetState( eState.non );
					}
				}

				if ( _charaDirPad != null )
				{
					_charaDirPad.SetBtnEnable( (GetCurrentMasterLayer() == 0) );

					if ( _charaDirPad.GetButtonState() == eButtonState.select )
					{
						bool	tripleTap = false;
						// tripleTap takes the return value of ChangeButtonState.
						if ( _charaDirPad.ChangeButtonState( eButtonState.select ) )
						{
							tripleTap = true;
						}
						Vector2	pos = new Vector2();
						pos.x = _charaDirPad.GetTouchPosition().x;
						pos.y = _charaDirPad.GetTouchPosition().y;
						// Scales the touch to a fraction and shrinks it by 0.95. For example, x =
						// 160 gives 0.5 × 0.95 = 0.475.
						pos.x = (pos.x/320.0f)*0.95f;
						pos.y = (pos.y/568.0f)*0.95f;
						_motionResMgr.SetCharaDir( 0, pos, true, true, tripleTap );
					}
				}

				if ( _charaBlockPad != null )
				{
					_charaBlockPad[(int)eCharaBlockPad.capture].SetBtnEnable( guiRight.IsDspCapture() );
				}

				// Buttons are polled only with no pending server work. The left GUI is checked
				// first, the center only when the left reports -1, and the right only when both
				// report -1, so at most one press is handled per frame.
				if ( IsEndServer() )
				{
					CguiHoDspHomeCenter	guiCenter = _stateMgr[(int)eStateType.home].GetGui((int)eGui.home_center) as CguiHoDspHomeCenter; 
					eFlowList	next = eFlowList.non;
					int	pushNo = -1;
					//guiLeft
					pushNo = guiLeft.GetPushBtn();
					switch( pushNo )
					{
						case 0:		//プレゼント
							_coverBase[(int)eCover.present].Open();
							SetState( eState.present );
							//チュートリアル
							SetTutorialCommand( CtutorialCtrl.eCommand.present_open, true, 0f );
							break;
						case 1:		//運営からのお知らせ
							if ( _coverBase[(int)eCover.webview].IsEnd() )
							{
								CwebViewManager	webview = _coverBase[(int)eCover.webview] as CwebViewManager;
								webview.SetUrlId( 1 );	//文言URLID情報
								_coverBase[(int)eCover.webview].Open();
								if ( CmenuStatus.homeResponse != null && CmenuStatus.homeResponse.mainData != null )
								{
									CsaveData.infoVersion = CmenuStatus.homeResponse.mainData.infoVersion;
									CsaveData.Save();
								}
								guiLeft.SetUpdateIcn( 1, false );
							}
							break;
						case 2:		//作戦室
							guiWork = _coverBase[(int)eCover.work] as Cwork;
							if ( guiWork != null )
							{
								guiWork.SetType( Cwork.eType.work );
								guiWork.Open();
								SetState( eState.work );
							}
							break;
						case 3:		//訓練室
							guiWork = _coverBase[(int)eCover.work] as Cwork;
							if ( guiWork != null )
							{
								guiWork.SetType( Cwork.eType.training );
								guiWork.Open();
								SetState( eState.training );
							}
							break;
					}

					// next stays non for left-GUI presses, which open covers instead of leaving
					// the flow.
					if ( pushNo == -1 )
					{
						//guiCenter
						pushNo = guiCenter.GetPushBtn();
						switch( pushNo )
						{
							case 0:		//イベント
								next = eFlowList.ikesu_top;
								break;
							case 1:		//ストーリー
								next = eFlowList.event_select;
								break;
							case 2:		//ミッション
								next = eFlowList.select;
								break;
						}
					}

					if ( pushNo == -1 )
					{
						//guiRight
						pushNo = guiRight.GetPushBtn();
						switch( pushNo )
						{
							case 0:		//バナーボタン
							{
								if ( _coverBase[(int)eCover.webview].IsEnd() )
								{
									int	bannerIdx = guiRight.GetBannerIdx();
									// The index is used as given, once a banner list exists and
									// the index is not -1.
									if ( bannerIdx != -1 && _bannerInfo != null && _bannerInfo.Length > 0 )
									{
										CwebViewManager	webview = _coverBase[(int)eCover.webview] as CwebViewManager;
										webview.SetUrlId( _bannerInfo[bannerIdx].urlId );	//文言URLID情報
										_coverBase[(int)eCover.webview].Open();
									}
								}
								break;
							}
							case 1:		//よみもの
								next = eFlowList.home_menu;
								break;
							case 2:		//お買いもの(タイトルに戻る)
								break;
							case 3:		//部室
								next = eFlowList.chara_room;
								break;
							case 4:
								ClobiManager.officialCommunityHandler();
								break;
							case 5:		//サポート センター
							case 6:
								if ( _coverBase[(int)eCover.webview].IsEnd() )
								{
									CwebViewManager	webview = _coverBase[(int)eCover.webview] as CwebViewManager;
									long	webViewID = 10002;	//"プライバシーポリシー"URLID情報
									if ( pushNo == 6 )
									{
										webViewID = 10001;	//"お問い合わせ"URLID情報
									}
									webview.SetUrlId( webViewID );
									_coverBase[(int)eCover.webview].Open();
								}
								break;
						}
					}

					// Any handled press, including ones that change nothing, plays the same sound.
					if ( pushNo != -1 )
					{
						((CsoundManager)CsoundManagerCri.Instance).Play( 97, false, 0f, 8, 0, 5 );
					}

					// Only center and right presses set next. Those end the flow and park the
					// state at end.
					if ( next != eFlowList.non )
					{
						EndProc( next, 0f, 0.25f, true );
						SetState( eState.end );
					}
				}
				break;

			case eState.present:
				Cpresent	presentGui = _coverBase[(int)eCover.present] as Cpresent;
				// GetPresentNum returns -1 when the count should stay as it is.
				if ( _coverBase[(int)eCover.present].IsEnd() )
				{
					int	num = presentGui.GetPresentNum();
					if ( num != -1 )
					{
						_presentNum = num;
						guiLeft.SetPresentNum( _presentNum );
					}
					SetState( eState.idle );
					SetTutorialClosePresent();
				}
				break;

			case eState.work:
			case eState.training:
				// Work and training share one cover. Work updates icon slot 2 and training updates
				// slot 3. Received rewards are added to the present count and then reset so they
				// are not added twice. For example, 3 presents plus 2 received gives 5.
				if ( _coverBase[(int)eCover.work].IsEnd() )
				{
					guiWork = _coverBase[(int)eCover.work] as Cwork;
					if ( _state == eState.work )
					{
						guiLeft.SetUpdateIcn( 2, guiWork.IsUpdateIcon() );
					}
					else
					{
						guiLeft.SetUpdateIcn( 3, guiWork.IsUpdateIcon() );
					}

					_presentNum += guiWork.GetReceiveCount();
					guiWork.ResetReceiveCount();

					guiLeft.SetPresentNum( _presentNum );
					SetState( eState.idle );
				}
				break;

			case eState.loginBonus:
				// Reached from Setting. EndProc to the login bonus flow is issued here once, and
				// then the state moves to end.
				EndProc( eFlowList.login_bonus, 0f, 0.25f, true );
				SetState( eState.end );
				break;

			case eState.end:
				break;
		}

		_timer += timeUpdate;
		return;
	}
	
	protected override void LateRun()
	{
		return;
	}
	
	protected override void CalcGui()
	{
		return;
	}
	
	/// <summary>
	/// Disables all inputs, reports the touch count when the shown character is owned, and passes
	/// the model to CmenuStatus if one was loaded. Unless the next flow is chara_room, it clears
	/// the displayed IDs.
	/// </summary>
	protected override void EndFlowProc()
	{
		for ( int loop=0; loop<_input.Length; loop++ )
		{
			_input[loop].Enabled = false;
		}
		if ( CcharaBox.Instance.CheckChara( CmenuStatus.dispHomeCharaId ) != 0L )
		{
			if ( _motionResMgr != null && 0<_motionResMgr.GetTouchCount() )
			{
				Cserver.RequestStudentReactionTimes( CmenuStatus.dispHomeCharaId, _motionResMgr.GetTouchCount() );
			}
		}

		if( _loadModel )
		{
			CmenuStatus.model = _motionResMgr.GetModel( 0 );
		}

		if ( NextFlowNo != eFlowList.chara_room )
		{
			// With no model loaded, the costume is unloaded here, because Term will have no model
			// to destroy.
			if ( _loadModel == false )
			{
				CcostumeLoader.UnloadCostumeAtCostumeID( CmenuStatus.dispHomeCharaId, CmenuStatus.dispHomeCostumeId, eFlowList.non );
			}
			CmenuStatus.dispHomeCharaId = 0;
			CmenuStatus.dispHomeCostumeId = 0;
		}
		return;
	}
	
	protected override bool IsEndFlow()
	{
		return (IsEndServer() || _forcinFlowNext );
	}
}
