/*
 * Turn-driven stage gimmick built on Cobject, acting as a wall, a damage or gravity area, or a
 * block. Once it is a target and its activation counter reaches _param.turn[0], it acts: walls
 * fire through CgimmickWall or the first emitter, and areas play a ground effect. HitGimmick
 * damages touching objects and records a multiplier for them in CgimmickManager. AdvanceTurn
 * raises the counters and the grade, which indexes size and strength. Born, Escape and death move
 * _depth through a lerp that Run turns into GUI alpha, and reviving gimmicks return in Run after
 * _param.interval[0] turns.
 */
using UnityEngine;

public class Cgimmick : Cobject
{
	/// <summary>
	/// Set in InitAe; Born, Wait, Death, UpdateDeath and AdvanceTurn call it, so InitAe must run
	/// before them.
	/// </summary>
	private CguiGaGimmick	_gimmickGui;
	private int[]			_effectID;
	/// <summary>
	/// Counters indexed by eTurn: turns counted toward activation, turns since the last death for
	/// revival, and turns spent active, which drive the grade.
	/// </summary>
	private int[]			_turn;
	private sWall			_wall;

	private eObjType		_objType;
	/// <summary>
	/// Rises only, in AdvanceTurn, and indexes _param.size and GetStrength.
	/// </summary>
	private int			_grade;		// ギミック等級
	private int			_gimmickID;	// 独自のID

	/// <summary> ギミックの出現条件 </summary>
	public enum eBornType
	{
		hide,
		normal,
		invincible,
	}

	/// <summary> ターン管理 </summary>
	private enum eTurn
	{
		gimmick,
		revival,
		grade,

		num,
	}

	/// <summary> エフェクト管理 </summary>
	private enum eEffect
	{
		gimmick,

		num
	}

	/// <summary> フラグ管理 </summary>
	private enum eFlg
	{
		/// <summary>
		/// These are bit flags in _flg and must not overlap with Cobject.eCmnFlg bits used on the same
		/// field.
		/// </summary>
		revival		= 0x00000001,
		escape		= 0x00000002,
		reflect		= 0x00000004,
		damageBlock	= 0x00000008,
	}

	/// <summary> オブジェクトタイプ </summary>
	public enum eObjType
	{
		wall,	// 壁
		area,	// 範囲
		block,	// ブロック
	}

	/// <summary> 壁情報 </summary>
	private struct sWall
	{
		/// <summary>
		/// Wall numbers handed to CgimmickWall or the emitter; state 0 means not fired yet, 1 means
		/// the emitter is running, and 2 means done.
		/// </summary>
		public int[]	wall;
		public int		state;
	}

	public Cgimmick()
	{
	}

	/// <summary> ターン情報 </summary>
	public int[] turn
	{
		get { return _turn; }
		set {
			// Copies element by element into the existing array, so value needs at least as many
			// entries as eTurn counts, and the caller keeps its own array.
			for(int i=0; i<_turn.Length; i++){
				_turn[i] = value[i];
			}
		}
	}

	/// <summary> 壁情報 </summary>
	public int[] wall
	{
		get { return _wall.wall; }
		set { _wall.wall = value; }
	}

	/// <summary> オブジェ情報 </summary>
	public eObjType objType
	{
		get { return _objType; }
		set { _objType = value; }
	}

	/// <summary> ギミックID </summary>
	public int gimmickID
	{
		get { return _gimmickID; }
		set { _gimmickID = value; }
	}

	/// <summary> ゲーム用モデルかを取得。 </summary>
	public bool IsGimmick()
	{
		// _turn[0] is the activation counter, so a target becomes an active gimmick once it has
		// counted _param.turn[0] turns; a null turn table never activates.
		return (IsTarget() && (_param.turn != null) && (_turn[0] >= _param.turn[0]));
	}

	/// <summary> 無条件反射か </summary>
	public bool IsForceReflect()
	{
		return (IsGimmick())&&((_flg & (int)eFlg.reflect) != 0);
	}

	/// <summary> ダメージブロックか </summary>
	public bool IsDamageBlock()
	{
		return (IsGimmick())&&((_flg & (int)eFlg.damageBlock) != 0);
	}

