/*
 * Spawns decorative objects at random points in a rectangle the size of the world, at short random
 * intervals, while a type is set. Setting fills the 32 pool slots. SetType chooses which slot
 * group Run activates from. The world size setters supply the rectangle, which is rebuilt on every
 * spawn.
 */
using UnityEngine;

public class CexpectManager : CguiPool
{
	public enum eType
	{
		non = -1,
		exp01,
		exp02
	}

	private struct sOccur
	{
		public float time;

		public float timeMax;
	}

	private static CexpectManager _expectMgr;

	private float _worldWidth;

	private float _worldHeight;

	private eType _type = eType.non;

	/// <summary>
	/// The spawn timer starts with time and limit both zero, so the first unpaused frame after
	/// SetType spawns at once.
	/// </summary>
	private sOccur _occur;

	public static CexpectManager Instance => _expectMgr;

	public void SetType(eType type)
	{
		_type = type;
	}

	public void SetWorldWidth(float worldWidth)
	{
		_worldWidth = worldWidth;
	}

	public void SetWorldHeight(float worldHeight)
	{
		_worldHeight = worldHeight;
	}

	public void Setting()
	{
		// Slots 0-15 get arguments 0 and slots 16-31 get 1. Run asks ActiveObject for (int)_type,
		// which is 0 for exp01 and 1 for exp02.
		for (int i = 0; i < 32; i++)
		{
			if (i < 16)
			{
				CreateObject(i, 0, 0);
			}
			else
			{
				CreateObject(i, 1, 1);
			}
		}
	}

	protected override void Init()
	{
		if (_expectMgr != null)
		{
			Debug.LogWarning("CexpectManagerは複数作成できません");
			return;
		}
		_expectMgr = this;
		base.Init();
		InitObjectPool(32, -600f, -600f);
		_occur = default(sOccur);
		_type = eType.non;
	}

	protected override void Term()
	{
		if (_expectMgr == this) _expectMgr = null;
		base.Term();
	}

	protected override void Run()
	{
		base.Run();
		if (_type != eType.non)
		{
			float num = Ctime.GetUpdate() * _speed;
			if (_pause)
			{
				num = 0f;
			}
			// Requiring num > 0 stops a paused or zero-speed frame from spawning. The timer resets
			// even when no slot was free, so a full pool waits a fresh interval.
			if (num > 0f && _occur.time >= _occur.timeMax)
			{
				int num2 = ActiveObject((int)_type);
				if (num2 != -1)
				{
					// The rectangle is centred on the origin: width 640 and height 960 give
					// corners (-320,-480) and (320,480).
					Vector3 p = new Vector3((0f - _worldWidth) * 0.5f, (0f - _worldHeight) * 0.5f, 0f);
					Vector3 p2 = new Vector3(_worldWidth * 0.5f, _worldHeight * 0.5f, 0f);
					Vector3 pos = CgameUtility.GetRandomPos(p, p2, 30);
					pos.z = _obj[num2].z;
					_gui[num2].SetPosition(pos);
					float num3 = Random.Range(0.7f, 1.5f);
					Vector3 localScale = new Vector3(num3, num3, 1f);
					// Integer Random.Range excludes its upper bound, so this gives a one-in-two
					// chance of a horizontal mirror.
					if (Random.Range(0, 2) == 0)
					{
						localScale.x = 0f - localScale.x;
					}
					_gui[num2].SetScale(localScale);
					_gui[num2].UpdateTransform();
					Open(num2, force: false);
				}
				_occur.time = 0f;
				_occur.timeMax = Random.Range(0.1f, 0.5f);
			}
			_occur.time += num;
		}
	}
}
