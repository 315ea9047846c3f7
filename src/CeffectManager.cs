using UnityEngine;

/// <summary>
/// Plays effect prefabs out of a dynamic object pool and keeps the state of each one. The play ID
/// is the pool slot. An effect waits out its delay hidden, then plays for _playTime seconds and
/// ends, unless it was marked to end only on Stop. Stop ends it on its next update, Kill at
/// once. Layers follow the sound layers' use: 0 battle, 1 skill, 2 menu; a paused layer's
/// effects do not advance.
/// </summary>
public class CeffectManager : CobjectPool
{
	public const int		cInvalidID = -1;

	private struct sEffect
	{
		public float	delay;			// 再生までの待ち
		public float	time;			// 再生時間
		public int		layerNo;		// レイヤー
		public bool		stop;			// 停止要求
		public bool		destAtStopOnly;	// 停止要求でのみ終了
	}

	private static CeffectManager	_effectMgr = null;

	[SerializeField] private int	_max = 64;
	[SerializeField] private int	_layerMax = 3;
	[SerializeField] private float	_playTime = 1.0f;

	private sEffect[]		_effect;
	private bool[]			_layerPause;
	private float			_scale;			// 全体スケール

	// Only the first call instantiates the prefab; later calls are ignored.
	public static void Initialize(string path)
	{
		if(_effectMgr == null) {
			GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
			if(obj != null) {
				obj.name = "effectManager";
				_effectMgr = obj.GetComponent<CeffectManager>();
			}
		}
	}

	public static CeffectManager Instance {
		get { return _effectMgr; }
	}

	//----------------
	// 再生
	public int Play(int resNo, float delay = 0.0f, int layerNo = 0, int priority = 0)
	{
		return Setup(CreateDynamic(resNo, priority), delay, layerNo);
	}

	public int Play(GameObject res, float delay = 0.0f, int layerNo = 0, int priority = 0)
	{
		if(res == null) {
			return cInvalidID;
		}
		return Setup(CreateDynamic(res, priority), delay, layerNo);
	}

	public bool IsPlay(int id)
	{
		return IsValid(id);
	}

	public bool IsPlayLayer(int layerNo)
	{
		for(int i = 0; i < _obj.Length; i++) {
			if(IsValid(i) && _effect[i].layerNo == layerNo) {
				return true;
			}
		}
		return false;
	}

	public void Stop(int id)
	{
		if(IsValid(id)) {
			_effect[id].stop = true;
		}
	}

	public void Kill(int id)
	{
		if(IsValid(id)) {
			Destroy(id);
		}
	}

	public void KillAll()
	{
		DestroyAll();
	}

	public void SetDestAtStopOnly(int id, bool flag)
	{
		if(IsValid(id)) {
			_effect[id].destAtStopOnly = flag;
		}
	}

	public void SetLayerPause(int layerNo, bool pause)
	{
		if(layerNo >= 0 && layerNo < _layerPause.Length) {
			_layerPause[layerNo] = pause;
		}
	}

	//----------------
	// 姿勢
	public void SetParent(int id, GameObject parent)
	{
		if(!IsValid(id)) {
			return;
		}
		Transform t = (parent != null) ? parent.transform : _world.transform;
		_obj[id].obj.transform.SetParent(t, false);
	}

	public void SetPosition(int id, Vector3 pos)
	{
		if(IsValid(id)) {
			_obj[id].obj.transform.localPosition = pos;
		}
	}

	public void SetRotation(int id, Quaternion rot)
	{
		if(IsValid(id)) {
			_obj[id].obj.transform.localRotation = rot;
		}
	}

	// Start rotation (radians) of the particles of every particle system in the effect, hidden or not.
	public void SetStartRot(int id, float rad)
	{
		if(IsValid(id)) {
			foreach(ParticleSystem ps in _obj[id].obj.GetComponentsInChildren<ParticleSystem>(true)) {
				ps.startRotation = rad;
			}
		}
	}

	// 全体スケール: multiplies every effect's own scale
	public void SetScale(float scale)
	{
		_scale = scale;
	}

	public void SetScale(int id, float scale)
	{
		SetScale(id, new Vector3(scale, scale, scale));
	}

	public void SetScale(int id, Vector3 scale)
	{
		if(IsValid(id)) {
			_obj[id].obj.transform.localScale = scale * _scale;
		}
	}

	//----------------
	private bool IsValid(int id)
	{
		return _obj != null && id >= 0 && id < _obj.Length && _obj[id].active && _obj[id].obj != null;
	}

	private int Setup(int id, float delay, int layerNo)
	{
		if(id == -1) {
			return cInvalidID;
		}

		_effect[id] = new sEffect();
		_effect[id].delay = delay;
		_effect[id].time = 0.0f;
		_effect[id].layerNo = layerNo;

		_obj[id].obj.transform.localScale = Vector3.one * _scale;
		// Hidden until the delay has passed.
		_obj[id].obj.SetActive(delay <= 0.0f);
		return id;
	}

	protected override void InactiveTrigger(int objNo)
	{
		base.InactiveTrigger(objNo);
		if(_effect != null) {
			_effect[objNo] = new sEffect();
		}
	}

	protected override void Init()
	{
		base.Init();

		DontDestroyOnLoad(gameObject);
		// Effects live under the manager unless parented elsewhere, so they survive scene loads.
		if(_world == null) {
			_world = gameObject;
		}
		InitObjectPool(_max, 0.0f, 0.0f, false, true);
		_effect = new sEffect[_obj.Length];
		_layerPause = new bool[_layerMax];
		_scale = 1.0f;
	}

	protected override void Term()
	{
		base.Term();
		if(_effectMgr == this) {
			_effectMgr = null;
		}
	}

	protected override void Run()
	{
		base.Run();

		float update = _pause ? 0.0f : Ctime.GetUpdate() * _speed;

		for(int i = 0; i < _obj.Length; i++) {
			if(!_obj[i].active) {
				continue;
			}
			// Gone with the object it was parented to: the slot is freed.
			if(_obj[i].obj == null) {
				InactiveTrigger(i);
				_obj[i].active = false;
				_obj[i].obj = null;
				continue;
			}
			int layerNo = _effect[i].layerNo;
			if(layerNo >= 0 && layerNo < _layerPause.Length && _layerPause[layerNo]) {
				continue;
			}

			if(_effect[i].stop) {
				Destroy(i);
				continue;
			}

			if(_effect[i].delay > 0.0f) {
				_effect[i].delay -= update;
				if(_effect[i].delay <= 0.0f) {
					_obj[i].obj.SetActive(true);
				}
				continue;
			}

			_effect[i].time += update;
			if(!_effect[i].destAtStopOnly && _effect[i].time >= _playTime) {
				Destroy(i);
			}
		}
	}
}
