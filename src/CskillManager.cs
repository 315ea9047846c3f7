/*
 * Plays skill cut-ins on a pool of four GUI objects and applies each skill's effects when its
 * object goes inactive. AddResources binds a skill resource and master ID to a slot and creates
 * its object. Create activates the object chosen by the god's deck number, plays sounds and
 * records the caster in _skill. Run advances one shared _time and fires each slot's effects once
 * that time crosses effFrame. InactiveTrigger then reads the master data to deal damage, start
 * shots, heal and apply states, and finally calls the end delegate. Because _skill and _time are
 * single values, each Create resets them for every slot.
 */
using UnityEngine;

//****************************************************************
//
// スキル管理クラス
//
//****************************************************************

public class CskillManager : CguiPool {

	// const・enum・struct宣言
	private enum eTarget
	{
		/// <summary>
		/// These values are compared with the master data's targetType in InactiveTrigger; any
		/// number other than enemy or god is handled as self by the default branch.
		/// </summary>
		enemy =	0,	// 敵全体
		god,		// 味方全体
		self,		// 自分
	};

	// 神タイプ(※SDの値と共有してください。)
	public enum eType
	{
		non =	0,
		attack,		// 攻撃
		can,		// 時間経過
		shot,		// 連打
	};

	private struct sRes
	{
		public int skillID;			// スキルID
	};

	private struct sSkill
	{
		public Vector3	pos;		// 座標
		public int		objectID;	// オブジェクト番号
	};

	public delegate void	EndDelegate();			// 終了時デリゲート
	public delegate void	FadeDelegate( float time );	// フェードデリゲート

	//static
	private static CskillManager _skillMgr = null;

	// privateメンバ変数
	private CskillRes[]	_skillRes;		// スキルリソース
	/// <summary>
	/// Indexed by the same slot number as _skillRes; a skillID of 0 marks an empty slot, and
	/// InactiveTrigger applies nothing for it.
	/// </summary>
	private sRes[]		_sres;			// reslist
	/// <summary>
	/// Shared by all slots: Create overwrites the caster and _time, so IsSkill and UpdateSkill
	/// measure from the most recent Create.
	/// </summary>
	private sSkill		_skill;			// スキル
	private float		_time;			// 経過時間
	[SerializeField]
	private GameObject	_world2;		// 表示用ゲームオブジェクト
	private EndDelegate		_endDelegate;			// 終了時デリゲート
	private FadeDelegate	_fadeDelegate;			// フェードデリゲート

	//アクセサ(static)
	public static CskillManager Instance{
		get{
			return _skillMgr;
		}
	}

	public EndDelegate endDelegate{
		set{
			_endDelegate = value;
		}
	}

	//アクセサ
	public FadeDelegate fadeDelegate{
		set{
			_fadeDelegate = value;
		}
	}


	//----------------
	// @brief	リソースを追加
	// @param	[i] idx			管理番号
	// @param	[i] skillID		スキルマスタID
	// @param	[i] skillRes	スキルリソース
	public void AddResources( int idx, int skillID, CskillRes skillRes )
	{
		// idx is used directly as an array index; _skillRes has four entries, so idx must be 0 to
		// 3.
		_skillRes[idx] = skillRes;
		_sres[idx].skillID = skillID;

		AddResource(	idx, skillRes.skill );

		// オブジェクト生成
		CreateObject(	idx,			// ゲーム起動時に生成したオブジェクト番号
						idx,			// ゲーム中に管理するオブジェクトを割り当てるオブジェクト番号
						idx			// ゲーム中に管理するオブジェクトの属性
		);									
	}
	
	//----------------
	// @brief	リソースを解放
	// @param	[i] idx			管理番号
	// @param	[i] skillRes	スキルリソース
	public void RemoveResource( int idx, CskillRes skillRes )
	{
		_skillRes[idx] = null;
		// Clearing skillID before Destroy means InactiveTrigger, which returns early on 0, applies
		// no skill effects for this slot from here on.
		_sres[idx].skillID = 0;
			
		Destroy( idx );
		
		RemoveResource(	idx, skillRes.skill );
	}

