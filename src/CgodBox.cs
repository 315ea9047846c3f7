/*
 * Models each owned god as a CgodParam record of stats, equipment and resource IDs, and holds them
 * all in the singleton CgodBox. Derived stats such as godStr, godHp and godSpeed are recomputed on
 * every read. Each read adds ability bonuses from CabilityManager and looks up hit counts, rarity
 * and master data in Cserver. CgodBox rebuilds its _sort list from _dic, keeping only gods that
 * pass the element and ability filters stored in CsortState. It then orders that list with
 * compareSort, which chains the keys in compare as tie-breakers. UpdateFilterNum applies the same
 * filter but only counts the matches.
 */
using UnityEngine;
using System;
using elrinex.entity;

[Serializable]
public class CgodParam
{
    private long _uniqueID; //!< ユニークID
    private int _godID;     //!< 神のID             裏側で新しいIDを自動生成
    private uint _exp;      //!< 経験値             累積値
    private int _lv;        //!< Lv.
    private float _growthRate; //!< 成長率
    private string _name;   //!< 神の名前
    private string _kana;   //!< 神の名前のフリガナ
    private int _elementID; //!< 神の属性 
    private int _godRarityID; //!< 神のレアリティID
    private int _hp;        //!< 神のHP
    private int _mp;        //!< ごっどゲージ 総和
    private int _durable;
    private int _energy;    //<-@@@ 既存データを流用
    private int[] _element; //!< 属性めるくり
    private bool _reflect;  //!< リフレクト有効・無効
    private float _throwSpeed; //!< 投擲速度
    private float _radius;  //!< 神の移動当たり判定半径
    private int _strID;     //!< 投擲攻撃値ID
    private int _coopStrID; //!< 協力攻撃値ID
    private int[] _str;     //!< 投擲攻撃力
    private int _def;        //!< 防御力
    private int[] _critical; //!< クリティカル確率の分子
    private int[] _criticalDeno; //!< クリティカル確率の分母
    private int _skillID;   //!< スキルID
    private int _resIcon;   //!< アイコンリソース
    private int _resGame;   //!< ゲーム内スプライトリソース
    private int _resStatus; //!< ステータスリソース
    private int _resSkill;  //!< スキルリソース
    private int _chargeCharaID; //!< イニシャライズ用共闘キャラID
    private int _gemSlot;   //!< 装着GEM数
    private int[] _gemID;   //!< 装着GEM
    private int[] _abilityID; //!< 装着アビリティ
    private int _over;      //!< オーバードライブ
    private int _virtue;    //!< 美徳
    private bool _favo;     //!< お気に入りフラグ

    /// Get/Set
    public long uniqueID { get{return _uniqueID;} set{_uniqueID = value;}}
    public int godID     { get{return _godID;} set{_godID = value;}} 
    public uint exp      { get{return _exp;} set{_exp = value;}} 
    public string name   { get{return _name;} set{_name = value;}} 
    public string kana   { get{return _kana;} set{_kana = value;}} 
    public int elementID { get{return _elementID;} set{_elementID = value;}} 
    public int godRarityID {get{return _godRarityID;} set{_godRarityID = value;}}
    public int lv        { get{return _lv;} set{_lv = value;}} 
    public float growthRate { get{return _growthRate;} set{_growthRate = value;}} 
    public int hp        { get{return _hp;} set{_hp = value;}} 
    public int mp        { get{return _mp;} set{_mp = value;}}
    public int durable   { get{return _durable;} set{_durable = value;}} 
    public int energy    { get{return _energy;} set{_energy = value;}} 
    public int[] element { get{return _element;} set{_element = value;}} 
    public bool reflect  { get{return _reflect;} set{_reflect = value;}} 
    public float throwSpeed { get{return _throwSpeed;} set{_throwSpeed = value;}} 
    public float radius  { get{return _radius;} set{_radius = value;}} 
    public int strID     { get{return _strID;} set{_strID = value;}} 
    public int coopStrID{ get{return _coopStrID;} set{_coopStrID = value;}}
    public int[] str     { get{return _str;} set{_str = value;}} 
    public int def       { get{return _def;} set{_def = value;}} 
    public int[] critical { get{return _critical;} set{_critical = value;}} 
    public int[] criticalDeno { get{return _criticalDeno;} set{_criticalDeno = value;}} 
    public int skillID    { get{return _skillID;} set{_skillID = value;}} 
    public int res_icon   { get{return _resIcon;} set{_resIcon = value;}} 
    public int res_game   { get{return _resGame;} set{_resGame = value;}} 
    public int res_status { get{return _resStatus;} set{_resStatus = value;}} 
    public int res_skill  { get{return _resSkill;} set{_resSkill = value;}} 
    public int chargeCharaID { get{return _chargeCharaID;} set{_chargeCharaID = value;}}
    public int gemSlot    { get{return _gemSlot;} set {_gemSlot = value;}}
    public int[] gemID    { get { return _gemID; } set { _gemID = value; } }
    public int[] abilityID{ get { return _abilityID; } set { _abilityID = value; } }
    public int over       { get{return _over;} set{_over = value;}}
    public int virtue     { get { return _virtue; } set { _virtue = value; } }
    public bool favo      { get { return _favo; } set { _favo = value; } }

