/*
 * Runs the character box screen as a flow. Begin wires the inputs and the GUI manager, opens the
 * box and fades in, and then Run steps a small state machine each frame. In start it polls the box
 * for a press or a push, and either one opens the status cover for that character. The exception
 * is a push that arrives from deck edit: it records the choice and ends the flow, returning to
 * deck edit. The status state waits for the cover to finish and then re-enables input, while end
 * calls EndProc once.
 */
using UnityEngine;
using elrinex;
using prironor.ui;

/// <summary>
/// キャラボックスのフロークラス
/// </summary>
public class CcharaBoxFlow : CflowBase
{
	/// <summary>
	/// カバーID
	/// </summary>
	enum eCover
	{
		charaStatus = 0,				// ステータス

		num,
	}
	
	/// <summary>
	/// GUIのID
	/// </summary>
	enum eGui
	{
		num,
	}

	/// <summary>
	/// 入力のID
	/// </summary>
	enum eInput
	{
		input = 0,
		scroll = 1,
	}
	
	/// <summary>
	/// 処理の状態
	/// </summary>
	enum eState
	{
		non = -1,
		
		start = 0,
		status,			// ステータス画面
		end,
	}
	
	/// <summary>
	/// 状態のタイプ
	/// </summary>
	enum eStateType
	{
		main = 0,
	}
	
	// 変数
	[SerializeField]
	private CcharaBoxGuiManager	_charaBox;			// キャラボックスGUI
	
	/// <summary>
	/// Indexed by eInput, so it needs at least two entries: input at 0 and scroll at 1.
	/// </summary>
	[SerializeField]
	private CmtUIEventSystem[] _input;				// pauseGUI用のinput
	
	private eState	_state;			// 状態
	/// <summary>
	/// In the end state this keeps EndProc to a single call. SetState resets it to 0.
	/// </summary>
	private byte	_wait;			// リセット時のディレイ
	private float	_time;			// 時間
	private eFlowList _nextFlow;	// 次のフロー
	private bool	_pause;			// trueのとき経過時間を止める
	
	/// <summary>
	/// 状態の設定
	/// </summary>
	/// <param name="state">状態ID</param>
	private void SetState(eState state)
	{
		_state = state;
		_wait = 0;
		_time = 0;
	}
	
	/// <summary>
	/// Clears the shared selected unique ID to 0 before anything can set it. Both this flow and the
	/// GUI manager get the same two event systems before the box opens.
	/// </summary>
	private void Setting()
	{
		SetTelopID(Cserver.eTelopDisplayID.charaBox);
		
		CmenuStatus.SelectGodBoxUniqueID = 0;
		
		SetInput(_input[(int)eInput.input]);
		SetScrollInput(_input[(int)eInput.scroll]);
		
		_charaBox.Initialize();
		_charaBox.SetGuiInput(_input[(int)eInput.input]);
		_charaBox.SetScrollInput(_input[(int)eInput.scroll]);
		_charaBox.SetPrevFlow(_flowMgr.GetPrev());
		_charaBox.BoxOpen();
		
		FadeIn(0.25f);
		
		SetState(eState.start);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// フロー追加
		_flowMgr.AttachFlow(eFlowList.chara_box, this);

		_nextFlow = eFlowList.non;
		
		// 状態個別データの初期化
		_state = eState.non;
		
		_time = 0;
		_wait = 0;

		_pause = false;
	}

	/// <summary>
	/// ファイルのアンロード
	/// </summary>
	protected override void UnloadFile()
	{
		_charaBox.UnloadFile();
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void Term()
	{
		_flowMgr.DetachFlow(eFlowList.chara_box, false);
	}
	
	/// <summary>
	/// 初めの処理
	/// </summary>
	protected override void Begin()
	{
		Setting();
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	protected override void Run()
	{
		// While _pause is set the frame delta is zeroed, so _time stops advancing even though the
		// states keep running.
		float deltaTime = Ctime.GetUpdate();
		if (_pause)
		{
			deltaTime = 0;
		}
		
		switch (_state)
		{
		case eState.start:
			{
				int idx = _charaBox.GetPushBoxIdx();
				// Press is checked before push, so if both report an index in the same frame the
				// status cover opens and the push is ignored.
				int pressIdx = _charaBox.GetPressBoxIdx();
				if (pressIdx != -1)
				{
					_charaBox.EnableBtn(false);
					_input[(int)eInput.scroll].Enabled = false;
					
					CcharaStatus gui = _coverBase[(int)eCover.charaStatus] as CcharaStatus;
					CcharaParam param = CcharaBox.Instance.GetParam(pressIdx);
					gui.SetCharaUniqueId(param.uniqueID);
					gui.Open();
				
					SetState(eState.status);
				}
				else if (idx != -1)
				{
					CcharaParam param = CcharaBox.Instance.GetParam(idx);
					CmenuStatus.SelectGodBoxUniqueID = param.uniqueID;

					// Coming from deck edit, a push selects rather than views. The unique ID
					// written above stays for the next flow, and the check below moves the state
					// to end.
					if (_flowMgr.GetPrev() == eFlowList.deck_edit)
					{
						_nextFlow = _flowMgr.GetPrev();
					}
					else
					{
						_charaBox.EnableBtn(false);
						_input[(int)eInput.scroll].Enabled = false;
						
						CcharaStatus gui = _coverBase[(int)eCover.charaStatus] as CcharaStatus;
						param = CcharaBox.Instance.GetParam(idx);
						gui.SetCharaUniqueId(param.uniqueID);
						gui.Open();
					
						SetState(eState.status);
					}
				}
				
				if (_nextFlow != eFlowList.non)
				{
					SetState(eState.end);
				}
			}
			break;
		case eState.status:
			{
				// Button and scroll input were disabled on entry to status, and they are only
				// turned back on here once the cover reports it has ended.
				if (_coverBase[(int)eCover.charaStatus].IsEnd())
				{
					_charaBox.EnableBtn(true);
					_input[(int)eInput.scroll].Enabled = true;
					SetState(eState.start);
				}
			}
			break;
		case eState.end:
			{
				// _wait becomes 1 after the first EndProc call and stays at 1, because nothing in
				// end calls SetState again.
				if (_wait == 0)
				{
					EndProc(_nextFlow, 0, 0.25f, true);
					
					_wait = 1;
				}
			}
			break;
		}
		
		_time += deltaTime;
	}
	
	/// <summary>
	/// GUIの計算
	/// </summary>
	protected override void CalcGui()
	{
	}
	
	/// <summary>
	/// フローが終了する時の処理
	/// </summary>
	protected override void EndFlowProc()
	{
		// Every event system in _input is disabled before the load manager is stopped.
		for (int i = 0; i < _input.Length; i++)
		{
			_input[i].Enabled = false;
		}
		_charaBox.BoxEndProc();
	}
}