	//----------------
	// @brief	スキル生成
	// @param	[i] objectID	オブジェクト番号
	// @return	スキルマーク
	public Sprite Create( int objectID )
	{
		Cgod	god = CobjectManager.Instance.GetObject( objectID ) as Cgod;
		if( god == null ){
			return null;
		}

		// The deck number picks which pooled object is activated; the returned slot number then
		// indexes _skillRes, so a resource must have been added for it.
		int	deckNo = god.GetDeckNo();

		Sprite	spr = null;

		// インスタンス取得
		int		objNo = ActiveObject( deckNo );
		// -1 means no object was activated; Create then returns null and leaves _skill and _time
		// untouched.
		if( objNo != -1 ){
			Vector3	pos = Vector3.zero;

			// Only the depth comes from the pool entry; the cut-in sits at x and y zero.
			pos.z = _obj[objNo].z;

			// 座標指定
			_gui[objNo].SetPosition( pos );
			_gui[objNo].UpdateTransform();

			// スキル名前変更
			if( _skillRes[objNo].sprite[ (int)(eSprite.name) ] != null ){
				CguiSkill	skill = _gui[objNo] as CguiSkill;
				skill.SetGodSprite( _skillRes[objNo].sprite[ (int)(eSprite.name) ] );
			}

			// 開く
			Open( objNo, false );

			// サウンド再生
			((CsoundManager)CsoundManagerCri.Instance).Play( eSE.skill, false, 0, CsoundManagerCri.Category.SE_GIMMICK_HIGH, 1, 5 );
			if( _skillRes[objNo].sound.res[ (int)(eSound.voice) ] != null ){
				CsoundManagerCri.Instance.Play(_skillRes[objNo].sound.res[(int)(eSound.voice)], false, 0, CsoundManagerCri.Category.VOICE_SKILL_HIGH, 1, 5);
			}

			// スキル情報初期化
			_skill = new sSkill();
			_skill.pos				= pos;
			_skill.objectID			= objectID;
			_time					= 0.0f;

			spr = _skillRes[objNo].sprite[ (int)(eSprite.mark) ];
		}

		return spr;
	}

	// オブジェクトを非アクティブ状態に遷移した(非アクティブ状態にしたではないので注意)状態でのトリガー
	protected override void InactiveTrigger( int objNo )
	{
		base.InactiveTrigger( objNo );

		if( CobjectManager.Instance == null ||
			_sres[objNo].skillID == 0 ){
			return;
		}

		int		i;

		// The caster comes from _skill, set by the latest Create, not from objNo; it can be null,
		// and each branch below checks it.
		Cobject	god		= CobjectManager.Instance.GetObject( _skill.objectID );
		elrinex.entity.SkillMasterData		skillMa = Cserver.GetMasterSkill( _sres[objNo].skillID );
		if( skillMa != null ){
			// ダメージ

			switch( skillMa.type ){
			case (int)(eType.non):		// ダメージなし
				break;

			case (int)(eType.attack):	// 即座に攻撃
                // Object IDs 4 to 99 are scanned as targets; each target that can be hit gets six
                // attacks, one per index 0 to 5, each aimed at that index's region position.
                for (i = 4; i < 100; i++)
                {
					Cobject	obj = CobjectManager.Instance.GetObject( i );
					if( obj != null  &&  obj.IsTarget()  &&  obj.IsNoAttack() == false ){
						if( god != null ){
							int		j;
                            for (j = 0; j < 6; j++)
                            {
								CgameSync.Instance.Attack( 
									eAttackType.skill, 
									god.GetObjectID(), 
									god.GetStrength( (int)(eStrength.skill) ), 
									1.0f,
									god.GetElement(),
									0, 
									0, 
									1, 
									obj.GetObjectID(), 
									j, 
									false,
									obj.GetRegionPos(j),
									1.0f,
									0.0f );
							}
						}
					}
				}
				break;
			case (int)(eType.can):		// 時間経過で攻撃
				break;
			case (int)(eType.shot):		// 弾発射
				if( god != null ){
					god.SetShot( true, true );
				}
				break;
			}

			// 回復
			int		value = ( god != null ) ? Clerp.LerpInt( skillMa.value, skillMa.value2, god.GetDebuffGrowth() ) : 0;
			if( value > 0 ){
				CgameSync.Instance.RecoveryHp( (float)value / 1000.0f, false );
			}
			
			// ステート
            if (skillMa.stateChangeId != null)
            {
                for (i = 0; i < skillMa.stateChangeId.Length; i++)
                {
                    // Zero entries in stateChangeId are skipped, so the array can hold gaps.
                    if (skillMa.stateChangeId[i] == 0)
                    {
                        continue;
                    }

                    switch (skillMa.targetType)
                    {
                    case (int)(eTarget.enemy):      // 敵全体
                        {
                            // The enemy scan covers IDs 4 to 67, narrower than the 4 to 99 range
                            // used for attacks.
                            for (int j = 4; j < 68; j++)
                            {
                                Cobject obj = CobjectManager.Instance.GetObject(j);
                                if (god != null && obj != null && obj.IsTarget())
                                {
                                    CgameSync.Instance.Debuff(obj.GetObjectID(), (int)skillMa.stateChangeId[i], -1, god.GetDebuffGrowth());
                                }
                            }
                        }
                        break;

                    case (int)(eTarget.god):        // 味方全体
                        {
                            // IDs 0 to 3 are treated as the allied side.
                            for (int j = 0; j < 4; j++)
                            {
                                Cobject obj = CobjectManager.Instance.GetObject(j);
                                if (god != null && obj != null && obj.IsTarget())
                                {
                                    CgameSync.Instance.Debuff(obj.GetObjectID(), (int)skillMa.stateChangeId[i], -1, god.GetDebuffGrowth());
                                }
                            }
                        }
                        break;

                    default:                        // 自分
                        if (god != null && god.IsTarget())
                        {
                            CgameSync.Instance.Debuff(god.GetObjectID(), (int)skillMa.stateChangeId[i], -1, god.GetDebuffGrowth());
                        }
                        break;
                    }
                }
            }


			// 終了時デリゲート
			if( _endDelegate != null ){
				// Runs only when master data was found for the slot's skillID.
				_endDelegate();
			}
		}
	}

