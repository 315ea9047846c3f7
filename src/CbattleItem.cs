/*
 * Represents a battle field item that rises through grades as turns pass or on an explicit
 * grade-up, and applies a grade-scaled effect when an object picks it up. AdvanceTurn and GradeUp
 * keep _grade and _turn consistent with the cumulative turn thresholds in _param.gradeUpTurn. Run
 * reads _grade each frame to choose the sprite and scale, and converts escape depth into fade
 * alpha. HitItem plays a sound, records an achievement, applies the effect by item type, spawns a
 * particle, registers an effect with CbattleItemManager and ends the object. InitAe must run
 * before the GUI is opened, and InitSprite supplies the per-grade sprites.
 */
using UnityEngine;
using elrinex.entity;

//-------------------------
//--- バトルアイテムクラス
//-------------------------
/// <summary>
/// バトルアイテムクラス。
/// </summary>
public class CbattleItem : Cobject {
	//-------------------------
	//--- メンバ変数		---
	//-------------------------
	private CguiChangeSprite	_battleItemGui;		//!< アイテム表示オブジェクトへのポインタ
	/// <summary>
	/// Indexed by grade in Run; index 3 is also used as the pickup particle image in HitItem, so
	/// the table needs at least four entries.
	/// </summary>
	private Sprite[]			_sprite;			//!< スプライトテーブルへのポインタ
	private int					_grade;				//!< グレード
	/// <summary>
	/// Counts turns since spawn; GradeUp resets it to the cumulative turns of the grade reached, so
	/// AdvanceTurn continues from there.
	/// </summary>
	private int					_turn;				//!< 経過ターン数


	public CbattleItem() {
	}

	/// <summary>
	/// グレードへのアクセッサー
	/// </summary>
	public int grade {
		get { return _grade;}
		set { _grade = value;}
	}
	/// <summary>
	/// ターン数へのアクセッサー
	/// </summary>
	public int turn {
		get { return _turn;}
		set { _turn = value;}
	}

	//ターンを進める
	public void AdvanceTurn() {
		if (!IsTarget()) {
			return;
		}

		//１ターンを進める
		_turn++;

		int i;
		int grade = 0;
		int turns = 0;

		//現在のターン数を判定して該当するグレードを算出する
		for(i=0; i<_param.gradeUpTurn.Length; i++) {
			//ターン数がゼロは終了
			if(_param.gradeUpTurn[i] == 0) {
				break;
			}
			//ターン数を加算
			turns += _param.gradeUpTurn[i];

			//ターン数にかかっていればグレードを進める
			if(_turn >= turns) {
				grade = i + 1;
			}
		}

		//算出したグレードが現在のグレードよりも大きければ更新
		if(_grade < grade) {
			_grade = grade;

			//グレードが最大値になったら消滅する
			if(_grade == _param.gradeUpTurn.Length) {
				_battleItemGui.Close();
				SetState(Cobject.eState.end);
			}
			else {
				_battleItemGui.Open(0.0f);
			}
		}
	}

	//グレードをあげる
	public void GradeUp() {
		if (!IsTarget()) {
			return;
		}

		//現在のグレードが最大以外なら上昇できる
		if(_grade < _param.gradeUpTurn.Length - 1) {
			//ターン数の指定がなければ設定されていないため上昇できない
			if(_param.gradeUpTurn[_grade] != 0) {	//グレードが上がる
				//次のグレードに進める
				_grade++;

				//現在のグレードまでのターン数を計算
				_turn = 0;
				// Example: with gradeUpTurn {2, 3, 4} and the grade raised to 2, _turn becomes 2 +
				// 3 = 5, the same threshold AdvanceTurn uses for grade 2.
				for(int i=0; i<_param.gradeUpTurn.Length; i++) {
					if(i < _grade) {
						_turn += _param.gradeUpTurn[i];
					}
				}
			}

			//表示を開く
			_battleItemGui.Open(0.0f);
		}
	}

	//効果量を取得する
	private int GetValue() {
		// Strength comes from the base class for the current grade and is in per-mille units.
		return GetStrength(_grade);
	}

	//アイテムに触れる
	public void HitItem(Cobject obj) {
		int value = GetValue();
		// Per-mille scale: a value of 250 becomes 0.25 for the rate-based recovery calls.
		float valRate = ((float)value / 1000.0f);

		bool replay = false;

		switch((CbattleItemManager.eType)_param.type) {
		//攻撃力の低下はデバフ音再生
		case CbattleItemManager.eType.str:
		//速度の低下はデバフ音再生
		case CbattleItemManager.eType.speed:
			// A negative str or speed value means the item lowers that stat, so the alternative
			// sound is chosen.
			if(value < 0) {
				replay = true;
			}
			break;
		}

		if(replay) {
			((CsoundManager)CsoundManagerCri.Instance).Play(CsoundManager.eSE.SDL_SE_05, false, 0.0f, 0, 1, 5);
		}
		else {
			((CsoundManager)CsoundManagerCri.Instance).Play(CsoundManager.eSE.SDL_SE_04, false, 0.0f, 0, 1, 5);
		}

		Cgame.AddAchievementCount(CgameStatus.eAchievement.item, 1, _param.masterID);

		//エネルギーを回復させる
		switch((CbattleItemManager.eType)_param.type) {
		case CbattleItemManager.eType.energy:
			obj.RecoveryEnergy(valRate);
			break;
		case CbattleItemManager.eType.hp:		//hp
			// Enemy objects recover their own HP; any other picker restores HP through CgameSync.
			if(obj.IsEnemy()) {
				obj.RecoveryHp(valRate);
			}
			else {
				//モンスターのHPが回復
				CgameSync.Instance.RecoveryHp(valRate);
			}
			break;
		case CbattleItemManager.eType.mp:		//mp
			if(obj.IsEnemy()) {
				obj.RecoveryMp(valRate);
			}
			else {
				// Non-enemy pickers get the raw value added to their current MP, not a rate.
				int mp = obj.GetMp();

				//モンスターのMPが回復
				mp += value;

				obj.SetMp(mp);
			}
			break;
		case CbattleItemManager.eType.clap:		//clap
			//拍手ポイント加算
			CgameSync.Instance.AddClap(value);
			break;
		default:
			break;
		}

		//パーティクル生成
		CexplosionManager.Instance.Item(GetPosition(), _sprite[3]);	//ドロップの終了絵を使う

		//--- エフェクト
		CbattleItemManager.Instance.AddObject(obj.GetObjectID(), (CbattleItemManager.eType)_param.type, (float)value / 1000.0f);

		//エフェクトオブジェクトは消滅状態へ
		SetState(Cobject.eState.end);
	}