	/// <summary> 経過ターンを進める。 </summary>
	public void AdvanceTurn()
	{
		if(!IsExist()){
			return;
		}

		// モデルによって経過ターンが違う
		for(int i=_turn.Length-1; i>=0; i--){
			
			// The grade counter advances only while active. Because the loop runs from the last
			// index down, this IsGimmick call sees the activation counter before this turn's
			// increment.
			if((i == (int)eTurn.grade)&&(!IsGimmick())){
				continue;
			}

			_turn[i]++;
		}

		// 等級テーブルを見て等級を決める
		int upNext = 0;
		// gradeUpTurn holds per-grade turn counts that are summed, and a 0 entry ends the table.
		// With {2,3,0} and 4 active turns the sums are 2 then 5; 4 reaches only the first, so
		// upNext is 1.
		int turnGrade = 0;
		for(int i=0; i<_param.gradeUpTurn.Length; i++){
			if(_param.gradeUpTurn[i] == 0){
				break;
			}
			turnGrade += _param.gradeUpTurn[i];

			if(_turn[(int)eTurn.grade] >= turnGrade){
				upNext = i + 1;
			}
		}

		// Only a rising grade is applied, and the GUI is told of each change.
		if(_grade < upNext){
			_grade = upNext;
			_gimmickGui.SetGrade(_grade);
		}
	}

	/// <summary> 次の出現ターンを取得する </summary>
	public int GetTurn()
	{
		// Remaining turns until activation for a target, or until revival otherwise; never below
		// 0.
		int turn = 0;
		if(IsTarget()){
			if(_param.turn != null){
				turn = _param.turn[0] - _turn[(int)eTurn.gimmick];
			}
		}else{
			if(_param.interval != null){
				turn = _param.interval[0] - _turn[(int)eTurn.revival];
			}
		}
		if(turn < 0){
			turn = 0;
		}
		return turn;
	}

	/// <summary> ギミックデータテーブルから等級による半径を取得する。 </summary>
	public float GetGimmickRadius()
	{
		// Needs a size entry for every grade the gradeUpTurn table can reach.
		return _param.size[_grade];
	}

	/// <summary> 数値を取得する </summary>
	private int GetValue()
	{
		return GetStrength(_grade);
	}

	/// <summary> 各オブジェクトにギミック当たり判定を入れる </summary>
	public void HitGimmick(Cobject obj)
	{
		// 数値を取ってくる
		int value = GetValue();

		// ギミックから受ける技ごとの影響計算
		// 一律ではなく技ごとに変えたい時の対応。
		// ダメージを受けるインターフェイスは汎用にする時無理やりな感じになる。
		float skillMulti = 1f;
		// 火属性の壁→火で受けるダメージが変動する。
		skillMulti += CabilityManager.GetTypeMulti(CabilityManager.eType.gimmick, obj.GetAbilityID(), _param.type);

		// ダメージ倍率の計算
		if(skillMulti < 0){
			skillMulti = 0;
		}
		// With strength 200 and a type multiplier of 0.5, skillMulti is 1.5 and value becomes 300;
		// a multiplier of -1.5 gives -0.5, raised to 0 above, so no damage.
		value = (int)(value * skillMulti);

		// ギミック特殊エフェクト・効果の計算。
		if(CabilityManager.IsInvalid(CabilityManager.eType.gimmick, obj.GetAbilityID(), _param.type)){
			value = 0;	// ダメージを無効化する
		}

		// 必要なオブジェクトへの個別の反応を作る。
		if(value > 0){
			// Only these damaging types attack; wall_stop, wall_speed, area_gravity and obj_stone
			// deal nothing here.
			switch((CgimmickManager.eType)_param.type){
			case CgimmickManager.eType.wall_fire:	// fall through(フォールスルー)
			case CgimmickManager.eType.wall_volt:
			case CgimmickManager.eType.wall_prick:
			case CgimmickManager.eType.area_damage:
			case CgimmickManager.eType.obj_bomb:
				{
					CgameSync.Instance.Attack(eAttackType.gimmick, this.GetObjectID(), value, 1f, null, 0, 0, 1, obj.GetObjectID(), 0, false, obj.GetPosition(), 1f, 0f);
				}
				break;
			}
		}
	
		// ダメージエリアのときはサウンド鳴らす。
		if(_objType == eObjType.area){
			// Areas play this sound on every hit, even when the damage came to 0.
			if(_se.res[(int)eSe.hitWall] != null){
				CsoundManagerCri.Instance.Play(_se.res[(int)eSe.hitWall], false, 0f, 0, 1, (int)CsoundManagerCri.eCue.SE);
			}
		}

		// An entry is added on every hit, including a zero value, scaled down by 1000: value 300
		// is stored as 0.3 and summed per type by CgimmickManager.GetTypeMulti.
		CgimmickManager.Instance.AddObject(obj.GetObjectID(), (CgimmickManager.eType)_param.type, (float)value / 1000);		
	}


