/*
 * Sets up and tears down the single game flow. Init refuses a second instance, stores this one in
 * the static _game slot, attaches it to the flow manager, resets its per-run fields and zeroes the
 * mission and achievement tables in CgameStatus. Begin then runs Setting. Term records HP rate,
 * time and can counts, sends the mission values to CmissionManager, detaches the flow, disconnects
 * networking and clears _game.
 */
using System.Runtime.CompilerServices;

using UnityEngine;
using UnityEngine.UI;
public partial class Cgame : CflowBase
{
	protected override void Init ()
	{
		// A second instance returns before touching any state and leaves the first one registered.
		if ( _game != null ) {
			Debug.LogWarning( "Cgameは複数作成できません" );
			return;
		}
		_game = this;

		_flowMgr.AttachFlow( eFlowList.game02, this );
		CgameUtility.Initialize();

		_state			= eState.non;
		_wait			= 0;
		_time			= 0.0f;
		_pause			= 0;
		_status			= new sStatus();
		_status.objectID= -1;
		_pushBtn		= -1;
		_speed			= 1.0f;
		_zoom			= 0.0f;
		_lz				= new sLerp<float>();
		_lz.mode		= eLerpMode.non;
		_pendulumStep		= -1;
		_pendulumStepMax	= 0;
		_pendulumStepMax2	= 0;
		_pendulumEffectID	= new int[3] { -1, -1, -1 };
		_pendulumGodEffectID= -1;
		_clapEffectID		= -1;
		_clappableRate		= 0;
		_clapResultRate		= 0;
		_clapResult			= -1;
		_burst					= new sBurst();
		_burst.state		= -1;
		_enemy					= new sEnemy();
		_catapult				= new sCatapult();
		_commonHp			= new Cvalue();
		_hitStop			= new sHitStop();
		_gyro					= new sGyro();
		_gyro.rec				= new sGyroRec[ 30 ];
		_clap					= new sClap();
		_escape				= new sEscape();
		_skill					= new sSkill();
		_multi				= new sMulti();
		_waves					= null;
		_waveCount			= 0;
		_waveRefNo			= 0;
		_waveIndex			= 0;

		// ジャイロ操作能力を有効にする
		Cgyro.SetEnabled( true );
		Cgyro.SetInterval( 0.01f );

		// ミッションクリア状況
		for ( int i = 0; i < CgameStatus.mission.Length; i++ ) {
			CgameStatus.mission[ i ] = 0;
		}
		// 実績達成状況
		for ( int i = 0; i < CgameStatus.achievement.Length; i++ ) {
			CgameStatus.achievement[ i ] = 0;
		}
		// 投擲時実績達成状況
		for ( int i = 0; i < CgameStatus.shotAchievement.Length; i++ ) {
			CgameStatus.shotAchievement[ i ] = 0;
		}
		// 迎撃時実績達成状況
		for ( int i = 0; i < CgameStatus.supportAchievement.Length; i++ ) {
			CgameStatus.supportAchievement[ i ] = 0;
		}
		// スキル発動時実績達成状況
		for ( int i = 0; i < CgameStatus.skillAchievement.Length; i++ ) {
			CgameStatus.skillAchievement[ i ] = 0;
		}
		// 爆発時実績達成状況
		for ( int i = 0; i < CgameStatus.splashAchievement.Length; i++ ) {
			CgameStatus.splashAchievement[ i ] = 0;
		}
		// 投擲又はオトリスキル発動によってアイテムを取った場合の実績
		CgameStatus.itemAchievement.Clear();
		// 投擲又はオトリスキル発動によってギミックを動かした場合の実績
		CgameStatus.gimmickAchievement.Clear();
	}
	protected override void Term ()
	{
		// The HP rate is scaled by 100 and truncated, so a rate of 0.756 is stored as 75.
		SetMissionCount( eVariable.hpRate, ( int )( _commonHp.GetRate() * 100.0f ) );
		SetMissionCount( eVariable.time, _gameTime );

		// ジャイロ操作能力を無効にする
		Cgyro.SetEnabled( false );

		CeffectManager.Instance.KillAll();

		CgameStatus.clearTime = _gameTime;

		// 最終的な捕獲数をセット
		for ( int o = 0; o < 4; o++ ) {
			for ( int e = 0; e < 6; e++ ) {
				for ( int c = 0; c < 4; c++ ) {
					int count = CfishingManager.Instance.GetCanCount( ( eEnemyType )o, e, ( eCan )c );

					CgameStatus.SetCanCount( ( eEnemyType )o, e, ( eCan )c, count );
					AddMissionCount( eVariable.can, count );
				}
			}
		}

		// Each array index is cast to eVariable, so the mission array order follows that enum.
		for ( int i = 0; i < CgameStatus.mission.Length; i++ ) {
			CmissionManager.SetValue( ( eVariable )i, CgameStatus.mission[ i ] );
		}

		_flowMgr.DetachFlow( eFlowList.game02, false );

		if ( CphotonManager.Instance != null ) {
			CphotonManager.Instance.Disconnect();
		}

		_commonHp	= null;
		_waves		= null;

		CgameUtility.Terminate();
		CgameSync.Terminate();

		// Clearing the static slot last lets a later Cgame pass the check in Init.
		_game = null;
	}
	protected override void Begin ()
	{
		Setting();
	}
}