	//----------------
	// @brief	スキルが発動中かどうか
	// return	スキル発動中かどうか
	public bool IsSkill()
	{
		int		i;
		bool	ret = false;

		for( i=0; i<_obj.Length; i++ ){
			if( _obj[i].active ){
				// True while any pooled object is active and less than 85 frames' worth of time,
				// converted by the frame rate, has passed since the last Create.
				if( _time < 85/Capplication.frameRate ){
					ret = true;
					break;
				}
			}
		}

		return ret;
	}

	//----------------
	// @brief	スキル更新
	// @param	[i] guiNo		管理番号
	// @param	[i] update		経過時間(前回処理時間から経過した時間)
	private void UpdateSkill( int guiNo, float update )
	{
		if( _gui[guiNo] == null  ||  _obj[guiNo].active == false ){
			return;
		}

		int		i;
		for(i=0; i<_skillRes[guiNo].effect.Length; i++){
			// 開始待ち
			float	effTime = _skillRes[guiNo].effFrame / Capplication.frameRate;

			if( _skillRes[guiNo].effect[i] != null  &&
				_time < effTime  &&  _time + update >= effTime ){
				// エフェクト再生
				int		id = CeffectManager.Instance.Play( _skillRes[guiNo].effect[i], 0.0f, 1, 1 );
				CeffectManager.Instance.SetParent( id, _world2 );
				Vector3	pos = Vector3.zero;
				pos.z += _skillRes[guiNo].zOffs;
				CeffectManager.Instance.SetPosition( id, pos );

				// サウンド再生
				if( _skillRes[guiNo].sound.res[ (int)(eSound.gimmick) ] != null ){
					CsoundManagerCri.Instance.Play(_skillRes[guiNo].sound.res[(int)(eSound.gimmick)], false, 0, CsoundManagerCri.Category.SE_GIMMICK_HIGH, 1, 5);
				}

				// フェードデリゲート
				if( _fadeDelegate != null ){
					// Called once for each non-null effect that starts, so a slot with several
					// effects calls it several times in one frame.
					_fadeDelegate( _skillRes[guiNo].fadeTime );
				}
			}
		}
	}

	// protectedメソッド

	// MonoBehaviourメソッド
	protected override void Init() 
	{
		// 既に作られていないかをチェックする
		if( _skillMgr != null ){
			Debug.LogWarning( "CskillManagerは複数作成できません" );
			return;
		}

		_skillMgr = this;

		base.Init();

		int		i;
		// Four pooled objects, matching the four entries of _skillRes.
		int		offCount = InitObjectPool( 4, -1100, -1100, false, false );

		_sres = new sRes[offCount];
		for( i = 0; i < _sres.Length; i++ ){
			_sres[i]		= new sRes();
		}

		_skill = new sSkill();

		// Fixed at four entries regardless of the pool size returned above.
		_skillRes = new CskillRes[4];
	}

	protected override void Term()
	{
		if( _skillMgr == this ) _skillMgr = null;

		base.Term();
	}

	// 更新処理
	protected override void Run()
	{
		base.Run();

		float	update = Ctime.GetUpdate() * _speed;

		// Pauseのときは更新しない
		if( _pause ){
			update = 0.0f;
		}

		// スキル更新
		for( int i=0; i<_gui.Length; i++ ){
			UpdateSkill( i, update );
		}

		// _time is advanced after UpdateSkill, so the crossing test uses the time before this
		// frame's step.
		_time += update;
	}
}