    // god's physical attack strength
    public int godStr
    {
        // Adds the equipped str_shot ability bonus to the first attack value, scales by 0.2,
        // splits the result across the attack's hit count and truncates. Example: str[0]=1000,
        // bonus 200 and 3 hits give 1200*0.2/3 = 80 per hit.
        get { return (int)( ( _str[0] + addAbilityStr ) * 0.2f / strHitNum ); }
    }
    public int godOriginStr
    {
        // Same as godStr but without the ability bonus: 1000*0.2/3 truncates to 66.
        get { return (int)( _str[0] * 0.2f / strHitNum ); }
    }

    public int addAbilityStr
    {
        get{ return CabilityManager.GetTypeValue( CabilityManager.eType.str_shot, _abilityID, -1 ); }
    }

    public int strHitNum
    {
        get
        {
            // Reads the master attack record for _strID on every access. Its hit count divides
            // both godStr and godOriginStr.
            AttackMasterData data = Cserver.GetMasterAttack( _strID );
            return data.hitNum;
        }
    }
    public int godCoopStr
    {
        // Reads the second entry of _str, so the array needs at least two values. The 1.0 factor
        // leaves the value unscaled: str[1]=900, bonus 100 and 4 hits give 250.
        get { return (int)( ( _str[1] + addAbilityCoopStr ) * 1.0f / coopStrHitNum ); }
    }
    public int godOriginCoopStr
    {
        get { return (int)( _str[1] * 1.0f / coopStrHitNum ); }
    }
    public int addAbilityCoopStr
    {
        get{ return CabilityManager.GetTypeValue( CabilityManager.eType.str_support, _abilityID, -1 ); }
    }

    public int coopStrHitNum
    {
        get
        {
            AttackMasterData data = Cserver.GetMasterAttack( _coopStrID );
            return data.hitNum;
        }
    }
    public int godHp
    {
        // Base HP plus the summed hp bonus of the equipped abilities. godDef and godSpeed follow
        // the same pattern with their own ability types.
        get { return _hp + addAbilityHp; }
    }
    public int addAbilityHp
    {
        get{ return CabilityManager.GetTypeValue( CabilityManager.eType.hp, _abilityID, -1 ); }
    }

    public int godDef
    {
        get { return _def + addAbilityDef; }
    }
    public int addAbilityDef
    {
        get{ return CabilityManager.GetTypeValue( CabilityManager.eType.def, _abilityID, -1 ); }
    }

    public float godSpeed
    {
        get { return _throwSpeed + addAbilitySpeed; }
    }
    public float addAbilitySpeed
    {
        get{ return CabilityManager.GetTypeValue( CabilityManager.eType.speed, _abilityID, -1 ); }
    }

    public GodMasterData masterData
    {
        // Looked up from Cserver by _godID on every read rather than kept in a field.
        get { return Cserver.GetMasterGod( _godID ); }
    }

