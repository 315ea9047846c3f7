/*
 * Spawns cans around an enemy and animates each one to a fixed screen point. Create splits a batch
 * by can kind, CreateCan enforces the caps and takes a pool slot, and Run updates every active can
 * each frame. _canCount holds credited cans per enemy type, hp slot and kind. A can is credited at
 * once when no slot is free, or when its animation ends.
 */
using UnityEngine;

public class CfishingManager : CguiPool
{
	private static CfishingManager _fishingMgr;

	/// <summary>
	/// Indexed [enemyType][hpNo][canID] and sized 4 by 6 by 4 in Init.
	/// </summary>
	private int[][][] _canCount;

	/// <summary>
	/// Counts cans of each kind spawned since Init. It only rises, so the caps limit totals over
	/// the manager's lifetime.
	/// </summary>
	private int[] _kindCount;

	private int _maxGoldCanNum;

	private int _maxRainbowCanNum;

	private int _maxBlackCanNum;

	public static CfishingManager Instance => _fishingMgr;

	public int[][][] canCount => _canCount;

	public int maxGoldCanNum
	{
		get
		{
			return _maxGoldCanNum;
		}
		set
		{
			_maxGoldCanNum = value;
		}
	}

	public int maxRainbowCanNum
	{
		get
		{
			return _maxRainbowCanNum;
		}
		set
		{
			_maxRainbowCanNum = value;
		}
	}

	public int maxBlackCanNum
	{
		get
		{
			return _maxBlackCanNum;
		}
		set
		{
			_maxBlackCanNum = value;
		}
	}

	/// <summary>
	/// Sums one kind across all 4 enemy types and 6 hp slots, which is 24 entries.
	/// </summary>
	public int GetCanCount(eCan canID)
	{
		int num;
		int num2;
		int num3 = 0;
		for (num = 0; num < _canCount.Length; num++)
		{
			for (num2 = 0; num2 < _canCount[num].Length; num2++)
			{
				num3 += GetCanCount((eEnemyType)num, num2, canID);
			}
		}
		return num3;
	}

	public void SetCanCount(eEnemyType enemyType, int hpNo, eCan canID, int canCount)
	{
		_canCount[(int)enemyType][hpNo][(int)canID] = canCount;
	}

	public int GetCanCount(eEnemyType enemyType, int hpNo, eCan canID)
	{
		return _canCount[(int)enemyType][hpNo][(int)canID];
	}

	public void Create(int objectID, int[] spawnCan, int hpNo)
	{
		int i;
		Cenemy cenemy = CobjectManager.Instance.GetObject(objectID) as Cenemy;
		if (cenemy != null)
		{
			Vector3 regionPos = cenemy.GetRegionPos(hpNo);
			float offs = cenemy.GetRadius(0);
			float delay = 0f;
			int num = 0;
			for (i = 0; i < 4; i++)
			{
				num += spawnCan[i];
			}
			// Zero or one can lands exactly on the region point. More cans scale the enemy's
			// radius by 1 + 2 × Clerp.Lerp(total, 100).
			if (num <= 1)
			{
				offs = 0f;
			}
			else
			{
				float num2 = Clerp.Lerp(num, 100f);
				offs *= 1f + 2f * num2;
			}
			eEnemyType enemyType = cenemy.GetEnemyType();
			for (i = 0; i < 4; i++)
			{
				int num3 = spawnCan[i];
				for (int num4 = 0; num4 < num3; num4++)
				{
					CreateCan(regionPos, offs, delay, enemyType, hpNo, (eCan)i);
				}
			}
		}
	}

