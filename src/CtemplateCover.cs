/// <summary>
/// Skeleton cover screen that tracks its own start and end state plus elapsed time, and forwards
/// GUI input to the first state manager held by CcoverBase. Open and Close set the state and reset
/// the timer; Run advances the timer unless paused, and its switch takes no action in either state.
/// </summary>
public class CtemplateCover : CcoverBase
{
	private enum eInput
	{
		input,
		scroll,
	}

	private enum eManagerState
	{
		non = -1,
		idle,
		end,
	}

	private enum eGui
	{
		all,
		num,
	}

	private enum eState
	{
		non = -1,
		start,
		end,
	};

	private enum eStateType
	{
		main
	};

	private eState							_state;
	private float							_time;
	private bool							_pause;

	/// <summary>
	/// 外部から開始指示を行う
	/// </summary>
	public override void Open()
	{
		SetState( eState.start );
	}
		
	/// <summary>
	/// 外部から終了指示を行う
	/// </summary>
	public override void Close()
	{
		SetState( eState.end );
		// Besides the local state, Close also puts the main state manager into its end state.
		_stateMgr[(int)( eStateType.main )].SetState( (int)( eManagerState.end ), false );
	}
		
	/// <summary>
	/// 外部から終了通知を行う
	/// </summary>
	public override bool IsEnd()
	{
		return ( _state == eState.end );
	}

	private void SetState( eState state )
	{
		_state = state;
		_time = 0;
	}

	private void Setting()
	{
	}

	public override void SetGuiInput( prironor.ui.CmtUIEventSystem input )
	{
		// GUI input goes only to the idle state of the main manager; scroll input is ignored.
		_stateMgr[(int)( eStateType.main )].SetGuiInput( (int)( eManagerState.idle), input );
	}

	public override void SetScrollInput( prironor.ui.CmtUIEventSystem input )
	{
	}

	protected override void Init()
	{
		_state = eState.non;
		_time = 0;
		_pause = false;
	}

	protected override void UnloadFile()
	{
	}

	protected override void Term()
	{
	}

	protected override void Begin()
	{
		Setting();
	}

	protected override void Run()
	{
		float update = Ctime.GetUpdate();
		if( _pause)
		{
			// While paused the frame delta becomes zero, so _time stops advancing.
			update = 0;
		}

		switch( _state )
		{
			case eState.start:
				break;
			case eState.end:
				break;
		}

		_time += update;
	}

	protected override void CalcGui()
	{
	}
}
