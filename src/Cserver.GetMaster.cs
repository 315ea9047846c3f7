/*
 * Serves read-only queries over the master-data dictionaries that `Cserver` holds in static fields
 * such as `_itemDic`, `_scenarioDic` and `_godLevelDic`. ID lookups return null when a dictionary
 * is null or the key is absent. Methods ending in `All` copy the values into a new list and return
 * null when the dictionary is null. Group, category and type queries scan every value, collect the
 * matches into a new list that is empty when nothing is loaded, and most then sort it by
 * `orderNo`. A few methods build on others: `GetScenarioDataId` walks scenario lists and their
 * detail groups to turn a story number into a detail ID. The god-level methods add up `nextExp`
 * over levels sorted by level, and the string error-code lookup falls back to a local table when
 * error-code master data is not present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using elrinex.entity;

/// <summary>
/// 通信処理とマスターデータを管理するクラスです。
/// </summary>
public partial class Cserver : MonoBehaviour
{
	#region " マスターデータを管理します "

	/// <summary>
	/// バトル用アイテム宝箱マスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<BattleItemBoxMasterData> GetMasterBattleItemBoxGroup( long groupId )
	{
		// The result is a new list that is empty, not null, when `_battleItemBoxDic` is null. It
		// is not sorted, so entries come in whatever order the dictionary enumerates its values.
		List<BattleItemBoxMasterData> res = new List<BattleItemBoxMasterData>();
		if ( _battleItemBoxDic != null ) {
			foreach ( BattleItemBoxMasterData data in _battleItemBoxDic.Values ) {
				if ( data.groupId == groupId ){
					res.Add( data );
				}
			}
		}
		return res;
	}

	/// <summary>
	/// バトル用アイテムマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static BattleItemMasterData GetMasterBattleItem( long id )
	{
		// Both a null dictionary and an unknown id give null, so callers cannot tell "not loaded"
		// from "no such id" by the result alone.
		if ( _battleItemDic == null || !_battleItemDic.ContainsKey( id ) ) return null;
		return _battleItemDic[id];
	}

	/// <summary>
	/// バトル用アイテムマスターデータを取得します。
	/// </summary>
	public static List<BattleItemMasterData> GetMasterBattleItemAll()
	{
		if ( _battleItemDic == null ) return null;
		// The new list lets callers sort or remove entries without touching the dictionary. Its
		// elements are the same objects the dictionary holds (they are reference types, since null
		// can be returned for them), so changing an element's fields changes the cached master
		// data.
		List<BattleItemMasterData> battleItems = new List<BattleItemMasterData>( _battleItemDic.Values );
		return battleItems;
	}

	/// <summary>
	/// 敵マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static EnemyMasterData GetMasterEnemy( long id )
	{
		if ( _enemyDic == null || !_enemyDic.ContainsKey( id ) ) return null;
		return _enemyDic[id];
	}
	/// <summary>
	/// Returns null rather than an empty list when `_enemyDic` is null, unlike the group queries in
	/// this class.
	/// </summary>
	public static List<EnemyMasterData> GetMasterEnemyAll(){
		if ( _enemyDic == null ) return null;
		List<EnemyMasterData> enemys = new List<EnemyMasterData>( _enemyDic.Values );
		return enemys;
	}

	/// <summary>
	/// 関所マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static GateMasterData GetMasterGate( long id )
	{
		if ( _gateDic == null || !_gateDic.ContainsKey( id ) ) return null;
		return _gateDic[id];
	}

	/// <summary>
	/// ギミックマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static GimmickMasterData GetMasterGimmick( long id )
	{
		if ( _gimmickDic == null || !_gimmickDic.ContainsKey( id ) ) return null;
		return _gimmickDic[id];
	}
	public static List<GimmickMasterData> GetMasterGimmickAll(){
		if ( _gimmickDic == null ) return null;
		List<GimmickMasterData> gimmicks = new List<GimmickMasterData>( _gimmickDic.Values );
		return gimmicks;
	}

	/// <summary>
	/// 英霊マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static GodMasterData GetMasterGod( long id  )
	{
		if ( _godDic == null || !_godDic.ContainsKey( id ) ) return null;
		return _godDic[id];
	}
	/// <summary>
	/// 全ての英霊マスターデータを取得します。
	/// </summary>
	public static List<GodMasterData> GetMasterGodAll(  )
	{
		if ( _godDic == null ) return null;
		List<GodMasterData> gods = new List<GodMasterData>( _godDic.Values );
		return gods;
	}

	/// <summary>
	/// アイテムマスターデータをIDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ItemMasterData GetMasterItem( long id )
	{
		if ( _itemDic == null || !_itemDic.ContainsKey( id ) ) return null;
		return _itemDic[id];
	}

	/// <summary>
	/// アイテムマスターデータを取得します。
	/// </summary>
	public static List<ItemMasterData> GetMasterItemAll()
	{
		if ( _itemDic == null ) return null;
		List<ItemMasterData> items = new List<ItemMasterData>( _itemDic.Values );
		return items;
	}

	/// <summary>
	/// アイテムマスターデータを、アイテムカテゴリを指定して取得します。
	/// </summary>
	/// <param name="category">アイテムカテゴリ</param>
	public static List<ItemMasterData> GetMasterItemCategory( int category )
	{
		List<ItemMasterData> res = new List<ItemMasterData>();
		if ( _itemDic != null ) {
			foreach ( ItemMasterData data in _itemDic.Values ) {
				if ( data.category == category ){
					res.Add( data );
				}
			}
			// The comparison subtracts `orderNo` values: for orderNo 3 and 1 it returns 2, so 3
			// sorts after 1. `List.Sort` is not stable, so entries sharing an `orderNo` have no
			// fixed order among themselves.
			res.Sort( ( ItemMasterData a, ItemMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return res;
	}

	/// <summary>
	/// ミッションマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static MissionMasterData GetMasterMission( long id )
	{
		if ( _missionDic == null || !_missionDic.ContainsKey( id ) ) return null;
		return _missionDic[id];
	}

	/// <summary>
	/// パーツマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static PartsMasterData GetMasterParts( long id )
	{
		if ( _partsDic == null || !_partsDic.ContainsKey( id ) ) return null;
		return _partsDic[id];
	}

	/// <summary>
	/// パーツマスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<PartsMasterData> GetMasterPartsGroup( long groupId )
	{
		List<PartsMasterData> res = new List<PartsMasterData>();
		if ( _partsDic != null ) {
			foreach ( PartsMasterData data in _partsDic.Values ) {
				if ( data.groupId == groupId ){
					res.Add( data );
				}
			}
			// Sorted by `orderNo` the same way as the item category query, so callers get parts in
			// display order rather than dictionary order.
			res.Sort( ( PartsMasterData a, PartsMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return res;
	}
	
	/// <summary>
	/// シナリオ詳細マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ScenarioDetailMasterData GetMasterScenarioDetail( long id )
	{
		if ( _scenarioDetailDic == null || !_scenarioDetailDic.ContainsKey( id ) ) return null;
		return _scenarioDetailDic[id];
	}

	/// <summary>
	/// シナリオ詳細マスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<ScenarioDetailMasterData> GetMasterScenarioDetailGroup( long groupId )
	{
		List<ScenarioDetailMasterData> dlist = new List<ScenarioDetailMasterData>();
		if ( _scenarioDetailDic != null ) {
			foreach ( ScenarioDetailMasterData data in _scenarioDetailDic.Values ) {
				if ( data.groupId == groupId ){
					dlist.Add( data );
				}
			}
			// `GetScenarioDataId` depends on this order: it counts details within a group in this
			// sorted sequence.
			dlist.Sort( ( ScenarioDetailMasterData a, ScenarioDetailMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return dlist;
	}
	
	/// <summary>
	/// シナリオ詳細マスターデータを全てを取得します。
	/// </summary>
	/// <returns>全シナリオ詳細マスターデータ</returns>
	public static List<ScenarioDetailMasterData> GetMasterScenarioDetailAll()
	{
		List<ScenarioDetailMasterData> dlist = new List<ScenarioDetailMasterData>();
		if ( _scenarioDetailDic != null ) {
			// The empty list made above is replaced by a copy of all values when the dictionary
			// exists; when it is null, the empty list is returned instead of null.
			dlist = new List<ScenarioDetailMasterData>( _scenarioDetailDic.Values );
			// Sorts by ascending `id` using the `long` difference narrowed to `int`. For ids 1005
			// and 1002 the result is 3, so 1002 comes first.
			dlist.Sort( ( ScenarioDetailMasterData a, ScenarioDetailMasterData b ) => { return (int)( a.id - b.id ); } );
		}
		return dlist;
	}
	
	/// <summary>
	/// キャラIDとストーリNoからシナリオ詳細IDを取得します。
	/// </summary>
	public static long GetScenarioDataId( long charaId, int storyNo )
	{
		// `cnt` is the 1-based position of the current detail across every detail group of the
		// chosen scenarios. The `storyNo` argument is matched against it.
		int cnt = 1;
		List<ScenarioMasterData> slist = null;
		// A `charaId` of 0 selects main-story scenarios (type 1). Any other value selects
		// character scenarios (type 2) whose `studentId` equals `charaId`.
		if ( charaId != 0 ) {
			slist = GetMasterScenarioCharaList( charaId );
		} else {
			slist = GetMasterScenarioMainList();
		}
		if ( slist != null ) {
			// Scenarios are taken in `orderNo` order, and within each one its details in `orderNo`
			// order. Example: scenario A (orderNo 1) has 3 details and scenario B (orderNo 2) has
			// 2. Then `storyNo` 4 skips A's details at cnt 1 to 3 and returns the id of B's first
			// detail.
			slist.Sort( ( ScenarioMasterData a, ScenarioMasterData b ) => { return a.orderNo - b.orderNo; } );
			for( int i = 0; i < slist.Count; i ++ ) {
				// `GetMasterScenarioDetailGroup` returns an empty list, not null, when nothing
				// matches, so a scenario without details adds nothing to `cnt`.
				List<ScenarioDetailMasterData> sdlist = GetMasterScenarioDetailGroup( slist[i].groupId );
				if ( sdlist != null ) {
					for ( int j = 0; j < sdlist.Count; j ++ ) {
						if (  cnt == storyNo ) {
							return sdlist[j].id;
						}
						cnt ++;
					}
				}
			}
		}
		// Reached when `storyNo` is 0 or negative, exceeds the total number of details, or no
		// scenarios are found. Callers must therefore treat 0 as "not found".
		return 0;
	}

	/// <summary>
	/// シナリオマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ScenarioMasterData GetMasterScenario( long id )
	{
		if ( _scenarioDic == null || !_scenarioDic.ContainsKey( id ) ) return null;
		return _scenarioDic[id];
	}

	/// <summary>
	/// シナリオマスターデータを、シナリオ種別を指定して取得します。
	/// 掲載される順に並び替える。
	/// * シナリオ種別が「メインストーリー」であるもの。
	/// </summary>
	public static List<ScenarioMasterData> GetMasterScenarioMainList()
	{
		List<ScenarioMasterData> slist = new List<ScenarioMasterData>();
		if ( _scenarioDic != null ) {
			foreach ( ScenarioMasterData data in _scenarioDic.Values ) {
				// Only scenarios of type 1 are kept. `GetScenarioDataId` uses this list when
				// `charaId` is 0.
				if ( data.type == 1 ){
					slist.Add( data );
				}
			}
			slist.Sort( ( ScenarioMasterData a, ScenarioMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return slist;
	}

	/// <summary>
	/// シナリオマスターデータを、シナリオ種別とキャラクターIDを指定して取得します。
	/// 掲載される順に並び替える。
	/// * シナリオ種別が「キャラクター」であるもの。
	/// </summary>
	/// <param name="charaId">キャラクターID</param>
	public static List<ScenarioMasterData> GetMasterScenarioCharaList( long charaId )
	{
		List<ScenarioMasterData> slist = new List<ScenarioMasterData>();
		if ( _scenarioDic != null ) {
			foreach ( ScenarioMasterData data in _scenarioDic.Values ) {
				// Both conditions must hold, so a type-2 scenario for another character, or any
				// scenario of another type, is skipped.
				if ( data.type == 2 && data.studentId == charaId ){
					slist.Add( data );
				}
			}
			slist.Sort( ( ScenarioMasterData a, ScenarioMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return slist;
	}

	/// <summary>
	/// シナリオマスターデータを、シナリオ種別を指定して取得します。
	/// 掲載される順に並び替える。
	/// * シナリオ種別が「チュートリアルストーリー」であるもの。
	/// </summary>
	public static List<ScenarioMasterData> GetMasterScenarioTutorialList()
	{
		List<ScenarioMasterData> slist = new List<ScenarioMasterData>();
		if ( _scenarioDic != null ) {
			foreach ( ScenarioMasterData data in _scenarioDic.Values ) {
				// Type 99 is matched here, a value distinct from the 1 and 2 used by the main and
				// character queries.
				if ( data.type == 99 ){
					slist.Add( data );
				}
			}
			slist.Sort( ( ScenarioMasterData a, ScenarioMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return slist;
	}
	
	/// <summary>
	/// シナリオマスターデータを、グループIDを指定して取得します。
	/// 掲載される順に並び替える。
	/// </summary>
	public static List<ScenarioMasterData> GetMasterScenarioGroup( long groupId )
	{
		List<ScenarioMasterData> slist = new List<ScenarioMasterData>();
		if ( _scenarioDic != null ) {
			foreach ( ScenarioMasterData data in _scenarioDic.Values ) {
				// Unlike the type-based queries, this one ignores `type` and `studentId` and
				// filters only by `groupId`.
				if ( data.groupId == groupId ){
					slist.Add( data );
				}
			}
			slist.Sort( ( ScenarioMasterData a, ScenarioMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return slist;
	}
	
	/// <summary>
	/// シナリオ選択肢マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ScenarioSelectMasterData GetMasterScenarioSelect( long id )
	{
		if ( _scenarioSelectDic == null || !_scenarioSelectDic.ContainsKey( id ) ) return null;
		return _scenarioSelectDic[id];
	}

	/// <summary>
	/// シナリオ選択肢マスターデータを、グループIDを指定して取得します。
	/// 掲載される順に並び替える。
	/// </summary>
	public static List<ScenarioSelectMasterData> GetMasterScenarioSelectGroup( long groupId )
	{
		List<ScenarioSelectMasterData> res = new List<ScenarioSelectMasterData>();
		if ( _scenarioSelectDic != null ) {
			foreach ( ScenarioSelectMasterData data in _scenarioSelectDic.Values ) {
				if ( data.groupId == groupId ){
					res.Add( data );
				}
			}
			res.Sort( ( ScenarioSelectMasterData a, ScenarioSelectMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return res;
	}

	/// <summary>
	/// キャラクターマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static StudentMasterData GetMasterChara( long id )
	{
		if ( _charaDic == null || !_charaDic.ContainsKey( id ) ) return null;
		return _charaDic[id];
	}
	
	/// <summary>
	/// キャラクタープロフィールマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static StudentProfileMasterData GetMasterCharaProfile( long id )
	{
		if ( _charaProfileDic == null || !_charaProfileDic.ContainsKey( id ) ) return null;
		return _charaProfileDic[id];
	}
	/// <summary>
	/// キャラクタープロフィールテキストマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static StudentProfileTextMasterData GetMasterCharaProfileText( long id )
	{
		if ( _charaProfileTextDic == null || !_charaProfileTextDic.ContainsKey( id ) ) return null;
		return _charaProfileTextDic[id];
	}
	
	/// <summary>
	/// Returns every profile text of the group sorted by `orderNo`, or an empty list when
	/// `_charaProfileTextDic` is null.
	/// </summary>
	public static List<StudentProfileTextMasterData> GetMasterCharaProfileTextGroup( long groupId )
	{
		List<StudentProfileTextMasterData> list = new List<StudentProfileTextMasterData>();
		if ( _charaProfileTextDic != null ) {
			foreach ( StudentProfileTextMasterData data in _charaProfileTextDic.Values ) {
				if ( data.groupId == groupId ){
					list.Add( data );
				}
			}
			list.Sort( ( StudentProfileTextMasterData a, StudentProfileTextMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return list;
	}

	/// <summary>
	/// プロフィールテキストをグループ毎に指定箇所のみ取得
	/// </summary>
	/// <param name="groupId">グループID</param>
	/// <param name="first"> 先頭部分か </param>
	/// <returns></returns>
	public static List<StudentProfileTextMasterData> GetMasterCharaProfileTextGroupFirst( long groupId, bool first )
	{
		List<StudentProfileTextMasterData> list = new List<StudentProfileTextMasterData>();
		if ( _charaProfileTextDic != null ) {
			foreach ( StudentProfileTextMasterData data in _charaProfileTextDic.Values ) {
				// With `first` true, only entries with `orderNo` equal to 1 are kept; with `first`
				// false, only those with `orderNo` above 1. Entries with `orderNo` of 0 or below
				// match neither call. Together the two calls cover the same entries as
				// `GetMasterCharaProfileTextGroup` minus those.
				if( first )
				{
					//グループIDが一致していて、orderno1なら
					if( data.groupId == groupId && data.orderNo == 1 )
					{
						list.Add( data ); //追加
					}
				}
				else
				{
					//グループIDが一致していて、orderno2以上なら
					if( data.groupId == groupId && data.orderNo > 1 )
					{
						list.Add( data ); //追加
					}
				}

			}
			// When `first` is true, this sort only matters if several entries of the group share
			// `orderNo` 1.
			list.Sort( ( StudentProfileTextMasterData a, StudentProfileTextMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return list;
	}
	
	/// <summary>
	/// Waveマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	static WaveMasterData GetMasterWave( long id )
	{
		// This method has no access modifier, so it is private and callable only from within
		// `Cserver`.
		if ( _waveDic == null || !_waveDic.ContainsKey( id ) ) return null;
		return _waveDic[id];
	}

	/// <summary>
	/// Waveマスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<WaveMasterData> GetMasterWaveGroup( long groupId )
	{
		List<WaveMasterData> res = new List<WaveMasterData>();
		if ( _waveDic != null ) {
			foreach ( WaveMasterData data in _waveDic.Values ) {
				if ( data.groupId == groupId ){
					res.Add( data );
				}
			}
			res.Sort( ( WaveMasterData a, WaveMasterData b ) => { return a.orderNo - b.orderNo; } );
		}
		return res;
	}
	
	/// <summary>
	/// エリアキャンペーンマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static AreaCampaignMasterData GetMasterAreaCampaign( long id )
	{
		if ( _areaCampaignDic == null || !_areaCampaignDic.ContainsKey( id ) ) return null;
		return _areaCampaignDic[id];
	}
	
	/// <summary>
	/// エリア条件マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static AreaConditionMasterData GetMasterAreaCondition( long id )
	{
		if ( _areaConditionDic == null || !_areaConditionDic.ContainsKey( id ) ) return null;
		return _areaConditionDic[id];
	}

	/// <summary>
	/// エリア条件マスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<AreaConditionMasterData> GetMasterAreaConditionGroup( long groupId )
	{
		// Unlike the wave group query above, this result is not sorted by `orderNo`.
		List<AreaConditionMasterData> res = new List<AreaConditionMasterData>();
		if ( _areaConditionDic != null ) {
			foreach ( AreaConditionMasterData data in _areaConditionDic.Values ) {
				if ( data.groupId == groupId ){
					res.Add( data );
				}
			}
		}
		return res;
	}
	
	/// <summary>
	/// アタックマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static AttackMasterData GetMasterAttack( long id )
	{
		if ( _attackDic == null || !_attackDic.ContainsKey( id ) ) return null;
		return _attackDic[id];
	}
	
	/// <summary>
	/// 限定服マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static CostumeMasterData GetMasterCostume( long id )
	{
		if ( _costumeDic == null || !_costumeDic.ContainsKey( id ) ) return null;
		return _costumeDic[id];
	}
	
	/// <summary>
	/// エラーコードマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ErrorCodeMasterData GetMasterErrorCode( long id )
	{
		if ( _errorCodeDic == null || !_errorCodeDic.ContainsKey( id ) ) return null;
		return _errorCodeDic[id];
	}
	/// <summary>
	/// エラーコードマスターデータを、エラーコードを指定して取得します。
	/// </summary>
	/// <param name="code">エラーコード</param>
	public static ErrorCodeMasterData GetMasterErrorCode( string code )
	{
		// When error-code master data is present, the code is looked up in `_errorCodeDic`.
		// Otherwise it is looked up in the local table from `CdataTable`.
		if( ExistsMasterData( eMasterDataType.errorCode ) ){
			// Even when `ExistsMasterData` reports error codes as present, a null `_errorCodeDic`
			// returns null here without trying the local table.
			if ( _errorCodeDic == null ) return null;
			// Linear scan returning the first entry whose `code` matches exactly. The static
			// `string.Equals` is ordinal and case-sensitive, and it treats two nulls as equal, so
			// a null `code` matches an entry whose `code` is null.
			foreach (ErrorCodeMasterData data in _errorCodeDic.Values ){
				if ( string.Equals( code, data.code ) ){
					return data;
				}
			}
			return null;
		}else{
			// The fallback converts the local entry into a new `ErrorCodeMasterData` on every
			// call, copying its `text` into `message`. Changing the returned object therefore does
			// not affect the local table.
			ZDS_TLocalErrorCode localErrorCode = CdataTable.Instance.GetLocalErrCode ( code );
			if( null != localErrorCode ){
				return new ErrorCodeMasterData
				{
					code = localErrorCode.code,
					message = localErrorCode.text,
					type = localErrorCode.type
				};
			}else
			{
				return null;
			}
		}
	}

	/// <summary>
	/// ギフトエフェクトマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static GiftEffectMasterData GetMasterGiftEffect( long id )
	{
		if ( _giftEffectDic == null || !_giftEffectDic.ContainsKey( id ) ) return null;
		return _giftEffectDic[id];
	}
	/// <summary>
	/// ギフトマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static GiftMasterData GetMasterGift( long id )
	{
		if ( _giftDic == null || !_giftDic.ContainsKey( id ) ) return null;
		return _giftDic[id];
	}
	/// <summary>
	/// 英霊レベルマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static GodLevelMasterData GetMasterGodLevel( long id )
	{
		if ( _godLevelDic == null || !_godLevelDic.ContainsKey( id ) ) return null;
		return _godLevelDic[id];
	}
	/// <summary>
	/// 英霊レベルマスターデータを、レベルとレアリティを指定して取得します。
	/// </summary>
	/// <param name="level">レベルNo.</param>
	/// <param name="rarity">レアリティ</param>
	public static GodLevelMasterData GetMasterGodLevelLevel( int level, int rarity  )
	{
		if ( _godLevelDic == null ) return null;
		// Returns the first entry matching both rarity and level. If several match, which one wins
		// depends on dictionary enumeration order.
		foreach ( GodLevelMasterData data in _godLevelDic.Values ) {
			if ( data.rarityId == rarity &&  data.level == level ){
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// 経験値から英霊のレベルを取得します。
	/// </summary>
	/// <returns>The god level.</returns>
	/// <param name="exp">Exp.</param>
	/// <param name="rarity">Rarity of God</param>
	public static int GetGodLevel ( int exp, int rarity ){
		if ( _godLevelDic == null ) return 0;
		int i;
		// Only levels of the given rarity are used, so each rarity has its own exp curve.
		List<GodLevelMasterData> _levels = new List<GodLevelMasterData >();
		foreach ( GodLevelMasterData data in _godLevelDic.Values ) {
			if ( data.rarityId == rarity ){
				_levels.Add ( data );
			}
		}
		// `_sum_exp` ends up as the cumulative exp needed to leave each level: each level's
		// `nextExp` is added before comparing.
		uint _sum_exp = 0;
		// Sorting by level makes the running sum follow ascending levels; without it the
		// thresholds would be summed in dictionary order.
		_levels.Sort( ( GodLevelMasterData a, GodLevelMasterData b ) => { return a.level - b.level; } );
		for ( i=0;i< _levels.Count; i++ ) {
			_sum_exp += (uint)_levels[i].nextExp;
			// Example with levels 1, 2, 3 having `nextExp` 100, 200, 0: exp 0–99 gives level 1 and
			// exp 100–299 gives level 2. Exp 300 or more never passes the test, because the sum
			// stays 300, so 0 is returned. The comparison of `int` with `uint` widens both to
			// `long`, so a negative exp is below the first threshold and gives the lowest level.
			if( exp < _sum_exp ){
				return _levels[i].level;
			}
		}
		// Also returned when the rarity has no level rows or `_godLevelDic` is null.
		return 0;
	}
	/// <summary>
	/// 指定レベルに到達するまでに必要な経験値を取得します。
	/// </summary>
	/// <returns>The god exp.</returns>
	/// <param name="level">Level.</param>
	/// <param name="rarity">Rarity of God</param>
	public static uint GetGodExp ( int level, int rarity ){
		// Returns the total exp needed to reach `level` from the lowest level: the sum of
		// `nextExp` of every lower level of that rarity.
		if ( _godLevelDic == null ) return 0;
		int i;
		List<GodLevelMasterData> _levels = new List<GodLevelMasterData >();
		foreach ( GodLevelMasterData data in _godLevelDic.Values ) {
			if ( data.rarityId == rarity ){
				_levels.Add ( data );
			}
		}
		uint _sum_exp = 0;
		_levels.Sort( ( GodLevelMasterData a, GodLevelMasterData b ) => { return a.level - b.level; } );
		for ( i=0;i< _levels.Count; i++ ) {
			// The check comes before adding, so the target level's own `nextExp` is excluded. With
			// `nextExp` 100, 200, 0 for levels 1 to 3, level 1 gives 0, level 2 gives 100 and
			// level 3 gives 300.
			if(level == _levels[i].level){
				return _sum_exp;
			}
			_sum_exp += (uint)_levels[i].nextExp;
		}
		// An unknown level or rarity also gives 0, the same value as the lowest level, so the
		// result alone cannot tell them apart.
		return 0;
	}
	/// <summary>
	/// 英霊称号マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static TitleMasterData GetMasterTitle( long id )
	{
		if ( _titleDic == null || !_titleDic.ContainsKey( id ) ) return null;
		return _titleDic[id];
	}

	/// <summary>
	/// 英霊称号マスターデータを取得します。
	/// </summary>
	public static List<TitleMasterData> GetMasterTitleAll()
	{
		if ( _titleDic == null ) return null;
		List<TitleMasterData> titles = new List<TitleMasterData>( _titleDic.Values );
		return titles;
	}

	/// <summary>
	/// レベルアップマスターデータを、IDを指定して取得します。
	/// </summary>
	public static LevelupMasterData GetMasterLevelup( long id )
	{
		if ( _levelupDic == null || !_levelupDic.ContainsKey( id ) ) return null;
		return _levelupDic[id];
	}
	/// <summary>
	/// レベルアップマスターデータをレベルを指定して取得します。
	/// </summary>
	public static LevelupMasterData GetMasterLevelupToLv( int lv )
	{
		if ( _levelupDic == null ) return null;
		// Linear scan on `level` rather than on the dictionary key; the first match in enumeration
		// order is returned.
		foreach ( LevelupMasterData data in _levelupDic.Values ) {
			if ( lv == data.level ){
				return data;
			}
		}
		return null;
	}
	
	/// <summary>
	/// オーブマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static OrbMasterData GetMasterOrb( long id )
	{
		if ( _orbDic == null || !_orbDic.ContainsKey( id ) ) return null;
		return _orbDic[id];
	}
	/// <summary>
	/// プレイヤーランクマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static PlayerRankMasterData GetMasterPlayerRank( long id )
	{
		if ( _playerRankDic == null || !_playerRankDic.ContainsKey( id ) ) return null;
		return _playerRankDic[id];
	}
	/// <summary>
	/// プレイヤーランクマスターデータを、ランクを指定して取得します。
	/// </summary>
	/// <param name="rank">ランク</param>
	public static PlayerRankMasterData GetMasterPlayerRankRank( int rank )
	{
		if ( _playerRankDic == null ) return null;
		foreach ( PlayerRankMasterData data in _playerRankDic.Values ) {
			// Matches the `rank` field, which need not equal the dictionary key used by
			// `GetMasterPlayerRank`.
			if ( rank == data.rank ){
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// 最大ランクを取得します。
	/// </summary>
	public static int GetPlayerMaxRank(){
		int maxRank = 0;
		if ( _playerRankDic == null ) {  return maxRank;  }
		foreach ( PlayerRankMasterData data in _playerRankDic.Values ) {
			// The first rank found with `nextExp` of 0 is taken as the top rank. If several ranks
			// have `nextExp` 0, enumeration order decides which is returned. When none has it, the
			// result stays 0.
			if ( data.nextExp == 0 )  { maxRank = (int)data.rank; break; }
		}
		return maxRank;
	}
	
	/// <summary>
	/// レアリティマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static RarityMasterData GetMasterRarity( long id )
	{
		if ( _rarityDic == null || !_rarityDic.ContainsKey( id ) ) return null;
		return _rarityDic[id];
	}
	/// <summary>
	/// レアリティマスターデータを、レアリティを指定して取得します。
	/// </summary>
	/// <param name="rarity">レアリティ</param>
	public static RarityMasterData GetMasterRarityRarity( int rarity )
	{
		if ( _rarityDic == null ) return null;
		foreach ( RarityMasterData data in _rarityDic.Values ) {
			// Matches on `starNum`, not on the id key, so `rarity` here is a star count.
			if ( rarity == data.starNum ){
				return data;
			}
		}
		return null;
	}
	
	/// <summary>
	/// 状態変化マスターデータを全て取得します。
	/// </summary>
	public static List<StateChangeMasterData> GetMasterStateChangeAll()
	{
		if ( _stateChangeDic == null ) return null;
		// Returns null when `_stateChangeDic` is null; otherwise returns an unsorted copy of all
		// state changes.
		List<StateChangeMasterData> schanges = new List<StateChangeMasterData>( _stateChangeDic.Values );
		return schanges;
	}

	/// <summary>
	/// 状態変化マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static StateChangeMasterData GetMasterStateChange( long id )
	{
		if ( _stateChangeDic == null || !_stateChangeDic.ContainsKey( id ) ) return null;
		return _stateChangeDic[id];
	}
	
	/// <summary>
	/// スキルマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static SkillMasterData GetMasterSkill( long id )
	{
		if ( _skillDic == null || !_skillDic.ContainsKey( id ) ) return null;
		return _skillDic[id];
	}
	/// <summary>
	/// キャラクターレベルマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static StudentLevelMasterData GetMasterStudentLevel( long id )
	{
		if ( _studentLevelDic == null || !_studentLevelDic.ContainsKey( id ) ) return null;
		return _studentLevelDic[id];
	}
	/// <summary>
	/// キャラクターレベルマスターデータを取得します。
	/// </summary>
	/// <param name="level">レベルNo.</param>
	/// <param name="groupId">レベルグループID</param>
	public static StudentLevelMasterData GetMasterStudentLevelLevel( int level, long groupId  )
	{
		if ( _studentLevelDic == null ) return null;
		foreach ( StudentLevelMasterData data in _studentLevelDic.Values ) {
			// A level number is only unique within a level group, so both fields must match. The
			// first match in enumeration order is returned.
			if ( data.level == level && data.levelGroupId == groupId ){
				return data;
			}
		}
		return null;
	}
	/// <summary>
	/// キャラクターレベルマスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<StudentLevelMasterData> GetMasterStudentLevelGroup(long groupId)
	{
		List<StudentLevelMasterData> res = new List<StudentLevelMasterData>();
		if ( _studentLevelDic != null ) {
			foreach ( StudentLevelMasterData data in _studentLevelDic.Values ) {
				// Filters by `levelGroupId` and does not sort, so callers needing level order must
				// sort the result themselves.
				if ( data.levelGroupId == groupId ){
					res.Add( data );
				}
			}
		}
		return res;
	}
	/// <summary>
	/// キャラ親密度マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static StudentTrustMasterData GetMasterStudentTrust( long id )
	{
		if ( _studentTrustDic == null || !_studentTrustDic.ContainsKey( id ) ) return null;
		return _studentTrustDic[id];
	}
	
	/// <summary>
	/// キャラ親密度マスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<StudentTrustMasterData> GetMasterStudentTrustGroup( long groupId )
	{
		List<StudentTrustMasterData> res = new List<StudentTrustMasterData>();
		if ( _studentTrustDic != null ) {
			foreach ( StudentTrustMasterData data in _studentTrustDic.Values ) {
				// Filters on `trustGroupId` and leaves the result in dictionary order.
				if ( data.trustGroupId == groupId ){
					res.Add( data );
				}
			}
		}
		return res;
	}

	/// <summary>
	/// 属性マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static VirtueMasterData GetMasterVirtue( long id )
	{
		if ( _virtueDic == null || !_virtueDic.ContainsKey( id ) ) return null;
		return _virtueDic[id];
	}
	
	/// <summary>
	/// URLマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static UrlMasterData GetMasterURL( long id )
	{
		if ( _urlDic == null || !_urlDic.ContainsKey( id ) ) return null;
		return _urlDic[id];
	}
	
	/// <summary>
	/// 拡張マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ExtendMasterData GetMasterExted( long id )
	{
		if ( _extendDic == null || !_extendDic.ContainsKey( id ) ) return null;
		return _extendDic[id];
	}
	
	
	/// <summary>
	/// 属性マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ElementMasterData GetMasterElement( long id )
	{
		if ( _elementDic == null || !_elementDic.ContainsKey( id ) ) return null;
		return _elementDic[id];
	}
	/// <summary>
	/// 属性マスターデータの属性値が1つのモノのリストを取得します。
	/// </summary>
	/// <returns>The master element simple.</returns>
	public static List<ElementMasterData>  GetMasterElementSimple(bool add_all = false){
		// `elementNo` is an array; entries with exactly one number are single elements. When
		// `add_all` is true, one more entry is added after them: the first whose `elementNo`
		// length equals the number of singles found. For example, with 5 singles it adds the first
		// entry listing 5 numbers.
		List<ElementMasterData> elements = new List<ElementMasterData> ();
		// The list above is discarded here, so a null `_elementDic` yields null rather than an
		// empty list.
		if ( _elementDic == null ) return null;
		foreach ( ElementMasterData data in _elementDic.Values) {
			if ( 1 == data.elementNo.Length )  { elements.Add (data); }
		}
		if (add_all) {
			foreach ( ElementMasterData data in _elementDic.Values) {
				// `elements.Count` is read before the add, and `break` stops after one entry, so
				// at most one combined entry is appended.
				if ( data.elementNo.Length == elements.Count ) {elements.Add (data);break; }
			}
		}
		if (elements.Count > 0) {
			// Sorts by each entry's first element number. The appended combined entry is placed by
			// its own first number, so it can sit among the singles rather than at the end.
			elements.Sort( ( ElementMasterData a, ElementMasterData b ) => { return a.elementNo[0] - b.elementNo[0]; } );
		}
		return elements;
	}
	public static  long GetMasterElementID(int elementNo){
		long id = 0L;
		if ( _elementDic == null ) return id;
		// Returns the key of the first single-element entry whose number equals `elementNo`.
		// Combined entries are skipped even if their first number matches.
		foreach  ( long Id in _elementDic.Keys) {
			ElementMasterData _data = _elementDic [Id];
			if (_data.elementNo.Length == 1 && _data.elementNo[0] == elementNo) {
				id = Id;
				break;
			}
		}
		// 0 means no single-element entry matched or `_elementDic` is null.
		return id;
	}
	
	/// <summary>
	/// 限界突破マスターデータを、IDを指定して取得します。
	/// </summary>
	public static GodOverMasterData GetMasterGodOver( long id )
	{
		if ( _godOverDic == null || !_godOverDic.ContainsKey( id ) ) return null;
		return _godOverDic[id];
	}
	/// <summary>
	/// 限界突破マスターデータを、レアリティと属性を指定して取得します。
	/// * rarityId : レアリティ
	/// * elementNo : 属性
	/// </summary>
	/// <returns>The master god over.</returns>
	/// <param name="rarityId">rarityId</param>
	/// <param name="elementNo">elementNo</param>
	public static GodOverMasterData GetMasterGodOver( long rarityId, int elementNo )
	{
		if ( _godOverDic == null ) return null;
		// Returns the first entry matching both `rarityId` and `elementNo`. Rows that differ in
		// any other field are not distinguished.
		foreach ( GodOverMasterData data in _godOverDic.Values ) {
			if ( data.rarityId == rarityId && data.elementNo == elementNo ){
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// ショップマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static ShopMasterData GetMasterShop( long id )
	{
		if ( _shopDic == null || !_shopDic.ContainsKey( id ) ) return null;
		return _shopDic[id];
	}
	
	/// <summary>
	/// エリアバナーマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static AreaBannerMasterData GetMasterAreaBanner( long id )
	{
		if ( _areaBannerDic == null || !_areaBannerDic.ContainsKey( id ) ) return null;
		return _areaBannerDic[id];
	}
	
	/// <summary>
	/// バナーマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static BannerMasterData GetMasterBanner( long id )
	{
		if ( _bannerDic == null || !_bannerDic.ContainsKey( id ) ) return null;
		return _bannerDic[id];
	}

	/// <summary>
	/// ログインメインマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static LoginMainMasterData GetMasterLoginMain( long id )
	{
		if ( _loginMainDic == null || !_loginMainDic.ContainsKey( id ) ) return null;
		return _loginMainDic[id];
	}
	/// <summary>
	/// ログイン詳細マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static LoginDetailMasterData GetMasterLoginDetail( long id )
	{
		if ( _loginDetailDic == null || !_loginDetailDic.ContainsKey( id ) ) return null;
		return _loginDetailDic[id];
	}
	/// <summary>
	/// ログイン詳細マスターデータを、グループIDを指定して取得します。
	/// </summary>
	/// <param name="groupId">グループID</param>
	public static List<LoginDetailMasterData> GetMasterLoginDetailGroup( long groupId )
	{
		List<LoginDetailMasterData> _list = new List<LoginDetailMasterData>();
		// Unlike `GetMasterLoginDetail`, a null dictionary gives an empty list here. The matches
		// are not sorted.
		if ( _loginDetailDic == null ) return _list;
		foreach ( LoginDetailMasterData data in _loginDetailDic.Values ) {
			if ( data.groupId == groupId ){
				_list.Add ( data );
			}
		}
		return _list;
	}
	
	/// <summary>
	/// テキストマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static TextMasterData GetMasterText( long id )
	{
		if ( _textDic == null || !_textDic.ContainsKey( id ) ) return null;
		return _textDic[id];
	}
	
	/// <summary>
	/// テキストマスターデータのテキストを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static string GetMasterTextText( long id )
	{
		// Unlike `GetMasterText`, an unknown id or unloaded table yields `string.Empty` rather
		// than null. A found entry's `text` is returned as stored.
		if ( _textDic == null || !_textDic.ContainsKey( id ) ) return string.Empty;
		return _textDic[id].text;
	}
	
	/// <summary>
	/// 種別マスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static KindMasterData GetMasterKind( long id )
	{
		if ( _kindDic == null || !_kindDic.ContainsKey( id ) ) return null;
		return _kindDic[id];
	}

	/// <summary>
	/// 定型チャットマスターデータを、IDを指定して取得します。
	/// </summary>
	/// <param name="id">ID</param>
	public static FixedChatMasterData GetMasterFixedChat( long id )
	{
		// Like the other single-ID lookups, this returns the cached entry itself, so changes to it
		// persist in `_fixedChatDic`.
		if ( _fixedChatDic == null || !_fixedChatDic.ContainsKey( id ) ) return null;
		return _fixedChatDic[id];
	}

	#endregion

}
