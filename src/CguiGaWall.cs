/*
 * Plays the open animation on Open, then Run waits for it to stop and switches once to the wait
 * animation. The state value doubles as the animation index, 0 for open and 2 for wait.
 */
using UnityEngine;

public class CguiGaWall : CguiAe
{

	//
	// 自クラスの静的メンバ変数
	//

	enum eState{
		open,
		close,
		wait,
	}
	
	//
	// 自クラスのメンバ変数
	//
	private eState _state=eState.open;


	//
	// 自クラスのパブリックメソッド
	//
	public override void Open(float time = 0f)
	{
		base.Open(time);
		_state = eState.open;
	}

	protected override void Run ()
	{
		base.Run();

		switch(_state){
		case eState.open:
			// Animation 0 is checked because _state is open, and animation 2 follows. In wait, Run
			// does nothing more.
			if (!base.IsPlaying((int)_state)) {
				_state = eState.wait;
				base.Play((int)_state, 0f);
			}
			break;
		case eState.close:
			break;
		case eState.wait:
			break;
		}
	}
}
