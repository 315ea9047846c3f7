using UnityEngine;

/// <summary>
/// A state machine over named animation states ("Layer.name") and trigger parameters, from
/// InitAnimation or the animator controller. Play
/// enters a state by number and Play3 by name; Play2 sets a trigger that is taken on the next update: it goes to the state of the same short name,
/// or back to state 0 when there is none (e.g. "revert"). States whose names end in the same
/// number form a chain ("prepare01" then "attack01"): a trigger enters the chain at its first
/// state, and each state passes to the next one after _stateTime seconds. The last state loops
/// and the motion counts as finished after its first pass.
/// </summary>
public class Canimator : MonoBehaviour
{
	[SerializeField] private float	_stateTime = 1.0f;		// 1ステートの長さ(秒)

	private string[]			_state;
	private string[]			_param;
	private CanimatorMotion		_motion = new CanimatorMotion();
	private int					_trigger = -1;
	private bool				_pause;
	private float				_speed = 1.0f;

	// The controller's animation clips are its states, in order, and each trigger is named after the
	// state that it goes to. A controller without clips leaves the states as they are.
	public void SetAnimController(RuntimeAnimatorController controller)
	{
		if(controller == null || controller.animationClips.Length == 0) {
			return;
		}
		string[] state = new string[controller.animationClips.Length];
		for(int i = 0; i < state.Length; i++) {
			state[i] = controller.animationClips[i].name;
		}
		InitAnimation(state, state);
	}

	public void InitAnimation(string[] state, string[] param = null)
	{
		_state = state;
		_param = param;
		_trigger = -1;
		Enter(0);
	}

	public void Play(int stateNo)
	{
		if(_state != null && stateNo >= 0 && stateNo < _state.Length) {
			Enter(stateNo);
		}
	}

	public void Play2(int paramNo)
	{
		_trigger = paramNo;
	}

	public void Play3(string name)
	{
		int no = FindState(name);
		if(no != -1) {
			Enter(no);
		}
	}

	public void ResetParam(int paramNo)
	{
		if(_trigger == paramNo) {
			_trigger = -1;
		}
	}

	public void SetPause(bool pause)
	{
		_pause = pause;
	}

	public void SetAnimSpeed(float speed)
	{
		_speed = speed;
	}

	public bool IsPlaying()
	{
		return _motion.playing;
	}

	public CanimatorMotion GetMotion()
	{
		return _motion;
	}

	//----------------
	private void Enter(int no)
	{
		_motion.state = no;
		_motion.cycle = 0.0f;
		_motion.change = true;
		_motion.playing = true;
	}

	private static string ShortName(string name)
	{
		int dot = name.LastIndexOf('.');
		return (dot >= 0) ? name.Substring(dot + 1) : name;
	}

	private static string NumberSuffix(string name)
	{
		int i = name.Length;
		while(i > 0 && char.IsDigit(name[i - 1])) {
			i--;
		}
		return name.Substring(i);
	}

	private bool IsChained(int a, int b)
	{
		if(_state == null || a < 0 || b < 0 || a >= _state.Length || b >= _state.Length) {
			return false;
		}
		string sa = NumberSuffix(ShortName(_state[a]));
		return sa.Length > 0 && sa == NumberSuffix(ShortName(_state[b]));
	}

	private int FindState(string name)
	{
		if(_state == null || name == null) {
			return -1;
		}
		for(int i = 0; i < _state.Length; i++) {
			if(_state[i] == name || ShortName(_state[i]) == name) {
				return i;
			}
		}
		return -1;
	}

	void Update()
	{
		_motion.change = false;
		if(_state == null || _state.Length == 0) {
			return;
		}

		if(_trigger != -1) {
			int no = -1;
			if(_param != null && _trigger < _param.Length) {
				no = FindState(_param[_trigger]);
			}
			if(no == -1) {
				no = 0;
			}
			while(IsChained(no - 1, no)) {
				no--;
			}
			_trigger = -1;
			Enter(no);
			return;
		}

		if(_pause) {
			return;
		}

		_motion.cycle += Ctime.GetUpdate() * _speed;
		if(_motion.cycle >= _stateTime) {
			if(IsChained(_motion.state, _motion.state + 1)) {
				Enter(_motion.state + 1);
			} else {
				_motion.playing = false;
				_motion.cycle -= _stateTime;
			}
		}
	}
}
