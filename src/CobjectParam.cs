/*
 * Builds one battle object's stats from one of four sources: a player god with its linked
 * character, an enemy record, a gimmick master entry at a level, or a battle item master entry.
 * Each Create method writes the fields its kind uses and sets most of the others to null or zero,
 * so a reused instance keeps only what the latest call wrote. CreateEnemy leaves linkAbilityID
 * alone, and the gimmick and item paths leave both ability lists alone. Base values are combined
 * with ability bonuses from CabilityManager. Arrays indexed by CbattleManager.eAttack are sized to
 * eleven.
 */
using UnityEngine;

/*---------------------------------------------------------------------------------------------------------*/
//オブジェクトステータスパラメータクラス
/*---------------------------------------------------------------------------------------------------------*/
public class CobjectParam
{
	private int _masterID;									//オブジェクトマスターID
	private int _level;										//オブジェクトレベル
	/// <summary>
	/// Six slots: index 0 is the main HP and indexes 1 to 5 hold enemy part HPs. Gods and battle
	/// items leave all six at 0.
	/// </summary>
	private int[] _hp;										//ヒットポイント(単数or複数)
	private int _mp;										//マインドポイント
	private int _durable;									//耐久力
	private int _energy;									//エネルギー容量
	/// <summary>
	/// Null for enemies, gimmicks and battle items; only CreateGod fills it.
	/// </summary>
	private int[] _element;									//オブジェクト属性値
	private bool _reflect;									//反転のオン/オフ
	private float _throwSpeed;								//射出速度
	private float[] _radius;								//当たり半径
	private Vector3[] _offs;								//当たり半径のオフセット
	private int[] _weakElementID;							//弱点属性ID
	/// <summary>
	/// For gods and enemies these are eleven per-attack strengths indexed by
	/// CbattleManager.eAttack. For gimmicks and battle items, only slots 0 to 2 carry effect values
	/// and the rest are 0.
	/// </summary>
	private int[] _str;										//攻撃力
	private int _def;										//防御力
	/// <summary>
	/// Together with _criticalDeno, each attack's critical rate is numerator over denominator. Only
	/// gods set them; other kinds leave both null.
	/// </summary>
	private int[] _critical;								//通常クリティカル率の分子
	private int[] _criticalDeno;							//通常クリティカル率の分母
	private int[] _hitCount;								//命中回数
	private int[] _linkStr;									//リンク攻撃力
	private int _linkDef;									//リンク防御力
	private int[] _linkElement;								//リンク属性値
	private int[] _abilityID;								//特性効果値(単数or複数)
	private int[] _linkAbilityID;							//リンク特性効果値(単数or複数)
	/// <summary>
	/// Enemy only: slot 0 is the normal drop and slot 1 is the part-break drop.
	/// </summary>
	private Ccan[] _can;									//缶(単数or複数)
	private int[] _turn;									//登場ターン(単数or複数)
	private int[] _interval;								//出現間隔ターン(単数or複数)
	private int _type;										//オブジェクトタイプ(eObjectType)
	private int _bornType;									//登場タイプ(eBornType)
	private int[] _gradeUpTurn;								//サイズレベルアップターン(単数or複数)
	private float[] _size;									//大きさ
	private float _touchSpeed;								//接近移動速度係数
	private int _touchDamage;								//接近ダメージ値
	private float _debuffGrowth;							//デバフ効果増加率



#region プロパティ
	public int masterID
	{
		get{return _masterID;}
		set{_masterID = value;}
	}
	public int level
	{
		get{return _level;}
		set{_level = value;}
	}
	public int[] hp
	{
		get{return _hp;}
		set{_hp = value;}
	}
	public int mp
	{
		get{return _mp;}
		set{_mp = value;}
	}
	public int durable
	{
		get{return _durable;}
		set{_durable = value;}
	}
	public int energy
	{
		get{return _energy;}
		set{_energy = value;}
	}
	public int[] element
	{
		get{return _element;}
		set{_element = value;}
	}
	public bool reflect
	{
		get{return _reflect;}
		set{_reflect = value;}
	}
	public float throwSpeed
	{
		get{return _throwSpeed;}
		set{_throwSpeed = value;}
	}
	public float[] radius
	{
		get{return _radius;}
		set{_radius = value;}
	}
	public Vector3[] offs
	{
		get{return _offs;}
		set{_offs = value;}
	}
	public int[] weakElementID
	{
		get{return _weakElementID;}
		set{_weakElementID = value;}
	}
	public int[] str
	{
		get{return _str;}
		set{_str = value;}
	}
	public int def
	{
		get{return _def;}
		set{_def = value;}
	}
	public int[] critical
	{
		get{return _critical;}
		set{_critical = value;}
	}
	public int[] criticalDeno
	{
		get{return _criticalDeno;}
		set{_criticalDeno = value;}
	}
	public int[] hitCount
	{
		get{return _hitCount;}
		set{_hitCount = value;}
	}
	public int[] linkStr
	{
		get{return _linkStr;}
		set{_linkStr = value;}
	}
	public int linkDef
	{
		get{return _linkDef;}
		set{_linkDef = value;}
	}
	public int[] linkElement
	{
		get{return _linkElement;}
		set{_linkElement = value;}
	}
	public int[] abilityID
	{
		get{return _abilityID;}
		set{_abilityID = value;}
	}
	public int[] linkAbilityID
	{
		get{return _linkAbilityID;}
		set{_linkAbilityID = value;}
	}
	public Ccan[] can
	{
		get{return _can;}
		set{_can = value;}
	}
	public int[] turn
	{
		get{return _turn;}
		set{_turn = value;}
	}
	public int[] interval
	{
		get{return _interval;}
		set{_interval = value;}
	}
	public int type
	{
		get{return _type;}
		set{_type = value;}
	}
	public int bornType
	{
		get{return _bornType;}
		set{_bornType = value;}
	}
	public int[] gradeUpTurn
	{
		get{return _gradeUpTurn;}
		set{_gradeUpTurn = value;}
	}
	public float[] size
	{
		get{return _size;}
		set{_size = value;}
	}
	public float touchSpeed
	{
		get{return _touchSpeed;}
		set{_touchSpeed = value;}
	}
	public int touchDamage
	{
		get{return _touchDamage;}
		set{_touchDamage = value;}
	}
	public float debuffGrowth
	{
		get{return _debuffGrowth;}
		set{_debuffGrowth = value;}
	}
#endregion



#region 外部メソッド
	/*<summary>プレイヤー神作成</summary>*/
	public void CreateGod(ref CgodParam gp, ref CcharaParam cp)
	{
		// A god's own stats come from gp plus the god's abilities. Its link stats come from gp and
		// cp combined, using the link ability list.
		_masterID = gp.godID;
		_level = gp.lv;
		_abilityID = new int[gp.abilityID.Length];
		for(int i = 0; i < _abilityID.Length; i++){
			_abilityID[i] = gp.abilityID[i];
		}
		// The link ability list is the god's abilities followed by the character's. For example, 2
		// god IDs and 3 character IDs give 5 entries, with the god's two first.
		_linkAbilityID = new int[gp.abilityID.Length+cp.abilityID.Length];
		int no = 0;
		for(int i = 0; i < gp.abilityID.Length; i++){
			_linkAbilityID[no] = gp.abilityID[i];
			no++;
		}
		for(int i = 0; i < cp.abilityID.Length; i++){
			_linkAbilityID[no] = cp.abilityID[i];
			no++;
		}

		// Gods carry no HP here, so all six slots are zero.
		_hp = new int[6];
		_hp[0] = 0;		//HP(表示用のため、0とする)
		_hp[1] = 0;		//子供ボディなど未使用
		_hp[2] = 0;		//子供ボディなど未使用
		_hp[3] = 0;		//子供ボディなど未使用
		_hp[4] = 0;		//子供ボディなど未使用
		_hp[5] = 0;		//子供ボディなど未使用
		_mp = gp.mp;	//MP
		_durable = gp.durable;	//耐久力
		_energy = gp.energy;	//エネルギー

		_element = new int[gp.element.Length];
		for(int i = 0; i < _element.Length; i++){
			_element[i] = gp.element[i];
		}
		// Ability adjustments are applied in place to the copy, which leaves gp.element unchanged.
		CabilityManager.AddElementValue(_element, _abilityID, false);	//特性
		_reflect = gp.reflect;											//反転
		_throwSpeed = gp.throwSpeed 
					+ CabilityManager.GetTypeValue(CabilityManager.eType.speed, _abilityID);//射出速度

		_radius = new float[]{gp.radius};							//当たり半径
		_offs = new Vector3[]{Vector3.zero};						//中心点からの誤差
		_weakElementID = null;										//弱点

		// Copies eleven entries, so gp.str must have at least eleven. Only shot, support and
		// throww then receive ability bonuses.
		_str = new int[11];
		for(int i = 0; i < _str.Length; i++){
			_str[i] = gp.str[i];
		}
		_str[(int)CbattleManager.eAttack.shot] 
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.str_shot, 
													 _abilityID);
		_str[(int)CbattleManager.eAttack.support] 
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.str_support, 
													 _abilityID);

		_str[(int)CbattleManager.eAttack.throww] 
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.str_throww, 
													 _abilityID);
		_def = gp.def + CabilityManager.GetTypeValue(CabilityManager.eType.def, _abilityID);

		_critical = new int[11];
		for(int i = 0; i < _critical.Length; i++){
			_critical[i] = gp.critical[i];
		}
		_critical[(int)CbattleManager.eAttack.shot] 
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.critical_shot, 
													 _abilityID);
		_critical[(int)CbattleManager.eAttack.support] 
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.critical_support, 
													 _abilityID);

		// The loop bound is _critical.Length, which is eleven here, so gp.criticalDeno also needs
		// eleven entries.
		_criticalDeno = new int[11];
		for(int i = 0; i < _critical.Length; i++){
			_criticalDeno[i] = gp.criticalDeno[i];
		}

		// Every attack starts at one hit. Shot, support and skill are replaced from master data
		// only when the lookup returns a record; otherwise they stay at 1.
		_hitCount = new int[11];
		for(int i = 0; i < _critical.Length; i++){
			_hitCount[i] = 1;
		}
		elrinex.entity.AttackMasterData m1 = Cserver.GetMasterAttack(gp.strID);
		if(m1 != null){
			_hitCount[(int)CbattleManager.eAttack.shot] = m1.hitNum;
		}
		elrinex.entity.AttackMasterData m2 = Cserver.GetMasterAttack(gp.coopStrID);
		if(m2 != null){
			_hitCount[(int)CbattleManager.eAttack.support] = m2.hitNum;
		}
		elrinex.entity.SkillMasterData m3 = Cserver.GetMasterSkill(gp.skillID);
		if(m3 != null){
			_hitCount[(int)CbattleManager.eAttack.skill] = m3.shotNum;
		}

		// Each link strength is the per-slot sum of god and character, so cp.str also needs eleven
		// entries. For example, a god shot of 120 plus a character shot of 80 gives 200, before
		// the link-ability bonus is added.
		_linkStr = new int[11];
		for(int i = 0; i < _linkStr.Length; i++){
			_linkStr[i] = gp.str[i] + cp.str[i];//和
		}
		_linkStr[(int)CbattleManager.eAttack.shot]
				 += CabilityManager.GetTypeValue(
				 								 CabilityManager.eType.str_shot, 
				 								 _linkAbilityID);//リンク特性
		_linkStr[(int)CbattleManager.eAttack.support] 
				 += CabilityManager.GetTypeValue(
				 								 CabilityManager.eType.str_support, 
				 								 _linkAbilityID);//リンク特性
		_linkStr[(int)CbattleManager.eAttack.throww] 
				 += CabilityManager.GetTypeValue(
				 								 CabilityManager.eType.str_throww, 
				 								 _linkAbilityID);//リンク特性
		// The link defence bonus is computed from the combined list, so both sides' abilities
		// count.
		_linkDef = gp.def + cp.def + CabilityManager.GetTypeValue(
																  CabilityManager.eType.def, 
																  _linkAbilityID);//リンク防御力
		// A slot starts from the character's value only when both god and character have a nonzero
		// value there. The character's abilities are applied next, then the god's value is added,
		// then the god's abilities. For example, god 3 and character 2 give 2 and then 5. God 0
		// and character 2 give 0 before the ability steps. cp.element must be at least as long as
		// gp.element.
		_linkElement = new int[gp.element.Length];
		for(int i = 0; i < _linkElement.Length; i++){
			//相性
			if(gp.element[i] != 0 && cp.element[i] != 0){
				_linkElement[i] = cp.element[i];
			}
		}
		CabilityManager.AddElementValue(_linkElement, cp.abilityID, true);								//リンク特性
		for(int i = 0; i < _linkElement.Length; i++){
			_linkElement[i] += gp.element[i];															//リンク和
		}
		CabilityManager.AddElementValue(_linkElement, _abilityID, false);	//特性

		_can = null;//未使用
		_turn = null;//未使用
		_interval = null;//未使用
		_type = 0;//未使用
		_bornType = 0;//未使用
		_gradeUpTurn = null;//未使用
		_size = null;//未使用
		_touchSpeed = 1.0f;
		_touchDamage = 0;

		_debuffGrowth = gp.growthRate;
	}

	/*<summary>敵作成</summary>*/
	public void CreateEnemy(CenemyParam ep, bool trueBoss)
	{
		// Fills enemy stats from ep. When trueBoss is set, positive values in the current server
		// response replace several of them at the end.
		_masterID = ep.enemyID;
		_level = ep.lv;
		_abilityID = new int[ep.abilityID.Length];
		for(int i = 0; i < _abilityID.Length; i++){
			_abilityID[i] = ep.abilityID[i];
		}
		
		_hp = new int[6];
		// The HP ability bonus applies only to the main body. Part HPs are copied as they are into
		// slots 1 onward, so ep.partsHp can hold at most five entries.
		_hp[0] = ep.hp + CabilityManager.GetTypeValue(CabilityManager.eType.hp, _abilityID);	//HP
		for(int i = 0; i < ep.partsHp.Length; i++){
			_hp[i+1] =  ep.partsHp[i];								//パーツHP
		}
		_mp = 0;													//MP(敵なので0)
		_durable = 0;												//耐久力(敵なので0)
		_energy = 0;												//エネルギー(敵なので0)
		_element = null;											//属性
		_reflect = false;											//反転
		_throwSpeed = 0;											//射出速度
		_radius = new float[ep.radius.Length];						//当たり半径
		for(int i = 0; i < _radius.Length; i++){
			_radius[i] = ep.radius[i];
		}
		_offs = new Vector3[ep.radiusOffs.Length];					//中心点からの誤差
		for(int i = 0; i < _offs.Length; i++){
			_offs[i] = ep.radiusOffs[i];
		}
		// Indexes of true weak-point flags are packed to the front and the remaining slots stay
		// -1. For example, flags {false,true,false,true} give {1,3,-1,-1}.
		_weakElementID = new int[ep.weakPoint.Length];				//弱点
		for(int i = 0; i < _weakElementID.Length; i++){
			_weakElementID[i] = -1;
		}
		int no = 0;
		for(int i = 0; i < _weakElementID.Length; i++){
			if(ep.weakPoint[i] == true){
				_weakElementID[no] = i;
				no++;
			}
		}
		// Shot strengths fill the leading slots. Skill and custom-skill slots are then forced to
		// 0, and throww takes the body strength before its ability bonus is added.
		_str = new int[11];
		for(int i = 0; i < ep.shotStr.Length; i++){
			_str[i] = ep.shotStr[i];								//射撃
		}
		_str[(int)CbattleManager.eAttack.skill] = 0;				//射撃(スキル発動時)
		_str[(int)CbattleManager.eAttack.customSkill] = 0;			//射撃(カスタムスキル発動時)
		_str[(int)CbattleManager.eAttack.throww] = ep.bodyStr;		//体当たり
		_str[(int)CbattleManager.eAttack.shot]
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.str_shot, 
													 _abilityID);
		_str[(int)CbattleManager.eAttack.support]
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.str_support, 
													 _abilityID);
		_str[(int)CbattleManager.eAttack.throww]
					+= CabilityManager.GetTypeValue(
													 CabilityManager.eType.str_throww, 
													 _abilityID);

		_def = ep.def + CabilityManager.GetTypeValue(CabilityManager.eType.def, _abilityID);//防御
		_critical = null;//未使用(敵はクリティカルはなしの仕様)
		_criticalDeno = null;//未使用(敵はクリティカルはなしの仕様)
		// Sized by ep.shotNum, not eleven, unlike the god path.
		_hitCount = new int[ep.shotNum.Length];//命中回数
		for(int i = 0; i < _hitCount.Length; i++){
			_hitCount[i] = ep.shotNum[i];//命中回数
		}
		_linkStr = null;//未使用
		_linkDef = 0;//未使用
		_linkElement = null;//未使用
		_can = new Ccan[2];//缶マスター
		// Slot 1 has no rainbow chance, so rainbow and deno2 are zero.
		_can[0] = new Ccan();//ドロップ(通常)
			// normal and sp hold ep's own arrays, not copies, so writes to them reach ep as well.
			_can[0].normal = ep.normalCan;
			_can[0].sp = ep.specialCan;
			_can[0].rate = ep.specialCanRate;
			_can[0].deno1 = ep.specialCanRateDeno;
			_can[0].rainbow = ep.rainbowCanRate;
			_can[0].deno2 = ep.rainbowCanRateDeno;
		_can[1] = new Ccan();//ドロップ(パーツ)
			_can[1].normal = ep.partsCrashNormalCan;
			_can[1].sp = ep.partsCrashSpecialCan;
			_can[1].rate = ep.partsCrashSpecialCanRate;
			_can[1].deno1 = ep.partsCrashSpecialCanRateDeno;
			_can[1].rainbow = 0;
			_can[1].deno2 = 0;

		// turn and interval likewise share ep's arrays.
		_turn = ep.initTurnStr;//登場ターン
		_interval = ep.repeatTurnStr;//出現間隔ターン
		_type = ep.type;//オブジェクトタイプ
		_bornType = 0;//未使用
		_gradeUpTurn = null;//未使用
		_size = null;//未使用
		// The multiplier is added to a base of 1 and the result is clamped at 0. For example, a
		// total of -1.5 gives -0.5, which becomes 0.
		_touchSpeed = 1.0f;
		_touchSpeed += CabilityManager.GetTypeMulti(
												  CabilityManager.eType.order_speed, 
												  _abilityID);
		if(_touchSpeed < 0){
			_touchSpeed = 0;
		}
		// The touch damage comes entirely from abilities, so it is 0 when none apply.
		_touchDamage = CabilityManager.GetTypeValue(
							   					   CabilityManager.eType.order_damage, 
							   					   _abilityID);
		_debuffGrowth = 0;

		// Only strictly positive server values override; zero or negative keeps the master value.
		// The overrides are written after the ability bonuses and replace them, so bonuses are not
		// added again.
		if(trueBoss == true)
		{
			if(CgameStatus.response != null && CgameStatus.response.enemyData != null)
			{
				if(CgameStatus.response.enemyData.hp > 0){
					_hp[0] = CgameStatus.response.enemyData.hp;		//HP
				}

				// Part overrides are limited to parts the master record defines, which keeps
				// writes inside the six HP slots.
				for(int i = 0; i < CgameStatus.response.enemyData.partsHp.Length; i++){
					if(i < ep.partsHp.Length && CgameStatus.response.enemyData.partsHp[i] > 0){
						_hp[i+1] =  CgameStatus.response.enemyData.partsHp[i];								//パーツHP
					}
				}
				if(CgameStatus.response.enemyData.def > 0){
					_def = CgameStatus.response.enemyData.def;											//防御
				}
				// A non-empty server radius array replaces the whole radius list, including its
				// length.
				if(CgameStatus.response.enemyData.radius != null && CgameStatus.response.enemyData.radius.Length > 0){					//当たり半径
					_radius = new float[CgameStatus.response.enemyData.radius.Length];
					for(int i = 0; i < CgameStatus.response.enemyData.radius.Length; i++){
						_radius[i] = CgameStatus.response.enemyData.radius[i];
					}
				}
				for(int i = 0; i < CgameStatus.response.enemyData.shotStr.Length; i++){
					if(CgameStatus.response.enemyData.shotStr[i] > 0){
						_str[i] = CgameStatus.response.enemyData.shotStr[i];							//射撃
					}
				}
				if(CgameStatus.response.enemyData.bodyStr > 0){
					_str[(int)CbattleManager.eAttack.throww] = CgameStatus.response.enemyData.bodyStr;		//体当たり
				}
				// Only the first entry is overwritten. Because the array is ep's, ep.normalCan
				// changes as well.
				if(_can[0].normal != null && _can[0].normal.Length >= 1 && CgameStatus.response.enemyData.normalCan > 0){
					_can[0].normal[0] = CgameStatus.response.enemyData.normalCan;		//ドロップ(通常)
				}
				if(_can[0].sp != null && _can[0].sp.Length >= 1 && CgameStatus.response.enemyData.specialCan > 0){
					_can[0].sp[0] = CgameStatus.response.enemyData.specialCan;			//ドロップ(スペシャル)
				}
			}
		}
	}

	/*<summary>ギミック作成</summary>*/
	public void CreateGimmick(int gimmickID, int level)
	{
		// Gimmick values are interpolated between each master minimum and maximum according to
		// level.
		_masterID = gimmickID;
		_level = level;
		elrinex.entity.GimmickMasterData gm = Cserver.GetMasterGimmick(gimmickID);
		// Level 1 maps to 0 and level 100 maps to 1; level 50 gives 49/99, about 0.495. Levels
		// below 1 are clamped to 0, but nothing here clamps levels above 100.
		float time = (level-1) / 99.0f;
		if(time < 0){
			time = 0;		//補完
		}

		_hp = new int[6];
		_hp[0] = Clerp.LerpInt(gm.hpMin, gm.hpMax, time);						//HP
		_hp[1] = 0;		//未使用
		_hp[2] = 0;		//未使用
		_hp[3] = 0;		//未使用
		_hp[4] = 0;		//未使用
		_hp[5] = 0;		//未使用
		_mp = 0;														//MP(敵なので0)
		_durable = 0;													//耐久力(敵なので0)
		_energy = 0;													//エネルギー(敵なので0)
		_element = null;												//属性
		_reflect = false;												//反転
		_throwSpeed = 0;												//射出速度
		// The primary range comes first and range2 follows. For example, two range2 entries give
		// three radii.
		_radius = new float[gm.range2.Length+1];						//当たり半径
		_radius[0] = gm.range;
		for(int i = 1; i < _radius.Length; i++){
			_radius[i] = gm.range2[i-1];
		}
		// With no X offsets a single zero offset is used. Otherwise X and Y are read in pairs, so
		// radiusOffsetY must be at least as long as radiusOffsetX.
		if(gm.radiusOffsetX.Length == 0){
			_offs = new Vector3[]{Vector3.zero};						//中心点からの誤差
		} else {
			_offs = new Vector3[gm.radiusOffsetX.Length];				//中心点からの誤差
			for(int i = 0; i < _offs.Length; i++){
				_offs[i] = new Vector3(gm.radiusOffsetX[i], gm.radiusOffsetY[i], 0);//中心点からの誤差
			}
		}
		_weakElementID = null;											//弱点

		_str = new int[11];
		_str[0] = Clerp.LerpInt(gm.value1Min, gm.value1Max, time);	//レーザー系効果値
		_str[1] = Clerp.LerpInt(gm.value2Min, gm.value2Max, time);	//色替え系効果値
		_str[2] = Clerp.LerpInt(gm.value3Min, gm.value3Max, time);	//属性調整率
		_str[3] = 0;		//未使用
		_str[4] = 0;		//未使用
		_str[5] = 0;		//未使用
		_str[6] = 0;		//未使用
		_str[7] = 0;		//未使用
		_str[8] = 0;		//未使用
		_str[9] = 0;		//未使用
		_str[10] = 0;		//未使用

		_def = 0;												//防御(敵なので0)
		_critical = null;//未使用(敵はクリティカルはなしの仕様)
		_criticalDeno = null;//未使用(敵はクリティカルはなしの仕様)
		_hitCount = null;//未使用(命中回数)
		_linkStr = null;//未使用
		_linkDef = 0;//未使用
		_linkElement = null;//未使用
		_can = null;//ギミック未使用
		_turn = new int[]{gm.initAppearTurn};//登場ターン
		_interval = new int[]{gm.revivalTurn};//出現間隔
		_type = gm.type;//オブジェクトタイプ
		_bornType = gm.appearType;//登場タイプ
		// Two turns, one for each step up to size 2 and size 3, match the three entries in _size.
		_gradeUpTurn = new int[]{gm.gradeUpTurn2, gm.gradeUpTurn3};//サイズレベルアップターン
		_size = new float[]{gm.size1, gm.size2, gm.size3};
		_touchSpeed = 1.0f;
		_touchDamage = 0;
		_debuffGrowth = 0;
	}

	/*<summary>戦闘アイテム作成</summary>*/
	public void CreateBattleItem(int battleItemID)
	{
		// Battle items have no level and a fixed hit radius of 37. Their effect values go into str
		// slots 0 to 2.
		_masterID = battleItemID;
		_level = 0;
		elrinex.entity.BattleItemMasterData bim = Cserver.GetMasterBattleItem(battleItemID);
		_hp = new int[6];
		_hp[0] = 0;		//HP(表示用のため、0とする)
		_hp[1] = 0;		//子供ボディなど未使用
		_hp[2] = 0;		//子供ボディなど未使用
		_hp[3] = 0;		//子供ボディなど未使用
		_hp[4] = 0;		//子供ボディなど未使用
		_hp[5] = 0;		//子供ボディなど未使用
		_mp = 0;	//MP
		_durable = 0;	//耐久力
		_energy = 0;	//エネルギー

		_element = null;
		_reflect = false;											//反転
		_throwSpeed = 0;											//射出速度

		_radius = new float[]{37};							//当たり半径
		_offs = new Vector3[]{Vector3.zero};						//中心点からの誤差
		_weakElementID = null;										//弱点

		_str = new int[11];
		_str[0] = bim.value1;
		_str[1] = bim.value2;
		_str[2] = bim.value3;
		_str[3] = 0;
		_str[4] = 0;
		_str[5] = 0;
		_str[6] = 0;
		_str[7] = 0;
		_str[8] = 0;
		_str[9] = 0;
		_str[10] = 0;

		_def = 0;

		_critical = null;
		_criticalDeno = null;

		_hitCount = null;

		_linkStr = null;
		_linkDef = 0;
		_linkElement = null;

		_can = null;//未使用
		_turn = null;//未使用
		_interval = null;//未使用
		_type = bim.type;
		_bornType = 0;//未使用
		// Unlike gimmicks, a third turn entry holds the disappear turn.
		_gradeUpTurn = new int[]{bim.gradeUpTurn2, bim.gradeUpTurn3, bim.disappearTurn};
		_size = new float[]{bim.size1, bim.size2, bim.size3};
		_touchSpeed = 1.0f;
		_touchDamage = 0;

		_debuffGrowth = 0;
	}
#endregion

	//缶
	public class Ccan
	{
		/// <summary>
		/// normal and sp list drop entries. rate/deno1 and rainbow/deno2 are chances written as
		/// numerator over denominator.
		/// </summary>
		public int[] normal;
		public int[] sp;
		public int rate;
		public int deno1;
		public int rainbow;
		public int deno2;
	}
}
