/*
 * Sends the end-of-game result to the server and then leaves for the next screen. On Begin it
 * saves data and sets up the tutorial. In request step 0 it gathers the outcome, achieved mission
 * IDs, can counts by enemy group and achievement entries from the static game state. It sends them
 * by one of three server calls: multiplayer host, multiplayer guest or solo. Run then hands
 * control to the home flow (multiplayer guest) or the ikesu flow (anyone else) once, and Term
 * clears bunMaxStep and detaches the flow.
 */
using System.Collections.Generic;

public class CresultReq : CflowBase
{
	/// <summary>
	/// Exit state used by Run: 0 after Init, 1 when the exit may be issued, 2 after EndProc has
	/// been called, so the exit is never requested twice.
	/// </summary>
	private byte _wait = 0;

	public CresultReq(){}

	/// <summary>
	/// A mission counts only if it is achieved and the game was a success, so a failed game reports
	/// no missions.
	/// </summary>
	bool IsAchieveMission(int missionID)
	{
		return CmissionManager.IsAchieve( missionID ) && CgameStatus.success;
	}

	/// <summary>
	/// Saves the game data first, then switches the tutorial to request_only and starts its save,
	/// in that order.
	/// </summary>
	void Setting()
	{
		CgameSaveData.Save();

		SetTutorialCommand( CtutorialCtrl.eCommand.request_only, true );

		StartTutorialSave( true );
	}

	/// <summary>
	/// Registers this object as the result_req flow and restarts the exit state; the loop count of
	/// 1 matches the single request step handled in RequestServer.
	/// </summary>
	protected override void Init()
	{
		_requestServerLoopNum = 1;
		_flowMgr.AttachFlow( eFlowList.result_req, this );
		_wait = 0;
	}

	/// <summary>
	/// bunMaxStep is zeroed before the flow is detached, so the next game starts with no value left
	/// over from this one.
	/// </summary>
	protected override void Term()
	{
		CgameStatus.bunMaxStep = 0;
		_flowMgr.DetachFlow( eFlowList.result_req );
	}

