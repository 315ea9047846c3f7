/*
 * Pool of 64 GUI items; Gion shows one at a random world point within radius of a position,
 * converted to screen space.
 */
using UnityEngine;

public class CgionManager : CguiPool
{
	private static CgionManager _gionMgr;

	public static CgionManager Instance
	{ 
		get{ return _gionMgr; }
	}

	public void Gion(Vector3 pos, eGion gion, float radius)
	{
		int idx = CreateDynamic((int)gion);
		if(idx != CobjectManager.cInvalidID){
			pos = CgameUtility.VecRandomPos(pos, 0f, radius);
			pos = CwtsCtrl.WorldToScreen(pos, 1);
			// Keeps the pooled item's own z so its GUI layering is unchanged.
			pos.z = _obj[idx].z;
	
			_gui[idx].SetPosition(pos);
			_gui[idx].UpdateTransform();

			Open(idx, false);
		}
	}

	protected override void Init()
	{
		if(_gionMgr != null){
			Debug.LogWarning("CgionManagerは複数作成できません");
			return;
		}
		_gionMgr = this;

		base.Init();
		InitObjectPool(64, -450, -450, true, true);
	}

	protected override void Term()
	{
		if(_gionMgr == this) _gionMgr = null;

		base.Term();
	}
}
