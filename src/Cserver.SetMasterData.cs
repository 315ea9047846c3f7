/*
 * Turns a master-data response into static lookup tables keyed by id, one dictionary per
 * eMasterDataType, and serves single records or lists from those tables. SetMasterData fills the
 * dictionary for one type by building a fresh one from the matching array in the response, so each
 * type can be loaded or reloaded without touching the others. The public getters only read the
 * shared static dictionaries, and they return null or an empty result while a type has not been
 * loaded yet. GetMasterAbilityFilter also reads the kind table through GetMasterKind, so kind data
 * must already be loaded before the ability filter is asked for.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

using System.Runtime.Remoting;

using elrinex.request;
using elrinex.response;
using elrinex.entity;
using UnityEngine.Networking;




public partial class Cserver : MonoBehaviour {

	#region プロパティ
	//###################################################################
	//プロパティ
	//###################################################################

	#endregion

	#region private static
	//###################################################################
	//private static
	//###################################################################

	private static void SetMasterData(eMasterDataType type, MasterDataResponse response)
	{
		// The type chooses both the response array to read and the static dictionary to replace.
		// Each case assigns a new dictionary before filling it, so any earlier contents for that
		// type are dropped completely rather than merged. All the other dictionaries stay as they
		// were.
		switch(type)
		{
			case eMasterDataType.ability:
			{
				// For each record, the ContainsKey test keeps the first record with a given id and
				// skips later ones, so Add never sees a duplicate key and never throws. For
				// example, ids 5, 7, 5 in the array give a dictionary holding the first 5 and the
				// 7. A record is also added only when AddCheck(data.id) returns true.
				_abilityDic = new Dictionary<long, AbilityMasterData>();
				// The response array for the chosen type must not be null, because foreach over a
				// null array throws NullReferenceException. An empty array leaves an empty but
				// non-null dictionary, and the getters treat that as loaded data with no ids.
				foreach (var data in response.abilityData) {
					if(!_abilityDic.ContainsKey(data.id) && AddCheck(data.id))
						_abilityDic.Add (data.id, data);		
				}
			}break;
			// Area records feed GetMasterArea and GetMasterAreaAll below. Those getters see the
			// new contents as soon as this case finishes.
			case eMasterDataType.area:
			{
				_areaDic = new Dictionary<long, AreaMasterData>();
				foreach (var data in response.areaData) {
					if(!_areaDic.ContainsKey(data.id) && AddCheck(data.id))
						_areaDic.Add (data.id, data);		
				}
			}break;
			// Fills the table that GetMasterBattleItemBox reads at the end of the file. It follows
			// the same first-id-wins rule as the other cases.
			case eMasterDataType.battleItemBox:
			{
				_battleItemBoxDic = new Dictionary<long, BattleItemBoxMasterData>();
				foreach (var data in response.battleItemBoxData) {
					if(!_battleItemBoxDic.ContainsKey(data.id) && AddCheck(data.id))
						_battleItemBoxDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.battleItem:
			{
				_battleItemDic = new Dictionary<long, BattleItemMasterData>();
				foreach (var data in response.battleItemData) {
					if(!_battleItemDic.ContainsKey(data.id) && AddCheck(data.id))
						_battleItemDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.enemy:
			{
				_enemyDic = new Dictionary<long, EnemyMasterData>();
				foreach (var data in response.enemyData) {
					if(!_enemyDic.ContainsKey(data.id) && AddCheck(data.id))
						_enemyDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.gate:
			{
				_gateDic = new Dictionary<long, GateMasterData>();
				foreach (var data in response.gateData) {
					if(!_gateDic.ContainsKey(data.id) && AddCheck(data.id))
						_gateDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.gimmick:
			{
				_gimmickDic = new Dictionary<long, GimmickMasterData>();
				foreach (var data in response.gimmickData) {
					if(!_gimmickDic.ContainsKey(data.id) && AddCheck(data.id))
						_gimmickDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.god:
			{
				_godDic = new Dictionary<long, GodMasterData>();
				foreach (var data in response.godData) {
					if(!_godDic.ContainsKey(data.id) && AddCheck(data.id))
						_godDic.Add (data.id, data);		
				}
			}break;
			// The item case follows the same steps as the ability case, and only the record type
			// and response field change.
			case eMasterDataType.item:
			{
				_itemDic = new Dictionary<long, ItemMasterData>();
				foreach (var data in response.itemData) {
					if(!_itemDic.ContainsKey(data.id) && AddCheck(data.id))
						_itemDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.mission:
			{
				_missionDic = new Dictionary<long, MissionMasterData>();
				foreach (var data in response.missionData) {
					if(!_missionDic.ContainsKey(data.id) && AddCheck(data.id))
						_missionDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.parts:
			{
				_partsDic = new Dictionary<long, PartsMasterData>();
				foreach (var data in response.partsData) {
					if(!_partsDic.ContainsKey(data.id) && AddCheck(data.id))
						_partsDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.scenarioDetail:
			{
				_scenarioDetailDic = new Dictionary<long, ScenarioDetailMasterData>();
				foreach (var data in response.scenarioDetailData) {
					if(!_scenarioDetailDic.ContainsKey(data.id) && AddCheck(data.id))
						_scenarioDetailDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.scenario:
			{
				_scenarioDic = new Dictionary<long, ScenarioMasterData>();
				foreach (var data in response.scenarioData) {
					if(!_scenarioDic.ContainsKey(data.id) && AddCheck(data.id))
						_scenarioDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.scenarioSelect:
			{
				_scenarioSelectDic = new Dictionary<long, ScenarioSelectMasterData>();
				foreach (var data in response.scenarioSelectData) {
					if(!_scenarioSelectDic.ContainsKey(data.id) && AddCheck(data.id))
						_scenarioSelectDic.Add (data.id, data);		
				}
			}break;
			// The chara case reads response.studentData and stores StudentMasterData records, so
			// the enum name and the record type differ here. Anyone adding a type must match the
			// enum value, the response field and the dictionary by hand.
			case eMasterDataType.chara:
			{
				_charaDic = new Dictionary<long, StudentMasterData>();
				foreach (var data in response.studentData) {
					if(!_charaDic.ContainsKey(data.id) && AddCheck(data.id))
						_charaDic.Add (data.id, data);		
				}
			}break;
			// The profile records come from studentProfileData, and the case is keyed by
			// eMasterDataType.charaProfile.
			case eMasterDataType.charaProfile:
			{
				_charaProfileDic = new Dictionary<long, StudentProfileMasterData>();
				foreach (var data in response.studentProfileData) {
					if(!_charaProfileDic.ContainsKey(data.id) && AddCheck(data.id))
						_charaProfileDic.Add (data.id, data);		
				}
			}break;
			// The profile text records come from studentProfileTextData, and they are stored in
			// _charaProfileTextDic.
			case eMasterDataType.charaProfileText:
			{
				_charaProfileTextDic = new Dictionary<long, StudentProfileTextMasterData>();
				foreach (var data in response.studentProfileTextData) {
					if(!_charaProfileTextDic.ContainsKey(data.id) && AddCheck(data.id))
						_charaProfileTextDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.wave:
			{
				_waveDic = new Dictionary<long, WaveMasterData>();
				foreach (var data in response.waveData) {
					if(!_waveDic.ContainsKey(data.id) && AddCheck(data.id))
						_waveDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.areaCampaign:
			{
				_areaCampaignDic = new Dictionary<long, AreaCampaignMasterData>();
				foreach (var data in response.areaCampaignData) {
					if(!_areaCampaignDic.ContainsKey(data.id) && AddCheck(data.id))
						_areaCampaignDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.areaCondition:
			{
				_areaConditionDic = new Dictionary<long, AreaConditionMasterData>();
				foreach (var data in response.areaConditionData) {
					if(!_areaConditionDic.ContainsKey(data.id) && AddCheck(data.id))
						_areaConditionDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.attack:
			{
				_attackDic = new Dictionary<long, AttackMasterData>();
				foreach (var data in response.attackData) {
					if(!_attackDic.ContainsKey(data.id) && AddCheck(data.id))
						_attackDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.costume:
			{
				_costumeDic = new Dictionary<long, CostumeMasterData>();
				foreach (var data in response.costumeData) {
					if(!_costumeDic.ContainsKey(data.id) && AddCheck(data.id))
						_costumeDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.errorCode:
			{
				_errorCodeDic = new Dictionary<long, ErrorCodeMasterData>();
				foreach (var data in response.errorCodeData) {
					if(!_errorCodeDic.ContainsKey(data.id) && AddCheck(data.id))
						_errorCodeDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.giftEffect:
			{
				_giftEffectDic = new Dictionary<long, GiftEffectMasterData>();
				foreach (var data in response.giftEffectData) {
					if(!_giftEffectDic.ContainsKey(data.id) && AddCheck(data.id))
						_giftEffectDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.gift:
			{
				_giftDic = new Dictionary<long, GiftMasterData>();
				foreach (var data in response.giftData) {
					if(!_giftDic.ContainsKey(data.id) && AddCheck(data.id))
						_giftDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.godLevel:
			{
				_godLevelDic = new Dictionary<long, GodLevelMasterData>();
				foreach (var data in response.godLevelData) {
					if(!_godLevelDic.ContainsKey(data.id) && AddCheck(data.id))
						_godLevelDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.title:
			{
				_titleDic = new Dictionary<long, TitleMasterData>();
				foreach (var data in response.titleData) {
					if(!_titleDic.ContainsKey(data.id) && AddCheck(data.id))
						_titleDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.levelup:
			{
				_levelupDic = new Dictionary<long, LevelupMasterData>();
				foreach (var data in response.levelupData) {
					if(!_levelupDic.ContainsKey(data.id) && AddCheck(data.id))
						_levelupDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.orb:
			{
				_orbDic = new Dictionary<long, OrbMasterData>();
				foreach (var data in response.orbData) {
					if(!_orbDic.ContainsKey(data.id) && AddCheck(data.id))
						_orbDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.playerRank:
			{
				_playerRankDic = new Dictionary<long, PlayerRankMasterData>();
				foreach (var data in response.playerRankData) {
					if(!_playerRankDic.ContainsKey(data.id) && AddCheck(data.id))
						_playerRankDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.rarity:
			{
				_rarityDic = new Dictionary<long, RarityMasterData>();
				foreach (var data in response.rarityData) {
					if(!_rarityDic.ContainsKey(data.id) && AddCheck(data.id))
						_rarityDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.stateChange:
			{
				_stateChangeDic = new Dictionary<long, StateChangeMasterData>();
				foreach (var data in response.stateChangeData) {
					if(!_stateChangeDic.ContainsKey(data.id) && AddCheck(data.id))
						_stateChangeDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.skill:
			{
				_skillDic = new Dictionary<long, SkillMasterData>();
				foreach (var data in response.skillData) {
					if(!_skillDic.ContainsKey(data.id) && AddCheck(data.id))
						_skillDic.Add (data.id, data);		
				}
			}break;
			// charaLevel fills _studentLevelDic from studentLevelData, so the enum value and the
			// dictionary name use different words for the same table.
			case eMasterDataType.charaLevel:
			{
				_studentLevelDic = new Dictionary<long, StudentLevelMasterData>();
				foreach (var data in response.studentLevelData) {
					if(!_studentLevelDic.ContainsKey(data.id) && AddCheck(data.id))
						_studentLevelDic.Add (data.id, data);		
				}
			}break;
			// charaTrust fills _studentTrustDic from studentTrustData, with the same naming split
			// as the level case above.
			case eMasterDataType.charaTrust:
			{
				_studentTrustDic = new Dictionary<long, StudentTrustMasterData>();
				foreach (var data in response.studentTrustData) {
					if(!_studentTrustDic.ContainsKey(data.id) && AddCheck(data.id))
						_studentTrustDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.virtue:
			{
				_virtueDic = new Dictionary<long, VirtueMasterData>();
				foreach (var data in response.virtueData) {
					if(!_virtueDic.ContainsKey(data.id) && AddCheck(data.id))
						_virtueDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.url:
			{
				_urlDic = new Dictionary<long, UrlMasterData>();
				foreach (var data in response.urlData) {
					if(!_urlDic.ContainsKey(data.id) && AddCheck(data.id))
						_urlDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.extend:
			{
				_extendDic = new Dictionary<long, ExtendMasterData>();
				foreach (var data in response.extendData) {
					if(!_extendDic.ContainsKey(data.id) && AddCheck(data.id))
						_extendDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.element:
			{
				_elementDic = new Dictionary<long, ElementMasterData>();
				foreach (var data in response.elementData) {
					if(!_elementDic.ContainsKey(data.id) && AddCheck(data.id))
						_elementDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.godOver:
			{
				_godOverDic = new Dictionary<long, GodOverMasterData>();
				foreach (var data in response.godOverData) {
					if(!_godOverDic.ContainsKey(data.id) && AddCheck(data.id))
						_godOverDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.shop:
			{
				_shopDic = new Dictionary<long, ShopMasterData>();
				foreach (var data in response.shopData) {
					if(!_shopDic.ContainsKey(data.id) && AddCheck(data.id))
						_shopDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.areaBanner:
			{
				_areaBannerDic = new Dictionary<long, AreaBannerMasterData>();
				foreach (var data in response.areaBannerData) {
					if(!_areaBannerDic.ContainsKey(data.id) && AddCheck(data.id))
						_areaBannerDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.banner:
			{
				_bannerDic = new Dictionary<long, BannerMasterData>();
				foreach (var data in response.bannerData) {
					if(!_bannerDic.ContainsKey(data.id) && AddCheck(data.id))
						_bannerDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.loginMain:
			{
				_loginMainDic = new Dictionary<long, LoginMainMasterData>();
				foreach (var data in response.loginMainData) {
					if(!_loginMainDic.ContainsKey(data.id) && AddCheck(data.id))
						_loginMainDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.loginDetail:
			{
				_loginDetailDic = new Dictionary<long, LoginDetailMasterData>();
				foreach (var data in response.loginDetailData) {
					if(!_loginDetailDic.ContainsKey(data.id) && AddCheck(data.id))
						_loginDetailDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.text:
			{
				_textDic = new Dictionary<long, TextMasterData>();
				foreach (var data in response.textData) {
					if(!_textDic.ContainsKey(data.id) && AddCheck(data.id))
						_textDic.Add (data.id, data);		
				}
			}break;
			// Kind records must be loaded before GetMasterAbilityFilter runs, because that filter
			// looks up a kind for every type-0 ability.
			case eMasterDataType.kind:
			{
				_kindDic = new Dictionary<long, KindMasterData>();
				foreach (var data in response.kindData) {
					if(!_kindDic.ContainsKey(data.id) && AddCheck(data.id))
						_kindDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.fixedChat:
			{
				_fixedChatDic = new Dictionary<long, FixedChatMasterData>();
				foreach (var data in response.fixedChatData) {
					if(!_fixedChatDic.ContainsKey(data.id) && AddCheck(data.id))
						_fixedChatDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.reaction:
			{
				_reactionDic = new Dictionary<long, ReactionMasterData>();
				foreach (var data in response.reactionData) {
					if(!_reactionDic.ContainsKey(data.id) && AddCheck(data.id))
						_reactionDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.areaTop:
			{
				_areaTopDic = new Dictionary<long, AreaTopMasterData>();
				foreach (var data in response.areaTopData) {
					if(!_areaTopDic.ContainsKey(data.id) && AddCheck(data.id))
						_areaTopDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.option:
			{
				_optionDic = new Dictionary<long, OptionMasterData>();
				foreach (var data in response.optionData) {
					if(!_optionDic.ContainsKey(data.id) && AddCheck(data.id))
						_optionDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.telopContent:
			{
				_telopContentDic = new Dictionary<long, TelopContentMasterData>();
				foreach (var data in response.telopContentData) {
					if(!_telopContentDic.ContainsKey(data.id) && AddCheck(data.id))
						_telopContentDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.telopDisplay:
			{
				_telopDisplayDic = new Dictionary<long, TelopDisplayMasterData>();
				foreach (var data in response.telopDisplayData) {
					if(!_telopDisplayDic.ContainsKey(data.id) && AddCheck(data.id))
						_telopDisplayDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.bg:
			{
				_bgDic = new Dictionary<long, BgMasterData>();
				foreach (var data in response.bgData) {
					if(!_bgDic.ContainsKey(data.id) && AddCheck(data.id))
						_bgDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.godType:
			{
				_godTypeDic = new Dictionary<long, GodTypeMasterData>();
				foreach (var data in response.godTypeData) {
					if(!_godTypeDic.ContainsKey(data.id) && AddCheck(data.id))
						_godTypeDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.tipsInfo:
			{
				_tipsInfoDic = new Dictionary<long, TipsInfoMasterData>();
				foreach (var data in response.tipsInfoData) {
					if(!_tipsInfoDic.ContainsKey(data.id) && AddCheck(data.id))
						_tipsInfoDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.tipsSet:
			{
				_tipsSetDic = new Dictionary<long, TipsSetMasterData>();
				foreach (var data in response.tipsSetData) {
					if(!_tipsSetDic.ContainsKey(data.id) && AddCheck(data.id))
						_tipsSetDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.shopBanner:
			{
				_shopBannerDic = new Dictionary<long, ShopBannerMasterData>();
				foreach (var data in response.shopBannerData) {
					if(!_shopBannerDic.ContainsKey(data.id) && AddCheck(data.id))
						_shopBannerDic.Add (data.id, data);		
				}
			}break;
			// This case reads response.battleData, not a field named after preBattleItem, and
			// stores PreBattleItemMasterData records in _preBattleItemDic.
			case eMasterDataType.preBattleItem:
			{
				_preBattleItemDic = new Dictionary<long, PreBattleItemMasterData>();
				foreach (var data in response.battleData) {
					if(!_preBattleItemDic.ContainsKey(data.id) && AddCheck(data.id))
						_preBattleItemDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.work:
			{
				_workDic = new Dictionary<long, WorkMasterData>();
				foreach (var data in response.workData) {
					if(!_workDic.ContainsKey(data.id) && AddCheck(data.id))
						_workDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.areaSchedule:
			{
				_areaScheduleDic = new Dictionary<long, AreaScheduleMasterData>();
				foreach (var data in response.areaScheduleData) {
					if(!_areaScheduleDic.ContainsKey(data.id) && AddCheck(data.id))
						_areaScheduleDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.battleConfig:
			{
				_battleConfigDic = new Dictionary<long, BattleConfigMasterData>();
				foreach (var data in response.battleConfigData) {
					if(!_battleConfigDic.ContainsKey(data.id) && AddCheck(data.id))
						_battleConfigDic.Add (data.id, data);		
				}
			}break;
			// The evt cases store Event-prefixed record types, for example
			// EventCalcPointMasterData, under evt-prefixed enum values and dictionaries.
			case eMasterDataType.evtCalcPoint:
			{
				_evtCalcPointDic = new Dictionary<long, EventCalcPointMasterData>();
				foreach (var data in response.evtCalcPointData) {
					if(!_evtCalcPointDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtCalcPointDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtDisplayDetail:
			{
				_evtDisplayDetailDic = new Dictionary<long, EventDisplayDetailMasterData>();
				foreach (var data in response.evtDisplayDetailData) {
					if(!_evtDisplayDetailDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtDisplayDetailDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtEffect:
			{
				_evtEffectDic = new Dictionary<long, EventEffectMasterData>();
				foreach (var data in response.evtEffectData) {
					if(!_evtEffectDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtEffectDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtGate:
			{
				_evtGateDic = new Dictionary<long, EventGateMasterData>();
				foreach (var data in response.evtGateData) {
					if(!_evtGateDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtGateDic.Add (data.id, data);		
				}
			}break;
			// The enum value is spelled eventt, and it fills _eventDic from response.eventData.
			case eMasterDataType.eventt:
			{
				_eventDic = new Dictionary<long, EventMasterData>();
				foreach (var data in response.eventData) {
					if(!_eventDic.ContainsKey(data.id) && AddCheck(data.id))
						_eventDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtParts:
			{
				_evtPartsDic = new Dictionary<long, EventPartsMasterData>();
				foreach (var data in response.evtPartsData) {
					if(!_evtPartsDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtPartsDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtPointReward:
			{
				_evtPointRewardDic = new Dictionary<long, EventPointRewardMasterData>();
				foreach (var data in response.evtPointRewardData) {
					if(!_evtPointRewardDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtPointRewardDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtRankingReward:
			{
				_evtRankingRewardDic = new Dictionary<long, EventRankingRewardMasterData>();
				foreach (var data in response.evtRankingRewardData) {
					if(!_evtRankingRewardDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtRankingRewardDic.Add (data.id, data);		
				}
			}break;
			case eMasterDataType.evtSonarWave:
			{
				_evtSonarWaveDic = new Dictionary<long, EventSonarWaveMasterData>();
				foreach (var data in response.evtSonarWaveData) {
					if(!_evtSonarWaveDic.ContainsKey(data.id) && AddCheck(data.id))
						_evtSonarWaveDic.Add (data.id, data);		
				}
			}break;

			// An unhandled type only logs a warning that includes the type. No dictionary is
			// created or changed, so an earlier load of that type, if any, remains in use.
			default:
				Debug.LogWarning("eMasterDataType:" + type);
				break;
		}

	}

	/// <summary>
	/// マスターデータ取得時に存在しない場合のログ
	/// </summary>
	/// <param name="master">マスター分</param>
	/// <param name="dic">中身の一部</param>
	/// <param name="id">ID</param>
	private static void NoDataLog(string master, System.Object dic, long id)
	{
		// The dictionary is passed as System.Object, so any master table can be checked here. A
		// null dictionary means the whole master is not loaded, and a non-null one means only this
		// id is missing, which gives two different warnings.
		if(dic == null)
			Debug.LogWarning(master +":マスターデータが存在しません");
		else
			Debug.LogWarning(master +":ID" + id + "が存在しません");
	}

	#endregion 
		 
	#region public static
	//###################################################################
	//public static
	//###################################################################

	public static AbilityMasterData GetMasterAbility(long id)
	{
		// Returns null both when the ability master has not been loaded and when the id is absent,
		// so callers cannot tell those two cases apart from the result.
		if(_abilityDic == null || !_abilityDic.ContainsKey(id))
		{
			return null;
		}

		// The stored record itself is returned, not a copy, so changes a caller makes to it are
		// seen by every later lookup of the same id.
		return _abilityDic[id];
	}

	public static List<AbilityMasterData> GetMasterAbilityFilter()
	{
		// A new list is built on each call. If the ability master is not loaded, the caller gets
		// an empty list rather than null, unlike GetMasterAreaAll.
		List<AbilityMasterData> list = new List<AbilityMasterData>();

		// Dictionary enumeration order is not guaranteed, so the list is sorted afterwards to give
		// callers a fixed order. The comparison subtracts ids and casts the result to int. For
		// example, ids 3 and 10 give -7, so 3 comes first, which means the order is ascending by
		// id.
		if(_abilityDic != null)
		{
			foreach(AbilityMasterData data in _abilityDic.Values) 
			{
				// Only abilities with type 0 are checked. For these, value1 is used as a kind id,
				// and the ability is kept only when that kind's orderNo is not zero. For example,
				// an ability whose value1 is a kind with orderNo 2 is included, and one whose kind
				// has orderNo 0 is left out.
				if(data.type == 0)
				{
					// The result of GetMasterKind is dereferenced directly, so this line relies on
					// a kind record existing for every value1 of a type-0 ability.
					if(GetMasterKind(data.value1).orderNo != 0)
						list.Add(data);
				}
			}

			//idに従ってソートする
			list.Sort((a, b) => (int)(a.id - b.id));
		}

		// The list holds the same record references as the dictionary. Reordering or removing
		// items in the list does not change the master table, but editing a record does.
		return list;
	}

	public static AreaMasterData GetMasterArea(long id)
	{
		// Same lookup pattern as GetMasterAbility: null means either that areas are not loaded or
		// that the id is missing.
		if(_areaDic == null || !_areaDic.ContainsKey(id))
		{
			return null;
		}

		return _areaDic[id];
	}

	/// <summary>
	/// Returns null, not an empty list, while the area master is not loaded. Callers therefore have
	/// to check for null before they iterate.
	/// </summary>
	public static List<AreaMasterData> GetMasterAreaAll(){
		if (_areaDic == null){

			return null;
		}
		// Copies the current values into a new list, so later reloads of the area table do not
		// change a list that was already returned. The order follows dictionary enumeration and is
		// not sorted by id.
		return new List<AreaMasterData>(_areaDic.Values);
	}

	public static BattleItemBoxMasterData GetMasterBattleItemBox(long id)
	{
		// Returns null when the battle item box master is not loaded or has no record for this id.
		// Otherwise the stored record is returned directly.
		if(_battleItemBoxDic == null || !_battleItemBoxDic.ContainsKey(id))
		{
			return null;
		}

		return _battleItemBoxDic[id];
	}

	#endregion
}
