/*
 * Drives one deck character in battle as a Cobject subclass. It keeps an optional shared HP value,
 * a GUI, effect and sound handles, and per-object hit records. CustomCollision runs once the
 * appear move has finished. It checks object IDs by range: items 100–131, gimmicks and enemies
 * 4–99, and other Cgod objects 0–3 (these can be switched to support). It then handles standing
 * contacts and the walls. Run sweeps finished handles and applies shared-HP death and link state,
 * then starts or stops each effect, chooses and fires emitters, and drives the power glow. Init
 * must run before the other members because it creates the arrays and the GUI reference they use;
 * OnPhotonSerializeView sends _power.power after the common state.
 */
using UnityEngine;
using elrinex.entity;

public class Cgod : Cobject
{
	////////////////////////////////////
	// 定義
	////////////////////////////////////
	// 表示物
	enum eEffect {
		/// <summary>
		/// Each value indexes a slot of _effectID, where -1 means nothing is playing; num stays
		/// last because Init sizes that array from it.
		/// </summary>
		aura,		// オーラ
		fire,		// 炎
		tail,		// 尾
		catapult,	// カタパルト
		blowoff,	// ふきとばし
		bachix2,	// ばち倍増
		gravity,	// 重力
		gravity_accel,	// 重力加速

		num,
	};
	// フラグ
	enum eFlg {
		/// <summary>
		/// These bits share _flg with the raw bits 18, 19, 21, 25 and 26 tested later in this
		/// class, so new values must not use those positions.
		/// </summary>
		support		= 1<<0,	// 加護
		order		= 1<<1,	// オーダー
		link		= 1<<2,	// リンク
		/// <summary>
		/// Set the first time a predicted overlap forces a reflection, and cleared in Run once
		/// speed reaches zero, so the collision speed reset in the reflect branch happens once per
		/// stop.
		/// </summary>
		overlap		= 1<<3,	// 当たり判定重複
	};
	// SE
	enum eSe {
		/// <summary>
		/// max indexes the looping glow sound in _seID; num sizes that array.
		/// </summary>
		max,

		num,
	};
	// パワー系
	struct sPower
	{
		/// <summary>
		/// Run starts the glow effect and looping sound while this is at least 1; it is also the
		/// value synced over Photon.
		/// </summary>
		public float power;		// 力
		/// <summary>
		/// Accumulates scaled update time; each time it reaches 0.3 it is reduced by 0.3 and a Gion
		/// fires; it is reset to 0 while power is below 1.
		/// </summary>
		public float time;		// 発光時間
	};
	// 出現
	struct sAppear
	{
		/// <summary>
		/// Appear sets 0 and UpdateAppear sets -1 when the move ends; CustomCollision does nothing
		/// until it is -1, and Init starts it at -1 so objects that skip Appear collide at once.
		/// </summary>
		public int state;		// 0:設定（０まで移動）　-1:終了
	};
	// カタパルト
	struct sCatapult
	{
		/// <summary>
		/// Set to 1.0 by Catapult, reduced by the scaled update in each Run and clamped at 0; the
		/// catapult effect shows only while it is positive and the object is moving.
		/// </summary>
		public float time;		// 残り時間
	};

	////////////////////////////////////
	// 変数
	////////////////////////////////////
	// 情報
	private Sprite _sprite=null;	// ボンピス画像
	/// <summary>
	/// Assigned in Init from _modelGui; SetPause, SetSpeed, Damage, Born, Wait and Run dereference
	/// it, so none of them may run before Init.
	/// </summary>
	private CguiGod _godGui=null;	// GUI
	/// <summary>
	/// Key passed to the talk, cutin and achievement managers and to Csection, so it must be set
	/// before Appear.
	/// </summary>
	private int _deckNo=-1;			// デッキ番号
	// 効果
	private int[] _effectID=null;	// SEなどのID
	/// <summary>
	/// Index of the active slot in _emitter, or -1 when none; Init resets it to -1.
	/// </summary>
	private int _emitterNo=0;		// 発射管理
	/// <summary>
	/// Obj[0] supplies the trail effect for normal motion and Obj[1] the burst variant; when this
	/// is null the trail is never started.
	/// </summary>
	private CelementRes _elementRes=null;	// 属性リソース
	private int[] _seID=null;		// SE番号
	// フラグ系
	private float _dot=0.0f;		// 力の位置関係（ペンデュラム用）
	/// <summary>
	/// Counts energy gains from locks since the last Catapult; gains stop after 10.
	/// </summary>
	private int _bunAddLockCount=0;	// ばち加算ロック済み数
	/// <summary>
	/// Limits the gravity effect to one start per Catapult launch.
	/// </summary>
	private bool _gravityEffectPlayed=false;	// 重力エフェクト再生済み
	// 効果用
	private sPower _power;			// 力
	// 共有
	private Cvalue _commonHp=null;		// 共通HP

	// 出現
	private sAppear _appear;
	// カタパルト
	private sCatapult _catapult;
	// ギミックエリア判定
	private byte[] _area=null;
	// 同期パラメータ
	private int _mask=0x01000001;

