/*
 * Re-sends the last recorded server request and offers small helpers over the static master-data
 * dictionaries. RequestRetry reads the shared static fields _prevReq and _prevReqParam, casts each
 * stored argument back to its parameter type by position, and calls the matching request method
 * again. Those fields must already hold a request type and an argument array whose order and boxed
 * types match the called method's signature. GetMasterDataCnt reports how many entries one
 * master-data dictionary holds, or -1 when that dictionary is null or the type has no case. Clear
 * empties one dictionary in place, and AddCheck tests a long id, rejecting only zero.
 */
using UnityEngine;

/// <summary>サーバーとの通信を行うために使用する<summary>
public partial class Cserver : MonoBehaviour {

	/// <summary>最後にリクエストした通信を再送信します<summary>
	public static void RequestRetry() {
		// Each case unpacks _prevReqParam purely by index, so the array must be at least as long
		// as the highest index the case reads, and each element must hold exactly the boxed type
		// being cast. Unboxing a boxed int with a (long) cast throws InvalidCastException, so an
		// id stored as int where long is expected fails here rather than at the first send.
		switch(_prevReq) {
			case eRequestType.masterDataIndex:
				// The single bool at index 0 is passed back unchanged, so the retry asks for the
				// index in the same mode as the first attempt.
				ReceiveMasterDataIndex((bool)_prevReqParam[0]);
				break;
			case eRequestType.masterData:
				ReceiveMasterData((eMasterDataType)_prevReqParam[0]);
				break;
			case eRequestType.setPlayerInfo:
				// Index 1 must hold a boxed System.DateTime; the retry sends the same timestamp as
				// the first attempt, not the current time.
				SendSetPlayerInfo((string)_prevReqParam[0], (System.DateTime)_prevReqParam[1]);
				break;
			case eRequestType.getPlayerInfo:
				ReceiveGetPlayerInfo();
				break;
			case eRequestType.godList:
				ReceiveGodList();
				break;
			case eRequestType.charaList:
				ReceiveCharaList();
				break;
			case eRequestType.charaProfile:
				ReceiveCharaProfile((long)_prevReqParam[0]);
				break;
			case eRequestType.deckList:
				ReceiveDeckList();
				break;
			case eRequestType.setDeck:
				// setDeck needs seven elements: an int at index 0, then six longs at indexes 1
				// through 6, all passed in that order.
				SendSetDeck((int)_prevReqParam[0], 
				             (long)_prevReqParam[1], (long)_prevReqParam[2], (long)_prevReqParam[3], (long)_prevReqParam[4], (long)_prevReqParam[5], (long)_prevReqParam[6]);
				break;
			case eRequestType.setDeckName:
				SendSetDeckName((int)_prevReqParam[0], (string)_prevReqParam[1]);
				break;
			case eRequestType.enemyList:
				ReceiveEnemyList();
				break;
			case eRequestType.areaList:
				// The three ints are passed back in their stored order, so swapping them when the
				// request is recorded would send different values with no error.
				ReceiveAreaList((int)_prevReqParam[0], (int)_prevReqParam[1], (int)_prevReqParam[2]);
				break;
			case eRequestType.itemList:
				ReceiveItemList();
				break;
			case eRequestType.useItem:
				SendUseItem((long)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.getItemQuantity:
				ReceiveGetItemQuantity((long)_prevReqParam[0]);
				break;
			case eRequestType.getUrl:
				ReceiveGetUrl();
				break;
			case eRequestType.costumeList:
				ReceiveCostumeList();
				break;
			case eRequestType.setDeckMain:
				SendSetDeckMain((int)_prevReqParam[0]);
				break;
			case eRequestType.areaStart:
				// areaStart needs eight elements: longs at 0 to 4, a long[] at 5, an int[] at 6
				// and an int at 7. The array casts are reference conversions, so the retry sends
				// whatever those same array objects contain now.
				SendAreaStart((long)_prevReqParam[0], (long)_prevReqParam[1], (long)_prevReqParam[2], (long)_prevReqParam[3], (long)_prevReqParam[4], (long[])_prevReqParam[5], (int[])_prevReqParam[6], (int)_prevReqParam[7]);
				break;
			case eRequestType.areaHelpList:
				ReceiveAreaHelpList((int)_prevReqParam[0]);
				break;
			case eRequestType.presentList:
				ReceivePresentList((int)_prevReqParam[0], (int)_prevReqParam[1], (bool)_prevReqParam[2]);
				break;
			case eRequestType.presentReceive:
				// The long[] at index 0 is reused by reference, so any edit to that array after
				// the first send changes what the retry sends.
				ReceivePresentReceive((long[])_prevReqParam[0], (int)_prevReqParam[1], (int)_prevReqParam[2], (bool)_prevReqParam[3]);
				break;
			case eRequestType.areaResult:
				// The saved LorvariaWebAreaResult object is passed back in as it was stored, so
				// anything that changed it after the first send goes out in its changed state.
				ReceiveAreaResult((LorvariaWebAreaResult)_prevReqParam[0]);
				break;
			case eRequestType.areaContinue:
				SendAreaContinue((long)_prevReqParam[0]);
				break;
			// frinedList is the enum member's actual name, and ReceiveFriendList is what it
			// triggers.
			case eRequestType.frinedList:
				ReceiveFriendList();
				break;
			case eRequestType.friendOfferList:
				ReceiveFriendOfferList();
				break;
			case eRequestType.friendOffer:
				SendFriendOffer((long)_prevReqParam[0]);
				break;
			case eRequestType.friendAccept:
				SendFriendAccept((long)_prevReqParam[0], (bool)_prevReqParam[1]);
				break;
			case eRequestType.friendDelete:
				SendFriendDelete((long)_prevReqParam[0]);
				break;
			case eRequestType.FriendSearch:
				ReceiveFriendSearch((string)_prevReqParam[0]);
				break;
			case eRequestType.friendFavorite:
				SendFriendFavorite((long)_prevReqParam[0], (bool)_prevReqParam[1]);
				break;
			// From here on the re-sent methods are named Request*, but the dispatch works the same
			// way: the stored arguments are cast back by position and the method is called again.
			case eRequestType.getPlayerStamina:
				RequestGetPlayerStamina();
				break;
			case eRequestType.setCostume:
				RequestSetCostume((long)_prevReqParam[0], (long)_prevReqParam[1]);
				break;
			case eRequestType.scenarioList:
				RequestScenarioList((int)_prevReqParam[0], (long)_prevReqParam[1]);
				break;
			case eRequestType.scenarioRead:
				// scenarioRead needs four elements, with a long[] at index 2 and an int[] at index
				// 3, both reused as the same array objects.
				RequestScenarioRead((long)_prevReqParam[0], (int)_prevReqParam[1], (long[])_prevReqParam[2], (int[])_prevReqParam[3]);
				break;
			case eRequestType.giftCostume:
				RequestGiftCostume((long)_prevReqParam[0], (long)_prevReqParam[1], (long)_prevReqParam[2], (int)_prevReqParam[3]);
				break;
			case eRequestType.titleList:
				RequestTitleList();
				break;
			case eRequestType.setTitle:
				RequestSetTitle((long)_prevReqParam[0]);
				break;
			case eRequestType.godCompStrengthen:
				RequestGodCompStrengthen((long)_prevReqParam[0], (long[])_prevReqParam[1], (int[])_prevReqParam[2]);
				break;
			case eRequestType.godCompOver:
				RequestGodCompOver((long)_prevReqParam[0], (int)_prevReqParam[1], (int)_prevReqParam[2]);
				break;
			case eRequestType.godCompEvolve:
				RequestGodCompEvolve((long)_prevReqParam[0]);
				break;
			case eRequestType.godCompAbility:
				RequestGodCompAbility((long)_prevReqParam[0], (long)_prevReqParam[1]);
				break;
			case eRequestType.godCompVirtue:
				RequestGodCompVirtue((long)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.shopList:
				RequestShopList();
				break;
			case eRequestType.shopBuy:
				RequestShopBuy((long)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.newSession:
				// A newSession retry sends no arguments, so it depends only on the state that
				// RequestNewSession itself reads.
				RequestNewSession();
				break;
			case eRequestType.charaFavorite:
				RequestSetCharaFavorite((long)_prevReqParam[0], (bool)_prevReqParam[1]);
				break;
			case eRequestType.gachaList:
				RequestGachaList((bool)_prevReqParam[0]);
				break;
			case eRequestType.gachaBuy:
				// gachaBuy needs five elements: two longs, two ints, then a bool at index 4.
				RequestGachaBuy((long)_prevReqParam[0], (long)_prevReqParam[1], (int)_prevReqParam[2], (int)_prevReqParam[3], (bool)_prevReqParam[4]);
				break;
			case eRequestType.gachaDatail:
				RequestGachaDetail((long)_prevReqParam[0]);
				break;
			case eRequestType.godOrbList:
				RequestGodOrbList();
				break;
			case eRequestType.godSetOrb:
				RequestGodSetOrb((long)_prevReqParam[0], (long[])_prevReqParam[1], (int[])_prevReqParam[2]);
				break;
			case eRequestType.giftList:
				RequestGiftList();
				break;
			case eRequestType.setPlayerMessage:
				RequestSetPlayerMessage((string)_prevReqParam[0]);
				break;
			case eRequestType.homeBannerList:
				RequestHomeBannerList();
				break;
			case eRequestType.areaBannerList:
				RequestAreaBannerList();
				break;
			case eRequestType.homeInfo:
				RequestHomeInfo();
				break;
			case eRequestType.roomCreate:
				RequestRoomCreate((long)_prevReqParam[0], (long)_prevReqParam[1]);
				break;
			case eRequestType.roomLeave:
				RequestRoomLeave((long)_prevReqParam[0], (long)_prevReqParam[1]);
				break;
			case eRequestType.roomChangeState:
				RequestRoomChangeState((long)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.roomJoin:
				RequestRoomJoin((long)_prevReqParam[0], (long[])_prevReqParam[1], (int[])_prevReqParam[2]);
				break;
			case eRequestType.setPlayerProgress:
				RequestSetPlayerProgress((int)_prevReqParam[0], (int)_prevReqParam[1], (bool[])_prevReqParam[2]);
				break;
			case eRequestType.areaStartMH:
				RequestAreaStartMH((long)_prevReqParam[0], (long)_prevReqParam[1], (int)_prevReqParam[2], (long)_prevReqParam[3]);
				break;
			case eRequestType.areaStartMG:
				RequestAreaStartMG((long)_prevReqParam[0]);
				break;
			case eRequestType.areaResultMH:
				// Like areaResult, the MH and MG result retries cast index 0 back to the same
				// LorvariaWebAreaResult object that was stored.
				RequestAreaResultMH((LorvariaWebAreaResult)_prevReqParam[0]);
				break;
			case eRequestType.arearesultMG:
				RequestAreaResultMG((LorvariaWebAreaResult)_prevReqParam[0]);
				break;
			case eRequestType.AreaContinueM:
				RequestAreaContinueM((long)_prevReqParam[0]);
				break;
			case eRequestType.areaTop:
				RequestAreaTop();
				break;
			case eRequestType.godOrbSell:
				RequestGodOrbSell((long[])_prevReqParam[0]);
				break;
			case eRequestType.optionInfo:
				RequestOptionInfo();
				break;
			case eRequestType.roomDeck:
				RequestRoomDeck((long)_prevReqParam[0]);
				break;
			case eRequestType.setOption:
				// setOption needs nine elements: seven bools at indexes 0 to 6, then int arrays at
				// 7 and 8.
				RequestSetOption((bool)_prevReqParam[0], (bool)_prevReqParam[1], (bool)_prevReqParam[2], (bool)_prevReqParam[3], (bool)_prevReqParam[4], (bool)_prevReqParam[5], (bool)_prevReqParam[6], (int[])_prevReqParam[7], (int[])_prevReqParam[8]);
				break;
			case eRequestType.areaPossible:
				RequestAreaPossible((long[])_prevReqParam[0]);
				break;
			case eRequestType.homeTelopList:
				RequestHomeTelopList((int)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.godFavorite:
				RequestGodFavorite((long)_prevReqParam[0], (bool)_prevReqParam[1]);
				break;
			case eRequestType.areaRestartS:
				RequestAreaRestartS((long)_prevReqParam[0]);
				break;
			case eRequestType.areaRestartM:
				RequestAreaRestartM((long)_prevReqParam[0]);
				break;
			case eRequestType.homeBgList:
				RequestHomeBgList();
				break;
			case eRequestType.homeBgListNoSession:
				RequestHomeBgListNoSession();
				break;
			case eRequestType.godCompTop:
				RequestGodCompTop();
				break;
			case eRequestType.setPlayerMultiMessage:
				RequestSetPlayerMultiMessage((string)_prevReqParam[0]);
				break;
			case eRequestType.shopBannerList:
				RequestShopBannerList();
				break;
			case eRequestType.purchaseList:
				RequestPurchaseList();
				break;
			case eRequestType.purchaseAndroid:
				// The Android and iOS purchase retries resend the same two strings and long as the
				// first attempt, so a repeated purchase call carries identical data.
				RequestPurchaseAndroid((string)_prevReqParam[0], (string)_prevReqParam[1], (long)_prevReqParam[2]);
				break;
			case eRequestType.purchaseIOS:
				RequestPurchaseIOS((string)_prevReqParam[0], (string)_prevReqParam[1], (long)_prevReqParam[2]);
				break;
			case eRequestType.workList:
				RequestWorkList((int)_prevReqParam[0]);
				break;
			case eRequestType.workStart:
				RequestWorkStart((long)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.workReceive:
				RequestWorkReceive((long[])_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.gachaReset:
				RequestGachaReset((long)_prevReqParam[0]);
				break;
			case eRequestType.areaSchedule:
				RequestAreaSchedule();
				break;
			case eRequestType.purchaseHistoryList:
				RequestPurchaseHistoryList();
				break;
			case eRequestType.StudentReactionTimes:
				RequestStudentReactionTimes((long)_prevReqParam[0], (int)_prevReqParam[1]);
				break;
			case eRequestType.roomTop:
				RequestRoomTop();
				break;
			case eRequestType.getMaintenanceMessage:
				RequestGetMaintenanceMessage();
				break;
			case eRequestType.getHostUrl:
				RequestGetHostUrl();
				break;
			case eRequestType.initialize:
				RequestInitialize();
				break;
			case eRequestType.publicUserId:
				RequestPublicUserId();
				break;
			case eRequestType.updateDeviceChangePassword:
				RequestUpdateDeviceChangePassword((string)_prevReqParam[0]);
				break;
			case eRequestType.confirmDeviceChange:
				RequestConfirmDeviceChange((string)_prevReqParam[0], (string)_prevReqParam[1]);
				break;
			case eRequestType.executeDeviceChange:
				RequestExecuteDeviceChange((string)_prevReqParam[0], (string)_prevReqParam[1]);
				break;
			case eRequestType.snsRegister:
				RequestSnsRegister((string)_prevReqParam[0]);
				break;
			case eRequestType.checkVersion:
				RequestCheckVersion();
				break;
			case eRequestType.maintenanceEndCheck:
				RequestMaintenanceEndCheck();
				break;
			case eRequestType.eventList:
				RequestEventList();
				break;
			case eRequestType.eventDetail:
				RequestEventDetail((long)_prevReqParam[0]);
				break;
			case eRequestType.eventRewardList:
				RequestEventRewardList((long)_prevReqParam[0], (int)_prevReqParam[1], (int)_prevReqParam[2]);
				break;
			case eRequestType.eventRankingList:
				RequestEventRankingList((long)_prevReqParam[0], (int)_prevReqParam[1], (int)_prevReqParam[2]);				
				break;
			case eRequestType.checkMasterData:
				RequestCheckMasterData();
				break;
			case eRequestType.eventUserDetail:
				RequestEventUserDetail((long)_prevReqParam[0], (long)_prevReqParam[1]);
				break;
			case eRequestType.battleItemList:
				RequestBattleItemList();				
				break;
			// Any request type without a case here only logs a warning, and nothing is re-sent, so
			// a newly added request type needs its own case before it can be retried.
			default:
				Debug.LogWarning("リトライエラー:" + _prevReq);
				break;
		}
	}

	/// <summary>参照するマスターの総数を返します<summary>
	public static int GetMasterDataCnt(eMasterDataType type) {
		//0以上の数が元の呼び出し元に返される為、
		//異常時（リクエストされていない）には-1を返す
		int result = -1;
		// For each handled type, a null dictionary leaves the result at -1, while a dictionary
		// that exists but is empty returns 0. Callers can therefore tell "loaded but empty" apart
		// from "never loaded".
		switch (type) {
			case eMasterDataType.ability:
				if (_abilityDic != null) {
					result = _abilityDic.Count;
				}
				break;
			case eMasterDataType.area:
				if (_areaDic != null) {
					result = _areaDic.Count;
				}
				break;
			case eMasterDataType.battleItemBox:
				if (_battleItemBoxDic != null) {
					result = _battleItemBoxDic.Count;
				}
				break;
			case eMasterDataType.battleItem:
				if (_battleItemDic != null) {
					result = _battleItemDic.Count;
				}
				break;
			case eMasterDataType.enemy:
				if (_enemyDic != null) {
					result = _enemyDic.Count;
				}
				break;
			case eMasterDataType.gate:
				if (_gateDic != null) {
					result = _gateDic.Count;
				}
				break;
			case eMasterDataType.gimmick:
				if (_gimmickDic != null) {
					result = _gimmickDic.Count;
				}
				break;
			case eMasterDataType.god:
				if (_godDic != null) {
					result = _godDic.Count;
				}
				break;
			case eMasterDataType.item:
				if (_itemDic != null) {
					result = _itemDic.Count;
				}
				break;
			case eMasterDataType.mission:
				if (_missionDic != null) {
					result = _missionDic.Count;
				}
				break;
			case eMasterDataType.parts:
				if (_partsDic != null) {
					result = _partsDic.Count;
				}
				break;
			case eMasterDataType.scenarioDetail:
				if (_scenarioDetailDic != null) {
					result = _scenarioDetailDic.Count;
				}
				break;
			case eMasterDataType.scenario:
				if (_scenarioDic != null) {
					result = _scenarioDic.Count;
				}
				break;
			case eMasterDataType.scenarioSelect:
				if (_scenarioSelectDic != null) {
					result = _scenarioSelectDic.Count;
				}
				break;
			case eMasterDataType.chara:
				if (_charaDic != null) {
					result = _charaDic.Count;
				}
				break;
			case eMasterDataType.charaProfile:
				if (_charaProfileDic != null) {
					result = _charaProfileDic.Count;
				}
				break;
			case eMasterDataType.charaProfileText:
				if (_charaProfileTextDic != null) {
					result = _charaProfileTextDic.Count;
				}
				break;
			case eMasterDataType.wave:
				if (_waveDic != null) {
					result = _waveDic.Count;
				}
				break;
			case eMasterDataType.areaCampaign:
				if (_areaCampaignDic != null) {
					result = _areaCampaignDic.Count;
				}
				break;
			case eMasterDataType.areaCondition:
				if (_areaConditionDic != null) {
					result = _areaConditionDic.Count;
				}
				break;
			case eMasterDataType.attack:
				if (_attackDic != null) {
					result = _attackDic.Count;
				}
				break;
			case eMasterDataType.costume:
				if (_costumeDic != null) {
					result = _costumeDic.Count;
				}
				break;
			case eMasterDataType.errorCode:
				if (_errorCodeDic != null) {
					result = _errorCodeDic.Count;
				}
				break;
			case eMasterDataType.giftEffect:
				if (_giftEffectDic != null) {
					result = _giftEffectDic.Count;
				}
				break;
			case eMasterDataType.gift:
				if (_giftDic != null) {
					result = _giftDic.Count;
				}
				break;
			case eMasterDataType.godLevel:
				if (_godLevelDic != null) {
					result = _godLevelDic.Count;
				}
				break;
			case eMasterDataType.title:
				if (_titleDic != null) {
					result = _titleDic.Count;
				}
				break;
			case eMasterDataType.levelup:
				if (_levelupDic != null) {
					result = _levelupDic.Count;
				}
				break;
			case eMasterDataType.orb:
				if (_orbDic != null) {
					result = _orbDic.Count;
				}
				break;
			case eMasterDataType.playerRank:
				if (_playerRankDic != null) {
					result = _playerRankDic.Count;
				}
				break;
			case eMasterDataType.rarity:
				if (_rarityDic != null) {
					result = _rarityDic.Count;
				}
				break;
			case eMasterDataType.stateChange:
				if (_stateChangeDic != null) {
					result = _stateChangeDic.Count;
				}
				break;
			case eMasterDataType.skill:
				if (_skillDic != null) {
					result = _skillDic.Count;
				}
				break;
			// charaLevel and charaTrust read _studentLevelDic and _studentTrustDic; Clear uses the
			// same pairing, so both methods must change together.
			case eMasterDataType.charaLevel:
				if (_studentLevelDic != null) {
					result = _studentLevelDic.Count;
				}
				break;
			case eMasterDataType.charaTrust:
				if (_studentTrustDic != null) {
					result = _studentTrustDic.Count;
				}
				break;
			case eMasterDataType.virtue:
				if (_virtueDic != null) {
					result = _virtueDic.Count;
				}
				break;
		}
		// One warning covers both causes of -1. For example, if _areaDic is still null, asking for
		// eMasterDataType.area logs this message and returns -1, exactly as an enum value with no
		// case would.
		if (result == -1) {
			Debug.LogWarning("GetMasterDataCnt -> 参照しようとしたマスターデータがリクエストされておらずnull、もしくはeMasterDataType:" + type + "がswitchに追加されていない可能性があります。");
		}
		return result;
	}

	/// <summary>特定のマスターデータのみ削除します<summary>
	public static void Clear(eMasterDataType type) {
		// Unlike GetMasterDataCnt, no case checks for null, so the dictionary for the given type
		// must already exist before this is called. Clearing keeps the same dictionary instance,
		// so afterwards GetMasterDataCnt returns 0 rather than -1. A type with no case does
		// nothing and logs nothing.
		switch (type) {
			case eMasterDataType.ability:
				_abilityDic.Clear();
				break;
			case eMasterDataType.area:
				_areaDic.Clear();
				break;
			case eMasterDataType.battleItemBox:
				_battleItemBoxDic.Clear();
				break;
			case eMasterDataType.battleItem:
				_battleItemDic.Clear();
				break;
			case eMasterDataType.enemy:
				_enemyDic.Clear();
				break;
			case eMasterDataType.gate:
				_gateDic.Clear();
				break;
			case eMasterDataType.gimmick:
				_gimmickDic.Clear();
				break;
			case eMasterDataType.god:
				_godDic.Clear();
				break;
			case eMasterDataType.item:
				_itemDic.Clear();
				break;
			case eMasterDataType.mission:
				_missionDic.Clear();
				break;
			case eMasterDataType.parts:
				_partsDic.Clear();
				break;
			case eMasterDataType.scenarioDetail:
				_scenarioDetailDic.Clear();
				break;
			case eMasterDataType.scenario:
				_scenarioDic.Clear();
				break;
			case eMasterDataType.scenarioSelect:
				_scenarioSelectDic.Clear();
				break;
			case eMasterDataType.chara:
				_charaDic.Clear();
				break;
			case eMasterDataType.charaProfile:
				_charaProfileDic.Clear();
				break;
			case eMasterDataType.charaProfileText:
				_charaProfileTextDic.Clear();
				break;
			case eMasterDataType.wave:
				_waveDic.Clear();
				break;
			case eMasterDataType.areaCampaign:
				_areaCampaignDic.Clear();
				break;
			case eMasterDataType.areaCondition:
				_areaConditionDic.Clear();
				break;
			case eMasterDataType.attack:
				_attackDic.Clear();
				break;
			case eMasterDataType.costume:
				_costumeDic.Clear();
				break;
			case eMasterDataType.errorCode:
				_errorCodeDic.Clear();
				break;
			case eMasterDataType.giftEffect:
				_giftEffectDic.Clear();
				break;
			case eMasterDataType.gift:
				_giftDic.Clear();
				break;
			case eMasterDataType.godLevel:
				_godLevelDic.Clear();
				break;
			case eMasterDataType.title:
				_titleDic.Clear();
				break;
			case eMasterDataType.levelup:
				_levelupDic.Clear();
				break;
			case eMasterDataType.orb:
				_orbDic.Clear();
				break;
			case eMasterDataType.playerRank:
				_playerRankDic.Clear();
				break;
			case eMasterDataType.rarity:
				_rarityDic.Clear();
				break;
			case eMasterDataType.stateChange:
				_stateChangeDic.Clear();
				break;
			case eMasterDataType.skill:
				_skillDic.Clear();
				break;
			case eMasterDataType.charaLevel:
				// This is the same student-named dictionary that GetMasterDataCnt counts for
				// charaLevel, so a count taken after this call is 0.
				_studentLevelDic.Clear();
				break;
			case eMasterDataType.charaTrust:
				_studentTrustDic.Clear();
				break;
			case eMasterDataType.virtue:
				_virtueDic.Clear();
				break;
		}
	}

	/// <summary>idが0もしくはINTの最大値を超えていないか確認<summary>
	private static bool AddCheck(long id) {
		// An id above cINT_MAX is only logged. It is not rejected, so a non-zero oversized id
		// still returns true below.
		if (id > cINT_MAX) {
			Debug.LogError("Id:" + id + "はINTの最大値を超えています");
		}
		// Zero is the only value that returns false. For example, id 0 logs an error and returns
		// false, while id 5 returns true. Negative ids pass both tests and also return true.
		if (id == 0) {
			Debug.LogError("Id:" + id + "は無効なIDです");
			return false;
		} else {
			return true;
		}
	}
}