    public long[] ruiList
    {
        get{
            // Collects value1 of every equipped ability whose master type is 0, widened to long.
            // Unknown ability IDs are skipped, and a null _abilityID gives an empty array.
            var  ruiIdList = new System.Collections.Generic.List<long>();

            if( _abilityID != null ){
                for( int i=0; i < _abilityID.Length; ++i ){
                    elrinex.entity.AbilityMasterData abilityData = Cserver.GetMasterAbility( _abilityID[i] );

                    if( abilityData != null && abilityData.type == 0 ){
                        ruiIdList.Add( (long)abilityData.value1 );
                    }
                }
            }
            return ruiIdList.ToArray();
        }
    }
}

public class CgodBox : CsortBox<CgodParam>
{
    /// <summary>
    /// These values are the sortType integers that CompareSort casts back; godID follows id as 1.
    /// </summary>
    public enum eSort
    {
        non = -1,
        id = 0x00,
        godID,
    }

    private static CgodBox _godBox;
    public static CgodBox Instance { get { return _godBox; } }

    public static void Initialize()
    {
        if (_godBox == null)
        {
            _godBox = new CgodBox();
            _godBox.Create();
        }
    }

    public static void Terminate()
    {
        if (_godBox != null)
        {
            _godBox.Destroy();
            _godBox = null;
        }
    }

    public override void Create(){
        base.Create();
    }

    public override void AddParam(CgodParam param, long uniqueID)
    {
        // Bumps the inherited _uniqueCount on every add, before the god is stored under uniqueID.
        _uniqueCount++;
        base.AddParam(param, uniqueID);
    }

    public long CheckGod(int godID)
    {
        // Returns the key of the first stored god whose godID matches, in dictionary enumeration
        // order, or 0 when no god matches.
        long ret = 0;
        foreach (long key in _dic.Keys)
        {
            CgodParam checkParam = GetParam(key);
            if (godID == checkParam.godID)
            {
                ret = key;
                break;
            }
        }
        return ret;
    }

    protected override int CompareSort(CgodParam param1, CgodParam param2, int sortType)
    {
        int value = 0;
        // A sortType of 0 compares uniqueID and 1 compares godID, both ascending. Other values log
        // a message and leave 0.
        eSort sort = (eSort)sortType;

        switch (sort)
        {
            case eSort.id:
                value = param1.uniqueID.CompareTo(param2.uniqueID);
                break;
            case eSort.godID:
                value = param1.godID.CompareTo(param2.godID);
                break;
            default:
                Debug.Log("CgodBox.CompareSort() ソートの種類が不正");
                break;
        }

        // Any tie then falls through fixed ascending keys: rarity star count, master orderNo,
        // level and finally uniqueID. For example, two godID 10 entries with equal stars, order
        // and level end up ordered by uniqueID.
        if (value == 0 && value == 0)
        {
            RarityMasterData data1 = Cserver.GetMasterRarity(param1.godRarityID);
            RarityMasterData data2 = Cserver.GetMasterRarity(param2.godRarityID);

            value = data1.starNum.CompareTo(data2.starNum);

            if (value == 0)
            {
                GodMasterData gdata1 = Cserver.GetMasterGod(param1.godID);
                GodMasterData gdata2 = Cserver.GetMasterGod(param2.godID);

                value = gdata1.orderNo.CompareTo(gdata2.orderNo);

                if (value == 0)
                {
                    value = param1.lv.CompareTo(param2.lv);

                    if (value == 0)
                    {
                        value = param1.uniqueID.CompareTo(param2.uniqueID);
                    }
                }
            }
        }

        return value;
    }

    public void GodUpdateSortDic()
    {
        // Reads the filter and sort choice saved for the dictionary screen. Otherwise this works
        // like GodUpdateSort, which reads the god_list settings instead.
        CsortParam sortData = CsortState.GetParam(CsortState.eType.god_dictionary);
        // _sort is rebuilt from scratch on each call, while _dic keeps every god regardless of the
        // filters.
        _sort.Clear();

        foreach (var item in _dic.Values)
        {
            bool eleDrawFlag = false;
            bool abiDrawFlag = false;

            // 属性すべてならば
            if (sortData.filterEleTable[0])
            {
                // Slot 0 of the element table acts as an all-elements switch and skips the
                // per-element check.
                eleDrawFlag = true;
            }
            else
            {
                // With that switch off, the god's single elementID is tested against the
                // individual element flags.
                eleDrawFlag = CsortState.ElementCheck(item.elementID, sortData.filterEleTable);
            }

            // アビリティすべてならば
            abiDrawFlag = CsortState.AbilityCheck(item.abilityID, sortData.filterAbiTable);

            // A god is listed only when both checks pass. The ability table has no bypass slot
            // here, so AbilityCheck decides on every god.
            if (eleDrawFlag && abiDrawFlag)
            {
                _sort.Add(item);
            }
        }

        // ソート
        _sort.Sort((CgodParam param1, CgodParam param2) =>
            {
                // sortTable maps the selected sortNo to an eSortMenu value, which compareSort uses
                // as its first key.
                return compareSort(param1, param2, sortData.sortTable[sortData.sortNo]);
            }
        );
    }