	/// <summary>
	/// Only _requestServerIdx 0 is handled; any other index sends nothing.
	/// </summary>
	protected override void RequestServer()
	{
		switch( _requestServerIdx )
		{
		case 0:
			// Outcome code sent to the server: 1 on success, 2 otherwise.
			int res = 1;
			if( !CgameStatus.success ) res = 2;

			long[]	resultMissionIDs = null;
			int		resultMissionIDCount = 0;
			// The mission array stays null when the gate master is missing or no mission is
			// achieved; otherwise a counting pass sizes it exactly before a second pass fills it.
			elrinex.entity.GateMasterData gateMaster = Cserver.GetMasterGate( CgameStatus.gateID );
			if( gateMaster != null )
			{
				for( int i=0 ; i<gateMaster.missonId.Length ; i++ )
				{
					if( IsAchieveMission((int)gateMaster.missonId[i]) )
					{
						resultMissionIDCount++;
					}
				}

				// For example, missonId {10, 11, 12} with 10 and 12 achieved counts 2, then fills
				// {10, 12} in master order.
				if( 0 < resultMissionIDCount )
				{
					resultMissionIDs = new long[resultMissionIDCount];
					resultMissionIDCount = 0;

					for( int i=0 ; i<gateMaster.missonId.Length ; i++ )
					{
						if( IsAchieveMission((int)gateMaster.missonId[i]) )
						{
							resultMissionIDs[resultMissionIDCount] = gateMaster.missonId[i];
							resultMissionIDCount++;
						}
					}
				}
			}

			// キルカウント集計
			int zakoSilver		= 0;
			int zakoGold		= 0;
			int zakoReinbow		= 0;
			int zakoBlack		= 0;
			int bossGold		= 0;
			int bossReinbow		= 0;
			int bossBlack		= 0;
			int rareGold		= 0;
			int rareReinbow		= 0;
			int rareBlack		= 0;
			// Sums the can counts over indices 0 to 5. Silver from all four enemy types goes into
			// zakoSilver. Gold, rainbow and black from zako and target enemies share the zako
			// totals, while boss and rare keep their own.
			for( int i=0; i<6; i++ )
			{
				// 銀
				zakoSilver += CgameStatus.GetCanCount( eEnemyType.zako, i, eCan.silver );
				zakoSilver += CgameStatus.GetCanCount( eEnemyType.target, i, eCan.silver );
				zakoSilver += CgameStatus.GetCanCount( eEnemyType.boss, i, eCan.silver );
				zakoSilver += CgameStatus.GetCanCount( eEnemyType.rare, i, eCan.silver );

				// 金
				zakoGold += CgameStatus.GetCanCount( eEnemyType.zako, i, eCan.gold );
				zakoReinbow += CgameStatus.GetCanCount( eEnemyType.zako, i, eCan.rainbow );
				zakoBlack += CgameStatus.GetCanCount( eEnemyType.zako, i, eCan.black );
				zakoGold += CgameStatus.GetCanCount( eEnemyType.target, i, eCan.gold );
				zakoReinbow += CgameStatus.GetCanCount( eEnemyType.target, i, eCan.rainbow );
				zakoBlack += CgameStatus.GetCanCount( eEnemyType.target, i, eCan.black );
				bossGold += CgameStatus.GetCanCount( eEnemyType.boss, i, eCan.gold );
				bossReinbow += CgameStatus.GetCanCount( eEnemyType.boss, i, eCan.rainbow );
				bossBlack += CgameStatus.GetCanCount( eEnemyType.boss, i, eCan.black );
				rareGold += CgameStatus.GetCanCount( eEnemyType.rare, i, eCan.gold );
				rareReinbow += CgameStatus.GetCanCount( eEnemyType.rare, i, eCan.rainbow );
				rareBlack += CgameStatus.GetCanCount( eEnemyType.rare, i, eCan.black );
			}

			// One AchievementData per nonzero achievement. No entries are built at all when
			// CgameStatus.achievement is null, and the list is then sent empty.
			List<elrinex.entity.AchievementData> achievementList = new List<elrinex.entity.AchievementData>();
			elrinex.entity.AchievementData achievementData = null;

			// お供達成数
			int shotCount = 0;
			// サポート達成数
			int suppCount = 0;

			if( CgameStatus.achievement != null )
			{
				if( CgameStatus.shotAchievement != null )
				{
					// 味方の人数分
					for( int i=0; i<CgameStatus.shotAchievement.Length; i++ )
					{
						// In solo play, slots 0 to 2 always count. In multiplayer, and from slot 3
						// on, a slot counts only if it belongs to the current user, so each player
						// reports only their own characters.
						if( ( CmenuStatus.multi || 3 <= i ) && CgameStatus.userID[i] != CuserStatus.GetUserData().userID ) continue;
						if( CgameStatus.shotAchievement[i] <= 0 ) continue;

						achievementData = new elrinex.entity.AchievementData();
						achievementData.achievementType = 52; // 撃破達成 timingType_match_created + charaID_created + kind_api
						achievementData.thresholdCount = CgameStatus.shotAchievement[i];
						// Value is the character ID of the deck unit at the same slot index, so
						// the deck must have a unit for every counted slot.
						achievementData.value = CgameStatus.deck.units[i].cp.charaID;
						achievementList.Add( achievementData );

						shotCount += CgameStatus.shotAchievement[i];
					}
				}
				if( CgameStatus.supportAchievement != null )
				{
					// 味方の人数分
					for( int i=0; i<CgameStatus.supportAchievement.Length; i++ )
					{
						if( ( CmenuStatus.multi || 3 <= i ) && CgameStatus.userID[i] != CuserStatus.GetUserData().userID ) continue;
						if( CgameStatus.supportAchievement[i] <= 0 ) continue;

						achievementData = new elrinex.entity.AchievementData();
						achievementData.achievementType = 54; // サポートアタック達成 timingType_match_created + charaID_created + kind_api
						achievementData.thresholdCount = CgameStatus.supportAchievement[i];
						achievementData.value = CgameStatus.deck.units[i].cp.charaID;
						achievementList.Add( achievementData );

						suppCount += CgameStatus.supportAchievement[i];
					}
				}

				// Distance, speed, hit and combo bonus entries carry only the reached count and no
				// value, and each is added only when above zero.
				if( 0 < CgameStatus.achievement[(int)eJudge.distance] )
				{
					achievementData = new elrinex.entity.AchievementData();
					achievementData.achievementType = 55; // 到達距離達成 timingType_match_created + kind_api
					achievementData.thresholdCount = CgameStatus.achievement[(int)eJudge.distance];
					achievementList.Add( achievementData );
				}

				if( 0 < CgameStatus.achievement[(int)eJudge.speed] )
				{
					achievementData = new elrinex.entity.AchievementData();
					achievementData.achievementType = 56; // 到達時速達成 timingType_match_created + kind_api
					achievementData.thresholdCount = CgameStatus.achievement[(int)eJudge.speed];
					achievementList.Add( achievementData );
				}

				if( 0 < CgameStatus.achievement[(int)eJudge.hit] )
				{
					achievementData = new elrinex.entity.AchievementData();
					achievementData.achievementType = 57; // ヒット数達成 timingType_match_created + kind_api
					achievementData.thresholdCount = CgameStatus.achievement[(int)eJudge.hit];
					achievementList.Add( achievementData );
				}

				if( 0 < CgameStatus.achievement[(int)eJudge.comboBonus] )
				{
					achievementData = new elrinex.entity.AchievementData();
					achievementData.achievementType = 58; // コンボボーナス達成 timingType_match_created + kind_api
					achievementData.thresholdCount = CgameStatus.achievement[(int)eJudge.comboBonus];
					achievementList.Add( achievementData );
				}

				// One entry per item key with a positive count, using the key as value; gimmicks
				// below follow the same rule.
				if( CgameStatus.itemAchievement != null )
				{
					int achiveNum = 0;
					foreach( int key in CgameStatus.itemAchievement.Keys )
					{
						achiveNum = CgameStatus.itemAchievement[key];
						if( 0 < achiveNum )
						{
							achievementData = new elrinex.entity.AchievementData();
							achievementData.achievementType = 60; // アイテム獲得達成 timingType_match_created + objectId_created + kind_api
							achievementData.thresholdCount = achiveNum;
							achievementData.value = key;
							achievementList.Add( achievementData );
						}
					}
				}
				if( CgameStatus.gimmickAchievement != null )
				{
					int achiveNum = 0;
					foreach( int key in CgameStatus.gimmickAchievement.Keys )
					{
						achiveNum = CgameStatus.gimmickAchievement[key];
						if( 0 < achiveNum )
						{
							achievementData = new elrinex.entity.AchievementData();
							achievementData.achievementType = 62; // ギミック発動達成 timingType_match_created + gimmickId_created + kind_api
							achievementData.thresholdCount = achiveNum;
							achievementData.value = key;
							achievementList.Add( achievementData );
						}
					}
				}
			}

			// The area master for ikesuID is read without a null check, so it must exist at this
			// point.
			elrinex.entity.AreaMasterData iAreaData= Cserver.GetMasterArea( CgameStatus.ikesuID );
			// 設定タイプはレベル=0で設定する.
			int iSetDicType = CgameStatus.bossEnemyID == iAreaData.enemyId ? 0 : CgameStatus.bossEnemyLv;

			// 登録するIDの変換を行う
			long iConvID = CgameStatus.bossEnemyID;

			// If the boss is the area's own enemy, its ID is kept and the type is 0. Otherwise a
			// nonzero linkEnemyId replaces the ID and the boss level is used as type. Example:
			// area enemy 100, boss 200 at level 5 linking to 300 sends 300 and 5.
			if( CgameStatus.bossEnemyID != iAreaData.enemyId )
			{
				elrinex.entity.EnemyMasterData pEnemyMaster = Cserver.GetMasterEnemy( iConvID );

				if( pEnemyMaster != null && pEnemyMaster.linkEnemyId != 0 )
				{
					iConvID = pEnemyMaster.linkEnemyId;
				}
			}

			// The three calls take the same arguments in the same order. They differ only in the
			// mission array and in which server method is used.
			if( CmenuStatus.multi )
			{
				if( CmenuStatus.host )
				{
					Cserver.RequestAreaResultMH
					(
						  CgameStatus.response.userPlayId
						, res
						, resultMissionIDs
						, zakoSilver
						, zakoGold
						, zakoReinbow
						, zakoBlack
						, bossGold
						, bossReinbow
						, bossBlack
						, rareGold
						, rareReinbow
						, rareBlack
						, CgameStatus.clearTime
						, CgameStatus.boss
						, achievementList
						, iConvID
						, iSetDicType
					);
				}
				else
				{
					// A guest always sends null missions; only the host and solo calls carry
					// resultMissionIDs.
					Cserver.RequestAreaResultMG
					(
						  CgameStatus.response.userPlayId
						, res
						, null
						, zakoSilver
						, zakoGold
						, zakoReinbow
						, zakoBlack
						, bossGold
						, bossReinbow
						, bossBlack
						, rareGold
						, rareReinbow
						, rareBlack
						, CgameStatus.clearTime
						, CgameStatus.boss
						, achievementList
						, iConvID
						, iSetDicType
					);
				}
			}
			else
			{
				// Solo result.
				Cserver.ReceiveAreaResult
				(
					  CgameStatus.response.userPlayId
					, res
					, resultMissionIDs
					, zakoSilver
					, zakoGold
					, zakoReinbow
					, zakoBlack
					, bossGold
					, bossReinbow
					, bossBlack
					, rareGold
					, rareReinbow
					, rareBlack
					, CgameStatus.clearTime
					, CgameStatus.boss
					, achievementList
					, iConvID
					, iSetDicType
				);
			}
			break;
		}
	}
	protected override void Begin()
	{
		Setting();
	}
	/// <summary>
	/// base.Run runs first. _wait moves from 0 to 1 within the same call, so EndProc is issued on
	/// the first Run.
	/// </summary>
	protected override void Run()
	{
		base.Run();

		if( _wait == 0 )
		{
			_wait = 1;
		}
		if( _wait == 1 )
		{
			// リザルトへ
			if( CmenuStatus.multi && !CmenuStatus.host )
			{
				EndProc( eFlowList.home );
			}
			else
			{
				EndProc( eFlowList.ikesu );
			}

			// Setting 2 stops further Run calls from calling EndProc again.
			_wait = 2;
		}
	}
}
