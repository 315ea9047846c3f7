/*
 * Reads master records from static dictionaries held in Cserver and writes those dictionaries to
 * the cache path. Lookups by a long id return null when the dictionary is null or the id is
 * absent. Group and field filters scan every value and return an empty list in those cases, while
 * the whole-table, type and fixed chat queries return null when the dictionary is null. The two
 * fixed chat queries share one filter and the chatCompare ordering, so their lists line up index
 * by index. GetMasterIdx finds a master's position by name in an index list, and SaveMasterData
 * saves the dictionary chosen by master type under that type's name plus cMASTER_EXT.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;

using elrinex.entity;



public partial class Cserver : MonoBehaviour 
{
	//===============================================================
	//									定型チャットマスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	定型チャットマスタ取得
	//	@param	type	種類
	//	@retval	マスタデータ(リスト)
	//-------------------------------------------------------------
	static public List<string> GetMasterFixedChatContent( int type )
	{
		int ii;
		// The result list is built before the null check, but when the dictionary is missing the
		// caller gets null, not this empty list.
		List<string> chat = new List<string>();

		// A null dictionary returns null, so callers must tell "not loaded" (null) apart from "no
		// entries of this type" (an empty list).
		if( _fixedChatDic == null ){
			return( null );
		}

		// Only entries whose type matches and whose enableFlag is true are kept, so disabled rows
		// never reach the chat list or the page list.
		List<FixedChatMasterData> tmp = new List<FixedChatMasterData>();

		foreach( FixedChatMasterData _data in _fixedChatDic.Values ){
			if( type == _data.type && _data.enableFlag == true ){	// 対象
				tmp.Add( _data );
			}
		}

		// Sorting by pageNo, then orderNo, fixes the display order; for example, entries (page 2,
		// order 1), (page 1, order 5) and (page 1, order 2) come out as (1,2), (1,5), (2,1).
		tmp.Sort( chatCompare );	// データをインデックス用に並び変え

		// Only the text is copied out, so position i here is the i-th entry in page-then-order
		// sequence and matches position i of GetMasterFixedChatPageNo for the same type.
		for( ii = 0; ii < tmp.Count; ii++ ){
			chat.Add( tmp[ii].content );
		}

		return( chat );
	}

	//—---------------------------------------------------
	//	@brief	定型チャットPageNo取得
	//	@param	type	種類
	//	@retval	マスタデータ(リスト)
	//-------------------------------------------------------------
	static public List<int> GetMasterFixedChatPageNo( int type )
	{
		int ii;
		// The page list is meant to run parallel to GetMasterFixedChatContent, so this method
		// keeps the same null result, filter and sort.
		List<int> chat = new List<int>();

		// As in the content query, a missing dictionary yields null rather than an empty list.
		if( _fixedChatDic == null ){
			return( null );
		}

		List<FixedChatMasterData> tmp = new List<FixedChatMasterData>();

		foreach( FixedChatMasterData _data in _fixedChatDic.Values ){
			// This filter must stay identical to the one in GetMasterFixedChatContent, or the page
			// numbers would no longer line up with the chat texts by index.
			if( type == _data.type && _data.enableFlag == true ){	// 対象
				tmp.Add( _data );
			}
		}

		// The same comparer is used so that each page number lands at the same index as its text.
		tmp.Sort( chatCompare );	// データをインデックス用に並び変え

		for( ii = 0; ii < tmp.Count; ii++ ){
			// Master page numbers start at 1 and are returned starting at 0; for example, pageNo 1
			// becomes 0 and pageNo 3 becomes 2.
			chat.Add( tmp[ii].pageNo - 1 );	// 1-indexを0-indexに変換
		}

		return( chat );
	}

	//—---------------------------------------------------
	//	@brief	定型チャットマスタをインデックス用に並び替え
	//	@param	a		比較元
	//	@param	b		比較先
	//	@retval	比較結果	負:a<b 0:a=b 正:a>b
	//-------------------------------------------------------------
	static private int chatCompare( FixedChatMasterData a, FixedChatMasterData b )
	{
		// The sign of the difference drives List.Sort: a negative value puts a first, a positive
		// value puts b first, and zero leaves their relative order to the sort.
		int ret =0;

		// Page number is the primary key; for a on page 1 and b on page 2, 1 - 2 = -1, so a sorts
		// first whatever their orderNo.
		ret = a.pageNo -b.pageNo;	// ページ番号比較
		if( ret != 0 )
		{
			return( ret );
		}
		// Within one page, orderNo decides; for a (page 2, order 5) and b (page 2, order 3), 5 - 3
		// = 2, so b sorts before a. Entries with equal page and order compare as 0, and List.Sort
		// does not keep their input order.
		ret = a.orderNo - b.orderNo;	// 表示順比較
		return( ret );
	}


	//===============================================================
	//									リアクションマスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	リアクションマスタ取得
	//	@param	id	リアクションマスタIDOfStringValue
	//	@retval	リアクションマスタデータ
	//-------------------------------------------------------------
	static public ReactionMasterData GetMasterReaction( long id )
	{
		// ContainsKey is checked before the indexer because indexing a Dictionary with an absent
		// key throws KeyNotFoundException; null covers both an unloaded table and an unknown id.
		if( _reactionDic == null || _reactionDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _reactionDic[ id ] );
	}

	//—---------------------------------------------------
	//	@brief	リアクションマスタ全取得
	//	@param	なし
	//	@retval	リアクションマスタデータ(リスト)
	//-------------------------------------------------------------
	static public List<ReactionMasterData> GetMasterReactionAll()
	{
		// An unloaded table gives null here, not an empty list.
		if( _reactionDic == null ){
			return( null );
		}
		// The list is a new copy of the values, so adding or removing items does not change the
		// dictionary, but its entries are the cached objects themselves. Its order is the
		// dictionary's enumeration order, not sorted by id.
		return( new List<ReactionMasterData>( _reactionDic.Values ) );
	}


	//===============================================================
	//									エリアTOPマスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	エリアTOPマスタ取得
	//	@param	id	エリアTOPマスタIDOfStringValue
	//	@retval	エリアTOPマスタデータ
	//-------------------------------------------------------------
	static public AreaTopMasterData GetMasterAreaTop( long id )
	{
		// Same guard as the other id lookups: a null table or an absent key returns null instead
		// of throwing.
		if( _areaTopDic == null || _areaTopDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _areaTopDic[ id ] );
	}

	//===============================================================
	//									オプションマスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	オプションマスタ取得
	//	@param	id	オプションマスタIDOfStringValue
	//	@retval	オプションマスタデータ
	//-------------------------------------------------------------
	static public OptionMasterData GetMasterOption( long id )
	{
		// Null from here means either the option table has not been set yet or no row has this id.
		if( _optionDic == null || _optionDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _optionDic[ id ] );
	}

	//===============================================================
	//							テロップコンテンツマスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	テロップコンテンツマスタ取得
	//	@param	id	テロップコンテンツマスタIDOfStringValue
	//	@retval	テロップコンテンツマスタデータ
	//-------------------------------------------------------------
	static public TelopContentMasterData GetMasterTelopContentDic( long id )
	{
		// The key is the long id; an id not present in the table yields null rather than an
		// exception.
		if( _telopContentDic == null || _telopContentDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _telopContentDic[ id ] );
	}

	//===============================================================
	//								テロップ表示マスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	テロップ表示マスタ取得
	//	@param	id	テロップ表示マスタIDOfStringValue
	//	@retval	テロップ表示マスタデータ
	//-------------------------------------------------------------
	static public TelopDisplayMasterData GetMasterTelopDisplay( long id )
	{
		// Returns the cached instance for the id, or null if the table is unset or the id is
		// unknown.
		if( _telopDisplayDic == null || _telopDisplayDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _telopDisplayDic[ id ] );
	}


	//===============================================================
	//											背景マスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	背景マスタ取得
	//	@param	id	背景マスタIDOfStringValue
	//	@retval	背景マスタデータ
	//-------------------------------------------------------------
	static public BgMasterData GetMasterBg( long id )
	{
		// Callers must check for null, since a missing background id is not an error here.
		if( _bgDic == null || _bgDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _bgDic[ id ] );
	}

	//===============================================================
	//								奥義属性マスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	奥義属性マスタ取得
	//	@param	id	奥義属性マスタIDOfStringValue
	//	@retval	奥義属性マスタデータ
	//-------------------------------------------------------------
	static public GodTypeMasterData GetMasterGodType( long id )
	{
		// The double condition short-circuits, so ContainsKey is never called on a null
		// dictionary.
		if( _godTypeDic == null || _godTypeDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _godTypeDic[ id ] );
	}

	//===============================================================
	//							ヘルプ説明文マスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	ヘルプ説明文マスタ取得
	//	@param	id	ヘルプ説明文マスタIDOfStringValue
	//	@retval	ヘルプ説明文マスタデータ
	//-------------------------------------------------------------
	static public TipsInfoMasterData GetMasterTipsInfo( long id )
	{
		// Lookup by id only; GetMasterTipsInfoGroup below gathers rows by groupId.
		if( _tipsInfoDic == null || _tipsInfoDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _tipsInfoDic[ id ] );
	}
	
	//—---------------------------------------------------
	//	@brief	ヘルプ説明文マスタ取得
	//	@param	groupId		グループID
	//	@retval	リスト
	//-------------------------------------------------------------
	static public List<TipsInfoMasterData> GetMasterTipsInfoGroup( long groupId )
	{
		// The list is created first so that even an unloaded table returns an empty list rather
		// than null.
		List<TipsInfoMasterData> list = new List<TipsInfoMasterData>();
		
		if( _tipsInfoDic == null ){
			return( list );
		}
		
		// Every value is scanned on each call, and matches come back in dictionary enumeration
		// order, not sorted.
		foreach ( TipsInfoMasterData info in _tipsInfoDic.Values ) {
			if( info.groupId == groupId ){
				list.Add( info );
			}
		}
		
		return( list );
	}
	
	//===============================================================
	//							ヘルプヘッダマスタ
	//---------------------------------------------------------------

	//—---------------------------------------------------
	//	@brief	ヘルプヘッダマスタ取得
	//	@param	id	ヘルプヘッダマスタIDOfStringValue
	//	@retval	ヘルプヘッダマスタデータ
	//-------------------------------------------------------------
	static public TipsSetMasterData GetMasterTipsSet( long id )
	{
		// Null return when the table is unset or the id is missing.
		if( _tipsSetDic == null || _tipsSetDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _tipsSetDic[ id ] );
    }
    
    //===============================================================
    //                 ショップバナーマスタ
    //---------------------------------------------------------------
    
    //—---------------------------------------------------
    //    @brief    ショップバナーマスタ取得
    //    @param    id    ショップバナーマスタIDOfStringValue
    //    @retval    ショップバナーマスタデータ
    //-------------------------------------------------------------
    static public ShopBannerMasterData GetMasterShopBanner( long id )
    {
        // The guard is split across two lines but is the same null-or-absent check as the other
        // lookups.
        if( _shopBannerDic == null || _shopBannerDic.ContainsKey( id )
            == false ){
            return( null );
        }
        return( _shopBannerDic[ id ] );
    }

    //===============================================================
    //                 戦闘前に使用する持ち込みアイテムマスタ
    //---------------------------------------------------------------
        
    //—---------------------------------------------------
    //    @brief    戦闘前に使用する持ち込みアイテムマスタ取得
    //    @param    id    戦闘前に使用する持ち込みアイテムマスタID
    //    @retval    戦闘前に使用する持ち込みアイテムマスタ
    //-------------------------------------------------------------
    static public PreBattleItemMasterData GetMasterPreBattleItem( long id ){
        
        // A null or missing entry returns null; the group and all-rows queries below read the same
        // dictionary.
        if( _preBattleItemDic == null
        || _preBattleItemDic.ContainsKey( id ) == false ){
            return( null );
        }
        return( _preBattleItemDic[ id ] );
    }
    
    //—---------------------------------------------------
    //	@brief	戦闘前に使用する持ち込みアイテムマスタ取得
    //	@param	groupId		グループID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<PreBattleItemMasterData> GetMasterPreBattleItemGroup( long groupId )
    {
        List<PreBattleItemMasterData> list = new List<PreBattleItemMasterData>();
        // An unloaded table gives an empty list here, unlike GetMasterPreBattleItemAll, which
        // returns null.
        if( _preBattleItemDic == null ){
            return list;
        }
        
        // Every row whose groupId equals the argument is collected; no match gives an empty list.
        foreach( PreBattleItemMasterData resident in _preBattleItemDic.Values ) {
            if( resident.groupId == groupId ){
                list.Add( resident );
            }
        }
        
        return list;
    }
    
    //—---------------------------------------------------
    //	@brief	戦闘前に使用する持ち込みアイテムマスタ全取得
    //	@param	なし
    //	@retval	戦闘前に使用する持ち込みアイテムマスタ(リスト)
    //-------------------------------------------------------------
    static public List<PreBattleItemMasterData> GetMasterPreBattleItemAll()
    {
        // Here a null table gives null, not an empty list as in the group query above.
        if( _preBattleItemDic == null ){
            return( null );
        }
        // A new list of the values, so changing the list leaves the dictionary untouched.
        return( new List<PreBattleItemMasterData>( _preBattleItemDic.Values ) );
    }
	
	//===============================================================
	//                 教室バイトマスタ
	//---------------------------------------------------------------
	
	//—---------------------------------------------------
	//    @brief    教室バイトマスタ取得
	//    @param    id    教室バイトマスタIDOfStringValue
	//    @retval    教室バイトマスタデータ
	//-------------------------------------------------------------
	static public WorkMasterData GetMasterWork( long id )
	{
		// Returns null for an unset table or an unknown id.
		if(    _workDic == null
		    || _workDic.ContainsKey( id ) == false ){
			return( null );
		}
		return( _workDic[ id ] );
	}
	
	//—---------------------------------------------------
	//	@brief	教室バイトマスタ取得
	//	@param	groupId		グループID
	//	@retval	教室バイトマスタのリスト
	//-------------------------------------------------------------
	static public List<WorkMasterData> GetMasterWorkGroup( long groupId )
	{
		// Created before the null check so the caller always gets a list.
		List<WorkMasterData> list = new List<WorkMasterData>();
		
		if( _workDic == null ){
			return list;
		}
		
		// This is a linear scan over all rows, filtered by groupId.
		foreach( WorkMasterData resident in _workDic.Values ) {
			if( resident.groupId == groupId ){
				list.Add( resident );
			}
		}
		
		return list;
	}
	
	//—---------------------------------------------------
	//	@brief	教室バイトマスタ取得
	//	@param	achievementType		報酬タイプ
	//	@retval	教室バイトマスタのリスト
	//-------------------------------------------------------------
	static public List<WorkMasterData> GetMasterWorkAchievementType( int achievementType )
	{
		// Same empty-list-on-null rule as GetMasterWorkGroup.
		List<WorkMasterData> list = new List<WorkMasterData>();
		
		if( _workDic == null ){
			return list;
		}
		
		// Matches on achievementType, an int, rather than a group id; rows of several groups can
		// be returned together.
		foreach( WorkMasterData resident in _workDic.Values ) {
			if( resident.achievementType == achievementType ){
				list.Add( resident );
			}
		}
		
		return list;
	}

    //===============================================================
    //                 エリアスケジュールマスタ
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //    @brief  エリアスケジュールマスタ取得
    //    @param  id    エリアスケジュールマスタIDOfStringValue
    //    @retval エリアスケジュールマスタデータ
    //-------------------------------------------------------------
    static public AreaScheduleMasterData GetMasterAreaSchedule( long id )
    {
        // Null for an unset table or an unknown id.
        if(    _areaScheduleDic == null
            || _areaScheduleDic.ContainsKey( id ) == false ){
            return( null );
        }
        return( _areaScheduleDic[ id ] );
    }

    //===============================================================
    //                 戦闘設定マスタ
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //    @brief  戦闘設定マスタ取得
    //    @param  id    バトルコンフィグマスタIDOfStringValue
    //    @retval バトルコンフィグマスタデータ
    //-------------------------------------------------------------
    static public BattleConfigMasterData GetMasterBattleConfig( long id = 1 )
    {
        // With no argument the id is 1, so GetMasterBattleConfig() reads the row keyed 1; it still
        // returns null if that row is absent.
        if(    _battleConfigDic == null
            || _battleConfigDic.ContainsKey( id ) == false ){
            return( null );
        }
        return( _battleConfigDic[ id ] );
    }

    //===============================================================
    //              イベントポイント計算式マスタ
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //	@brief	イベントポイント計算式マスタをID指定で取得
    //	@param	id	イベントポイント計算式ID
    //	@retval	イベントポイント計算式マスタデータ
    //-------------------------------------------------------------
static public EventCalcPointMasterData GetMasterEventCalcPoint( long id )
{
	// Null guard as in the other id lookups.
	if(    _evtCalcPointDic == null
	    || _evtCalcPointDic.ContainsKey( id ) == false ){
		return( null );
	}
	return( _evtCalcPointDic[ id ] );
}

	//—---------------------------------------------------
	//	@brief	イベントポイント計算式マスタをタイプ指定で取得
	//	@param	type	イベントポイント計算式タイプ
	//	@retval	イベントポイント計算式マスタデータ
	//-------------------------------------------------------------
static public EventCalcPointMasterData GetMasterEventCalcPointType( int type )
{
	// Unlike the group queries, a missing table yields null here.
	if(    _evtCalcPointDic == null ){
		return( null );
	}
	
	// The first row with the type is returned and the loop stops; if several rows share a type,
	// which one comes back follows the dictionary's enumeration order.
	foreach( EventCalcPointMasterData pointData in _evtCalcPointDic.Values ) {
		if( pointData.type == type ) {
			return pointData;
		}
	}
	
	// Reached when no row has the requested type.
	return( null );
}

    //===============================================================
    //              イベント演出設定マスタ
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //	@brief	イベント演出設定マスタをID指定で取得
    //	@param	id	イベント演出設定ID
    //	@retval	イベント演出設定マスタデータ
    //-------------------------------------------------------------
static public EventDisplayDetailMasterData GetMasterEventDisplayDetail( long id )
{
	// Null for an unset table or an unknown id.
	if(    _evtDisplayDetailDic == null
	    || _evtDisplayDetailDic.ContainsKey( id ) == false ){
		return( null );
	}
	return( _evtDisplayDetailDic[ id ] );
}

	//—---------------------------------------------------
	//	@brief	イベント演出設定マスタをタイプ指定で取得
	//	@param	type	イベント演出設定タイプ
	//	@retval	イベント演出設定マスタデータ
	//-------------------------------------------------------------
static public EventDisplayDetailMasterData GetMasterEventDisplayDetailType( int type )
{
	// A missing table yields null, the same as "no row of this type".
	if(    _evtDisplayDetailDic == null ){
		return( null );
	}
	
	// Returns on the first match, so only one row per type is ever returned even if more exist.
	foreach( EventDisplayDetailMasterData pointData in _evtDisplayDetailDic.Values ) {
		if( pointData.type == type ) {
			return pointData;
		}
	}
	
	return( null );
}


    //===============================================================
    //              イベントエフェクト
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //	@brief	イベントエフェクトマスタ取得
    //	@param	id	イベントエフェクトマスタID
    //	@retval	イベントエフェクトマスタデータ
    //-------------------------------------------------------------
    static public EventEffectMasterData GetMasterEventEffect( long id ){
        // Null for an unset table or an unknown id.
        if(    _evtEffectDic == null
        || _evtEffectDic.ContainsKey( id ) == false ){
            return( null );
        }
        return( _evtEffectDic[ id ] );
    }
    
    //—---------------------------------------------------
    //	@brief	イベントエフェクトマスタ取得
    //	@param	groupId		グループID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<EventEffectMasterData> GetMasterEventEffectGroup( long groupId )
    {
        // Built first so a null table returns an empty list.
        List<EventEffectMasterData> list = new List<EventEffectMasterData>();
        
        if( _evtEffectDic == null ){
            return list;
        }
        
        // Collects all rows with the group id, in dictionary order.
        foreach( EventEffectMasterData resident in _evtEffectDic.Values ) {
            if( resident.groupId == groupId ){
                list.Add( resident );
            }
        }
        
        return list;
    }
    
    //===============================================================
    //              イベントゲートマスタ
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //	@brief	イベントゲートマスタ取得
    //	@param	id	イベントゲートマスタIDOfstringValue
    //	@retval	イベントゲートマスタデータ
    //-------------------------------------------------------------
    static public EventGateMasterData GetMasterEventGate( long id )
    {
        // Null for an unset table or an unknown id.
        if(    _evtGateDic == null
            || _evtGateDic.ContainsKey( id ) == false ){
            return( null );
        }
        return( _evtGateDic[ id ] );
    }
    

    //===============================================================
    //				イベントマスタ
    //---------------------------------------------------------------
    //	@brief	イベントマスタ取得
    //	@param	id	イベントマスタID
    //	@retval	イベントマスタデータ
    //-------------------------------------------------------------
    static public EventMasterData GetMasterEvent( long id ){

    	// Null for an unset table or an unknown id; this reads _eventDic, which SaveMasterData
    	// saves under eMasterDataType.eventt.
    	if( _eventDic == null
    		|| _eventDic.ContainsKey( id ) == false ){
    		return( null );
    	}
    	return( _eventDic[ id ] );
    }
    


    //===============================================================
    //              イベントパーツ
    //---------------------------------------------------------------
    //—---------------------------------------------------
    //	@brief	イベントパーツマスタ取得
    //	@param	id	イベントパーツマスタID
    //	@retval	イベントパーツマスタデータ
    //-------------------------------------------------------------
    static public EventPartsMasterData GetMasterEventParts( long id ){
        // Null for an unset table or an unknown id.
        if(    _evtPartsDic == null
        || _evtPartsDic.ContainsKey( id ) == false ){
            return( null );
        }
        return( _evtPartsDic[ id ] );
    }
    
    //—---------------------------------------------------
    //	@brief	イベントパーツマスタ取得
    //	@param	groupId		グループID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<EventPartsMasterData> GetMasterEventPartsGroup( long groupId )
    {
        // An empty list is returned both for a null table and for a group with no rows.
        List<EventPartsMasterData> list = new List<EventPartsMasterData>();
        
        if( _evtPartsDic == null ){
            return list;
        }
        
        // Every row is checked against groupId on each call.
        foreach( EventPartsMasterData resident in _evtPartsDic.Values ) {
            if( resident.groupId == groupId ){
                list.Add( resident );
            }
        }
        
        return list;
    }


    //===============================================================
    //				イベントポイント報酬
    //---------------------------------------------------------------
    //	@brief	イベントポイント報酬マスタ取得
    //	@param	id	イベントポイント報酬ID
    //	@retval	イベントポイント報酬マスタデータ
    //-------------------------------------------------------------
    static public EventPointRewardMasterData GetMasterEventPointReward( long id ){
    	// Null for an unset table or an unknown id.
    	if(    _evtPointRewardDic == null
    	|| _evtPointRewardDic.ContainsKey( id ) == false ){
    		return( null );
    	}
    	return( _evtPointRewardDic[ id ] );
    }
    
    //—---------------------------------------------------
    //	@brief	イベントポイント報酬マスタ取得
    //	@param	groupId		グループID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<EventPointRewardMasterData> GGetMasterEventPointRewardGroup( long groupId )
    {
        // Empty on a null table, like the other group queries.
        List<EventPointRewardMasterData> list = new List<EventPointRewardMasterData>();
        
        if( _evtPointRewardDic == null ){
            return list;
        }
        
        // Rows whose groupId matches are added in the dictionary's enumeration order.
        foreach( EventPointRewardMasterData resident in _evtPointRewardDic.Values ) {
            if( resident.groupId == groupId ){
                list.Add( resident );
            }
        }
        
        return list;
    }

    //===============================================================
    //				イベントランキング報酬
    //---------------------------------------------------------------
    //	@brief	イベントランキング報酬マスタ取得
    //	@param	id	イベントランキング報酬ID
    //	@retval	イベントランキング報酬マスタデータ
    //-------------------------------------------------------------
    static public EventRankingRewardMasterData GetMasterEventRankingReward( long id ){
    	// Null for an unset table or an unknown id.
    	if(    _evtRankingRewardDic == null
    	|| _evtRankingRewardDic.ContainsKey( id ) == false ){
    		return( null );
    	}
    	return( _evtRankingRewardDic[ id ] );
    }
    
    //—---------------------------------------------------
    //	@brief	イベントランキング報酬マスタ取得
    //	@param	groupId		グループID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<EventRankingRewardMasterData> GetMasterEventRankingRewardGroup( long groupId )
    {
        // Empty on a null table.
        List<EventRankingRewardMasterData> list = new List<EventRankingRewardMasterData>();
        
        if( _evtRankingRewardDic == null ){
            return list;
        }
        
        // Matches on groupId only; the order is not sorted.
        foreach( EventRankingRewardMasterData resident in _evtRankingRewardDic.Values ) {
            if( resident.groupId == groupId ){
                list.Add( resident );
            }
        }
        
        return list;
    }

    //===============================================================
    //				イベントソナーウェーブマスタ
    //---------------------------------------------------------------
    //	@brief	イベントソナーウェーブマスタ取得
    //	@param	id	イベントソナーウェーブID
    //	@retval	イベントソナーウェーブマスタデータ
    //-------------------------------------------------------------
    static public EventSonarWaveMasterData GetMasterEventSonarWave( long id ){
    	// Null for an unset table or an unknown id.
    	if(    _evtSonarWaveDic == null
    	|| _evtSonarWaveDic.ContainsKey( id ) == false ){
    		return( null );
    	}
    	return( _evtSonarWaveDic[ id ] );
    }
    
    //—---------------------------------------------------
    //	@brief	イベントソナーウェーブマスタ取得
    //	@param	groupId		グループID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<EventSonarWaveMasterData> GetMasterEventSonarWaveGroup( long groupId )
    {
        // This overload filters by group only; the overload below also requires a gate id.
        List<EventSonarWaveMasterData> list = new List<EventSonarWaveMasterData>();
        
        if( _evtSonarWaveDic == null ){
            return list;
        }
        
        // Rows of every gate in the group are collected.
        foreach( EventSonarWaveMasterData resident in _evtSonarWaveDic.Values ) {
            if( resident.groupId == groupId ){
                list.Add( resident );
            }
        }
        
        return list;
    }
    
    //—---------------------------------------------------
    //	@brief	イベントソナーウェーブマスタ取得
    //	@param	groupId		グループID
    //	@param	gateId		ゲートID
    //	@retval	リスト
    //-------------------------------------------------------------
    static public List<EventSonarWaveMasterData> GetMasterEventSonarWaveGroup( long groupId, long gateId )
    {
        // Empty on a null table.
        List<EventSonarWaveMasterData> list = new List<EventSonarWaveMasterData>();
        
        if( _evtSonarWaveDic == null ){
            return list;
        }
        
        // Both conditions must hold, so a row is included only when its group and its gate both
        // match; the result is a subset of the one-argument overload's result for the same group.
        foreach( EventSonarWaveMasterData resident in _evtSonarWaveDic.Values ){
            if( resident.groupId == groupId
            && resident.gateId == gateId )
            {
                list.Add( resident );
            }
        }
        
        return list;
    }

	//========================================
	// マスターデータの更新チェック用メソッド
	//----------------------------------------
	static private int GetMasterIdx( List<IndexData> list, eMasterDataType type ){

		// res starts at -1, which is returned when no entry's name matches.
		int ii, res = -1;

		// The loop does not break on a match, so if a name occurs more than once, the index of the
		// last occurrence is returned.
		for( ii = 0; ii < list.Count; ii++ ){

			// The master name is looked up by casting the enum to int, so _masterNameList must be
			// ordered like eMasterDataType; static string.Equals compares ordinally and accepts
			// null on either side.
			if( string.Equals( _masterNameList[(int)type], list[ii].name ) ){
				res = ii;
			}
		}

		// On no match, every pair of expected and listed names is logged to help spot a name
		// mismatch, and then -1 is returned.
		if( res == -1 ){

			for( ii = 0; ii < list.Count; ii++ ){
				Debug.Log( _masterNameList[(int)type] + "/" + list[ii].name );
			}
		}

		// For example, with list names "a", "b" and the master's name "b", this returns 1.
		return res;
	}

    //マスターデータの保存
    static private void SaveMasterData( eMasterDataType type ){

        // The file name is the master's name from _masterNameList plus the cMASTER_EXT suffix, so
        // each master type maps to its own file.
        string fName = _masterNameList[(int)type] + cMASTER_EXT;

        // Each case passes the dictionary that belongs to the type, always to ePath.cache; the
        // name and the dictionary must refer to the same master, or another table would be written
        // under this file name.
        switch( type ){

            // 以下個別保存
			case eMasterDataType.ability:			// 奥義マスタ
				// The dictionary is passed as it is at call time, so the data should be loaded
				// before it is saved.
				CsaveData.SaveData( ePath.cache, fName, Cserver._abilityDic );
				break;
			case eMasterDataType.area:				// エリアマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._areaDic );
				break;
			case eMasterDataType.battleItemBox:		// バトルアイテムBOXマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._battleItemBoxDic );
				break;
			case eMasterDataType.battleItem:		// バトルアイテムマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._battleItemDic );
				break;
			case eMasterDataType.enemy:				// 敵マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._enemyDic );
				break;
			case eMasterDataType.gate:				// ゲートマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._gateDic );
				break;
			case eMasterDataType.gimmick:			// ギミックマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._gimmickDic );
				break;
			case eMasterDataType.god:				// 神マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._godDic );
				break;
			case eMasterDataType.item:				// アイテムマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._itemDic );
				break;
			case eMasterDataType.mission:			// ミッションマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._missionDic );
				break;
			case eMasterDataType.parts:				// パーツマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._partsDic );
				break;
			case eMasterDataType.scenarioDetail:	// シナリオ詳細マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._scenarioDetailDic );
				break;
			case eMasterDataType.scenario:			// シナリオマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._scenarioDic );
				break;
			case eMasterDataType.scenarioSelect:	// シナリオ選択マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._scenarioSelectDic );
				break;
			case eMasterDataType.chara:				// 生徒マスタ
				// The chara type saves _charaDic; the charaLevel and charaTrust cases below save
				// _studentLevelDic and _studentTrustDic, whose names differ from the enum names.
				CsaveData.SaveData( ePath.cache, fName, Cserver._charaDic );
				break;
			case eMasterDataType.charaProfile:		// 生徒プロフィールマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._charaProfileDic );
				break;
			case eMasterDataType.charaProfileText:	// 生徒プロフィールテキストマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._charaProfileTextDic );
				break;
			case eMasterDataType.wave:				// ウェーブマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._waveDic );
				break;
			case eMasterDataType.areaCampaign:		// エリア報酬マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._areaCampaignDic );
				break;
			case eMasterDataType.areaCondition:		// エリア条件マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._areaConditionDic );
				break;
			case eMasterDataType.attack:			// 攻撃力定数マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._attackDic );
				break;
			case eMasterDataType.costume:			// 衣装マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._costumeDic );
				break;
			case eMasterDataType.errorCode:			// エラーコードマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._errorCodeDic );
				break;
			case eMasterDataType.giftEffect:		// ギフト効果マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._giftEffectDic );
				break;
			case eMasterDataType.gift:				// ギフトマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._giftDic );
				break;
			case eMasterDataType.godLevel:			// 奥義レベルマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._godLevelDic );
				break;
			case eMasterDataType.title:				// 称号マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._titleDic );
				break;
			case eMasterDataType.levelup:			// マイ部屋レベルマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._levelupDic );
				break;
			case eMasterDataType.orb:				// 特性カウントマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._orbDic );
				break;
			case eMasterDataType.playerRank:		// プレイヤーランクマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._playerRankDic );
				break;
			case eMasterDataType.rarity:			// レアリティマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._rarityDic );
				break;
			case eMasterDataType.stateChange:		// トグルマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._stateChangeDic );
				break;
			case eMasterDataType.skill:				// スキルマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._skillDic );
				break;
			case eMasterDataType.charaLevel:		// 生徒レベルマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._studentLevelDic );
				break;
			case eMasterDataType.charaTrust:		// 生徒信頼度マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._studentTrustDic );
				break;
			case eMasterDataType.virtue:			// 美徳マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._virtueDic );
				break;
			case eMasterDataType.url:				// URLマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._urlDic );
				break;
			case eMasterDataType.extend:			// 異常マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._extendDic );
				break;
			case eMasterDataType.element:			// 属性マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._elementDic );
				break;
			case eMasterDataType.godOver:			// 超越攻撃マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._godOverDic );
				break;
			case eMasterDataType.shop:			// ショップマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._shopDic );
				break;

			case eMasterDataType.areaBanner:		// エリアに埋め込むバナーマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._areaBannerDic );
				break;
			case eMasterDataType.banner:		// バナーマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._bannerDic );
				break;

			case eMasterDataType.loginMain:		// ログイン報酬マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._loginMainDic );
				break;
			case eMasterDataType.loginDetail:		// ログイン詳細マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._loginDetailDic );
				break;
			case eMasterDataType.text:				// テキストマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._textDic );
				break;

			case eMasterDataType.kind:				// カテゴリマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._kindDic );
				break;

			case eMasterDataType.fixedChat:			// 定型チャットマスタ
				// This is the same dictionary that the fixed chat queries above filter and sort.
				CsaveData.SaveData( ePath.cache, fName, Cserver._fixedChatDic );
				break;

			case eMasterDataType.reaction:			// リアクションマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._reactionDic );
				break;
			case eMasterDataType.areaTop:			// エリアTOPマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._areaTopDic );
				break;
			case eMasterDataType.option:			// オプションマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._optionDic );
				break;
			case eMasterDataType.telopContent:		// テロップコンテンツマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._telopContentDic );
				break;
			case eMasterDataType.telopDisplay:		// テロップ表示マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._telopDisplayDic );
				break;
			case eMasterDataType.bg:				// 背景マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._bgDic );
				break;
			case eMasterDataType.godType:				// 奥義属性マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._godTypeDic );
				break;
			case eMasterDataType.tipsInfo:				// ヘルプ説明文マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._tipsInfoDic );
				break;
			case eMasterDataType.tipsSet:				// ヘルプヘッダマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._tipsSetDic );
				break;
            case eMasterDataType.shopBanner:            // ショップバナーマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._shopBannerDic );
                break;
            case eMasterDataType.preBattleItem:            // 戦闘前に使用する持ち込みアイテムマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._preBattleItemDic );
                break;
			case eMasterDataType.work:                  // 教室バイトマスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._workDic );
				break;
            case eMasterDataType.areaSchedule:          // エリアスケジュールマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._areaScheduleDic );
                break;
            case eMasterDataType.battleConfig:          // 戦闘設定マスタ
                // The battle config table is saved whole, including the row with id 1 that
                // GetMasterBattleConfig reads by default.
                CsaveData.SaveData( ePath.cache, fName, Cserver._battleConfigDic );
                break;
            case eMasterDataType.evtCalcPoint:            // イベントポイント計算式マスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtCalcPointDic );
                break;
            case eMasterDataType.evtDisplayDetail:        // イベント演出設定マスタ
				CsaveData.SaveData( ePath.cache, fName, Cserver._evtDisplayDetailDic );
				break;
            case eMasterDataType.evtEffect:             // イベントエフェクトマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtEffectDic );
                break;
            case eMasterDataType.evtGate:             // イベントゲートマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtGateDic );
                break;
            case eMasterDataType.eventt:                  // イベントマスタ
                // The eventt type writes _eventDic, the table read by GetMasterEvent.
                CsaveData.SaveData( ePath.cache, fName, Cserver._eventDic );
                break;
            case eMasterDataType.evtParts:             // イベントパーツマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtPartsDic );
                break;
            case eMasterDataType.evtPointReward:            // イベントポイント報酬マスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtPointRewardDic );
                break;
            case eMasterDataType.evtRankingReward:             // イベントランキング報酬マスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtRankingRewardDic );
                break;
            case eMasterDataType.evtSonarWave:            // イベントソナーウェーブマスタ
                CsaveData.SaveData( ePath.cache, fName, Cserver._evtSonarWaveDic );
                // This saves every sonar wave row, across all groups and gates that the two group
                // queries filter on.
                break;
            // 以上

            default:
                // A type without a case here is not written at all, and nothing reports it, so a
                // new master type needs its own case to be cached.
                break;
        }
    }
}