    // フィルター機能付きソート
    public void GodUpdateSort()
    {
        // Filters and sorts the same way as GodUpdateSortDic but is driven by the god_list state.
        // That is the state the box screen's sort window is set to edit.
        CsortParam sortData = CsortState.GetParam(CsortState.eType.god_list);
        _sort.Clear();

        foreach (var item in _dic.Values)
        {
            bool eleDrawFlag = false;
            bool abiDrawFlag = false;

            // 属性すべてならば
            if (sortData.filterEleTable[0])
            {
                eleDrawFlag = true;
            }
            else
            {
                eleDrawFlag = CsortState.ElementCheck(item.elementID, sortData.filterEleTable);
            }

            // アビリティすべてならば
            abiDrawFlag = CsortState.AbilityCheck(item.abilityID, sortData.filterAbiTable);

            if (eleDrawFlag && abiDrawFlag)
            {
                _sort.Add(item);
            }
        }

        // ソート
        _sort.Sort((CgodParam param1, CgodParam param2) =>
            {
                return compareSort(param1, param2, sortData.sortTable[sortData.sortNo]);
            }
        );
    }

	// ユニット（ごっど）自動設置関数、フィルターなしなのはこっち
	public void GodUpdateSortAutoDeck( CsortState.eSortMenu type ){
		// Lists every god with no filtering and orders them by the given menu type, so the result
		// ignores any saved filter state.
		_sort.Clear();
		
		foreach( var item in _dic.Values ){
			_sort.Add( item );
		}
		
        _sort.Sort((CgodParam param1, CgodParam param2) =>
            {
                return compareSort(param1, param2, (int)type);
            }
        );
	}
	
