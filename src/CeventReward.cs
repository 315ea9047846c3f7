/*
 * Shows an event's reward list inside a tabbed, scrolling window. There is one tab per reward type
 * of the event. The caller first passes the event master with SetEventMasterData, then calls
 * SetTabNum and SetCount, and then calls Open. The master data for the current tab picks one of
 * two lists: point-threshold rows or ranking-band rows. RewardSetting pairs each master row with
 * the server's EventRewardData by id and fills the window rows. Run polls for tab changes,
 * requests the new tab's list from the server, waits in tab_wait until the reply arrives, and then
 * rebuilds the rows. Icons are released before each rebuild and on Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using prironor.ui;
using elrinex.entity;

public class CeventReward : CcoverBase
{
	//---------------------------------
	//--データ宣言
	//---------------------------------
	//状態
	private enum eState
	{
		non = -1,
		select,
		tab_wait,
		setting,
		end,
	}
	/// <summary>
	/// Starts at non in Init. Open sets it to select, and Close sets it to end, which makes IsEnd
	/// report true.
	/// </summary>
	private eState _state;
	//状態系統ID
	private enum eStateType
	{
		main,
	}

	//--------------
	//GUI
	//--------------
	//GUI系統
	private enum eGui
	{
		window,
		fade,
		num,
	}
	//GUI状態
	private enum eGuiState
	{
		select,
		end,
	}
	//--------------
	//入力
	//--------------
	//任意の入力系統
	private enum eInput
	{
		input,
		scroll,
	}

	/// <summary>
	/// Index of the selected tab. It indexes rewardType, rewardTypeName and eventRewardGroupId of
	/// the event master, and also _groupType.
	/// </summary>
	private int _tab;
	private int _tabNum;
	/// <summary>
	/// Progress value compared with each point row's threshold when marking reached rows.
	/// </summary>
	private int _count;
	/// <summary>
	/// Group type per tab, sized by SetTabNum. It is filled lazily for whichever tab
	/// MasterDataSetting runs on.
	/// </summary>
	private int[] _groupType;

	/// <summary>
	/// Server reward entries for the current tab. Rows are matched to master rows through
	/// eventRewardId.
	/// </summary>
	private List<EventRewardData> _EventRewardData;
	private EventMasterData _EventMasterData;
	private List<EventPointRewardMasterData> _PointMaster;
	private List<EventRankingRewardMasterData> _RankMaster;

	[SerializeField]
	private CbuttonCtrl _scrollPad;

	public CeventReward()
	{
	}


	public void SetEventMasterData( EventMasterData eventMaster )
	{
		_EventMasterData = eventMaster;
	}

	/// <summary>
	/// Call after SetEventMasterData. Otherwise MasterDataSetting returns at once and tab 0's group
	/// type stays 0.
	/// </summary>
	public void SetTabNum( int num )
	{
		_tabNum = num;

		_groupType = new int[num];

		MasterDataSetting();
	}

	/// <summary>
	/// Only count is kept; rank is not stored.
	/// </summary>
	public void SetCount( int count, int rank )
	{
		_count = count;
	}

	public int GetTab()
	{
		return	_tab;
	}

	/// <summary>
	/// Reads _groupType, so SetTabNum must have been called first.
	/// </summary>
	public int GetGroupType()
	{
		return	_groupType[_tab];
	}

	public override bool IsEnd()
	{
		return ( _state == eState.end );
	}

	/// <summary>
	/// Tab labels come from rewardTypeName, read in step with rewardType. It must be at least as
	/// long as rewardType. Nothing is built when the server response holds no reward data.
	/// </summary>
	public override void Open()
	{
		_stateMgr[ ( int )eStateType.main ].SetState( ( int )eGuiState.select, false );

		_scrollPad.SetBtnEnable( true );

		SetState( eState.select );

		if( Cserver.eventResponse != null && Cserver.eventResponse.eventRewardData != null )
		{
			CguiIEWrewardSet iewReward = ( ( _stateMgr[ ( int )eStateType.main ].GetGui( 0 ) as CguiParent ).GetChild( 0 ) as CguiIEWrewardSet );

			CguiIEWwindowUp	up = iewReward.GetTab();

			_EventRewardData = new List<EventRewardData>( Cserver.eventResponse.eventRewardData );

			up.InitSetTabNum( _tabNum );

			int mm = 0;

			for( int ii=0; ii<_EventMasterData.rewardType.Length; ii++ )
			{
				up.SetTabStr( ii, _EventMasterData.rewardTypeName[ ii ] );

				mm++;
			}

			// Passes true because no icons from this window have been loaded yet.
			RewardSetting( true );
		}
	}

	public override void Close()
	{
		// Releases icons first, while _EventRewardData still holds the list whose icons were
		// loaded.
		UnloadFile();

		_stateMgr[ ( int )eStateType.main ].SetState( ( int )eGuiState.end, false );

		_scrollPad.SetBtnEnable( false );

		SetState( eState.end );
	}

	//-----------------------------------------------
	//[CbaseCtrl]オーバーライド関数.
	//-----------------------------------------------

	void MasterDataSetting()
	{
		if( _EventMasterData == null )
		{
			return;
		}

		switch( _EventMasterData.rewardType[ _tab ] )
		{
		case (int)Cdefine.EVENT_REWARD_TYPE.COUNT:
		case (int)Cdefine.EVENT_REWARD_TYPE.USER_POINT_RESULT:
			_PointMaster	 = Cserver.GGetMasterEventPointRewardGroup( _EventMasterData.eventRewardGroupId[ _tab ] );
			_PointMaster.RemoveAll( a => ( a.dispFlag == false ) );
			_PointMaster.Sort( ( a, b ) => ( a.orderNo - b.orderNo ) );
			_groupType[ _tab ] = (int)Cdefine.EVENT_REWARD_GROUP_TYPE.REWARD_POINT;
			break;
		case (int)Cdefine.EVENT_REWARD_TYPE.RANK:
			_RankMaster		= Cserver.GetMasterEventRankingRewardGroup( _EventMasterData.eventRewardGroupId[ _tab ] );
			_RankMaster.Sort( ( a, b ) => ( a.orderNo - b.orderNo ) );
			_groupType[ _tab ] = (int)Cdefine.EVENT_REWARD_GROUP_TYPE.REWARD_POINT;
			break;
		default:
			_PointMaster	 = Cserver.GGetMasterEventPointRewardGroup( _EventMasterData.eventRewardGroupId[ _tab ] );
			_PointMaster.RemoveAll( a => ( a.dispFlag == false ) );
			_PointMaster.Sort( ( a, b ) => ( a.orderNo - b.orderNo ) );
			_groupType[ _tab ] = (int)Cdefine.EVENT_REWARD_GROUP_TYPE.REWARD_POINT;
			break;
		}
	}

	/// <summary>
	/// Rebuilds every window row for the current tab. Both lists are cleared and reloaded, so only
	/// one branch below runs. With notUnload false, icons of the current list are released first;
	/// the shown callers all pass true.
	/// </summary>
	void RewardSetting( bool notUnload = false )
	{
		int ii;
		if( notUnload == false )
		{
			// Releases the icons of the current list. Each entry must hold at least one
			// rewardData.
			for( ii=0; ii<_EventRewardData.Count; ii++ )
			{
				CmenuUtility.UnloadRewardDataIcon( _EventRewardData[ ii ].rewardData[ 0 ] );
			}
		}

		_PointMaster	= null;
		_RankMaster		= null;

		MasterDataSetting();

		CguiIEWrewardSet iewRet = ( ( _stateMgr[ ( int )eStateType.main ].GetGui( 0 ) as CguiParent ).GetChild(0) as CguiIEWrewardSet );

		if( _PointMaster != null )
		{
			iewRet.InitSetObjectNum( _PointMaster.Count );

			for( ii=0; ii<_PointMaster.Count; ii++ )
			{
				// A master row with no matching server entry, or one with an empty rewardData,
				// leaves its slot unfilled.
				EventRewardData data =	_EventRewardData.Find( a => a.eventRewardId == _PointMaster[ ii ].id );

				if( data != null && data.rewardData.Count > 0 )
				{
					bool	pointFlag = false;

					// For most types, pointFlag marks every row whose threshold the count has
					// reached. For USER_RANK_RESULT, only the single current row is marked with
					// SetNow instead. Example with thresholds 10, 20, 30 and count 25: row 1
					// qualifies because 25 >= 20 and 25 < 30. With count 35 the last row
					// qualifies.
					if( _count >= _PointMaster[ ii ].point )
					{
						if( _EventMasterData.rewardType[ _tab ] == (int)Cdefine.EVENT_REWARD_TYPE.USER_RANK_RESULT )
						{
							if( ( _PointMaster.Count - 1 ) <= ii )
							{
								iewRet.SetNow( ii );
							}
							else
							{
								if( _count < ( _PointMaster[ ii + 1 ].point ) )
								{
									iewRet.SetNow( ii );
								}
							}
						}
						else
						{
							pointFlag = true;
						}
					}

					CguiCoIcnAll.eIconType icType = CguiCoIcnAll.eIconType.non;

					int	type		= CmenuUtility.GetRewardDataType( data.rewardData[ 0 ] );
					int	starNum		= 0;
					int	num			= CmenuUtility.GetRewardDataNum( data.rewardData[ 0 ] );
					long masterId	= CmenuUtility.GetRewardDataMasterId( data.rewardData[ 0 ] );

					// icType is used only to decide whether a star count is fetched. The direct
					// casts rely on REWARD_DATA_TYPE and eIconType sharing numbering.
					switch( type )
					{
					case (int)Cdefine.REWARD_DATA_TYPE.GOD:
						icType = (CguiCoIcnAll.eIconType)type;	//結合前提
						break;
					case (int)Cdefine.REWARD_DATA_TYPE.YEN:
						icType = CguiCoIcnAll.eIconType.gem;
						break;
					case (int)Cdefine.REWARD_DATA_TYPE.MEDAL:
						icType = CguiCoIcnAll.eIconType.gift;
						break;
					default:
						icType = (CguiCoIcnAll.eIconType)type;	//結合前提
						break;
					}
					string title	= string.Empty;
					string disc		= string.Empty;

					// Any other dispType leaves title and description empty. The description is a
					// format template: {0} is the event title and {1} is the row's point
					// threshold.
					switch( _PointMaster[ ii ].dispType )
					{
					case (int)Cdefine.EVENT_REWARD_DISP_TYPE.NORMAL:
						title	= _PointMaster[ ii ].name;
						disc	= _PointMaster[ ii ].description;
						break;
					case (int)Cdefine.EVENT_REWARD_DISP_TYPE.CHARACTER_NUM:
						// Built before num can be zeroed below, so the title always shows the real
						// quantity.
						title	= CmenuUtility.GetRewardDataName( data.rewardData[ 0 ] ) + " " + Cserver.GetMasterTextText( 177 ) + " " + num;
						disc	= string.Format( _PointMaster[ ii ].description, _EventMasterData.title, _PointMaster[ ii ].point );
						break;
					case (int)Cdefine.EVENT_REWARD_DISP_TYPE.USE_CHARACTER_NAME:
						title	= CmenuUtility.GetRewardDataName( data.rewardData[ 0 ] );
						disc	= string.Format( _PointMaster[ ii ].description, _EventMasterData.title, _PointMaster[ ii ].point );
						break;
					}

					// Entries that carry yen pass a quantity of 0 to the row.
					if( data.rewardData[ 0 ].yen > 0 )
					{
						num = 0;
					}

					// The trailing -1, -1 stand for the ranking bounds, which point rows do not
					// have.
					iewRet.SetInfo( ii, _PointMaster[ ii ].point , num, CmenuUtility.GetRewardDataIcon( data.rewardData[ 0 ], true ), masterId, pointFlag, title, disc, -1, -1 );

					if( icType == CguiCoIcnAll.eIconType.god )
					{
						starNum	= CmenuUtility.GetRewardDataStarNum( data.rewardData[ 0 ] );
					}
					iewRet.SetIconParam( ii, starNum, type );
					// The icon load is started after the row is set up. Run later pushes the icon
					// onto the row every frame.
					CmenuUtility.LoadRewardDataIcon( data.rewardData[ 0 ], true );
				}
			}

			iewRet.SetSize();
		}
		else if( _RankMaster != null )
		{
			iewRet.InitSetObjectNum( _RankMaster.Count );

			for( ii=0; ii<_RankMaster.Count; ii++ )
			{
				EventRewardData data =	_EventRewardData.Find( a => a.eventRewardId == _RankMaster[ ii ].id );

				if( data != null && data.rewardData.Count > 0 )
				{
					CguiCoIcnAll.eIconType icType = CguiCoIcnAll.eIconType.non;

					bool	pointFlag = false;

					int	type		= CmenuUtility.GetRewardDataType( data.rewardData[ 0 ] );
					int	starNum		= 0;
					int	num			= CmenuUtility.GetRewardDataNum( data.rewardData[ 0 ] );
					long masterId	= CmenuUtility.GetRewardDataMasterId( data.rewardData[ 0 ] );

					switch( type )
					{
					case (int)Cdefine.REWARD_DATA_TYPE.GOD:
						icType = (CguiCoIcnAll.eIconType)type;	//結合前提
						break;
					case (int)Cdefine.REWARD_DATA_TYPE.YEN:
						icType = CguiCoIcnAll.eIconType.gem;
						break;
					case (int)Cdefine.REWARD_DATA_TYPE.MEDAL:
						icType = CguiCoIcnAll.eIconType.gift;
						break;
					default:
						icType = (CguiCoIcnAll.eIconType)type;	//結合前提
						break;
					}
					string title	= string.Empty;
					string disc		= string.Empty;

					switch( _RankMaster[ ii ].dispType )
					{
					case (int)Cdefine.EVENT_REWARD_DISP_TYPE.NORMAL:
						title	= _RankMaster[ ii ].name;
						disc	= _RankMaster[ ii ].description;
						break;
					case (int)Cdefine.EVENT_REWARD_DISP_TYPE.CHARACTER_NUM:
						title	= CmenuUtility.GetRewardDataName( data.rewardData[ 0 ] ) + " " + Cserver.GetMasterTextText( 177 ) + " " + num;
						// In ranking rows, the template's {0} and {1} are the band's rankingMin
						// and rankingMax.
						disc	= string.Format( _RankMaster[ ii ].description, _RankMaster[ ii ].rankingMin, _RankMaster[ ii ].rankingMax );
						break;
					case (int)Cdefine.EVENT_REWARD_DISP_TYPE.USE_CHARACTER_NAME:
						title	= CmenuUtility.GetRewardDataName( data.rewardData[ 0 ] );
						disc	= string.Format( _RankMaster[ ii ].description, _RankMaster[ ii ].rankingMin, _RankMaster[ ii ].rankingMax );
						break;
					}

					if( data.rewardData[ 0 ].yen > 0 )
					{
						num = 0;
					}

					// Point is -1 and pointFlag stays false, so ranking rows are never marked as
					// reached.
					iewRet.SetInfo( ii, -1, num, CmenuUtility.GetRewardDataIcon( data.rewardData[ 0 ], true ), masterId, pointFlag, title, disc, _RankMaster[ ii ].rankingMin, _RankMaster[ ii ].rankingMax );

					if( icType == CguiCoIcnAll.eIconType.god )
					{
						starNum	= CmenuUtility.GetRewardDataStarNum( data.rewardData[ 0 ] );
					}
					iewRet.SetIconParam( ii, starNum, type );
					CmenuUtility.LoadRewardDataIcon( data.rewardData[ 0 ], true );
				}
			}

			iewRet.SetSize();
		}

		// USER_RANK_RESULT scrolls to the row set by SetNow; other types just refresh the rows.
		if( _EventMasterData.rewardType[ _tab ] == (int)Cdefine.EVENT_REWARD_TYPE.USER_RANK_RESULT )
		{
			iewRet.SetOffsetNowReward();
		}
		else
		{
			iewRet.UpdateInfo();
		}
	}

	protected override void LoadFile()
	{
	}

	/// <summary>
	/// Releases the first reward's icon of each entry, matching the single icon loaded per row in
	/// RewardSetting.
	/// </summary>
	protected override void UnloadFile()
	{
		if( _EventRewardData != null )
		{
			for( int ii=0; ii<_EventRewardData.Count; ii++ )
			{
				CmenuUtility.UnloadRewardDataIcon( _EventRewardData[ ii ].rewardData[ 0 ] );
			}
		}
	}

	//ステートセット
	void SetState( eState state )
	{
		_state = state;
	}

	/// <summary>
	/// Called once from Begin. It hands the scroll pad to the window and sets the fade to 0.3
	/// seconds toward half-transparent black.
	/// </summary>
	void Setting()
	{
		SetState( eState.select );

		CguiIEWrewardSet iewVs = ( ( _stateMgr[ ( int )eStateType.main ].GetGui( 0 ) as CguiParent ).GetChild(0) as CguiIEWrewardSet );

		iewVs.SetScrollPad( _scrollPad );

		CfadeCtrl fade = ( _stateMgr[ ( int )eStateType.main ].GetGui( (int)eGui.fade ) as CfadeCtrl );

		fade.SetMaxTime( 0.3f );
		fade.SetFadeColor( new Color(0,0,0,0.5f) );
	}

	//対象ユーザ
	public override void	SetGuiInput( CmtUIEventSystem input )
	{
		_stateMgr[ ( int )eStateType.main ].SetGuiInput( (int)eGui.window, input );
	}

	//スクロール入力
	public override void	SetScrollInput( CmtUIEventSystem input )
	{
		_scrollPad.SetEventSystem( input );
	}

	//初期化
	protected override void Init()
	{
		_state		= eState.non;

		// The pad stays disabled until Open enables it.
		_scrollPad.SetBtnEnable( false );
	}

	//破棄
	protected override void Term()
	{
	}

	//初回
	protected override void	Begin()
	{
		Setting();
	}

	protected override void Run()
	{
		CguiIEWrewardSet iewRet = ( ( _stateMgr[ ( int )eStateType.main ].GetGui( 0 ) as CguiParent ).GetChild(0) as CguiIEWrewardSet );

		switch( _state )
		{
		case eState.select:		//選択

			int low = iewRet.GetPushLowerBtn();
			// Either a lower-button press (index 0 or more) or Escape confirmed by IsEndDialog
			// leaves the screen.
			if( low >= 0 || ( Input.GetKeyDown(KeyCode.Escape) == true && IsEndDialog( ( int )eState.end ) ) )
			{
				//一つ戻る
				Close();
				SetState( eState.end );
			}
			int tab = iewRet.GetTab().GetSelectTabIdx();

			if( tab >= 0 )
			{
				// Reselecting the current tab does nothing. A new tab first runs MasterDataSetting
				// so that _groupType[tab] is filled before it is sent with the list request.
				if( _tab != tab )
				{
					_tab = tab;

					MasterDataSetting();

					Cserver.RequestEventRewardList( _EventMasterData.id, _groupType[ tab ], tab );

					SetState( eState.tab_wait );
				}
			}

			break;

		case eState.tab_wait:
			// Rows are rebuilt only after IsEndServer reports the requested list has arrived.
			// Until then the old rows stay on screen.
			if( IsEndServer() == true )
			{
				// The old icons are unloaded from the previous list before it is replaced.
				UnloadFile();

				_EventRewardData = new List<EventRewardData>( Cserver.eventResponse.eventRewardData );

				RewardSetting( true );

				SetState( eState.select );
			}
			break;

		case eState.setting:
			break;

		case eState.end:
			break;
		}

		// Icon and element are re-applied to every matched row each frame while the screen is
		// open. This keeps the rows in step with what GetRewardDataIcon returns after the loads
		// RewardSetting started.
		if( _state != eState.end )
		{
			//進捗カードセット
			if( _EventRewardData != null )
			{
				if( _PointMaster != null || _RankMaster != null )
				{
					if( _PointMaster != null )
					{
						for( int ii=0; ii<_PointMaster.Count; ii++ )
						{
							EventRewardData data =	_EventRewardData.Find( a => a.eventRewardId == _PointMaster[ ii ].id );

							if( data != null && data.rewardData.Count > 0 )
							{
								iewRet.SetMainIcon( ii, CmenuUtility.GetRewardDataIcon( data.rewardData[ 0 ], true ) );

								iewRet.SetElement( ii, CmenuUtility.GetRewardDataElement( data.rewardData[ 0 ] ) );
							}
						}
					}
					else if( _RankMaster != null )
					{
						for( int ii=0; ii<_RankMaster.Count; ii++ )
						{
							EventRewardData data =	_EventRewardData.Find( a => a.eventRewardId == _RankMaster[ ii ].id );

							if( data != null && data.rewardData.Count > 0 )
							{
								iewRet.SetMainIcon( ii, CmenuUtility.GetRewardDataIcon( data.rewardData[ 0 ], true ) );

								iewRet.SetElement( ii, CmenuUtility.GetRewardDataElement( data.rewardData[ 0 ] ) );
							}
						}
					}
				}
			}
		}
	}
}
