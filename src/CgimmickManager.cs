/*
 * Singleton table that records, per object ID, each gimmick effect applied to that object as a
 * type and multiplier, so totals per type can be read back and cleared. Object IDs index 132
 * lists, and IDs outside that range are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class CgimmickManager : MonoBehaviour
{
	private static CgimmickManager			_gimmickMgr;
	private List<sGimmickParam>[]			_obj;

	public enum eType
	{
		wall_fire,	// 炎の壁
		wall_volt,	// 雷の壁
		wall_prick,	// 棘の壁
		wall_stop,	// ストップの壁
		wall_speed,	// スピードの壁
		area_damage,	// ダメージエリア
		area_gravity,	// 重力エリア

		obj_bomb,	// ダメージブロック
		obj_stone,	// 跳ね返すブロック

		num,
	}

	private struct sGimmickParam
	{
		public eType	type;
		public float	multi;
	}

	public static CgimmickManager Instance
	{
		get{ return _gimmickMgr; }
	}

	public void AddObject(int objectID, eType type, float multi)
	{
		if(_obj == null){
			return;
		}
		// Out-of-range IDs are dropped without error.
		if(objectID < 0 || objectID >= _obj.Length){
			return;
		}
		if(_obj[objectID] == null){
			return;
		}

		sGimmickParam param;
		param = new sGimmickParam();

		param.type = type;
		param.multi = multi;

		_obj[objectID].Add(param);
	}

	public void ClearAll()
	{
		for(int i=0; i<_obj.Length; i++){
			_obj[i].Clear();
		}
	}

	public float GetTypeMulti(eType type, int objectID)
	{
		if(_obj == null){
			return 0f;
		}
		if(objectID < 0 || objectID >= _obj.Length){
			return 0f;
		}
		if(_obj[objectID] == null){
			return 0f;
		}

		int i;
		float multi = 0f;
		// Entries are summed, so two hits of 0.3 of the same type give 0.6; with no entries the
		// result is 0.
		for(i=0; i<_obj[objectID].Count; i++){
			sGimmickParam c = _obj[objectID][i];
			if(c.type != type){
				continue;
			}
			multi += c.multi;
		}

		return multi;
	}

	void Awake()
	{
		// A second instance logs a warning and leaves the first as the singleton, with its own
		// table unset.
		if(_gimmickMgr != null){
			Debug.LogWarning("CgimmickManagerは複数作成できません");
			return;
		}
		_gimmickMgr = this;

		// ギミック作成
		_obj = new List<sGimmickParam>[132];
		for(int i=0; i<_obj.Length; i++){
			_obj[i] = new List<sGimmickParam>();
		}
	}

	void OnDestroy()
	{
		if(_gimmickMgr == this){
			_gimmickMgr = null;
		}
	}

	void Update()
	{
	}
}