	private void CreateCan(Vector3 occur, float offs, float delay, eEnemyType enemyType, int hpNo, eCan canID)
	{
		bool flag = false;
		// Gold, rainbow and black stop at their max; other kinds have no cap. A capped can is
		// dropped uncounted.
		switch (canID)
		{
		case eCan.gold:
			if (_kindCount[(int)canID] >= _maxGoldCanNum)
			{
				flag = true;
			}
			break;
		case eCan.rainbow:
			if (_kindCount[(int)canID] >= _maxRainbowCanNum)
			{
				flag = true;
			}
			break;
		case eCan.black:
			if (_kindCount[(int)canID] >= _maxBlackCanNum)
			{
				flag = true;
			}
			break;
		}
		if (flag)
		{
			return;
		}
		// The kind count rises before a slot is sought, so a can credited directly below still
		// uses up the cap.
		_kindCount[(int)canID]++;
		int num = ActiveObject(0);
		if (num != -1)
		{
			CguiCan cguiCan = _gui[num] as CguiCan;
			if (cguiCan != null)
			{
				occur = CgameUtility.VecRandomPos(occur, 0f, offs);
				occur = CwtsCtrl.WorldToScreen(occur);
				// Kinds other than 0 are placed 10 lower in z than kind-0 cans.
				occur.z = _obj[num].z - (float)((canID != 0) ? 10 : 0);
				cguiCan.Born(occur, delay, enemyType, hpNo, canID);
				Open(num, force: false);
			}
		}
		else
		{
			// With no free slot, the can is credited straight away and gets no animation.
			_canCount[(int)enemyType][hpNo][(int)canID]++;
		}
	}

	private void UpdateCan(int guiNo)
	{
		if (!(_gui[guiNo] == null) && _obj[guiNo].active)
		{
			CguiCan cguiCan = _gui[guiNo] as CguiCan;
			if (cguiCan != null)
			{
				// Throw and SetEndPos run on every active frame, each time with a fresh random
				// start time from 0 to 0.5.
				Vector3 pos = new Vector3(-240f, 480f, 0f);
				float startTime = Random.Range(0f, 0.5f);
				cguiCan.Throw(pos, startTime);
				cguiCan.SetEndPos(pos);
				if (cguiCan.IsEnd())
				{
					eEnemyType enemyType = cguiCan.GetEnemyType();
					int hpNo = cguiCan.GetHpNo();
					eCan can = cguiCan.GetCan();
					// The credit uses the type, hp slot and kind stored at Born. Closing the slot
					// makes each animated can count once.
					_canCount[(int)enemyType][hpNo][(int)can]++;
					int blockID = (((int)can != 0) ? 99 : 28);
					((CsoundManager)CsoundManagerCri.Instance).Play(blockID);
					Close(guiNo, force: false);
				}
			}
		}
	}

	public bool IsCan()
	{
		int num;
		bool result = false;
		// Reports true while any can is still active in the pool.
		for (num = 0; num < _obj.Length; num++)
		{
			if (_obj[num].active)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	protected override void Init()
	{
		if (_fishingMgr != null)
		{
			Debug.LogWarning("CfishingManagerは複数作成できません");
			return;
		}
		_fishingMgr = this;
		base.Init();
		// All 512 slots are created up front as kind 0, the only kind CreateCan requests.
		InitObjectPool(512, -700f, -700f);
		for (int i = 0; i < 512; i++)
		{
			CreateObject(i, 0, 0);
		}
		_canCount = new int[4][][];
		for (int j = 0; j < _canCount.Length; j++)
		{
			_canCount[j] = new int[6][];
			for (int k = 0; k < _canCount[j].Length; k++)
			{
				_canCount[j][k] = new int[4];
				for (int l = 0; l < _canCount[j][k].Length; l++)
				{
					_canCount[j][k][l] = 0;
				}
			}
		}
		_kindCount = new int[4];
		for (int m = 0; m < _kindCount.Length; m++)
		{
			_kindCount[m] = 0;
		}
	}

	protected override void Term()
	{
		if (_fishingMgr == this) _fishingMgr = null;
		base.Term();
		_canCount = null;
		_kindCount = null;
	}

	protected override void Run()
	{
		base.Run();
		for (int i = 0; i < _gui.Length; i++)
		{
			UpdateCan(i);
		}
	}
}