	////////////////////////////////////
	// 公開
	////////////////////////////////////
	// 生成
	public Cgod()
	{
	}
	// リソース設定
	public void SetElementRes(CelementRes elementRes)
	{
		_elementRes = elementRes;
	}
	// 共通HP設定
	public void SetCommonHp(Cvalue commonHp)
	{
		// Once set, the HP getters read this value instead of the base HP; Damage and Run use it
		// without a null check, so it must be set before either is called.
		_commonHp = commonHp;
	}
	// オーダー設定
	public void SetOrder(bool order)
	{
		// Only toggles the bit, unlike SetSupport, which also plays feedback.
		if(order){
			_flg |= (int)eFlg.order;
		} else{
			_flg &= ~(int)eFlg.order;
		}
	}
	// オーダーチェック
	public bool IsOrder()
	{
		return((_flg & (int)eFlg.order) != 0);
	}
	// 加護
	public void SetSupport(bool support)
	{
		// Each call with true replays the talk, popup and sound even if the bit is already set;
		// CustomCollision only calls it on gods that are not yet in support.
		if(support){
			_flg |= (int)eFlg.support;

			CtalkGodManager.Instance.Talk((int)_deckNo, GetPosition(), CtalkGodManager.eTalk.supportBegin);
			CexplosionManager.Instance.Popup(GetPosition(), _sprite);

			((CsoundManager)CsoundManagerCri.Instance).Play(44, false, 0.0f, 0, 1, 5);

		}
		else{
			// Clearing is silent; Run stops the aura effect on the next frame.
			_flg &= ~(int)eFlg.support;
		}
	}
	// 加護チェック
	public bool IsSupport()
	{
		return((_flg & (int)eFlg.support) != 0);
	}
	// 力設定
	public void SetPower(float power)
	{
		// Read by Run for the glow; on a receiving peer, OnPhotonSerializeView overwrites it.
		_power.power = power;
	}
	// ポーズ設定
	public override void SetPause(bool pause)
	{
		base.SetPause(pause);

		_godGui.SetPause(pause);
	}
	// 速度設定
	public override void SetSpeed(float speed)
	{
		base.SetSpeed(speed);

		_godGui.SetAnimSpeed(speed);
	}
	// HP取得
	public override int GetHp(int hpNo=0)
	{
		// The base value is computed, then replaced when shared HP is set, so every object sharing
		// one Cvalue reports the same HP; GetHpMax and GetHpRate below follow the same rule.
		int hp = base.GetHp(hpNo);

		if(_commonHp != null){
			hp = _commonHp.GetNow();
		}

		return(hp);
	}
	// HP最大値取得
	public override int GetHpMax(int hpNo=0)
	{
		int hp = base.GetHpMax(hpNo);

		if(_commonHp != null){
			hp = _commonHp.GetMax();
		}

		return(hp);
	}
	// HPレート取得
	public override float GetHpRate(int hpNo=0)
	{
		float rate = base.GetHpRate(hpNo);

		if(_commonHp != null){
			rate = _commonHp.GetRate();
		}

		return(rate);
	}
	// バースト設定
	public override void SetBurst(float burst)
	{
		base.SetBurst(burst);

		// Stopping the trail here lets Run restart it on the next frame with the burst variant,
		// because Run picks Obj[1] when IsBurst holds; values below 1 leave the running trail
		// alone.
		if(burst >= 1.0f){
			if(_effectID[(int)eEffect.fire] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.fire]);
				_effectID[(int)eEffect.fire] = -1;
			}
		}
	}
	// デッキ番号設定
	public void SetDeckNo(int deckNo)
	{
		_deckNo = deckNo;
	}
	// デッキ番号取得
	public int GetDeckNo()
	{
		return(_deckNo);
	}
	// ダメージ
	public override int Damage(int hpNo, int damage,int objectID,eAttackType attackType)
	{
		// The base class returns the adjusted damage, and only a positive result triggers the
		// talk, shake, GUI reaction, mission count and sound. The result is then taken off the
		// shared HP.
		damage = base.Damage(hpNo, damage, objectID,attackType);

		if(damage > 0){
			CtalkManager.Instance.Talk((int)_deckNo, CtalkManager.eTalk.damage, 0.0f);
			CcameraManager.Instance.Shake(8.0f, 40, 0.50f);
			_godGui.Damage();
			Cgame.AddMissionCount(eVariable.damage, damage);

			((CsoundManager)CsoundManagerCri.Instance).Play(66, false, 0.0f, 0, 0, 5);


		}

		int beforeHpNow = _commonHp.GetNow();
		float beforeHpRate = _commonHp.GetRate();

		// With a floor, a hit that would go to or below _hpMin sets HP to exactly _hpMin: before
		// 50, damage 80, floor 10 gives Add(10 − 50 = −40), leaving 10.
		if(_hpMin > 0){
			if(beforeHpNow-damage <= _hpMin){
				_commonHp.Add(_hpMin-beforeHpNow, 0);
			}
			else{
				_commonHp.Add(-damage, 0);
			}
		}
		else{
			_commonHp.Add(-damage, 0);
		}
		// Cutins fire only on a crossing: death when HP goes from positive to 0, otherwise danger
		// when the rate falls from at least 0.30 to below it. A single hit from 50% to 0 plays
		// only death.
		if(_commonHp.GetNow() == 0 && beforeHpNow > 0){
			CcutinManager.Instance.Talk(_deckNo, CcutinManager.eTalk.death);
		}
		else if(_commonHp.GetRate() < 0.30f && beforeHpRate >= 0.30f){
			CcutinManager.Instance.Talk(_deckNo, CcutinManager.eTalk.danger);
		}

		return(damage);
	}
	// 力取得
	public override int GetStrength(int strNo)
	{
		int str = base.GetStrength(strNo);

		// While the durable value is above zero, the link parameters replace the base results; the
		// defence, element and ability getters below use the same switch.
		if(_durable.GetRate() > 0.0f){
			str = _param.linkStr[(int)strNo];
		}

		return(str);
	}
	// 守り取得
	public override int GetDefence()
	{
		int def = base.GetDefence();

		if(_durable.GetRate() > 0.0f){
			def = _param.linkDef;
		}

		return(def);
	}
	// 属性取得
	public override int[] GetElement()
	{
		int[] element = base.GetElement();

		if(_durable.GetRate() > 0.0f){
			element = _param.linkElement;
		}

		return(element);
	}
	// アビリティ取得
	public override int[] GetAbilityID()
	{
		int[] abilityID = base.GetAbilityID();

		if(_durable.GetRate() > 0.0f){
			abilityID = _param.linkAbilityID;
		}

		return(abilityID);
	}
	// 本体画像設定
	public override void InitBodySprite(Sprite sprite)
	{
		// The sprite is kept for the popup played by SetSupport.
		_sprite = sprite;
		_godGui.SetSprite(sprite);
	}
	// 誕生
	public override void Born(float time=1.0f)
	{
		base.Born(1.0f);

		// Opens the GUI only when it is idle or closed, so calling this again does not restart an
		// opening GUI.
		if(_godGui.GetState() == eGuiState.non || _godGui.GetState() == eGuiState.close){
			_godGui.Open(0.0f);
		}
		// _degree is the facing that emitters use when dirFix or mine is set and for wall shots,
		// so a new life starts facing 90 degrees.
		_degree = 90.0f;
		// Clears the per-object hit records that HitColl fills, so contacts from the previous life
		// do not carry over.
		for(int i=0 ; i<_hit.Length ; i++){
			_hit[i] = 0;
		}
		// A burst below 1 does not stop the trail effect.
		SetBurst(0.0f);
		_anim.anim = eAnim.wait;
		_anim.time = 0;
	}
	// 出現
	public override void Appear(float time ,float delay)
	{
		_anim.anim = eAnim.wait;
		_anim.time = 0;

		// Moves from the born position to a random spot for this deck, keeping the start depth;
		// the target and radius are reported to Csection before the move starts.
		Vector3 fromPos = GetBornPosition();
		Vector3 toPos = Csection.Instance.GetRandomPos(_deckNo);
		toPos.z = fromPos.z;
		Csection.Instance.SetObjectPos(toPos, GetRadius2(0));

		Move(fromPos, toPos, time, delay, eLerpMode.sub, false, false);

		((CsoundManager)CsoundManagerCri.Instance).Play(38, false, delay, 0, 1, 5);

		_appear.state = 0;

		SetState(eState.appear);
	}
	// 出現中
	public override void UpdateAppear(float update)
	{
		// Waits for the lerp from Appear to finish, then switches to waiting and sets the state to
		// -1, which enables CustomCollision.
		if(_appear.state == 0){
			if(IsLerp() == false){
				_appear.state = -1;
				_anim.anim = eAnim.wait;
				_anim.time = 0;

				SetState(eState.wait);
			}
		}
	}
	// 死亡
	public override void Death(bool drop, eAttackType attackType)
	{
		// Plays effect 100 only when the manager returns a valid handle, then shakes the camera.
		base.Death(drop, attackType);

		((CsoundManager)CsoundManagerCri.Instance).Play(61, false, 0.0f, 0, 1, 5);

		int effectID = CeffectManager.Instance.Play(100);

		if(effectID != -1){
			CeffectManager.Instance.SetPosition(effectID, GetPosition());	// 位置設定
		}
		CcameraManager.Instance.Shake(20.0f ,53, 1.50f);
	}
	// 死亡中
	protected override void UpdateDeath(float update)
	{
		// Ends in the first death update, so no death frames run here.
		SetState(eState.end);
	}
	// 待機開始
	public override void Wait()
	{
		// Same reset as Born, plus clearing the area records, so area gimmicks can trigger again
		// after a wait.
		base.Wait();

		if(_godGui.GetState() == eGuiState.non || _godGui.GetState() == eGuiState.close){
			_godGui.Open(0.0f);
		}
		_degree = 90.0f;
		for(int i=0 ; i<_hit.Length ; i++){
			_hit[i] = 0;
		}
		for(int i=0 ; i<_area.Length ; i++){
			_area[i] = 0;
		}
		SetBurst(0.0f);
		_anim.anim = eAnim.wait;
		_anim.time = 0;
	}
	// カタパルト
	public override void Catapult(Vector3 dir ,float speed, float subSpeed, float uniformTime)
	{
		// Arms the one-second catapult timer and plays a launch effect 300 units nearer in z. It
		// also resets the per-launch lock-energy cap and the one-shot gravity effect.
		base.Catapult(dir, speed, subSpeed, uniformTime);

		_catapult.time = 1.0f;
		int effectID = CeffectManager.Instance.Play(110);
		if(effectID != -1){
			Vector3 pos = GetPosition();
			pos.z -= 300.0f;
			CeffectManager.Instance.SetPosition(effectID, pos);	// 位置設定
			CeffectManager.Instance.SetScale(effectID, _scale);	// スケール設定
		}

		_bunAddLockCount = 0;
		_gravityEffectPlayed = false;
	}

	////////////////////////////////////
	// 非公開
	////////////////////////////////////
	// ばち補正
	private int SupportEnergy(int energy ,int objectID)
	{
		// Scales energy by 1 plus the target's bun debuff multiplier, floored at 0 and truncated:
		// 30 at −0.4 gives 18, and 25 at −0.5 gives 12 (12.5 truncated). A multiplier of −1.5
		// gives 0.
		float rate = 1.0f;						// レート

		// デバフ反映
		rate += CdebuffManager.Instance.GetTypeMulti(CdebuffManager.eType.bun ,objectID);
		if(rate < 0.0f){
			rate = 0.0f;
		}
		energy = (int)(energy*rate);

		return(energy);
	}
	// 食い込みチェック
	private bool CheckOverlap(ref Vector3 dir, ref Vector3 end, Cobject obj)
	{
		// Returns false for null or non-target objects. Otherwise it tests the position one move
		// length ahead of end along dir against each of obj's circles in 2D.
		if(obj == null || !obj.IsTarget()){
			return(false);
		}

		int i;

		bool overlap = false;

		Vector3 shiftPos = dir * GetMoveLength() + end;
		int circleNum = obj.GetRadiusCount();
		// With more than one circle, circle 0 is skipped and only the others are tested.
		int start = circleNum>1 ? 1 : 0;
		for(i=start ; i<circleNum ; i++){

			Vector3 circlePos = obj.GetPosition()+obj.GetRadiusOffset(i);
			Vector3 subPos = (circlePos - shiftPos);
			subPos.z = 0.0f;
			float distance = subPos.magnitude;
			// A zero distance is skipped rather than counted as overlap.
			if(distance <= 0.0f){
				continue;
			}
			// Overlap means the gap after both radii is negative: distance 65 with radii 40 and 30
			// gives −5.
			distance -= (obj.GetRadius(i)+GetRadius(0));
			if(distance < 0.0f){
				overlap = true;
				break;
			}
		}
		return(overlap);
	}
	// 独自当たり判定
	protected override void CustomCollision(ref Vector3 start ,ref Vector3 end ,ref Vector3 dir, float update)
	{
		// No collision until the appear move has finished.
		if(_appear.state != -1){
			return;
		}
		int i, n, m;

		ZDS_TConstant constant = CdataTable.Instance.GetConstant();

		bool isMove = Vector3.Distance(start , end)>0.0f;
		// 相手に攻撃
		if(IsTarget() && IsOrder() && isMove){
			// Item IDs are 100–131; items are only hit while this object is targetable, ordered
			// and moving.
			for(i=100 ; i<132 ; i++){
				CbattleItem item = CobjectManager.Instance.GetObject(i) as CbattleItem;
				if(item == null || !item.IsTarget()){
					continue;
				}
				if(item.HitColl(ref start, ref end, GetRadius(0), ref _coll, ref _hit, false, true)){
					item.HitItem(this);
				}
			}
		}

		// ギミック取得
		if((_flg & (1<<18)) == 0){
			if(!IsConnect() || IsPendulum()){
				for(i=4 ; i<100 ; i++){
					Cobject obj = CobjectManager.Instance.GetObject(i);
					if(obj == null){
						continue;
					}
					bool isGimmick = CobjectManager.Instance.IsGimmick(i);

					// ダメージ
					int damage=0, criticalRate=0, criticalDeno=0;
					float damageRate=1.0f;
					int[] element = null;
					eAttackType attackType = eAttackType.throww;
					// With neither pendulum nor throw, damage stays 0, so any attack in the throw
					// branch deals 0 with type throww.
					if(IsPendulum()){
						damage = GetStrength((int)eStrength.pendulum);
						criticalRate = GetCritical((int)eStrength.pendulum);
						criticalDeno = GetCriticalDeno(((int)eStrength.pendulum));
						damageRate = 1.0f;
					}
					else if(IsThrow()){								// 投
						damage = GetStrength((int)eStrength.throww);
						criticalRate = GetCritical((int)eStrength.throww);
						criticalDeno = GetCriticalDeno(((int)eStrength.throww));
						element = GetElement();
						// In burst, the rate is 2 times powerRatio indexed by the order object's
						// pendulum step: a bonus of 1.5 gives 3.0, and the attack becomes splash.
						// Otherwise 1 + 0.5 × _burst, so 0.6 gives 1.3.
						if(IsBurst()){
							Cobject orderObj = CobjectManager.Instance.GetObject(CobjectManager.Instance.GetOrderObjectID());
							int pendulumStep = orderObj.GetPendulumStep();
							BattleConfigMasterData battleConfig = Cserver.GetMasterBattleConfig();
							float bonus = battleConfig.powerRatio[(int)pendulumStep];
							damageRate = 2.0f*bonus;
							attackType = eAttackType.splash;
						}
						else{
							damageRate = 1.0f+0.5f*_burst;
						}
					}

					// オブジェクト移動
					isMove = Vector3.Distance(start , end)>0.0f;
					if(isMove){
						if(IsOrder() && isGimmick){
							Cgimmick gimmick = obj as Cgimmick;
							if (gimmick.objType == Cgimmick.eObjType.area) {
								// Widens the test by the gap between the gimmick's area radius and
								// its body radius: own 30, area 120, body 40 gives 110.
								float area = GetRadius(0) + gimmick.GetGimmickRadius() - gimmick.GetRadius(0);

								// Area contacts are tracked in _area, not _hit. When the second
								// test with the last flag true also misses, the slot is cleared so
								// a later entry can fire HitGimmick again.
								if(gimmick.HitColl(ref start, ref end, area, ref _coll, ref _area, false, false)){
									Debug.Log("ギミックエリアにヒット！！");
									gimmick.HitGimmick(this);
								}
								else if(!gimmick.HitColl(ref start, ref end, area, ref _coll, ref _area, false, true)){
									_area[i] = 0;
								}
							}
						}
						// Contacts are walked from the last entry down to 0. A throw hit on a
						// later entry sets normalReflect, so entry 0 is then handled even without
						// its own flag.
						if(obj.HitColl(ref start, ref end, GetRadius(0), ref _coll, ref _hit, false, false, true)){
							bool normalReflect = false;	// 終端で反射したか
							for(n=_coll.Length-1 ; n>=0 ; n--){
								if(_coll[n].flg || (n==0 && normalReflect)){
									bool forceReflect = false;	// 強制反射
									bool overLapBegin = false;	// 重複開始
									// A forced reflection applies only when neither pendulum nor
									// throw is active.
									if(!IsPendulum() && !IsThrow() && isGimmick){
										Cgimmick gimmick = obj as Cgimmick;
										if(gimmick != null && gimmick.IsForceReflect()){
											forceReflect = true;
										}
									}
									// Pendulum never reflects. A throw drops the default
									// reflection, but the overlap test can still turn it back on.
									bool reflect = _param.reflect;
									if(IsPendulum()){
										reflect = false;
									}
									else{
										if(IsThrow()){	// 投
											reflect = false;
										}
										// If the next step would still be inside obj, the object
										// reflects to escape; only the first such contact before a
										// stop sets overLapBegin.
										if(!reflect && !forceReflect && CheckOverlap(ref dir, ref end, obj)){
											reflect = true;		// 食い込み中は反射
											if((_flg & (int)eFlg.overlap) == 0){
												overLapBegin = true;
												_flg |= (int)eFlg.overlap;
											}
											else{
												Debug.Log("既にチェック済み ");
											}
										}
									}
									if(forceReflect){
										reflect = true;
									}
									// 攻撃
									if(IsOrder()){
										// Only main-type contacts while ordered and targetable
										// lock, damage and slow the object.
										if(IsTarget() && _coll[n].type == Chit.eType.main){
											Vector3 shiftPos = Vector3.zero;
											bool shift=false;

											// The lock offset runs from obj's centre to the hit
											// point, flattened to 2D.
											shiftPos = (_coll[n].hit - obj.GetPosition());
											shiftPos.z = 0;
											shift = true;

											// 反射しないなら止める
											if(!obj.IsNoLock()){
												CgameSync.Instance.Lock((int)obj.GetObjectID(), shiftPos, shift);

												// ばち増加
												if(_bunAddLockCount < 10){
													// Energy is capped at 10 locks per Catapult.
													int energy = SupportEnergy(constant.bunAddLock, GetObjectID());
													AddEnergy(energy);
													_bunAddLockCount ++;
												}
											}

											// 被ダメージトリガー
											obj.SetAnim(eAnim.damage);

											// ギミック接触
											if(isGimmick){
												Cgimmick gimmick = obj as Cgimmick;
												if(gimmick != null && gimmick.IsDamageBlock()){
													gimmick.HitGimmick(this);
												}
											}

											// ダメージ蓄積
											int touchDamage = obj.GetTouchDamage();
											// obj's touch damage is sent with -1 as the attacker
											// and this object's ID as the target.
											if(touchDamage != 0){
												CgameSync.Instance.Attack(eAttackType.touch, -1, touchDamage, 1.0f, null, 0, 0, 1, GetObjectID(), 0, false, GetPosition(), 1.0f);
											}

											// 移動速度低下
											float rate = obj.GetTouchSpeed();
											// Touch speed minus decelerateRate[0] when reflecting,
											// or [1] otherwise, then clamped to 0–1 and applied.
											// Gimmicks and the first overlap frame skip the
											// subtraction: touch 1.0 with rate 0.2 leaves 80%
											// speed.
											if(!isGimmick && !overLapBegin){
												rate -= constant.decelerateRate[reflect?0:1];
											}
											if(rate < 0.0f){
												rate = 0.0f;
											}
											else if(rate > 1.0f){
												rate = 1.0f;
											}
											_move.speed *= rate;
										}
									}
									// 投
									else if(((_flg & (1<<21)) != 0) || ((_flg & (1<<19)) != 0)){
										Vector3 pos = Vector3.Lerp(GetPosition() ,obj.GetPosition() ,0.20f);
										CgameSync.Instance.Attack(attackType, GetObjectID(), damage ,damageRate ,element ,criticalRate ,criticalDeno, 1, obj.GetObjectID(), n, false, pos, 1.0f, 0.0f);
										if(n != 0){
											CexplosionManager.Instance.Explosion(pos, eExplosion.weakHit);
										}

										normalReflect = true;
									}
									// 反射
									if(reflect && _coll[n].type == Chit.eType.main){
										// Reflects the frame's motion in 2D about the contact
										// normal and puts end 0.01 along the normal from the
										// contact point.
										Vector3 hitPos = end - start;
										Vector3 objPos = obj.GetPosition();
										Vector3 normal = _coll[n].normal;

										hitPos.z = 0.0f;
										objPos.z = 0.0f;
										normal.z = 0.0f;
										dir = CgameUtility.VecReflect(hitPos, normal).normalized;
										end = _coll[n].pos + normal*0.01f;

										// On the first overlap contact, the move is reset to the
										// fixed collision speed, deceleration and time.
										if(overLapBegin){
											_move.speed     = constant.godCollSpeed;
											_move.subSpeed  = constant.godCollSub;
											_move.uniformTime = constant.godCollTime;
										}

										// Non-boss enemies are pushed opposite the normal and have
										// the heavy state cleared; gimmicks and bosses stay put.
										if(!obj.IsBoss() && !isGimmick){
											obj.Move(-normal, constant.enemyRefSpeed, constant.enemyRefSub, constant.enemyRefTime);
											obj.SetHeavy(false);
										}

										// Clearing the hit records after a bounce lets the same
										// object be hit again along the new direction.
										for(m=0 ; m<_hit.Length ; m++){
											_hit[m] = 0;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		// 加護オブジェクト反応
		if(IsTarget()){
			// IDs 0–3 are checked as Cgod; self and frozen gods are skipped.
			for(i=0 ; i<4 ; i++){
				Cgod god = CobjectManager.Instance.GetObject(i) as Cgod;
				if(god == null || god == this){
					continue;
				}

				bool ban = CdebuffManager.Instance.IsFreeze(god.GetObjectID());
				if(ban){
					continue;
				}

				// ばち変身（オーダー時）
				if(IsOrder() && IsMove() && !god.IsSupport()){
					// A moving, ordered object that touches a god not yet in support gains energy,
					// switches that god to support, gives it energy and the ready animation, stops
					// itself briefly, and pushes the god along the reverse of the first contact
					// normal.
					if(god.HitColl(ref start, ref end, GetRadius(0), ref _coll, ref _hit, true, true)){
						// ばち増加
						int energy = SupportEnergy(constant.bunAddSelf, GetObjectID());
						AddEnergy(energy);
						// ばち変身
						god.SetSupport(true);

						// ジェネラル
						energy = SupportEnergy(constant.bunAddOther, god.GetObjectID());
						god.AddEnergy(energy);
						god.SetAnim(eAnim.ready);

						// ヒットストップ
						SetHitStop(true);

						// 反発
						Vector3 normal = _coll[0].normal;
						god.Move(-normal, constant.godRefSpeed, constant.godRefSub, constant.godRefTime);
					}
				}
			}
		}

		// 他オブジェクトに対する処理
		if(!IsConnect() && !IsMove()){
			// Only while this object is free and still: each other free, still object limits it,
			// with factor 1.0 if that object is heavy and 0.5 otherwise.
			for(i=0 ; i<132 ; i++){
				Cobject beHind = CobjectManager.Instance.GetObject(i);
				if(beHind == null || beHind == this){
					continue;
				}

				bool beHindHeavy = beHind.IsHeavy();
				if(!beHind.IsConnect() && !beHind.IsMove()){
					// とにかくスピード制限
					StandBackObject(ref end ,beHind ,beHindHeavy?1.0f:0.5f, update);

					// 停止中に対象が移動して接触したら、接触方向に進む（はね～る・なめため～る）
					if(beHind.IsRepel() && beHind.HitCircle(ref end, ref end, GetRadius(0), ref _coll, ref _hit, true, true)){
						// Moves away from the repelling object's centre toward the contact point,
						// at half throw speed and half move time; a zero offset falls back to
						// Vector3.one.
						Vector3 shiftPos = _coll[0].pos-beHind.GetPosition();
						if(shiftPos.sqrMagnitude > 0.0f){
							shiftPos.Normalize();
						}
						else{
							shiftPos = Vector3.one;
						}
						Move(shiftPos, GetThrowSpeed()*0.5f, constant.godMoveSub, constant.godMoveTime*0.5f);

						// ペナルティ
						((CsoundManager)CsoundManagerCri.Instance).Play(46, false, 0.0f, 0, 1, 5);
						_effectID[(int)eEffect.blowoff] = CeffectManager.Instance.Play(112, 0.10f);		// エンミーがゴッドをぶっとばした時のエフェクト
						if(_effectID[(int)eEffect.blowoff] != -1){
							CeffectManager.Instance.SetParent(_effectID[(int)eEffect.blowoff], gameObject);
							CeffectManager.Instance.SetScale(_effectID[(int)eEffect.blowoff], _scale);	// スケール設定
						}

						CgionManager.Instance.Gion(GetPosition(), eGion.bashin, 50);
					}
				}
			}
		}

		// 壁と当たり判定
		Vector3 collPos = Vector3.zero;
		Ccamera camera = CcameraManager.Instance.GetCamera(eCamera.world);
		if(!IsConnect()){
			// Slow (speed at or below 100) or bit-18 objects only get pushed back inside the area.
			// Two passes let a second wall touched after the first correction, as in a corner, be
			// handled too.
			if((_flg & (1<<18)) != 0 || _move.speed <= 100.0f){	// つなげられてる・動いてない
				for(n=0 ; n<2 ; n++){
					camera.CollAreaMove(ref start ,ref end ,out collPos ,GetRadius(0) ,1.0f);
				}
			}
			else{
				int noOld = -1;
				for(n=0 ; n<2 ; n++){
					// Up to two reflections per frame; noOld keeps the same wall from being
					// handled twice in one frame.
					int no = camera.CollAreaReflect(ref start ,ref end ,ref dir ,out collPos ,GetRadius(0) ,1.0f);
					if(no != -1 && noOld != no){
						for(i=0 ; i<_hit.Length ; i++){
							_hit[i] = 0;
						}

						if(IsTarget() && IsOrder()){
							int gimmickID = CgimmickWall.Instance.GetObjectID(no);

							Cgimmick gimmick = CobjectManager.Instance.GetObject(gimmickID) as Cgimmick;
							if (gimmick != null) {
								gimmick.HitGimmick(this);
							}
						}

						((CsoundManager)CsoundManagerCri.Instance).Play(45, false, 0.0f, 0, 1, 5);
						int effectID = CeffectManager.Instance.Play(108);		// 押し出しエフェクト再生
						if(effectID != -1){
							Vector3 pos = GetPosition();
							pos.z += 100.0f;
							float rotZ = 0.0f;
							// Wall numbers 0–3 rotate the push effect to 180, −90, 0 and 90
							// degrees.
							switch(no){
							case 0:
								rotZ = 180.0f;
								break;
							case 1:
								rotZ = -90.0f;
								break;
							case 2:
								rotZ = 0.0f;
								break;
							case 3:
								rotZ = 90.0f;
								break;
							}
							CeffectManager.Instance.SetPosition(effectID, pos);	// 位置設定
							Quaternion rot = Quaternion.AngleAxis(rotZ, Vector3.forward);
							CeffectManager.Instance.SetRotation(effectID, rot);	// 向き設定
							CeffectManager.Instance.SetStartRot(effectID, rotZ * Mathf.Deg2Rad);	// 向き設定（初期値）
						}
						// Touching the down wall with the durable value at 0 restores it; Run then
						// recreates the link.
						if(no == (int)eWall.down && _durable.GetRate() == 0.0f){
							RecoveryDurable();
						}
						noOld = no;
					}
				}
		}
		}
	}
	// スローイングのトリガー
	protected override void ThrowTrigger()
	{
		CcutinManager.Instance.Talk(_deckNo, CcutinManager.eTalk.throww);
	}
	// バーストスローイングのトリガー
	protected override void ThrowBurstTrigger()
	{
		// 最速スプラッシュ報酬
		Cgame.AddAchievementCount(CgameStatus.eAchievement.splash, 1, _deckNo);
	}
	// テスト成功のトリガー
	protected override void TestSuccessTrigger()
	{
		// Talk event for the test-success trigger.
		CtalkManager.Instance.Talk(_deckNo, CtalkManager.eTalk.bunStart, 0.0f);
	}
	// ゲージ最大のトリガー
	protected override void GaugeMaxTrigger()
	{
		CtalkManager.Instance.Talk(_deckNo, CtalkManager.eTalk.bunMax, 0.0f);
	}
	// 初期化
	protected override void Init()
	{
		base.Init();

		// base.Init must run first so _modelGui is set; the cast result is used without a null
		// check.
		_godGui = _modelGui as CguiGod;

		// -1 marks an empty effect or sound slot throughout the class.
		_effectID = new int[(int)eEffect.num];
		for(int i=0 ; i<_effectID.Length ; i++){
			_effectID[i] = -1;
		}
		_elementRes = null;
		_seID = new int[(int)eSe.num];
		for(int i=0 ; i<_seID.Length ; i++){
			_seID[i] = -1;
		}
		_emitterNo = -1;
		_power = new sPower();
		_appear = new sAppear();
		_appear.state = -1;
		_catapult = new sCatapult();

		// One byte per object ID, covering all 132 IDs indexed in CustomCollision.
		_area = new byte[132];
		for(int i=0; i<_area.Length; i++) {
			_area[i] = 0;
		}
	}
	// 解放
	protected override void Term()
	{
		base.Term();

		// Kills effects and stops sounds still held, so nothing outlives the object.
		for(int i=0 ; i<_effectID.Length ; i++){
			if(_effectID[i] != -1){
				CeffectManager.Instance.Kill(_effectID[i]);
				_effectID[i] = -1;
			}
		}
		for(int i=0 ; i<_seID.Length ; i++){
			if(_seID[i] != -1){
				CsoundManagerCri.Instance.Stop(_seID[i]);
				_seID[i] = -1;
			}
		}
	}
	// 開始
	protected override void Begin()
	{
		base.Begin();
	}
	// 実行
	protected override void Run()
	{
		// Drops handles of effects and sounds that have ended, so the -1 checks below restart them
		// when needed.
		for(int i=0 ; i<_effectID.Length ; i++){
			if(_effectID[i] != -1 && CeffectManager.Instance.IsPlay(_effectID[i]) == false){
				_effectID[i] = -1;
			}
		}
		for(int i=0 ; i<_seID.Length ; i++){
			if(_seID[i] != -1 && CsoundManagerCri.Instance.IsPlay(_seID[i]) == false){
				_seID[i] = -1;
			}
		}

		// Paused objects advance the timers with 0.
		float update = Ctime.GetUpdate()*_speed;
		if(_pause){
			update = 0;
		}

		// When the shared HP rate hits 0, every targetable object sharing it dies, not only the
		// one that was hit.
		if(_commonHp.GetRate() == 0.0f && IsTarget()){
			Death(true, eAttackType.non);
		}

		// The base run comes after the death check and before the effect logic, which reads the
		// state it leaves.
		base.Run();

		// リンク
		if(IsTarget()){
			if(_durable.GetRate() > 0.0f){
				Vector3 ipos = GetBornPosition();
				ipos = CwtsCtrl.WorldToScreen(ipos, 1);
				// The link sound plays only when Create succeeds after the link bit is already
				// set, so the first creation is silent; the bit is not cleared in Run.
				if(ClinkManager.Instance.Create(GetObjectID(), ipos)){
					if((_flg & (int)eFlg.link) != 0){
						((CsoundManager)CsoundManagerCri.Instance).Play(16, false, 0.0f, 0, 1, 5);
					}
					_flg |= (int)eFlg.link;
				}
			}
			else{
				// Sound 15 plays only when a link was actually removed.
				if(ClinkManager.Instance.Remove(GetObjectID())){
					((CsoundManager)CsoundManagerCri.Instance).Play(15, false, 0.0f, 0, 1, 5);
				}
			}
		}

		// 加護エフェクト
		bool supportEffectFlg = ((_flg&(int)eFlg.support) != 0) ? true : false;
		if(!IsTarget()){
			supportEffectFlg = false;
		}
		// The aura is started once and kept while support is set and the object is targetable.
		if(supportEffectFlg){
			if(_effectID[(int)eEffect.aura] == -1){
				_effectID[(int)eEffect.aura] = CeffectManager.Instance.Play(102);		// 力エフェクト再生
				if(_effectID[(int)eEffect.aura] != -1){
					CeffectManager.Instance.SetParent(_effectID[(int)eEffect.aura], gameObject);
					CeffectManager.Instance.SetScale(_effectID[(int)eEffect.aura], _scale);	// スケール設定
				}
			}
		}
		else{
			if(_effectID[(int)eEffect.aura] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.aura]);
				_effectID[(int)eEffect.aura] = -1;
			}
		}

		// 投エフェクト
		bool tailEffectFlg = IsThrow() && _move.speed>0.0f;
		if(!IsTarget()){
			tailEffectFlg = false;
		}
		if(tailEffectFlg){
			if(_effectID[(int)eEffect.tail] == -1){
				_effectID[(int)eEffect.tail] = CeffectManager.Instance.Play(107);		// 炎エフェクト再生
				if(_effectID[(int)eEffect.tail] != -1){
					CeffectManager.Instance.SetParent(_effectID[(int)eEffect.tail], gameObject);
					Vector3 pos = new Vector3(0.0f, 0.0f, 300.0f);
					CeffectManager.Instance.SetPosition(_effectID[(int)eEffect.tail], pos);	// 位置設定
					CeffectManager.Instance.SetScale(_effectID[(int)eEffect.tail], _scale);	// スケール設定
				}
			}
		}
		else{
			if(_effectID[(int)eEffect.tail] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.tail]);
				_effectID[(int)eEffect.tail] = -1;
			}
		}

		// 属性エフェクト
		bool tailElementFlg = (IsPendulum() || IsThrow()) ? true : false;
		if(!IsTarget()){
			tailElementFlg = false;
		}
		if(tailElementFlg){
			if(_effectID[(int)eEffect.fire] == -1){
				int check = 0;
				if(IsBurst()){
					check = 1;
				}
				// The variant is chosen only when the effect starts: Obj[1] in burst, Obj[0]
				// otherwise.
				if(_elementRes != null && _elementRes.Obj[check] != null){
					_effectID[(int)eEffect.fire] = CeffectManager.Instance.Play(_elementRes.Obj[check]);		// 尾エフェクト再生
					if(_effectID[(int)eEffect.fire] != -1){
						CeffectManager.Instance.SetParent(_effectID[(int)eEffect.fire], gameObject);
						CeffectManager.Instance.SetScale(_effectID[(int)eEffect.fire], _scale);	// スケール設定
					}
				}
			}
		}
		else{
			if(_effectID[(int)eEffect.fire] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.fire]);
				_effectID[(int)eEffect.fire] = -1;
			}
		}

		// 力の増加プレイフラグ（重力：重力制御：プレイヤー）
		float isPlusGravity = 0.0f;
		bool isPlayGravity = false;		
		// Sampled only until the gravity effect has started once since the last Catapult; a
		// negative multiplier starts it.
		if(!_gravityEffectPlayed && IsTarget()){
			isPlusGravity = CgimmickManager.Instance.GetTypeMulti(CgimmickManager.eType.area_gravity, GetObjectID());
			isPlayGravity = (isPlusGravity < 0) ? true : false;
		}
		// 重力増加エフェクト（グラビテイト）
		if(isPlayGravity){
			if(_effectID[(int)eEffect.gravity] == -1){
				_effectID[(int)eEffect.gravity] = CeffectManager.Instance.Play(125);		// 重力増加エフェクト再生
				if(_effectID[(int)eEffect.gravity] != -1){
					CeffectManager.Instance.SetParent(_effectID[(int)eEffect.gravity], gameObject);
					Vector3 pos = new Vector3(0.0f, 0.0f, -100.0f);
					CeffectManager.Instance.SetPosition(_effectID[(int)eEffect.gravity], pos);	// 位置設定
					CeffectManager.Instance.SetScale(_effectID[(int)eEffect.gravity], _scale * 2.5f);	// スケール設定
					// With the flag now set, the next Run takes the else branch and stops this
					// effect; only Catapult clears the flag.
					_gravityEffectPlayed = true;
				}
			}
		}
		else{
			if(_effectID[(int)eEffect.gravity] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.gravity]);
				_effectID[(int)eEffect.gravity] = -1;
			}
		}

		// カタパルトエフェクト
		bool catapultEffectFlg = (_catapult.time > 0.0f && _move.speed > 0.0f) ? true : false;
		if(!IsTarget()){
			catapultEffectFlg = false;
		}
		if(catapultEffectFlg){
			if(_effectID[(int)eEffect.catapult] == -1){
				_effectID[(int)eEffect.catapult] = CeffectManager.Instance.Play(109);	// カタパルト
				if(_effectID[(int)eEffect.catapult] != -1){
					CeffectManager.Instance.SetParent(_effectID[(int)eEffect.catapult], gameObject);
					Vector3 pos = new Vector3(0.0f, 0.0f, 300.0f);
					CeffectManager.Instance.SetPosition(_effectID[(int)eEffect.catapult], pos);	// 位置設定
					CeffectManager.Instance.SetScale(_effectID[(int)eEffect.catapult], _scale);	// スケール設定
				}
			}
			// Turns the effect toward the move direction, offset by 90 degrees. The start rotation
			// gets the negated angle in radians.
			if(_effectID[(int)eEffect.catapult] != -1 && _move.dir.sqrMagnitude > 0.0f){
				Vector3 from = GetPosition();
				Vector3 to = from + _move.dir;
				float degree = CgameUtility.GetTargetDegree(from, to) - 90.0f;
				Quaternion rot = Quaternion.AngleAxis(degree, Vector3.forward);
				CeffectManager.Instance.SetRotation(_effectID[(int)eEffect.catapult], rot);	// 向き設定
				CeffectManager.Instance.SetStartRot(_effectID[(int)eEffect.catapult], -degree * Mathf.Deg2Rad);	// 向き設定（初期値）
			}
		}
		else{
			if(_effectID[(int)eEffect.catapult] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.catapult]);
				_effectID[(int)eEffect.catapult] = -1;
			}
		}
		_catapult.time -= update;
		if(_catapult.time < 0.0f){
			_catapult.time = 0.0f;
		}

		// リーダー以外の投対応
		if(!IsLeader() && IsTarget() && IsThrow() && !IsOnArea()){
			Ccamera camera = CcameraManager.Instance.GetCamera(eCamera.world);
			Vector3 targetPos = camera.GetPosition() - GetPosition();
			targetPos.z = 0.0f;

			Move(targetPos ,GetMoveSpeed() ,GetSubSpeed() ,_move.uniformTime);
		}

		// 発射系
		int emitNo = -1;
		bool restNotify = false;
		if(IsTarget() && _active){
			if(!IsLeader()){
				// 大きさ
				float rate = 1.0f;
				// In burst, non-leaders scale by godSize indexed by the order object's pendulum
				// step; otherwise the scale returns to 1.
				if(IsBurst()){
					Cobject orderObj = CobjectManager.Instance.GetObject(CobjectManager.Instance.GetOrderObjectID());
					int pendulumStep = orderObj.GetPendulumStep();
					BattleConfigMasterData battleConfig = Cserver.GetMasterBattleConfig();
					float bonus = battleConfig.godSize[(int)pendulumStep];
					rate *= bonus;
				}
				SetScale(rate);

				// 振り子
				if(IsPendulum()){
					Cobject leader = CobjectManager.Instance.GetObject(CobjectManager.GetLeaderObjectID());
					if(leader != null){
						float dot = CgameUtility.GetTargetDot(GetPosition() ,leader.GetPosition());
						// A product at or below 0 means the sign changed or started at zero; this
						// sets restNotify and stores the new sign.
						if(_dot*dot <= 0.0f){
							restNotify = true;
							_dot = dot;
						}
					}
				}
			}

			// 発射
			if((_flg & (1<<26)) != 0){
				if(_emitter != null){
					if((_flg & (1<<25)) != 0){
						emitNo = 8;	// アイテム
					} else 
					if(IsOrder()){
						emitNo = 0;	// 威力弾
					}
					else if((_flg & (int)eFlg.support) != 0){
						emitNo = 1;	// 加護
					}
				}
				SetShot(false, false);
			}
		}

		// 停止
		if(GetMoveSpeed() == 0.0f){
			restNotify = true;
			SetBurst(0.0f);
			if(_effectID[(int)eEffect.blowoff] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.blowoff]);
			}
		}
		if(restNotify){
			for(int i=0 ; i<_hit.Length ; i++){
				_hit[i] = 0;
			}
			for(int i=0; i<_area.Length; i++) {
				_area[i] = 0;
			}
		}

		// 発射終了
		if(_emitterNo != -1 && !_emitter[(int)_emitterNo].IsEmitAll()){
			_emitterNo = -1;
		}

		// 発射設定
		if(emitNo != -1 && emitNo != _emitterNo){
			// 同系エミッター停止
			if(_emitterNo != -1 && _emitter[(int)_emitterNo] != null){
				_emitter[(int)_emitterNo].StopEmitAll();
			}
			_emitterNo = emitNo;
		}

		// 発射
		bool emitBan = (CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.ban_attack ,GetObjectID()) || CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.ban_shot	,GetObjectID())) ? true : false;
		// Slot 1 is also blocked by the support ban; the other slots check only the attack and
		// shot bans.
		bool emitSupportBan = ((_emitterNo == 1) && (CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.ban_attack ,GetObjectID()) || CdebuffManager.Instance.IsDebuff(CdebuffManager.eType.ban_support ,GetObjectID())));
		if(_emitterNo != -1 && _emitter[(int)_emitterNo] != null){
			int lockNum = ClockManager.Instance.GetLockCount();
			if(!_emitter[(int)_emitterNo].IsEmitAll()){
				// Slot 0 starts one stream per lock target, aimed at it; mine emitters use the
				// target offset and the current facing, and dirFix keeps the facing.
				if(_emitterNo == 0){
					if(!emitBan){
						// 特殊弾発射
						for(int i=0 ; i<lockNum ; i++){
							// 威力弾（ロック対象へ）
							Vector3 shotPos = ClockManager.Instance.GetLockPosition(i);
							float degree = CgameUtility.GetTargetDegree(GetPosition() ,shotPos);
							Vector3 pos = Vector3.zero;
							if(_emitter[(int)_emitterNo].mine){
								pos = shotPos - GetPosition();
								degree = _degree;
							}
							if(_emitter[(int)_emitterNo].dirFix){
								degree = _degree;
							}
							_emitter[(int)_emitterNo].StartEmit(i ,degree ,0.0f ,pos, -1, shotPos, _emitterNo);
						}
						Cgame.AddAchievementCount(CgameStatus.eAchievement.shot, 1, _deckNo);
					}
				}
				else{
					if(!emitSupportBan){
						// 壁弾発射
						Vector3 shotPos = GetPosition();
						// Wall shots start at the chosen edge, x ±320 or y ±568, while keeping the
						// other coordinate.
						switch(_emitter[_emitterNo].wall){
						case eWall.up:
							shotPos.y = 568.0f;
							break;
						case eWall.left:
							shotPos.x = -320.0f;
							break;
						case eWall.down:
							shotPos.y = -568.0f;
							break;
						case eWall.right:
							shotPos.x = 320.0f;
							break;
						}
						Vector3 shiftPos = shotPos - GetPosition();
						_emitter[(int)_emitterNo].StartEmit(_degree, 0.0f, shiftPos, -1, Vector3.zero, _emitterNo);
						// Slot 1 attacks as support and counts the support achievement; any other
						// slot, such as 8, attacks as skill.
						if(_emitterNo == 1) {
							_emitter[(int)_emitterNo].SetAttackType(eAttackType.support);
							Cgame.AddAchievementCount(CgameStatus.eAchievement.support, 1, _deckNo);	// 最速加護報酬
						}
						else {
							_emitter[(int)_emitterNo].SetAttackType(eAttackType.skill);
						}
					}
				}
			}
			else {
				// While slot 0 is emitting, each stream is re-aimed at its lock target every
				// frame.
				if(_emitterNo == 0){
					for(int i=0 ; i<lockNum ; i++){
						// 威力弾（ロック対象へ）
						Vector3 shotPos = ClockManager.Instance.GetLockPosition(i);
						float degree = CgameUtility.GetTargetDegree(GetPosition(), shotPos);
						_emitter[(int)_emitterNo].SetDegree(i, degree);
					}
				}
			}
		}

		// パワー発光
		if(_power.power >= 1.0f){
			// 四重発光
			if(_effectID[(int)eEffect.bachix2] == -1){
				_effectID[(int)eEffect.bachix2] = CeffectManager.Instance.Play(114);	// 四重発光
				if(_effectID[(int)eEffect.bachix2] != -1){
					CeffectManager.Instance.SetPosition(_effectID[(int)eEffect.bachix2], GetPosition());	// 位置設定
					CeffectManager.Instance.SetScale(_effectID[(int)eEffect.bachix2], _scale);	// スケール設定
				}
			}

			// 発光中
			if(_seID[(int)eSe.max] == -1){
				_seID[(int)eSe.max] = ((CsoundManager)CsoundManagerCri.Instance).Play(37, true, 0.0f, 0, 1, 5);		// 発光中
			}

			// 発光ギオン
			float time = 0.3f;
			if(_power.time >= time){
				_power.time -= time;
				CgionManager.Instance.Gion(GetPosition() ,eGion.bachi ,100);
			}
		}
		else{
			if(_effectID[(int)eEffect.bachix2] != -1){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.bachix2]);
				_effectID[(int)eEffect.bachix2] = -1;
			}
			if(_seID[(int)eSe.max] != -1){
				// The loop sound fades out over 0.25 when the glow ends.
				CsoundManagerCri.Instance.Stop(_seID[(int)eSe.max], 0.25f);		// 発光中
				_seID[(int)eSe.max] = -1;
			}
			_power.time = 0.0f;
		}
		_power.time += update;

		// 小ゲージ
		if(CtalkGodManager.Instance != null){
			CtalkGodManager.Instance.SetPosition(_deckNo, GetPosition());
		}

		// オーダー位置
		_godGui.SetLeader(IsOrder());

		// かみつき再度有効化
		if(_move.speed <= 0.0f){
			_flg &= ~(int)eFlg.overlap;
		}
	}

	// PhotonSerializeView
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Reads must follow the write order, so _power.power always comes after the common fields.
		CommonSerializeView(stream, info, _mask);
		if (stream.isWriting) {
			stream.SendNext(_power.power);
		}
		else {
			_power.power = (float)stream.ReceiveNext();
		}
	}
}