	/// <summary> ダメージを受ける  </summary>
	public override int Damage(int hpNo, int damage, int objectID, eAttackType attackType)
	{
		// HP is read before the base call so Death fires only when HP slot 0 goes from positive to
		// zero; hits on an already empty gimmick do not repeat it. The damage sound plays on every
		// call.
		int hpNow = _hp[hpNo].GetNow();
		damage = base.Damage(hpNo, damage, objectID, attackType);

		if(hpNow > 0){
			if(hpNo == 0){
				if(_hp[hpNo].GetNow() == 0){
					Death(true, attackType);
				}
			}
		}

		// サウンド再生
		if(_se.res[(int)eSe.damage] != null){
			CsoundManagerCri.Instance.Play(_se.res[(int)eSe.damage], false, 0f, 0, 1, (int)CsoundManagerCri.eCue.SE);
		}

		return damage;
	}

	public override void InitAe(CgameObjectRes res)
	{
		base.InitAe(res);

		_gimmickGui = _modelGui as CguiGaGimmick;
		_gimmickGui.SetInterval(res.gimmickParam.interval);
		_gimmickGui.SetEnableEff(res.gimmickParam.draw);
	}

	/// <summary> ギミックのパラメータを再初期化する。 </summary>
	public override void InitParam(ref CobjectParam param)
	{
		base.InitParam(ref param);

		// A positive first interval marks a gimmick that revives after death instead of ending.
		if(_param.interval != null){
			if(_param.interval[0] > 0){
				_flg |= (int)eFlg.revival;
			}
		}

		if((CgimmickManager.eType)_param.type == CgimmickManager.eType.obj_bomb){
			_flg |= (int)eFlg.damageBlock;
		}

		if((CgimmickManager.eType)_param.type == CgimmickManager.eType.obj_stone){
			_flg |= (int)eFlg.reflect;
		}

		// ギミックタイプの設定
		switch((CgimmickManager.eType)_param.type){
		// Types not listed here keep whatever _objType already holds.
		case CgimmickManager.eType.wall_fire:		// fall through(フォールスルー)
		case CgimmickManager.eType.wall_volt:		// fall through(フォールスルー)
		case CgimmickManager.eType.wall_prick:		// fall through(フォールスルー)
		case CgimmickManager.eType.wall_stop:		// fall through(フォールスルー)
		case CgimmickManager.eType.wall_speed:
			_objType = eObjType.wall;
			break;
		case CgimmickManager.eType.area_damage:		// fall through(フォールスルー)
		case CgimmickManager.eType.area_gravity:
			_objType = eObjType.area;
			break;
		case CgimmickManager.eType.obj_bomb:		// fall through(フォールスルー)
		case CgimmickManager.eType.obj_stone:
			_objType = eObjType.block;
			break;
		}

		// 出現条件
		switch((eBornType)_param.bornType){
		// normal needs no extra setup; hide removes collision, and Run also hides the GUI every
		// frame.
		case eBornType.hide:
			SetNoHit(true);	// 当たり判定無し
			break;
		case eBornType.invincible:
			SetInvincible(true);	// 無敵
			SetNoLock(true);	// ロック不可
			break;
		}
	}

