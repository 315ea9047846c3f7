/*
 * Singleton that plays wall attack effects along the world camera's area edges. Gimmicks register
 * a v and an h prefab per gimmick ID, then WallFire spreads shots along a wall by rate, storing
 * each in one of 64 slots with its owner, wall number and shot index. Update frees a slot when its
 * effect finishes or its owner is missing or no longer a target, and GetObjectID reports which
 * object owns an active wall.
 */
using UnityEngine;
using System.Collections.Generic;

public class CgimmickWall : MonoBehaviour
{
	private static CgimmickWall			_gimmickWall;

	[SerializeField] private GameObject	_world;	// ワールド本体。

	private struct sRes
	{
		public GameObject	v;
		public GameObject	h;
	}
	private Dictionary<int, sRes>		_res;

	/// <summary>
	/// Spacing between shots in the 0 to 1 rate along a wall, after a first offset of 0.085.
	/// </summary>
	private const float cInterval = 0.17f;	// 発射巣間隔。

	private struct sEffect
	{
		public int		effectID;
		public int		objectID;
		public int		wallNo;
		/// <summary>
		/// Shot index within its wall, used to skip shots already playing.
		/// </summary>
		public int		count;
	}
	private sEffect[]					_effect;

	public static CgimmickWall Instance
	{
		get{ return _gimmickWall; }
	}

	public void AddResource(int gimmickID, GameObject v, GameObject h)
	{
		// The first registration for an ID is kept, and later ones are ignored.
		if(!_res.ContainsKey(gimmickID)){
			sRes res;
			res = new sRes();

			res.v = v;
			res.h = h;

			_res.Add(gimmickID, res);
		}
	}

	public void RemoveResource()
	{
		if(_res != null){
			_res.Clear();
		}
	}

	/// <summary> 指定の壁で、オブジェクトID取得。 </summary>
	public int GetObjectID(int wallNo)
	{
		int i;
		int objectID = CobjectManager.cInvalidID;
		// Returns the owner of the first active slot on that wall, or cInvalidID.
		for(i=0; i<_effect.Length; i++){
			if((_effect[i].effectID != CeffectManager.cInvalidID)&&(_effect[i].objectID != CobjectManager.cInvalidID)){
				if(_effect[i].wallNo == wallNo){
					objectID = _effect[i].objectID;
					break;
				}
			}
		}
		return objectID;
	}

	public void ClearAll()
	{
		int i;
		for(i=0; i<_effect.Length; i++){
			if(_effect[i].effectID != CeffectManager.cInvalidID){
				CeffectManager.Instance.Stop(_effect[i].effectID);
				_effect[i].effectID = CeffectManager.cInvalidID;
				_effect[i].objectID = CobjectManager.cInvalidID;
			}
		}
	}

	/// <summary> 壁発射。一発切りの発射 </summary>
	public void WallFire(int objectID, int gimmickID, int wallNo)
	{
		WallFire(objectID, gimmickID, wallNo, 1f);
	}

	/// <summary>　発射カウント取得。　</summary>
	public int GetCount(float rate)
	{
		int ret = 0;
		// count = floor((rate - 0.085) / 0.17) + 1: rate 1 gives 0.915 / 0.17 = 5.38, plus 1, so 6
		// shots; rates below 0.085 give none.
		if(rate >= 0.085f){
			rate -= 0.085f;
			ret = (int)(rate / cInterval + 1);
		}
		return ret;
	}

	/// <summary> 壁発射カウント指定。</summary>
	private void WallFire(int objectID, int gimmickID, int wallNo, int count, float rate)
	{
		Ccamera camera = CcameraManager.Instance.GetCamera(eCamera.world);
		// The area point is taken at 1 - rate along the wall.
		Vector3 pos = camera.GetAreaPoint(wallNo, 1f-rate);

		// リソース存在チェック
		if(!_res.ContainsKey(gimmickID)){
			return;
		}

		// 空き探し
		int i, idx = -1;
		for(i=0; i<_effect.Length; i++){
			// A slot is free when it has no owner; when all 64 are taken the shot is only logged.
			if(_effect[i].objectID == CobjectManager.cInvalidID){
				idx = i;
				break;
			}
		}

		if(idx != -1){
			GameObject prefab = _res[gimmickID].v;

			// Even wall numbers use the h prefab and odd ones the v prefab.
			if((wallNo % 2) == 0){
				prefab = _res[gimmickID].h;
			}

			int effectID;

			effectID = CeffectManager.Instance.Play(prefab);

			// The slot is claimed only if the effect started.
			if(effectID != CeffectManager.cInvalidID){
				_effect[idx].objectID = objectID;
				_effect[idx].effectID = effectID;
				_effect[idx].wallNo = wallNo;
				_effect[idx].count = count;

				CeffectManager.Instance.SetPosition(effectID, pos);
			}
		}else{
			Debug.Log("CgimmickWall.WallFire():表示限界数");
		}
	}

	public void WallFire(int objectID, int gimmickID, int wallNo, float rate)
	{
		int count = GetCount(rate);

		for(int cnt=0; cnt<count; cnt++){

			int i;
			bool exsist = false;
			for(i=0; i<_effect.Length; i++){
				if(_effect[i].objectID != CobjectManager.cInvalidID){
					// A shot with the same wall and index already playing, from any owner, is not
					// fired again, so repeated calls add only the missing shots.
					if((wallNo == _effect[i].wallNo)&&(cnt == _effect[i].count)){
						exsist = true;	// 既に登録されていた
						break;
					}
				}
			}

			if(exsist){
				// 上の判定で登録されていることを確かめているのでここでは判定でない
			}else{
				// Shot cnt sits at 0.085 + 0.17 × cnt: 0.085, 0.255, 0.425 and so on.
				float tmpRate = 0.085f + cInterval * cnt; // 先頭オフセット + インターバル * カウント
				WallFire(objectID, gimmickID, wallNo, cnt, tmpRate);
			}
		}
	}

	void Awake()
	{
		if(_gimmickWall != null){
			Debug.LogWarning("CgimmickWallは複数作成できません");
			return;
		}
		_gimmickWall = this;

		_effect = new sEffect[64];
		for(int i=0; i<_effect.Length; i++){
			_effect[i] = new sEffect();
			_effect[i].objectID = CobjectManager.cInvalidID;
			_effect[i].effectID = CeffectManager.cInvalidID;
		}

		_res = new Dictionary<int, sRes>();
	}

	void OnDestroy()
	{
		if(_gimmickWall == this){
			_gimmickWall = null;
		}

		_res = null;
		_effect = null;
	}

	void Update()
	{
		if(_effect == null){
			return;
		}
		int i;
		for(i=0; i<_effect.Length; i++){

			// A finished effect frees its slot, and a live one is stopped when its owner is
			// missing or no longer a target.
			if(_effect[i].effectID != CeffectManager.cInvalidID){
				if(!CeffectManager.Instance.IsPlay(_effect[i].effectID)){
					_effect[i].objectID = CobjectManager.cInvalidID;
					_effect[i].effectID = CeffectManager.cInvalidID;
				}
			}

			if((_effect[i].objectID != CobjectManager.cInvalidID)&&(_effect[i].effectID != CeffectManager.cInvalidID)){
				Cobject obj = CobjectManager.Instance.GetObject(_effect[i].objectID);
				if((obj == null)||(!obj.IsTarget())){
					CeffectManager.Instance.Stop(_effect[i].effectID);
					_effect[i].objectID = CobjectManager.cInvalidID;
					_effect[i].effectID = CeffectManager.cInvalidID;
				}
			}
		}
	}
}
