/*
 * Keeps one static CsortParam per list kind, built once by Initialize from the ability filter
 * master, and checks units against the filter flags. Initialize must run before GetParam, whose
 * dictionary is null until then. Each param's sortTable lists eSortMenu values in menu order, and
 * GetSortText turns such a value into its label. ElementCheck and AbilityCheck test one unit
 * against the element and ability flag tables that Csort edits.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;

public class CsortState {

	public enum eFilterEle
	{
		all = 0,
		getu,
		hi,
		mizu,
		ki,
		kin,
		tuchi,
		
		num,
	}

    public enum eType
    {
        friend = 0,             // フレンド一覧.
        helper_select,          // 助っ人選択.
		god_list,				// 守護神一覧.
		god_dictionary,			// 守護神図鑑.
		enemy_dictionary,		// 魔物図鑑.

        num,
    };

	public enum eSortMenu
	{
		lastLogin = 0,		// 最終ログイン.
		registDate,			// 登録日.
		getTime,			// 入手順.
        rare_high,			// レアリティ上順.
        rare_low,			// レアリティ下順.
		element,			// 属性.
		atc,				// 攻撃力.
		coopAtc,			// 合体技攻撃力.
		hp,					// 体力. 
		def,				// 防御力.
		speed,				// 移動速度.
		week,				// 弱点.
		lv,					// レベル.
		moveType,			// 移動タイプ. 
		No,					// 入手順
		type,				// 役職.

		sum,				// サム.
	}

	protected static Dictionary<int, CsortParam> _dic;

	private static List<AbilityMasterData> _abiList;
	private static long[] _abiIdTable;

	/// <summary>
	/// Guards Initialize so later calls keep the existing params, including any flags changed
	/// since.
	/// </summary>
	private static bool _initialize;

	/// <summary>
	/// Returns the stored instance, so edits made through it are kept for that list kind.
	/// </summary>
	public static CsortParam GetParam( eType type){
		return _dic[(int)type];
	}

	public static void Initialize(){
		if (!_initialize) {
			_initialize = true;
	        _dic = new Dictionary<int, CsortParam>();
	        _abiList = Cserver.GetMasterAbilityFilter (); 
	        _abiIdTable = new long[_abiList.Count];
	        for (int i = 0; i < _abiIdTable.Length; i++) {
	            _abiIdTable[i] = _abiList[i].id;
	        }

	        for( int i = 0; i < (int)eType.num; i++ ){
	            CsortParam param = new CsortParam();
	            // 属性・能力.
	            param.filterEleTable = new bool[7];
	            // Seven element flags: index 0 for all plus one per element in eFilterEle. Ability
	            // flags run parallel to _abiList, which AbilityCheck relies on.
	            param.filterAbiTable = new bool[_abiIdTable.Length];
	            // ソートテーブル.
	            switch( i ){
	            case (int)eType.friend:         
					param.sortTable = new int[]{
						(int)eSortMenu.lastLogin,
						(int)eSortMenu.registDate,
						(int)eSortMenu.rare_high,
						(int)eSortMenu.rare_low,
						(int)eSortMenu.element,
						(int)eSortMenu.atc,
						(int)eSortMenu.coopAtc,
						(int)eSortMenu.hp,
						(int)eSortMenu.def,
						(int)eSortMenu.speed,
						(int)eSortMenu.week,
						(int)eSortMenu.lv,
						(int)eSortMenu.moveType,
						(int)eSortMenu.No,
					}; break;
	            case (int)eType.helper_select:  
					param.sortTable = new int[]{
						(int)eSortMenu.rare_high,
						(int)eSortMenu.rare_low,
						(int)eSortMenu.element,
						(int)eSortMenu.atc,
						(int)eSortMenu.coopAtc,
						(int)eSortMenu.hp,
						(int)eSortMenu.def,
						(int)eSortMenu.speed,
						(int)eSortMenu.week,
						(int)eSortMenu.lv,
						(int)eSortMenu.moveType,
						(int)eSortMenu.No,
					}; break;
				case (int)eType.god_list:       
					param.sortTable = new int[]{
						(int)eSortMenu.getTime,
						(int)eSortMenu.rare_high,
						(int)eSortMenu.rare_low,
						(int)eSortMenu.element,
						(int)eSortMenu.atc,
						(int)eSortMenu.coopAtc,
						(int)eSortMenu.hp,
						(int)eSortMenu.def,
						(int)eSortMenu.speed,
						(int)eSortMenu.week,
						(int)eSortMenu.lv,
						(int)eSortMenu.moveType,
						(int)eSortMenu.No,
					}; break;
				case (int)eType.god_dictionary: 
					param.sortTable = new int[]{
						(int)eSortMenu.No,
						(int)eSortMenu.rare_high,
						(int)eSortMenu.rare_low,
						(int)eSortMenu.element,
						(int)eSortMenu.atc,
						(int)eSortMenu.coopAtc,
						(int)eSortMenu.hp,
						(int)eSortMenu.def,
						(int)eSortMenu.speed,
						(int)eSortMenu.week,
						(int)eSortMenu.moveType,
					}; break;
				case (int)eType.enemy_dictionary: 
					param.sortTable = new int[]{
						(int)eSortMenu.No,
						(int)eSortMenu.type,
						(int)eSortMenu.hp,
						(int)eSortMenu.def,
					}; break;
	            }
				// Each kind then starts on its first sort entry with only the all element flag
				// set.
				param.ClearFlag();
	            _dic.Add( i, param );            
			} 
		}
	}

	/// <summary>
	/// The argument is an eSortMenu value taken from a sortTable, not a menu position. Most values
	/// map to master text IDs, lastLogin 0 to text 300, and values with no case, such as sum, give
	/// an empty string.
	/// </summary>
	public static string GetSortText(int sortTableNum){
		string result = string.Empty;
		switch( sortTableNum ){
		case 0:result = Cserver.GetMasterTextText (300);	break;
		case 1:result = Cserver.GetMasterTextText (301);	break;
		case 2:result = Cserver.GetMasterTextText (302);	break;
		case 3:result = Cserver.GetMasterTextText (303);	break;
		case 4:result = Cserver.GetMasterTextText (304);	break;
		case 5:result = Cserver.GetMasterTextText (305);	break;
		case 6:result = Cserver.GetMasterTextText (360);	break;
		case 7:result = Cserver.GetMasterTextText (361);	break;
		case 8:result = Cserver.GetMasterTextText (1);		break;
		case 9:result = Cserver.GetMasterTextText (3);		break;
		case 10:result = Cserver.GetMasterTextText (363);	break;
		case 11:result = Cserver.GetMasterTextText (306);	break;
		case 12:result = Cserver.GetMasterTextText (307);	break;
		case 13: result = "反射/貫通";    break;
		case 14:result = Cserver.GetMasterTextText (310);	break;
		case 15:result = Cserver.GetMasterTextText (390);	break;
		}
		return result;
	}

	/// 属性適合判定.
	public static bool ElementCheck( long elementId, bool[] flgTbl ){
		bool result = false;
		ElementMasterData element = Cserver.GetMasterElement( elementId );		
		for (int i = 0; i < element.elementNo.Length; i++) {
			// elementNo values are offset by one because flag 0 is all, so an element with
			// elementNo [2] passes when flag 3 is set. The all flag itself is not read here, and
			// any one matching elementNo is enough.
			if (flgTbl [element.elementNo[i] + 1]) {
				result = true;
				break;
			}
		}
		return result;
	}
    // 能力適合判定.
    public static bool AbilityCheck( int[] abiTbl, bool[] flgTbl ){
        bool result = false;
        bool check = false;
        // Passes when the ability ID of any set flag appears in abiTbl. Example: with _abiList IDs
        // 5 and 9 and flags false and true, abiTbl [9] gives true, while abiTbl [5] gives false.
        for (int i = 0; i < _abiList.Count; i++) {
            if (flgTbl [i]) {
                check = true;
            }
            for (int j = 0; j < abiTbl.Length; j++) {
                if (flgTbl [i]) {
                    if (_abiList [i].id == abiTbl [j]) {
                        result = true;
                        break;
                    }
                }
            }
            if (result) {
                break;
            }
        }
        // With no ability flag set the filter passes everything; a unit without abilities
        // passes only then.
        if (!check) {
            result = true;
        }
        return result;
    }
}