	/// <summary> ギミックを生まれさせる </summary>
	public override void Born(float time=1f)
	{
		// The base born call always gets 1, while time sets only the depth lerp from 1000 to 0,
		// which Run shows as a fade from transparent to opaque.
		base.Born(1f);
		_gimmickGui.Open(0f);

		// 位置の調整
		_degree = -90f;
		_depth = 1000f;
		Clerp.PlayLerp(ref _ld, 1000f, 0f, time, 0f, eLerpMode.sub, false);
		CalcDepth();
		_flg |= (int)Cobject.eCmnFlg.born;	// 生まれる際は、ダメージ・当たり判定が出ない
	}

	/// <summary> 生まれる処理 </summary>
	protected override void UpdateBorn(float update)
	{
		// Born ends by calling Wait once the depth lerp finishes.
		_depth = Clerp.CalcFloat(ref _ld, update);
		if(!Clerp.IsLerp(ref _ld)){
			// 待機
			Wait();
		}
	}

	/// <summary> ターンの初期化 </summary>
	public void InitTurn()
	{
		// リスポーンがある置物系ギミック
		if((_flg & (int)eFlg.revival) != 0){
			// A reviving gimmick still waiting out its interval with no HP is put into the base
			// death state directly, skipping this class's Death, so the revival counter, sound,
			// effects and mission counts are untouched.
			if(_param.interval != null){
				int turn = _param.interval[0] - _turn[(int)eTurn.revival];
				if(turn > 0){
					if(_hp[0].GetNow() <= 0){
						base.Death(false, eAttackType.non);
					}
				}
			}
		}
	}

	/// <summary>
	/// 死
	/// </summary>
	public override void Death(bool drop, eAttackType attackType)
	{
		base.Death(drop, attackType);

		// Restarting the revival counter makes Run wait a full _param.interval[0] turns before
		// reviving it.
		_turn[(int)eTurn.revival] = 0;

		// 死のアニメーション
		_gimmickGui.Break();

		// サウンド再生
		int idxSe;
		// Gimmicks that do not revive use the fading death sound.
		if((_flg & (int)eFlg.revival) == 0){
			idxSe = (int)eSe.deathFade;
		}else{
			idxSe = (int)eSe.death;
		}

		if(_se.res[idxSe] != null){
			CsoundManagerCri.Instance.Play(_se.res[idxSe], false, 0f, 0, 1, (int)CsoundManagerCri.eCue.SE);
		}

		// ミッション用のカウント。
		Cgame.AddMissionCount(eVariable.killGimmick, 1);
		// 実績用のカウント
		Cgame.AddAchievementCount(CgameStatus.eAchievement.gimmick, 1, _param.masterID);

		// 破壊エフェクト。
		int idEffect = CeffectManager.Instance.Play(113);
		if(idEffect != CeffectManager.cInvalidID){
			CeffectManager.Instance.SetPosition(idEffect, GetPosition());
			CeffectManager.Instance.SetScale(idEffect, GetObjScale());
		}

		// 粉吹きを表示
		CgionManager.Instance.Gion(GetPosition(), eGion.parin, 50f);
	}

	/// <summary> 死の更新(静止している為死ぬ) </summary>
	protected override void UpdateDeath(float update)
	{
		// Reviving gimmicks stay in the death state until Run calls Wait once the interval has
		// passed.
		if((_flg & (int)eFlg.revival) == 0){
			// リスポーンが無いものだけは殺してあげる
			_gimmickGui.Close();
			SetState(eState.end);
		}
	}

	/// <summary>
	/// 逃げる
	/// </summary>
	public override void Escape(float time)
	{
		base.Escape(time);
		// The escape flag makes Run stop the ground effect.
		_flg |= (int)eFlg.escape;

		// 不安定だった時に、下部へ消えるよう深度を調整
		_depth = 0f;
		// Depth goes from 0 to -1000, which Run shows as a fade to transparent; UpdateEscape ends
		// the object when the lerp finishes.
		Clerp.PlayLerp(ref _ld, 0f, -1000f, time, 0f, eLerpMode.sub, false);

		// 無条件に当たり判定無し
		SetNoHit(true);
	}

