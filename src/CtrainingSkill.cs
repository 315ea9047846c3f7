using prironor.ui;
using elrinex.entity;
using elrinex.usersystem.api;
using UnityEngine;


/// <summary>
/// Placeholder flow for the skill screen. It sets up input and fades in, but Run has no state
/// behaviour.
/// </summary>
public class CtrainingSkill : CflowBase
{
	private const float kTIME_FADE = 0.25f;	// フェード時間(秒)

	enum eState
	{
		non = -1,	// 無し
		start = 0,	// 初期化中
		end = 1		// 終了待ち
	}

	enum eStateType
	{
		main = 0,	// 表示のみ
	}

	enum eInput
	{
		input = 0,	// touch enable / disable
		scroll = 1,	// touch drag enable / disable
	}

	enum eGui
	{
		menuDebug = 0,	// debug Menu
		num = 1			// 残り切り替え
	}

	private eState		_state;	//!< 作業ステート

	private float		_time;			//!< ステート中の時間

	private eFlowList	_nextFlow;		//!< 次のフロー名

	[SerializeField] private CmtUIEventSystem[]		_input;		//!< 操作キー情報

	public CtrainingSkill() : base() { }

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
		SetInput( _input[(int)eInput.input] );
		SetScrollInput( _input[(int)eInput.scroll] );
		// The GUI at eGui.menuDebug gets the main touch input. The array needs at least 2 entries.
		_stateMgr[(int)eStateType.main].SetGuiInput( (int)eGui.menuDebug, _input[(int)eInput.input] );

		//! 初期状態
		_stateMgr[(int)eStateType.main].SetState( (int)eGui.menuDebug, false );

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
		_flowMgr.AttachFlow( eFlowList.training_skill, this );

		_state		        = eState.non;
		_time		        = 0;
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
		_flowMgr.DetachFlow( eFlowList.training_skill );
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
		// Unlike the other training flows, there is no pause check, so _time always advances.
		float		dt	= Ctime.GetUpdate();

		switch( _state )
		{
		//-------------------------------------------------
		// main functions
		//-------------------------------------------------
			case eState.start:
			{
			}
			break;	

		
		//-------------------------------------------------
		// ending functions
		//-------------------------------------------------
			case eState.end:
			{
			}
			break;
		}
		
		_time+=dt;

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
}