	//------------------------------
	//--- Cobject継承メソッド		-
	//------------------------------
	public override void InitAe(CgameObjectRes res) {
		base.InitAe(res);

		//表示オブジェクトを取得
		_battleItemGui = _modelGui as CguiChangeSprite;
	}

	//特別なスプライトを登録する
	public void InitSprite(Sprite[] sprite) {
		_sprite = sprite;
	}

	//パラメータを取得時
	public override void InitParam(ref CobjectParam param) {
		base.InitParam(ref param);

		// Items are marked as non-attacking once their parameters load.
		SetNoAttack(true);
	}

	public override void Born(float time=1.0f) {
		// The requested time is ignored, and birth always uses 1.0.
		base.Born(1.0f);

		_battleItemGui.Open(0.0f);
	}
	protected override void UpdateBorn(float update) {
		// Leaves the born state once the GUI open animation reaches idle.
		if(_battleItemGui.GetState() == eGuiState.idle) {
			Wait();
		}
	}

	public override void Escape(float time) {
		base.Escape(time);

		_depth = 0.0f;
		// Depth is interpolated from 0 toward -1000 over time; Run turns this depth into the fade
		// alpha.
		Clerp.PlayLerp(ref _ld, 0.0f, -1000.0f, time, 0.0f, eLerpMode.sub);
	}
	protected override void UpdateEscape(float update) {
		_depth = Clerp.CalcFloat(ref _ld, update);

		//移動が完了したら終わる
		if(!Clerp.IsLerp<float>(ref _ld)) {
			SetState(Cobject.eState.end);
		}
	}

	//カスタム衝突判定
	protected override void CustomCollision(ref Vector3 start, ref Vector3 end, ref Vector3 dir, float update) {
		if (!IsTarget()) {
			return;
		}
		//移動はしない
		if(!IsMove()) {
			// Scans object indexes below 132 and nudges this item's end position away from each
			// stationary object other than itself, by 1.0 for heavy objects and 0.5 for others.
			for(int i=0; i<132; i++) {
				Cobject item = CobjectManager.Instance.GetObject(i);

				//自分自身とはチェックしない
				if(item == null || item == this) {
					continue;
				}

				//重たいオブジェクトは大きく避ける
				bool heavy = item.IsHeavy();

				//魚が移動中
				if(item.IsConnect() || item.IsMove()) {
					continue;
				}

				StandBackObject(ref end, item,
								heavy ? 1.0f : 0.5f,	//少しだけ避ける
								update);
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	初期化処理
	 */
	/*==========================================================================*/
	protected override void Init() {
		base.Init();

		_battleItemGui	= null;
		_sprite			= null;
		_grade			= 0;
		_turn			= 0;
	}

	/*==========================================================================*/
	/*!
	 *	@brief	後処理
	 */
	/*==========================================================================*/
	protected override void Term() {
		base.Term();
	}


	/*==========================================================================*/
	/*!
	 *	@brief	開始処理
	 */
	/*==========================================================================*/
	protected override void Begin() {
		base.Begin();
	}


	/*==========================================================================*/
	/*!
	 *	@brief	実行
	 */
	/*==========================================================================*/
	protected override void Run() {
		base.Run();

		//現在のグレードに応じたスプライトを表示
		if(_sprite != (Sprite[])null && _grade < _sprite.Length) {
			_battleItemGui.SetSprite(0, _sprite[_grade]);
			_battleItemGui.SetSprite(1, _sprite[_grade]);
		}

		//サイズを適用
		if(_grade < _param.size.Length) {
			// Scale is the per-grade size divided by 0.66, so a size of 0.66 gives scale 1.0.
			SetScale(_param.size[_grade] / 0.66f);
		}

		//終了判定でフェードしていくのはここで制御する
		float rate = (_depth / -1000.0f);
		Mathf.Clamp(rate, -1.0f, 1.0f);
		rate = Mathf.Abs(rate);
		rate = (1.0f - rate);
		_battleItemGui.SetMasterColor(new Color(1.0f, 1.0f, 1.0f, rate));
	}
	//=================================
	//PhotonView系処理

	/// <summary>
	/// ネットワークしている他のインスタンスと情報を同期する箇所
	/// </summary>
	/// <param name="stream"></param>
	/// <param name="info"></param>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// Synchronizes state with other networked instances through the shared base serializer.
		CommonSerializeView(stream, info, 0);
	}
}