	/// <summary> 逃げの更新 </summary>
	protected override void UpdateEscape(float update)
	{
		_depth = Clerp.CalcFloat(ref _ld, update);
		if(!Clerp.IsLerp(ref _ld)){
			SetState(eState.end);
		}
	}

	/// <summary>
	/// 待機
	/// </summary>
	public override void Wait()
	{
		// Depth snaps back to 0, fully opaque, with the same -90 degree facing that Born sets.
		base.Wait();
		_gimmickGui.Appear();

		// 位置を調整
		_degree = -90f;
		_depth = 0f;
		CalcDepth();
	}

	/// <summary> 呼ばれて出現 </summary>
	public override void Call()
	{
		// The base flag eCmnFlg.call is used, not this class's eFlg.
		if((_flg & (int)Cobject.eCmnFlg.call) == 0){	// ギミック付けるからここは親を使わない。
			return;
		}

		// Skipped here are a living gimmick that revives and any target; all others move to their
		// born position, refill HP and run a 0.5 second born.
		if(IsExist()){
			// 存在しているもののみ
			if((_flg & (int)eFlg.revival) != 0){
				return;
			}
		}
		if(IsTarget()){
			// 対象っぽいものは除外
			return;
		}

		// 出現位置へ、位置の更新
		SetPosition(GetBornPosition());
		UpdateTransform();

		RecoveryHp();
		Born(0.5f);
	}

	protected override void CustomCollision(ref Vector3 start, ref Vector3 end, ref Vector3 dir, float update)
	{
	}

	protected override void Init()
	{
		base.Init();

		// エフェクト
		_effectID = new int[(int)eEffect.num];
		// Slots start at -1 before any effect is played.
		for(int i=0; i<_effectID.Length; i++){
			_effectID[i] = -1;
		}

		// イージング初期化
		_ld = new sLerp<float>();
		_ld.mode = eLerpMode.non;

		// ターン
		_turn = new int[(int)eTurn.num];
		for(int i=0; i<_turn.Length; i++){
			_turn[i] = 0;
		}
		// Grade starts at 0, so GetGimmickRadius begins with size[0].
		_grade = 0;

		_wall = new sWall();
	}

	protected override void Term()
	{
		base.Term();

		// パーティクル殺し
		for(int i=0; i<_effectID.Length; i++){
			// Kills any effect still held so that it does not outlive the gimmick.
			if(_effectID[i] != CeffectManager.cInvalidID){
				CeffectManager.Instance.Kill(_effectID[i]);
				_effectID[i] = CeffectManager.cInvalidID;
			}
		}
	}

	protected override void Begin()
	{
		base.Begin();
	}