    /// <summary>
    /// Counts the gods the given flags would keep, using the same element and ability test as the
    /// sort methods, without touching _sort. The box flow shows this count beside the total while
    /// the sort window is open.
    /// </summary>
    public int UpdateFilterNum(bool[] eleFlags, bool[] abiFlags)
    {
        int ret = 0;

        foreach (var item in _dic.Values)
        {
            bool eleDrawFlag = false;
            bool abiDrawFlag = false;

            // 属性すべてならば
            if (eleFlags[0])
            {
                eleDrawFlag = true;
            }
            else
            {
                eleDrawFlag = CsortState.ElementCheck(item.elementID, eleFlags);
            }

            // アビリティすべてならば
            abiDrawFlag = CsortState.AbilityCheck(item.abilityID, abiFlags);

            if (eleDrawFlag && abiDrawFlag)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns a negative value when param1 should come first. Most stat keys subtract param1 from
    /// param2, so larger values lead. getTime, rare_high, element and No subtract the other way and
    /// put smaller values first.
    /// </summary>
    private int compare(CgodParam param1, CgodParam param2, int type)
    {
        int value = 0;

        switch ((CsortState.eSortMenu)type)
        {
            case CsortState.eSortMenu.getTime: //獲得順
                // Earlier-acquired gods first, by ascending uniqueID.
                value = (int)(param1.uniqueID - param2.uniqueID);
                break;
            case CsortState.eSortMenu.rare_low:
                RarityMasterData data1 = Cserver.GetMasterRarity(param1.godRarityID);
                RarityMasterData data2 = Cserver.GetMasterRarity(param2.godRarityID);

                // Named rare_low but ordering higher star counts first, because data2 is
                // subtracted from data1.
                value = data2.starNum - data1.starNum;
                break;
            case CsortState.eSortMenu.rare_high:
                RarityMasterData data3 = Cserver.GetMasterRarity(param1.godRarityID);
                RarityMasterData data4 = Cserver.GetMasterRarity(param2.godRarityID);

                // Subtracts param2 from param1, so gods with fewer stars come first.
                value = data3.starNum - data4.starNum;
                break;
            case CsortState.eSortMenu.element:
                value = param1.elementID - param2.elementID;
                break;
            case CsortState.eSortMenu.atc: // sort by physical attack
                // godStr is a per-hit value, so it is multiplied back by the hit count to compare
                // totals. godStr 80 with 3 hits counts as 240 and leads godStr 100 with 2 hits at
                // 200.
                value = param2.godStr * param2.strHitNum - param1.godStr * param1.strHitNum;
                break;
            case CsortState.eSortMenu.coopAtc:
                value = param2.godCoopStr * param2.coopStrHitNum - param1.godCoopStr * param1.coopStrHitNum;
                break;
            case CsortState.eSortMenu.hp:
                value = param2.godHp - param1.godHp;
                break;
            case CsortState.eSortMenu.def:
                value = param2.godDef - param1.godDef;
                break;
            case CsortState.eSortMenu.speed:
                // The float difference is truncated to int. Speeds less than 1 apart, such as 12.7
                // and 12.2, give 0 and fall through to compareSort's tie-breakers.
                value = (int)(param2.godSpeed - param1.godSpeed);
                break;
            case CsortState.eSortMenu.week:
                // For each god, picks the type-0 ability with the smallest master id. A god
                // holding type-0 abilities 12 and 5 is keyed by 5.
                AbilityMasterData abilityData1 = null;
                AbilityMasterData abilityData2 = null;

                // Reads abilityID.Length directly, so both gods need an ability array for this
                // key.
                for (int i = 0; i < param1.abilityID.Length; ++i)
                {
                    AbilityMasterData data = Cserver.GetMasterAbility(param1.abilityID[i]);
                    
                    if (data != null && data.type == 0)
                    {
                        if (abilityData1 != null)
                        {
                            if (abilityData1.id > data.id )
                            {
                                abilityData1 = data;
                            }
                        }
                        else
                        {
                            abilityData1 = data;
                        }
                    }
                }

                for (int i = 0; i < param2.abilityID.Length; ++i)
                {
                    AbilityMasterData data = Cserver.GetMasterAbility(param2.abilityID[i]);
                    
                    if (data != null && data.type == 0)
                    {
                        if (abilityData2 != null)
                        {
                            if (abilityData2.id > data.id )
                            {
                                abilityData2 = data;
                            }
                        }
                        else
                        {
                            abilityData2 = data;
                        }
                    }
                }

                // Gods with such an ability sort before gods without one. When both have one, the
                // smaller id leads; when neither does, the pair stays equal.
                if (abilityData1 != null && abilityData2 == null)
                {
                    value = -1;
                }
                else if (abilityData1 == null && abilityData2 != null)
                {
                    value = 1;
                }
                else if (abilityData1 != null && abilityData2 != null)
                {
                    value = (int)(abilityData1.id - abilityData2.id);
                }
                break;
            case CsortState.eSortMenu.lv:
                value = param2.lv - param1.lv;
                break;
			case CsortState.eSortMenu.moveType:
                GodMasterData gdata1 = Cserver.GetMasterGod(param1.godID);
                GodMasterData gdata2 = Cserver.GetMasterGod(param2.godID);

                // Higher moveType values come first.
                value = gdata2.moveType - gdata1.moveType;
				break;
            case CsortState.eSortMenu.No:
                GodMasterData gdata3 = Cserver.GetMasterGod(param1.godID);
                GodMasterData gdata4 = Cserver.GetMasterGod(param2.godID);

                // Ascending master orderNo; compareSort also uses this as its final key.
                value = gdata3.orderNo - gdata4.orderNo;
                break;
            case CsortState.eSortMenu.sum : // sort by overall power
				// Scores each god by adding five terms, each divided by its own constant: total
				// attack, total cooperative attack, HP, defence and speed. The sum is scaled by
				// 100 and 10 points per rarity star are added; higher scores come first.
				RarityMasterData rdata1 = Cserver.GetMasterRarity( param1.godRarityID );
				RarityMasterData rdata2 = Cserver.GetMasterRarity( param2.godRarityID );
				
				float power1 = 0;
				float power2 = 0;
				
				power1 += param1.godStr * param1.strHitNum / 7500f * 1.15f;
				power2 += param2.godStr * param2.strHitNum / 7500f * 1.15f;
				
				power1 += param1.godCoopStr * param1.coopStrHitNum / 37500f * 1.15f;
				power2 += param2.godCoopStr * param2.coopStrHitNum / 37500f * 1.15f;
				
				power1 += param1.godHp / 18750f;
				power2 += param2.godHp / 18750f;
				
				power1 += param1.godDef / 187f;
				power2 += param2.godDef / 187f;
				
				power1 += param1.godSpeed / (960f * 6f);
				power2 += param2.godSpeed / (960f * 6f);
				
				// Worked example: totals of 7500 attack and 37500 coop attack add 1.15 each, and
				// 18750 HP, 187 defence and 5760 speed add 1 each. That gives 5.3, so 530 before
				// the star bonus, and a 5-star god ends at 580.
				power1 *= 100;
				power2 *= 100;
				
				power1 += rdata1.starNum * 10; // para não atrapalhar a classificação pela raridade, aqui funciona apenas como diferença mínima
				power2 += rdata2.starNum * 10;
				
				// Each score is truncated to int before subtracting, so gods less than one point
				// apart tie here.
				value = ( int )power2 - ( int )power1;
			
				break;
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// Applies up to four keys and stops at the first one that differs: the chosen type, a second
    /// key, a third key and finally master orderNo through No.
    /// </summary>
    private int compareSort(CgodParam param1, CgodParam param2, int type)
    {
        int value = 0;

        value = compare(param1, param2, type);

        if (value != 0)
        {
            return value;
        }

        // Second key: element for getTime, both rarity sorts, hp, def, speed, lv and moveType, and
        // rare_low (more stars first) for element, atc, coopAtc and week. Any other type, such as
        // sum or No, matches no case and keeps value 0.
        switch ((CsortState.eSortMenu)type)
        {
            case CsortState.eSortMenu.getTime:
            case CsortState.eSortMenu.rare_low:
            case CsortState.eSortMenu.rare_high:
            case CsortState.eSortMenu.hp:
            case CsortState.eSortMenu.def:
            case CsortState.eSortMenu.speed:
            case CsortState.eSortMenu.lv:
            case CsortState.eSortMenu.moveType:
				value = compare(param1, param2, (int)CsortState.eSortMenu.element);
                break;
            case CsortState.eSortMenu.element:
            case CsortState.eSortMenu.atc:
            case CsortState.eSortMenu.coopAtc:
            case CsortState.eSortMenu.week:
				value = compare(param1, param2, (int)CsortState.eSortMenu.rare_low);
                break;
            default:
                break;
        }
        if (value != 0)
        {
            return value;
        }
        // Third key: lv, higher first, for getTime, the rarity sorts, element, atc, coopAtc and
        // week, and rare_low for hp, def, speed, lv and moveType. For example, sorting by hp with
        // two equal-HP gods compares element, then stars, then orderNo.
        switch ((CsortState.eSortMenu)type)
        {
            case CsortState.eSortMenu.getTime:
            case CsortState.eSortMenu.rare_low:
            case CsortState.eSortMenu.rare_high:
            case CsortState.eSortMenu.element:
            case CsortState.eSortMenu.atc:
            case CsortState.eSortMenu.coopAtc:
            case CsortState.eSortMenu.week:
				value = compare(param1, param2, (int)CsortState.eSortMenu.lv);
                break;
            case CsortState.eSortMenu.hp:
            case CsortState.eSortMenu.def:
            case CsortState.eSortMenu.speed:
            case CsortState.eSortMenu.lv:
            case CsortState.eSortMenu.moveType:
				value = compare(param1, param2, (int)CsortState.eSortMenu.rare_low);
                break;
            default:
                break;
        }
        if (value != 0)
        {
            return value;
        }

        // Last resort is ascending master orderNo, so two gods sharing a godID can still tie here.
        value = compare(param1, param2, (int)CsortState.eSortMenu.No);

        return value;
    }
}
