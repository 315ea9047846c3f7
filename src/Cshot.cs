/*
 * Runs one projectile that is either a moving bullet or a beam anchored to its firing object. Shot
 * reads the fire parameters, picks laser mode when the emitter's first material is set and bullet
 * mode otherwise, starts the movement and scale interpolators, effects and sound, then enters the
 * shot state. Each Run scales frame time by _speed (zero while paused), applies the sweep ("mow")
 * angle offset, dispatches to UpdateShot or UpdateLaser, then advances pending hits in UpdateHit.
 * Both updates scan all 132 object slots through Attack, which queues ChitObj entries that Hit
 * resolves. Init must run before Shot, because it allocates the arrays that Shot and the updates
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------------------------------
//!	@brief		弾
//-------------------------------------------------------
public class Cshot : Ctransform {
	//! @brief オブジェクト情報
	public enum eAmmo {
		shot,		// 弾
		laser,		// レーザー
	}

	//-------------------------
	private class ChitObj {
		/// <summary>
		/// Object slot index handed to CobjectManager.GetObject in Hit; when that slot returns null
		/// the entry is finished.
		/// </summary>
		public int	objectID;
		public int	max;						// ヒット回数
		public float	interval;				// 間隔
		//
		public Vector3	pos;
		/// <summary>
		/// Number of hits already delivered; Hit reports the entry finished once this reaches max.
		/// </summary>
		public int	count;
		/// <summary>
		/// Starts at minus the delay and grows by each frame's update; below zero the first hit is
		/// still waiting, and after that Hit subtracts whole intervals as repeat hits fire.
		/// </summary>
		public float	time;
		/// <summary>
		/// Index of the collision part that was hit; part 0 gets the hit effect, combo and debuff,
		/// and other parts only raise a weak-hit explosion.
		/// </summary>
		public int	hpNo;
	}

	//-------------------------
	[SerializeField] private CguiShot		_shotGui = null;

	//! @brief ステート
	private enum eState {
		/// <summary>
		/// Finished or idle; Run returns early in this state.
		/// </summary>
		non	= -1,
		shot,		// 発射
	}

	//! @brief ホーミング制御パラメータ
	private struct sHoming
	{
		public float	speed;
		public float	time;
		/// <summary>
		/// Once set, steering stops and UpdateShot may again close the shot when it leaves the
		/// screen.
		/// </summary>
		public bool		end;
	}

	//! @brief レーザー制御パラメータ
	private struct sLaser
	{
		public float		length;		// 延びている長さ
		/// <summary>
		/// Each time this passes hit.interval, UpdateLaser clears _hit, calls Bomb at the tip and
		/// subtracts one interval.
		/// </summary>
		public float		time;		// ヒット計算に使用
	}

	//! @brief もうパラメータ制御パラメータ
	private struct sMow
	{
		public float	time;	// 経過時間

	}

	//! @brief 反射制御パラメータ
	private struct sReflect
	{
		public byte		count;		// 反射回数
	}

	//! @brief 蛇行制御パラメータ
	private struct sWave
	{
		public float	time;		// 経過時間
		public float	cycle;		// 周期
		public float	multi;		// 蛇行は1か-1でかける
	}

	//-------------------------
	private int[]			_effectID;
	/// <summary>
	/// Sound handles: 0 fire, 1 explosion, 2 laser; -1 means none, reset by Run once playback ends.
	/// </summary>
	private int[]			_seID;
	private eState			_state = eState.non;
	/// <summary>
	/// Sub-phase of the shot state: 0 while flying and hitting, 1 while fading out and draining
	/// pending hits.
	/// </summary>
	private byte			_wait;
	/// <summary>
	/// Seconds since the state was entered or since _wait switched to 1.
	/// </summary>
	private float			_time;
	private bool			_pause;					// ポーズ状態
	private float			_speed;					// 速度
	private bool			_onScreen;
	private bool			_stop;
	private sShotParam		_param;
	/// <summary>
	/// One byte per object slot, 132 in all, passed by ref to HitColl; zeroed in Shot, after each
	/// reflection and on every laser hit tick.
	/// </summary>
	private byte[]			_hit = null;
	/// <summary>
	/// Six collision parts filled by HitColl; Attack and UpdateLaser read flg, hit and pos from
	/// them.
	/// </summary>
	private CgameUtility.sColl
							[] _coll = null;		// 当たり判定情報のワーク
	private float			_rotate;				// 回転
	private float			_degree;				// 撃ち出された角度
	private sLerp<Vector3>	_lp;					// Lerpコントローラ
	private sLerp<float>	_ls;					// スケール用Lerpコントローラ
	private float			_scale;					// スケール値
	private sWave			_wave;					// 蛇行制御
	private sReflect		_reflect;				// 反射制御
	private sLaser			_laser;					// レーザー制御
	private sMow			_mow;					// もうパラメータ制御
	private sHoming			_homing;				// ホーミング制御
	private eAmmo			_ammoID;				// 弾の種類
	private float			_lifeSpan;				// 寿命
	private float			_scaleTime;				// スケール時間
	/// <summary>
	/// Set by Attack when emitter.hit.stop is on and cleared at the start of every Run, so
	/// IsHitStop reflects only the current frame.
	/// </summary>
	private	bool			_hitStop;
	private	List<ChitObj>
							_hitlist;				// 当たり判定情報
	/// <summary>
	/// Set by ShotEnd: 0 with an explosion effect, otherwise 0.5; UpdateShot waits this long after
	/// _wait becomes 1.
	/// </summary>
	private float			_fadeTime;

	//-------------------------------------------------------
	//!	@brief ポーズ
	//-------------------------------------------------------
	public void SetPause(bool pause) {
		// ポーズを設定
		_pause = pause;
	}

	//-------------------------------------------------------
	//!	@brief 速度設定
	//-------------------------------------------------------
	public void SetSpeed(float speed) {
		// Multiplies Ctime.GetUpdate in Run, so every timer and interpolator scales with it; Init
		// sets 1.
		_speed = speed;
	}

	//-------------------------------------------------------
	//!	@brief ヒットストップ
	//-------------------------------------------------------
	public bool IsHitStop() {
		return _hitStop;
	}

	//-------------------------------------------------------
	//!	@brief 撃つ
	//-------------------------------------------------------
	public void Shot(ref sShotParam param) {
		_param = param;

		//
		_rotate = 0.0f;
		_degree = _param.emitter.degree;

		//
		_lifeSpan = _param.lifeSpan - _param.waitTime;
		_scaleTime = _param.emitter.scaleTime;
		// A scaleTime of 0 means scale across the whole flight; larger values clamp to it, e.g. 4
		// against 2.5 becomes 2.5.
		if(_scaleTime == 0.0f)
			_scaleTime = _lifeSpan;
		else if(_scaleTime > _lifeSpan)
			_scaleTime = _lifeSpan;

		//
		for(int ii = 0;ii < _hit.Length;ii++) {
			_hit[ii] = 0;
		}

		//
		Cobject	obj = CobjectManager.Instance.GetObject(_param.objectID);
		// Spawn at the firer's position plus its bone position plus offs; with area set, offs
		// alone is the position. z is pinned to -300 wherever this class places itself.
		if(obj != null) {
			Vector3	pos = _param.offs;
			if(!_param.area) {
				pos += obj.GetPosition()+obj.GetBonePos(_param.boneID);
			}
			pos.z = -300.0f;
			SetPosition(pos);
			UpdateTransform();
		}

		// Lasers keep scale 1, while bullets overwrite it with scale[0] below. A non-null first
		// material selects laser mode.
		_scale = 1.0f;

		//---------
		if(_param.emitter.material[0] != null) {
			// レーザー
			_ammoID = eAmmo.laser;

			// gui
			_shotGui.SetLaserMaterial(_param.emitter.material[0]);
			_shotGui.SetLaserScale(_param.emitter.laser_scale);
			_shotGui.SetLaserDensity(_param.emitter.laser_density);
			_shotGui.Open();

			// 始点演出
			float	scale = _param.emitter.laser_scale/30.0f;
			// Laser effects default to laser_scale/30, e.g. 60 gives 2, unless laser_born_scale or
			// laser_hit_scale is positive. Every effect and GUI rotation here uses the angle minus
			// 90, in radians for SetStartRot.
			if(_param.emitter.effect[2] != null) {
				_effectID[2] = CeffectManager.Instance.Play(_param.emitter.effect[2], 0.0f,0,0);
				if(_effectID[2] != -1) {
					CeffectManager.Instance.SetParent(_effectID[2], gameObject);
					CeffectManager.Instance.SetScale(_effectID[2], (_param.emitter.laser_born_scale > 0.0f) ? _param.emitter.laser_born_scale : scale);
					float	deg = _degree-90.0f;
					CeffectManager.Instance.SetStartRot(_effectID[2], deg*Mathf.Deg2Rad);
				}
			}

			// 終点演出
			if(_param.emitter.effect[3] != null) {
				_effectID[3] = CeffectManager.Instance.Play(_param.emitter.effect[3], 0.0f,0,0);
				if(_effectID[3] != -1) {
					CeffectManager.Instance.SetParent(_effectID[3], gameObject);
					CeffectManager.Instance.SetScale(_effectID[3], (_param.emitter.laser_hit_scale > 0.0f) ? _param.emitter.laser_hit_scale : scale);
					float	deg = _degree-90.0f;
					CeffectManager.Instance.SetStartRot(_effectID[3], deg*Mathf.Deg2Rad);
				}
			}

			// パラメータ初期化
			_laser.time = 0.0f;
			_laser.length = 0.0f;

			_mow.time = 0.0f;

			// seNo -1 means no sound; otherwise it indexes param.sound.res. The laser handle in
			// slot 2 is the one LaserStop stops.
			if(_param.emitter.seNo[2] != -1 &&
				_param.sound.res[_param.emitter.seNo[2]] != null)
				_seID[2] = CsoundManagerCri.Instance.Play(_param.sound.res[_param.emitter.seNo[2]], false, 0.0f,0,0, CsoundManagerCri.eCategory.SHOT);
		} else {
			// 弾
			_ammoID = eAmmo.shot;

			float	weight;
			// In sweep mode Run adds the range offset every frame instead, so only normal bullets
			// get a random angle inside range here.
			if(!_param.mow) {
				weight = Random.Range(0.0f, 1.0f);
				_degree += Clerp.LerpFloat(_param.range[0], _param.range[1], weight);
			}

			// gui
			if(_param.emitter.sprite[0]) {
				_shotGui.SetShotSprite(_param.emitter.sprite[0]);
				_shotGui.SetSpriteInfo(_param.emitter.spriteInfo);
			}
			_shotGui.Open();

			// angleによる方向転換
			Quaternion	q = Quaternion.AngleAxis(_degree, Vector3.forward);

			// 線形移動
			Vector3	start = GetPosition();
			// The target lies moveLength along the fired angle, e.g. 90 degrees and moveLength 500
			// moves from start to start+(0,500,0) over _lifeSpan.
			Vector3	end = q*Vector3.right;
			end *= _param.emitter.moveLength;
			end = start+end;
			Clerp.PlayLerp<Vector3>(ref _lp, start, end, _lifeSpan, 0.0f, _param.emitter.moveLerp, false);

			// スケールの補間
			Clerp.PlayLerp<float>(ref _ls, _param.emitter.scale[0], _param.emitter.scale[1], _scaleTime, 0.0f, _param.emitter.scaleLerp, false);
			_scale = _param.emitter.scale[0];
			SetScale(new Vector3(_scale, _scale, 1.0f));
			UpdateTransform();

			// ホーミング制御
			if(_lifeSpan > 0.0f)
				_homing.speed = _param.emitter.moveLength/_lifeSpan;
			// Homing keeps the straight-line pace, e.g. moveLength 600 over 3 s gives 200 units/s;
			// a non-positive _lifeSpan leaves the previous speed.
			_homing.time = 0.0f;
			_homing.end = false;

			// 演出
			if(_param.emitter.effect[0] != null) {
				_effectID[0] = CeffectManager.Instance.Play(_param.emitter.effect[0], 0.0f,0,0);
				if(_effectID[0] != -1) {
					CeffectManager.Instance.SetParent(_effectID[0], gameObject);
					CeffectManager.Instance.SetScale(_effectID[0], _param.emitter.effectInfo.scale*_scale);
					CeffectManager.Instance.SetPosition(_effectID[0], _param.emitter.effectInfo.offs*_scale);
					// effFix keeps the bullet effect at its spawn orientation; otherwise it turns
					// with the flight angle.
					if(!_param.emitter.effFix) {
						float	deg = _degree-90.0f;
						CeffectManager.Instance.SetStartRot(_effectID[0], deg*Mathf.Deg2Rad);
					}
				}
			}

			//
			if(_param.emitter.seNo[0] != -1 &&
				_param.sound.res[_param.emitter.seNo[0]] != null)
				_seID[0] = CsoundManagerCri.Instance.Play(_param.sound.res[_param.emitter.seNo[0]], false, 0.0f,0,0, CsoundManagerCri.eCategory.SHOT);

			// 蛇行パラメータ初期化
			_wave.time = 0.0f;
			// cycle becomes the frequency factor of the sine in UpdateShot, and multi's sign picks
			// which side the weave starts on.
			weight = Random.Range(0.0f, 1.0f);
			_wave.cycle = Clerp.LerpByte(_param.emitter.waveCycle[0], _param.emitter.waveCycle[1], weight);
			switch(_param.emitter.waveType) {
			case sShotEmitter.eWaveType.left:	_wave.multi = -1.0f;	break;
			case sShotEmitter.eWaveType.right:	_wave.multi = 1.0f;	break;
			case sShotEmitter.eWaveType.random:	_wave.multi = (Random.Range(0, 2) == 0) ? 1.0f : -1.0f; break;
			}

			// 反射成否
			_reflect.count = _param.emitter.reflect;
		}
		_shotGui.SetAmmoID(_ammoID);

		//---------
		if(_param.emitter.rotateFix) {
			// rotateFix keeps the sprite unrotated regardless of flight angle.
			_shotGui.SetRotationZ(0.0f);
		} else {
			_shotGui.SetRotationZ(_degree-90.0f);
		}

		// _stop unfreezes movement, and clearing _onScreen makes the off-screen close wait until
		// the shot has been visible once.
		_stop = false;
		_onScreen = false;
		// SetState also zeroes _wait and _time.
		SetState(eState.shot);
	}

	//-------------------------------------------------------
	//!	@brief ショット中？
	//-------------------------------------------------------
	public bool IsShot() {
		return _state == eState.shot;
	}

	//-------------------------------------------------------
	//!	@brief 敵の弾か？
	//-------------------------------------------------------
	public bool IsEnemy() {
		return _param.enemy;
	}

	//-------------------------
	private void SetState(eState state) {
		_state = state;

		_wait = 0;
		_time = 0.0f;
	}

	//-------------------------------------------------------
	// 爆風を作る
	//-------------------------------------------------------
	private void Bomb(Vector3 pos) {
		// 中心点に爆発演出
		if(_param.emitter.effect[1] != null) {
			// Only emitters with an explosion effect explode; the area damage and sound sit inside
			// the same check, so without it Bomb does nothing.
			int	idBomb = CeffectManager.Instance.Play(_param.emitter.effect[1], 0.0f,0,0);
			if(idBomb != -1) {
				pos.z -= 300.0f;
				CeffectManager.Instance.SetPosition(idBomb, pos);
				CeffectManager.Instance.SetScale(idBomb, _param.emitter.bomb_scale);
			}

			// 配置されているオブジェクトすべてに当たり判定を取る
			for(int ii = 0;ii < 132;ii++) {
				// 全管理対象オブジェクトをチェック
				Cobject	obj = CobjectManager.Instance.GetObject(ii);
				// Passing pos as both ends makes the test a circle of bomb_radius*bomb_scale, e.g.
				// 40*1.5 = 60; bomb_delay postpones each resulting hit through the ChitObj time.
				Attack(obj, ref pos, ref pos, _param.emitter.bomb_radius*_param.emitter.bomb_scale, true, true, _param.emitter.bomb_delay);
			}

			// 爆発のサウンド
			if(_param.emitter.seNo[1] != -1 &&
				_param.sound.res[_param.emitter.seNo[1]] != null)
				_seID[1] = CsoundManagerCri.Instance.Play(_param.sound.res[_param.emitter.seNo[1]], false, 0.0f,0,0, CsoundManagerCri.eCategory.SHOT);
		}
	}

	//-------------------------------------------------------
	// 消える処理
	//-------------------------------------------------------
	private void ShotEnd() {
		// フェードさせる
		// 爆発時間があればフェードさせない
		if(_param.emitter.effect[1] != null)
			_fadeTime = 0.0f;
		else
			_fadeTime = 0.5f;
		// Fade time and anim 1 are set before Close; exploding shots get no fade.
		if(_shotGui != null) {
			_shotGui.SetAnim(1);
			_shotGui.SetFadeTime(_fadeTime);
			_shotGui.Close();
		}

		// 爆発演出があれば送出して、エフェクトを消す
		if(_param.emitter.effect[1] != null) {
			// Slot 0 is cleared in both branches so the per-frame effect updates stop touching it.
			Bomb(GetPosition());

			// 弾演出削除
			if(_effectID[0] != -1) {
				CeffectManager.Instance.Kill(_effectID[0]);
				_effectID[0] = -1;
			}
		} else {
			// 弾演出停止
			if(_effectID[0] != -1) {
				CeffectManager.Instance.Stop(_effectID[0]);
				_effectID[0] = -1;
			}
		}
	}

	//-------------------------------------------------------
	// レーザー停止
	//-------------------------------------------------------
	private void LaserStop() {
		// monoGUI非アクティブ
		if(_shotGui != null) {
			// Lasers have no explosion: the GUI closes and the start, end and sound handles stop,
			// then UpdateLaser waits for the GUI state to reach non.
			_shotGui.Close();
		}

		// レーザー終点演出停止
		if(_effectID[3] != -1) {
			CeffectManager.Instance.Stop(_effectID[3]);
			_effectID[3] = -1;
		}

		// レーザー始点演出停止
		if(_effectID[2] != -1) {
			CeffectManager.Instance.Stop(_effectID[2]);
			_effectID[2] = -1;
		}

		// レーザーSE停止
		if(_seID[2] != -1) {
			CsoundManagerCri.Instance.Stop(_seID[2]);
			_seID[2] = -1;
		}
	}

	//-------------------------------------------------------
	// 当たり判定取得と被ダメージ
	//-------------------------------------------------------
	private bool Attack(Cobject obj, ref Vector3 start, ref Vector3 end, float radius, bool always, bool damage, float delay = 0.0f) {
		// True when obj is on the other side, radius is positive, obj accepts attacks and HitColl
		// reports contact. With damage false it only reports contact, which UpdateShot uses for
		// bomb bullets so their damage comes from Bomb.
		bool ret = false;

		if(obj != null) {
			if(IsEnemy() != obj.IsEnemy() &&
				radius > 0.0f) {
				if(!obj.IsNoAttack() &&
					obj.HitColl(ref start, ref end, radius, ref _coll, ref _hit, true, always, true)) {
					if(damage) {
						bool divKill = false;
						// Parts are walked from last to 0; once any part registers, divKill forces
						// part 0 to register too, so hitting a sub-part also hits the main part.
						for(int jj = _coll.Length-1;jj >= 0;jj--) {
							// ヒットしたやつは貫通する
							if(_coll[jj].flg ||
								(jj == 0 && divKill)) {
								Vector3	pos = _coll[jj].hit;
								ChitObj hitObj = new ChitObj();
								hitObj.objectID	= obj.GetObjectID();
								hitObj.pos		= pos;
								hitObj.count	= 0;
								// Negative time encodes the delay, e.g. -0.2 fires the first hit
								// once 0.2 s of updates have passed.
								hitObj.time		= -delay;
								hitObj.hpNo		= jj;
								if(_ammoID == eAmmo.shot) {
									hitObj.max	= _param.emitter.hit.count;
									hitObj.interval	= _param.emitter.hit.interval;
								} else {
									// Laser entries hit once; repeats come from the laser's own
									// interval tick clearing _hit.
									hitObj.max	= 1;
									hitObj.interval	= 0.0f;
								}
								// Immediate single hits resolve now; anything delayed or repeating
								// goes to _hitlist for UpdateHit.
								if(hitObj.time == 0.0f && (hitObj.max == 1 || hitObj.interval == 0.0f)) {
									Hit(hitObj, 0.0f);
								} else {
									_hitlist.Add(hitObj);
								}
								divKill = true;

								// ヒットエフェクト用
								if(!_coll[0].flg) {
									// 先頭が当たり判定でなかったらとっておいた点越しを当たり判定とする
									_coll[0].hit = _coll[jj].hit;
								}
							}
						}
					}
					if(_param.emitter.hit.stop)
						_hitStop = true;
					ret = true;
				}
			}
		}

		//
		return ret;
	}

	//-------------------------------------------------------
	// 
	//-------------------------------------------------------
	private bool Hit(ChitObj hitObj, float update) {
		//
		bool	end = false;
		// Returns true when the entry is done: the target slot is empty or count has reached max.
		Cobject	obj = CobjectManager.Instance.GetObject(hitObj.objectID);
		if(obj != null) {
			float	time = hitObj.time;
			bool	hit = false;
			// The first hit fires at time 0, or when this frame's update lifts a negative time to
			// zero or above, e.g. -0.2 plus 0.25. Repeats fire once time reaches the interval and
			// drop it by whole intervals, e.g. 1.1 with interval 0.5 becomes 0.1.
			if(hitObj.time == 0.0f ||
				(hitObj.time < 0.0f &&
				hitObj.time+update >= 0.0f)) {
				hit = true;
			} else if(hitObj.interval >= 0.0f &&
						time >= hitObj.interval) {
				hitObj.time -= hitObj.interval * (int)(time/hitObj.interval);
				hit = true;
			}

			//---------
			if(hit) {
				// ヒットエフェクト
				bool	em = obj.IsEnemy();
				int		str = _param.str;
				float	multi = 1.0f;
				// Against enemies the damage multiplier comes from the current combo count;
				// otherwise it stays 1.
				if(em) {
					// コンボ補正、見方の時はプレイヤーのコンボ数をもらう。
					multi = CcomboCounter.GetComboMulti(CcomboCounter.GetCombo());
				}
				CgameSync.Instance.Attack(_param.attackType, _param.objectID, str, multi, _param.element, _param.critical, _param.criticalDeno, _param.hitCount, obj.GetObjectID(), hitObj.hpNo, false, hitObj.pos);
				hitObj.count++;

				if(hitObj.hpNo == 0) {
					// コンボ加算
					int	effNo = -1;
					if(em) {
						effNo = 103;
						// shotならコンボ数加算
						if(_param.attackType == eAttackType.attack || _param.attackType == eAttackType.support) {
							// Each qualifying hit adds 1 plus the firer's combo debuff value, e.g.
							// a value of 2 adds 3.
							int	comboDetarminCnt = 1;
							comboDetarminCnt += CdebuffManager.Instance.GetTypeValue(CdebuffManager.eType.combo, _param.objectID);
							CgameSync.Instance.AddCombo(comboDetarminCnt);
						}
					} else {
						effNo = 101;
					}
					// エフェクトを表示します。
					int	idEffect = CeffectManager.Instance.Play(effNo, 0.0f,0,0);
					if(idEffect != -1) {
						CeffectManager.Instance.SetPosition(idEffect, hitObj.pos);
					}

					// デバフ
					if(_param.emitter.debuffID != 0) {
						CgameSync.Instance.Debuff(obj.GetObjectID(), _param.emitter.debuffID, _param.objectID, _param.level);
					}
				} else {
					CexplosionManager.Instance.Explosion(hitObj.pos, eExplosion.weakHit);
				}
			}
		}
		if(obj == null || hitObj.count >= hitObj.max) {
			end = true;
		}

		return end;
	}

	//-------------------------------------------------------
	// 
	//-------------------------------------------------------
	private void UpdateHit(float update) {
		// Walks backwards so removals keep earlier indices valid. Time advances after Hit, so Hit
		// sees the pre-frame time, which is why its delayed case adds update itself.
		for(int ii = _hitlist.Count-1;ii >= 0;ii--) {
			ChitObj	hitObj = _hitlist[ii];
			if(Hit(hitObj, update)) {
				_hitlist.Remove(hitObj);
			}
			hitObj.time += update;
		}
	}

	//-------------------------------------------------------
	// ショットの更新
	//-------------------------------------------------------
	private float UpdateShot(float update, float degree) {
		// 延長制御
		Vector3	prev = GetPosition();
		// prev stays the segment start for reflection and hit tests, while pos becomes this
		// frame's new position.
		Vector3	pos = prev;
		Ccamera	camera = CcameraManager.Instance.GetCamera(eCamera.world);
		if(!_stop) {
			// Homing bullets ignore _lp and move at _homing.speed along degree; steering begins
			// only after homing_time.
			if(_param.emitter.homing) {
				//--------
				// 移動制御
				Quaternion	qHomig = Quaternion.AngleAxis(degree, Vector3.forward);	
				Vector3		hForward = qHomig * Vector3.right;			// 向いている方向
				pos += hForward * _homing.speed * update;

				// スピードから移動距離を計算
				if(!_homing.end) {
					// ターゲットへの方向ベクトル作成
					if(_homing.time > _param.emitter.homing_time) {
						// 時間
						Vector3	vec = _param.target - prev;		// 普通の引き算しかできない
						vec.z = 0.0f;
						if(vec.sqrMagnitude > 0.0f) {	// 対象: 他のオブジェクトの位置
							// 角度差を出す
							float	dot = Vector3.Dot(hForward, vec.normalized);
							// A dot of 1 means already facing the target, so homing ends.
							if(dot >= 1.0f) {
								_homing.end = true;
							} else {
								// 誘導制御
								dot = Mathf.Clamp(dot, -1.0f, 1.0f);
								float	rad = Mathf.Acos(dot);
								float	deg = rad*Mathf.Rad2Deg;

								// 計算範囲内　角度が大きすぎた場合は180度じゃなくても終了
								float	movDeg = _param.emitter.homing_deg*update;
								// Turning is capped at homing_deg per second, e.g. 180 over 0.05 s
								// gives 9 degrees; a smaller remaining gap is closed exactly and
								// ends homing.
								if(movDeg > deg) {
									movDeg = deg;
									_homing.end = true;
								}

								// 回転加減判定には角度が必要
								if(Vector3.Cross(hForward, vec.normalized).z < 0.0f) {
									// A negative cross z means the target is clockwise, so the
									// turn is negated.
									movDeg = -movDeg;
								}

								// 計算
								degree += movDeg;
								_degree = degree;
							}
						}
					}
				}
			} else {
				// Non-homing bullets follow the _lp line; reflection or weave is layered on top.
				if(_lp.mode != eLerpMode.non) {
					pos = Clerp.CalcMove(ref _lp, update);
				}

				// Up to two reflections are tested per frame. Each rebuilds _lp so the end lies
				// past the hit point along the direction left in vec by the distance between pos
				// and the old end, and start sits one full line length back.
				if(_param.emitter.reflect > 0) {
					if(_reflect.count > 0) {
						bool	reflect = false;
						Vector3	hit = Vector3.zero;
						Vector3	vec = pos-prev;
						vec.z = 0.0f;
						if(vec.sqrMagnitude > 0.0f) {
							vec.Normalize();
							for(int ii = 0;ii < 2;ii++) {
								// 反射する場所
								int	prio = camera.CollAreaReflect(ref prev, ref pos, ref vec, out hit, _param.emitter.radius*_scale, 1.0f);
								if(prio != -1) {
									reflect = true;
									// prevからposがvLenになるように反射ベクトルを設定する
									Vector3	vLen = _lp.end-_lp.start;
									Vector3	vPos = pos-_lp.start;
									vPos -= vLen;
									vPos.z = 0.0f;
									_lp.end = hit + vec*vPos.magnitude;
									_lp.start = _lp.end - vec*vLen.magnitude;

									// 角度を設定
									float	dot = Vector3.Dot(Vector3.right, vec.normalized);
									// Acos gives 0 to 180 degrees and a negative cross z flips the
									// sign, e.g. vec (0,-1) gives -90.
									float	rad = Mathf.Acos(dot);
									if(Vector3.Cross(Vector3.right, vec.normalized).z < 0.0f) {
										rad = -rad;
									}
									_degree = rad*Mathf.Rad2Deg;
								}
							}
						}
						if(reflect) {
							// 反射回数をへらす
							_reflect.count--;
							// ヒット情報クリア
							for(int ii = 0;ii < _hit.Length;ii++) {
								_hit[ii] = 0;
							}
						}
					}
				} else if(_param.emitter.wave[0] > 0.0f || _param.emitter.wave[1] > 0.0f) {
					// The offset is sideways to the flight angle and its amplitude moves from
					// wave[0] to wave[1] with rate; while _lp is playing, pos comes fresh from it
					// each frame, so offsets do not build up.
					float	rate = Clerp.Lerp(_wave.time, _lifeSpan);
					float	length = Clerp.LerpFloat(_param.emitter.wave[0], _param.emitter.wave[1], rate);
					rate = Mathf.Sin(Mathf.PI*2.0f*rate*_wave.cycle) * length * _wave.multi;

					Quaternion	qDef = Quaternion.AngleAxis(degree-90.0f, Vector3.forward);	// 向いている角度
					Vector3	defRot = qDef*Vector3.right * rate;
					pos += defRot;
				}
			}
		}

		// Accumulated sprite spin, added to the GUI rotation in Run.
		_rotate += _param.emitter.rotate*update;

		Vector3	hitPrev = prev;
		Vector3	hitPos = pos;
		// hitOffs is rotated with the flight angle and shifts both ends of the hit segment.
		if(_param.emitter.hitOffs.sqrMagnitude > 0.0f) {
			Quaternion	q = Quaternion.AngleAxis(_degree-90.0f, Vector3.forward);
			Vector3	v = q*_param.emitter.hitOffs;
			hitPrev += v;
			hitPos += v;
		}

		//-------
		switch(_state) {
		//----
		case eState.shot:
			// 何かに当たった
			if(_wait == 0) {
				// A contact ends a non-piercing bullet and freezes its movement, and the scan
				// stops at that slot; piercing bullets keep flying and keep scanning.
				for(int ii = 0;ii < 132;ii++) {
					// 全管理対象オブジェクトをチェック
					Cobject	obj = CobjectManager.Instance.GetObject(ii);
					if(Attack(obj, ref hitPrev, ref hitPos, _param.emitter.radius*_scale, false, _param.emitter.bomb_radius == 0.0f) &&
						!_param.emitter.pierce) {
						_wait = 1;
						_time = 0.0f;
						ShotEnd();
						_stop = true;
						break;
					}
				}

				bool	closeOnScreen = false;
				// Shots that spawn off-screen close only after they have entered and then left the
				// screen.
				if(!camera.OnScreen(pos, _param.emitter.radius*_scale, 1.5f)) {
					// 画面外にみてる
					// 画面内から外に出た場合はtrueになる
					if(_onScreen) {
						closeOnScreen = true;
					}
				} else {
					// 画面内に一度でも入ったら
					_onScreen = true;
				}
				// Homing bullets that are still steering are not closed on leaving the screen.
				if(!_param.emitter.homing || _homing.end) {
					if(closeOnScreen && _wait == 0) {
						_wait = 1;
						_time = 0.0f;
						ShotEnd();
					}
				}

				if(_time >= _param.lifeSpan) {
					_wait = 1;
					_time = 0.0f;
					ShotEnd();
				}
			} else if(_wait == 1) {
				// Finishes only after the fade and once every pending hit is resolved.
				if(_time > _fadeTime && _hitlist.Count == 0)
					SetState(eState.non);
			}
			break;
		}

		Vector3	work = pos;
		work.z = -300.0f;
		SetPosition(work);
		if(_ls.mode != eLerpMode.non) {
			_scale = Clerp.CalcFloat(ref _ls, update);
			SetScale(new Vector3(_scale, _scale, 1.0f));
		}

		// 弾演出
		if(_effectID[0] != -1)	{
			// The bullet effect follows the interpolated scale for both size and offset.
			CeffectManager.Instance.SetScale(_effectID[0], _param.emitter.effectInfo.scale*_scale);
			Vector3	offs = _param.emitter.effectInfo.offs*_scale;
			offs.z = -300.0f;
			CeffectManager.Instance.SetPosition(_effectID[0], offs);
		}

		return _degree;
	}

	//-------------------------------------------------------
	// レーザーの更新
	//-------------------------------------------------------
	private void UpdateLaser(float update, float degree) {
		// Grows at laser_speed per second up to moveLength, e.g. 1200 over 0.05 s adds 60.
		_laser.length += _param.emitter.laser_speed*update;
		if(_laser.length > _param.emitter.moveLength)
			_laser.length = _param.emitter.moveLength;

		Quaternion	q = Quaternion.AngleAxis(degree, Vector3.forward);
		Vector3	start = GetPosition();
		Vector3	end = q*Vector3.right;
		end *= _laser.length;
		end = start+end;

		// 延びない設定の時は終点の位置を縮める
		Cobject obj = null;
		// Lasers fired by a gimmick object skip both the blocking cut and damage.
		bool gimmick = CobjectManager.Instance.IsGimmick(_param.objectID);
		if(!gimmick &&
			!_param.emitter.pierce) {
			// Non-piercing lasers are cut to the nearest contact point on any opposing object,
			// starting from moveLength.
			float	radius = _param.emitter.moveLength;
			for(int ii = 0;ii < 132;ii++) {
				// 全管理対象オブジェクトをチェック
				obj = CobjectManager.Instance.GetObject(ii);
				if(obj == null)
					continue;
				// 自分自身は知らない
				if(IsEnemy() == obj.IsEnemy())
					continue;
				if(_param.emitter.radius*_scale <= 0.0f)
					continue;
				if(obj.IsNoAttack())
					continue;
				if(!obj.HitColl(ref start, ref end, _param.emitter.radius*_scale, ref _coll, ref _hit, true, true, true))
					continue;
				for(int jj = 0;jj < _coll.Length;jj++) {
					if(!_coll[jj].flg)
						continue;
					// もっとも短い位置にする
					Vector3	wk = _coll[jj].pos-start;
					wk.z = 0.0f;
					float	len = wk.magnitude;
					if(len < radius)
						radius = len;
				}
			}
			if(_laser.length > radius)
				_laser.length = radius;
		}
		_shotGui.SetLaserLength(_laser.length);

		// 終点を計算
		end = q*Vector3.right;
		// The hit segment reaches laser_scale beyond the displayed length.
		end *= (_laser.length+_param.emitter.laser_scale);
		end = start+end;

		if(_laser.time > _param.emitter.hit.interval) {
			// 瞬間ヒット
			for(int ii = 0;ii < _hit.Length;ii++) {
				_hit[ii] = 0;
			}
			_laser.time -= _param.emitter.hit.interval;

			// 見た目通りの行程をくわえる
			Bomb(end);
		}

		// 位置更新
		Cobject	objTop = CobjectManager.Instance.GetObject(_param.objectID);
		// The origin moves to the firer after start and end were computed, so this frame's hit
		// segment uses the previous origin.
		if(objTop != null) {
			Vector3	pos = _param.offs;
			if(!_param.area) {
				pos += objTop.GetPosition() + objTop.GetBonePos(_param.boneID);
			}
			pos.z = -300.0f;
			SetPosition(pos);
		}

		//-------
		switch(_state) {
		//----
		case eState.shot:
				// 何かに当たった
				if(_wait == 0) {
					if(!gimmick) {
						for(int ii = 0;ii < 132;ii++) {
							// 全管理対象オブジェクトをチェック
							obj = CobjectManager.Instance.GetObject(ii);
							// Half of laser_scale is the beam's hit radius.
							Attack(obj, ref start, ref end, _param.emitter.laser_scale*0.5f, false, true);
						}
					}
					// Ends at lifeSpan or when the firer's slot is empty.
					if(_time >= _param.lifeSpan || objTop == null) {
						LaserStop();
						_wait = 1;
						_time = 0.0f;
					}
				}
				else if(_wait == 1) {
					if(_hitlist.Count == 0 &&
						_shotGui.GetState() == eGuiState.non) {
						SetState(eState.non);
					}
				}
			break;
		}

		if(_effectID[2] != -1) {
			// Both effects are parented, so the start stays at the local origin and the end sits
			// at the end-start offset.
			CeffectManager.Instance.SetPosition(_effectID[2], new  Vector3(0.0f, 0.0f, -300.0f));
		}
		if(_effectID[3] != -1) {
			CeffectManager.Instance.SetPosition(_effectID[3], end-start);
		}
	}

	//-------------------------------------------------------
	// 初期化
	//-------------------------------------------------------
	protected override void Init() {
		base.Init();

		// エフェクトID初期化
		_effectID = new int[4];
		for(int ii = 0;ii < _effectID.Length;ii++) {
			_effectID[ii] = -1;
		}

		// SEID初期化
		_seID = new int[3];
		for(int ii = 0;ii < _seID.Length;ii++) {
			_seID[ii] = -1;
		}

		// パラメータ初期化
		_state = eState.non;
		_time = 0.0f;
		_pause = false;
		_speed = 1.0f;
		_stop = false;

		// ナニカ初期化
		_param = new sShotParam();
		// Sized to the 132 slots the update loops scan.
		_hit = new byte[132];
		for(int ii = 0;ii < _hit.Length;ii++) {
			_hit[ii] = 0;
		}
		_coll = new CgameUtility.sColl[6];
		_lp = new sLerp<Vector3>();
		_lp.mode = eLerpMode.non;

		// 蛇行初期化
		_wave = new sWave();

		// レーザー初期化
		_laser = new sLaser();

		// もう初期化
		_mow = new sMow();

		// ホーミング初期化
		_homing = new sHoming();

		//
		_hitlist = new List<ChitObj>();
	}

	//-------------------------------------------------------
	// 解放
	//-------------------------------------------------------
	protected override void Term() {
		// Effects are killed here; pending hits are dropped with the list.
		base.Term();

		//----
		_hit = null;

		_coll = null;

		// エフェクトID解放
		for (int ii = 0; ii < _effectID.Length; ii++) {
			if(_effectID[ii] != -1) {
				CeffectManager.Instance.Kill(_effectID[ii]);
				_effectID[ii] = -1;
			}
		}

		//
		_hitlist = null;
	}

	//-------------------------------------------------------
	// 更新
	//-------------------------------------------------------
	protected override void Run() {
		// エフェクトIDがあるのに、生存していなければIDを消す
		for (int ii = 0; ii < _effectID.Length; ii++) {
			if(_effectID[ii] != -1) {
				if (!CeffectManager.Instance.IsPlay(_effectID[ii])) {
					_effectID[ii] = -1;
				}
			}
		}
		// SEIDがあるのに、生存していなければIDを消す
		for (int ii = 0; ii < _seID.Length; ii++) {
			if(_seID[ii] != -1) {
				if (!CsoundManagerCri.Instance.IsPlay(_seID[ii])) {
					_seID[ii] = -1;
				}
			}
		}

		// Cleared before the early return, so finished shots never report hit stop.
		_hitStop = false;

		// 終わっていたら何もしない
		if(_state == eState.non)
			return;

		//
		float	update = Ctime.GetUpdate() * _speed;
		// Pausing zeroes update, which freezes every timer and interpolator below.
		if(_pause)
			update = 0.0f;
		float	degree = _degree;

		//
		if(_param.mow) {
			// もう制御
			// 一部だけ角度を変化させる
			// 無傷地帯を作る
			float	norms = 0.15f;
			// The sweep starts after 15% of _lifeSpan and runs over the remaining 70%, e.g. 2 s
			// gives a 0.3 s hold then a 1.4 s sweep.
			float	mowTime = _mow.time-(_lifeSpan*norms);
			if(mowTime < 0.0f) mowTime = 0.0f;
			float	rate = Clerp.LerpSub(mowTime, _lifeSpan-_lifeSpan*norms*2.0f);
			degree += Clerp.LerpFloat(_param.range[0], _param.range[1], rate);

			// もう中の障害物がある状態ならテレビの表面を通過させる
			if(_param.gimmickID != 0 &&
				_param.wallNo != -1) {
				// The wall receives the same sweep progress as the angle.
				CgimmickWall.Instance.WallFire(_param.objectID, _param.gimmickID, _param.wallNo, rate);
			}

			// レーザーとちがい弾は都度パラメータを計算しているので
			// 最終地点だけ更新してあげる
			Quaternion	q = Quaternion.AngleAxis(degree, Vector3.forward);
			Vector3	end = q*Vector3.right;
			end *= _param.emitter.moveLength;
			// Only the end point is redirected, since bullets recompute their position from _lp
			// each frame.
			_lp.end = _lp.start + end;
		}

		//
		switch(_ammoID) {
		case eAmmo.shot:	degree = UpdateShot(update, degree);	break;
		case eAmmo.laser:	UpdateLaser(update, degree);			break;
		}
		// Pending hits are advanced after movement and any new registrations.
		UpdateHit(update);

		//---------
		if(_param.emitter.rotateFix) {
			_shotGui.SetRotationZ(0.0f);
		} else {
			// The sprite shows the flight angle plus accumulated spin.
			_shotGui.SetRotationZ(degree+_rotate-90.0f);
		}

		// ------
		Quaternion	q3 = Quaternion.AngleAxis(degree-90.0f, Vector3.forward);
		if(_effectID[2] != -1)
			CeffectManager.Instance.SetRotation(_effectID[2], q3);
		if(_effectID[3] != -1)
			CeffectManager.Instance.SetRotation(_effectID[3], q3);
		if(!_param.emitter.effFix && _effectID[0] != -1)
			CeffectManager.Instance.SetRotation(_effectID[0], q3);

		// 共通時間更新
		_laser.time += update;
		// All timers advance after the update step, so every check above used the time accumulated
		// before this frame.
		_mow.time += update;
		_wave.time += update;
		_homing.time += update;
		_time += update;

		// 永続エフェクトに角度を与える
		if(!_param.emitter.effFix) {
			// Slot 1 is skipped when effects are re-rotated.
			for (int ii = 0; ii < _effectID.Length; ii++) {
				// 爆発演出以外
				if(ii != 1) {
					if (_effectID[ii] != -1) {
						CeffectManager.Instance.SetStartRot(_effectID[ii], (degree - 90.0f) * Mathf.Deg2Rad);
					}
				}
			}
		}

		// Base update runs last, after position and scale are set.
		base.Run();
	}
}