	protected override void Run()
	{
		// ターン切れのパーティクルが終了していたら cinvalididにする拾い
		for(int i=0; i<_effectID.Length; i++){
			// Finished effects free their slot first, so the area branch below can start a new
			// one.
			if(_effectID[i] != CeffectManager.cInvalidID){
				if(!CeffectManager.Instance.IsPlay(_effectID[i])){
					_effectID[i] = CeffectManager.cInvalidID;
				}
			}
		}

		base.Run();

		// sp上での戦闘ルールの為ポーズ画面ではギミック表示消せるようにする。
		if(_gimmickGui != null){
			// Hide-type gimmicks are hidden on every frame, even ended ones, before the checks
			// below.
			if(_param.bornType == (int)eBornType.hide){
				_gimmickGui.Hide(true);	// trueで隠す、falseで隠さない
			}
		}

		// Ended or non-existing gimmicks also skip the alpha update at the end.
		if(this.IsEnd()){
			// 死んでいるか不完全なものは無視
			return;
		}
		if(!this.IsExist()){
			return;
		}

		// 逃げるときは、特別な表示
		if((_flg & (int)eFlg.escape) != 0){
			if(_effectID[(int)eEffect.gimmick] != CeffectManager.cInvalidID){
				CeffectManager.Instance.Stop(_effectID[(int)eEffect.gimmick]);
				_effectID[(int)eEffect.gimmick] = CeffectManager.cInvalidID;
			}
		}else{
			if(!IsTarget()){
				if(_effectID[(int)eEffect.gimmick] != CeffectManager.cInvalidID){
					CeffectManager.Instance.Stop(_effectID[(int)eEffect.gimmick]);
					_effectID[(int)eEffect.gimmick] = CeffectManager.cInvalidID;
				}

				// 確率で出てくるギミック
				if(_param.interval != null){
					// Revival happens on the frame the revival counter reaches the interval: Wait,
					// full HP, and wall state 0 so the walls fire again on the next activation.
					if(_turn[(int)eTurn.revival] >= _param.interval[0]){
						Wait();
						RecoveryHp();
						_wall.state = 0;
					}
				}
			}else{
				// ターゲット中

				if(IsGimmick()){
					switch(_objType){
					case eObjType.wall:	// 壁で攻撃
						// State 0 fires once: hide gimmicks fire every wall at once through
						// CgimmickWall and skip to 2; others start the emitter on each wall and
						// move to 1, where they wait until it stops emitting, play the fire-wall
						// sound and reach 2. Nothing changes while the wall list or emitter is
						// null.
						switch(_wall.state){
						case 0:	// 初回位置
							if(_param.bornType == (int)eBornType.hide){
								// 納刀系以外
								if(_wall.wall != null){
									for(int i=0; i<_wall.wall.Length; i++){
										CgimmickWall.Instance.WallFire(this.GetObjectID(), _gimmickID, _wall.wall[i]);
									}
									_wall.state = 2;
								}
							}else{
								// 納刀系
								if(_emitter[0] != null){
									if(_wall.wall != null){
										for(int i=0; i<_wall.wall.Length; i++){
											_emitter[0].StartEmit(i, _wall.wall[i], 1.5f, 0f, _gimmickID, 0);
										}
										_wall.state = 1;
									}
								}
							}
							break;
						case 1:
							if(!_emitter[0].IsEmitAll()){
								_wall.state = 2;

								if(_se.res[(int)eSe.fireWall] != null){
									CsoundManagerCri.Instance.Play(_se.res[(int)eSe.fireWall], false, 0f, 0, 1, (int)CsoundManagerCri.eCue.SE);
								}
							}
							break;
						default:
							break;
						}
						break;
					case eObjType.area:	// 範囲で攻撃
						// The area effect starts only when its slot is empty, so it plays once and
						// restarts after it finishes.
						if(_effectID[(int)eEffect.gimmick] == CeffectManager.cInvalidID){
							if(_effect != null){
								if(_effect[(int)eEffect.gimmick] != null){
									_effectID[(int)eEffect.gimmick] = CeffectManager.Instance.Play(_effect[(int)eEffect.gimmick]);
									if(_se.res[(int)eSe.fireAreaStart] != null){
										CsoundManagerCri.Instance.Play(_se.res[(int)eSe.fireAreaStart], false, 0f, 0, 1, (int)CsoundManagerCri.eCue.SE);
									}
								}
							}
						}
						break;
					default:
						break;
					}
				}
			}

			// 足元に常に表示されるエフェクット。
			if(_effectID[(int)eEffect.gimmick] != CeffectManager.cInvalidID){
				// The effect follows the gimmick each frame, 300 units further back in z, scaled
				// by radius/80: a radius of 160 gives scale 2.
				Vector3 pos = GetPosition();
				pos.z += 300f;	// 300だけ奥に表示しておく。

				CeffectManager.Instance.SetPosition(_effectID[(int)eEffect.gimmick], pos);
				float scale = GetGimmickRadius()/80f;
				CeffectManager.Instance.SetScale(_effectID[(int)eEffect.gimmick], scale);
			}
		}

		// 不透明度の更新
		float alpha = _depth / -1000;
		Mathf.Clamp(alpha, -1f, 1f);
		alpha = Mathf.Abs(alpha);

		alpha = 1f - alpha;
		_gimmickGui.SetMasterColor(new Color(1f, 1f, 1f, alpha));
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Photon calls this to sync the object, and the shared serialization runs with argument 0.
		CommonSerializeView(stream, info, 0);
	}
}
