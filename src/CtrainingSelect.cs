using prironor.ui;
using UnityEngine;

/// <summary>
/// Training menu: one button goes to the evolve flow (mix), the other to the strengthen flow
/// (deck_edit).
/// </summary>
public class CtrainingSelect : CflowBase
{
	private const float kTIME_FADE = 0.25f;	// フェード時間(秒)

	enum eState
	{
		non = -1,	// 無し
		start = 0,	// 初期化中
		end = 1,
	}

	enum eStateType
	{
		main = 0,	// 表示のみ
	}

	enum eInput
	{
		main = 0,	// touch enable / disable
		scroll = 1,	// touch drag enable / disable
	}

	enum eGui
	{
		menu = 0,	// メニュー
		num = 1,	// 残り切り替え
	}

	private eState		_state;	//!< 作業ステート
	/// <summary>
	/// Sub-step of the end state. 0 means input is not yet disabled, 1 means waiting out the delay,
	/// 2 means EndProc has been called.
	/// </summary>
	private byte		_wait;
	private float		_time;			//!< ステート中の時間

	private eFlowList	_nextFlow;		//!< 次のフロー名

	private bool		_pause;			//!< ポーズON/OFF

	[SerializeField] private CmtUIEventSystem[ ]	_inputTable;		//!< 操作キー情報

	public CtrainingSelect() : base() { }

	/*===========================================================================*/
	/*!
	 *  @brief		ステートを切り替える
	 *  @param[in]	state			: 切り替え先のステート
	 *  @return		なし
	 *  @attention	
	 */
	/*===========================================================================*/
	void SetState( eState state )
	{
		_state = state;
		_wait = 0;
		_time = 0;
	}

	/*===========================================================================*/
	/*!
	 *  @brief		画面の初期設定
	 *  @param		なし
	 *  @return		なし
	 *  @attention	
	 */
	/*===========================================================================*/
	private void Setting()
	{
		//! 操作準備
		_stateMgr[(int)eStateType.main].SetGuiInput( (int)eGui.menu, _inputTable[(int)eInput.main] );
		SetMainMenuInput( _inputTable[(int)eInput.main] );

		SetScrollInput( _inputTable[(int)eInput.scroll] );

		//! 初期状態
		_stateMgr[(int)eStateType.main].SetState( (int)eGui.menu, false );


		//! フェードイン開始
		FadeIn(kTIME_FADE);

		SetState( eState.start );
	}

	
	/*===========================================================================*/
	/*!
	 *  @brief		overridable initialize function 
	 *  @param		なし
	 *  @return		なし
	 *  @attention	管理クラスから自分を登録しておく
	 */
	/*===========================================================================*/
	protected override void Init()
	{
		_flowMgr.AttachFlow( eFlowList.training_select, this );

		_state		                = eState.non;
		_time		                = 0;

		_wait						= 0;

		_pause                      = false;
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable terminate function
	 *  @param		なし
	 *  @return		なし
	 *  @attention	管理クラスから自分を解除しておく
	 */
	/*===========================================================================*/
	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.training_select );
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable begin function
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void Begin()
	{
		Setting();
	}
	
	/*===========================================================================*/
	/*!
	 *  @brief		overridable フロー毎の動作
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void Run()
	{
		float		dt	= Ctime.GetUpdate();

		if( _pause == true ) {
			dt = 0;
		}

		switch( _state )
		{
		//-------------------------------------------------
		// main functions
		//-------------------------------------------------
			case eState.start:
			{
				CguiTrainSelect gui_trainselect = _stateMgr[(int)eStateType.main].GetGui( (int)eGui.menu ) as CguiTrainSelect;

				_nextFlow = eFlowList.non;

				switch( gui_trainselect.GetPushBtn() )
				{
					case 1:	// 進化
						CsoundManagerCri.Instance.Play( CsoundManager.eId.se_game_9, false, 0.0f, (int)CsoundManager.eVolType.se, (int)CsoundManager.ePlayType.seProc, (int)CsoundManager.eStopType.seProc );
						_nextFlow = eFlowList.mix;
					break;
					case 0:	// 育成
						CsoundManagerCri.Instance.Play( CsoundManager.eId.se_game_9, false, 0.0f, (int)CsoundManager.eVolType.se, (int)CsoundManager.ePlayType.seProc, (int)CsoundManager.eStopType.seProc );
						_nextFlow = eFlowList.deck_edit;
						break;
				}

				//! frow end
				if( _nextFlow != eFlowList.non ) {
					// Moving to end stops further button reads, so only one transition is ever
					// started.
					SetState( eState.end );
				}
			}
			break;

			
		//-------------------------------------------------
		// ending functions
		//-------------------------------------------------
			case eState.end:
			{
				//! 初回はフェードアウトの設定
				if( _wait == 0 ) {
					_wait = 1;
					_time = 0;

					//! inputを抑制
					for( int i=0; i<_inputTable.Length; i++ ) {
						_inputTable[i].Enabled = false;
					}
				}

				if( _wait == 1 ) {
					// A 0.3 second pause before the fade starts, probably to let the button sound
					// play. The clock does not advance while paused, because dt is 0 then.
					if( _time > 0.3f ) {
						//フェードアウトしてから終了する。

						EndProc( _nextFlow, 0, kTIME_FADE, true );

						// Moving on to 2 makes sure EndProc is called only once.
						_wait = 2;
						_time = 0;
					}
				}
			}
			break;
		}
		
		_time+=dt;
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable MonoBehaviour.LateUpdate
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void LateRun()
	{
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable 演出の計算
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void CalcGui()
	{
	}

	/*===========================================================================*/
	/*!
	 *  @brief		overridable 終了時のフロー用
	 *  @param		なし
	 *  @return		なし
	 *  @attention	継承して処理を記述
	 */
	/*===========================================================================*/
	protected override void EndFlowProc()
	{
	}

}
