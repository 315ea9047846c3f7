/*
 * A flow step registered with the flow manager as eFlowList.mix. Begin fades in and enters the
 * start state, and LateRun steps the state machine each frame using Ctime's update delta.
 */
using UnityEngine;

public class CmixResult : CflowBase
{
	enum eState
	{
		non = -1,
		start = 0,
		end,
	}
	eState _state;
	byte _wait = 0;
	float _time = 0f;
	eFlowList _nextFlow;
	[SerializeField]
	CfadeCtrl _fadeCtrl;

	void SetState( eState state )
	{
		_state = state;
		_wait = 0;
		_time = 0f;
	}

	void Setting()
	{
		FadeIn( 0.25f );
		SetState( eState.start );
	}




	protected override void Init()
	{
		_flowMgr.AttachFlow( eFlowList.mix, this );
		_state = eState.non;
		_time = 0f;
		_wait = 0;
	}

	protected override void Term()
	{
		_flowMgr.DetachFlow( eFlowList.mix );
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{

	}

	protected override void LateRun()
	{
		float deltaTime = Ctime.GetUpdate();

		switch( _state )
		{
			case eState.start:
				_nextFlow = eFlowList.non;
				if( _nextFlow != eFlowList.non )
				{
					SetState( eState.end );
				}
				break;
			case eState.end:
				// _wait makes EndProc run only once after entering end, and SetState resets it to
				// 0.
				if( _wait == 0 )
				{
					EndProc( _nextFlow, 0f, 0.25f );
					_wait = 1;
					_time = 0f;
				}
				break;
		}

		_time += deltaTime;
	}

	protected override void CalcGui()
	{
	}
}
