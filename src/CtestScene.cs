/*
 * A minimal flow registered under the title entry. Init also initializes the purchase view, and
 * Begin wires input and enters the start state. IsEndFlow always returns true, and the other hooks
 * do nothing.
 */
using UnityEngine;

public class CtestScene : CflowBase {

	private enum eGui {
		a01,
		a02,
		a03,

		num,
	}
	
	private enum eState {
		non = -1,

		start = 0,
		jingle,
		end,
	}
	private enum eStateType {
		main = 0,
	}
	[SerializeField]
	private prironor.ui.CmtUIEventSystem	_input;
	[SerializeField]
	private CbuttonCtrl	_pad;
	[SerializeField]
	private CfadeCtrl	_fadeCtrl;

	private eFlowList	_nextFlow;

	[SerializeField]
	private Camera _camera;
	[SerializeField]
	private CtalkResources _res;

	private int count;
	private void SetState( eState state ) {
	}

	private void Setting() {
		// Routes GUI input slot 0 of the main state manager to _input before starting its state.
		_stateMgr[(int)eStateType.main].SetGuiInput( 0, _input );
		_stateMgr[(int)eStateType.main].SetState( (int)eState.start, false );
		SetState( eState.start );
	}

	protected override void Init() {
		_flowMgr.AttachFlow( eFlowList.title, this );
		
		CpurchaseView.Initialize("system/purchaseView");
	}

	/// <summary>
	/// Detaches the same title entry that Init attached.
	/// </summary>
	protected override void Term() {
		_flowMgr.DetachFlow( eFlowList.title );
	}

	protected override void Begin() {
		Setting();
	}
	
	protected override void Run() {
	}

	protected override void LateRun() {
	}

	protected override void CalcGui() {
	}

	protected override void EndFlowProc() {
	}

	protected override bool IsEndFlow() {
		return true;
	}
}
