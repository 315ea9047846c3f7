/*
 * Delivers the master tables in one reply. It carries an index list, a message, several URL
 * strings and one list per table, each typed by its entity class. Tables arrive as separate fields
 * rather than as a keyed collection. Adding a table therefore means adding a field here along with
 * its entity type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class MasterDataResponse
	{
		public Common common;
		public Error error;

		// インデックスデータ
		public List<IndexData> masterData;
		// メッセージ（新着マスタデータとかかな？）
		public string message;
		// その他ウェブ関連
		public string url;
		public string urlDorlatraAuth;
		public string urlAWS;
		public string urlWebView;
		public string urlNotice;

		// マスターデータリスト
		public List<AbilityMasterData> abilityData;
		/// <summary>
		/// Each list carries rows of one master table. The field name mostly mirrors the entity
		/// type, so match on type when the two differ.
		/// </summary>
		public List<AreaBannerMasterData> areaBannerData;
		public List<AreaCampaignMasterData> areaCampaignData;
		public List<AreaConditionMasterData> areaConditionData;
		public List<AreaMasterData> areaData;
		public List<AreaTopMasterData> areaTopData;
		public List<AreaScheduleMasterData> areaScheduleData;
		public List<AttackMasterData> attackData;
		public List<BannerMasterData> bannerData;
		public List<BattleConfigMasterData> battleConfigData;
		public List<BattleItemBoxMasterData> battleItemBoxData;
		public List<BattleItemMasterData> battleItemData;
		public List<BgMasterData> bgData; // Change background data
		public List<CostumeMasterData> costumeData;
		public List<ElementMasterData> elementData;
		public List<EnemyMasterData> enemyData;
		public List<ErrorCodeMasterData> errorCodeData;
		// イベント用
		public List<EventCalcPointMasterData> evtCalcPointData;
		/// <summary>
		/// The evt-prefixed lists below, together with eventData, make up the event tables.
		/// </summary>
		public List<EventDisplayDetailMasterData> evtDisplayDetailData;
		public List<EventEffectMasterData> evtEffectData;
		public List<EventGateMasterData> evtGateData;
		public List<EventMasterData> eventData;
		public List<EventPartsMasterData> evtPartsData;
		public List<EventPointRewardMasterData> evtPointRewardData;
		public List<EventRankingRewardMasterData> evtRankingRewardData;
		public List<EventSonarWaveMasterData> evtSonarWaveData;
		public List<ExtendMasterData> extendData;
		public List<FixedChatMasterData> fixedChatData;
		public List<GateMasterData> gateData;
		public List<GiftEffectMasterData> giftEffectData;
		public List<GiftMasterData> giftData;
		public List<GimmickMasterData> gimmickData;
		public List<GodLevelMasterData> godLevelData;
		public List<GodMasterData> godData;
		public List<GodOverMasterData> godOverData;
		public List<GodTypeMasterData> godTypeData;
		public List<ItemMasterData> itemData;
		public List<KindMasterData> kindData;
		public List<LevelupMasterData> levelupData;
		public List<LoginMainMasterData> loginMainData;
		public List<LoginDetailMasterData> loginDetailData;
		public List<MissionMasterData> missionData;
		public List<OptionMasterData> optionData;
		public List<OrbMasterData> orbData;
		public List<PartsMasterData> partsData;
		public List<PlayerRankMasterData> playerRankData;
		/// <summary>
		/// battleData is the case to look out for: it holds PreBattleItemMasterData, while
		/// BattleItemMasterData rows arrive in battleItemData.
		/// </summary>
		public List<PreBattleItemMasterData> battleData;
		public List<RarityMasterData> rarityData;
		public List<ReactionMasterData> reactionData;
		public List<StateChangeMasterData> stateChangeData;
		public List<ScenarioDetailMasterData> scenarioDetailData;
		public List<ScenarioMasterData> scenarioData;
		public List<ScenarioSelectMasterData> scenarioSelectData;
		public List<SkillMasterData> skillData;
		public List<ShopBannerMasterData> shopBannerData;
		public List<ShopMasterData> shopData;
		public List<StudentLevelMasterData> studentLevelData;
		public List<StudentMasterData> studentData;
		public List<StudentProfileMasterData> studentProfileData;
		public List<StudentProfileTextMasterData> studentProfileTextData;
		public List<StudentTrustMasterData> studentTrustData;
		public List<TelopContentMasterData> telopContentData;
		public List<TelopDisplayMasterData> telopDisplayData;
		public List<TextMasterData> textData;
		public List<TipsInfoMasterData> tipsInfoData;
		public List<TipsSetMasterData> tipsSetData;
		public List<TitleMasterData> titleData;
		public List<UrlMasterData> urlData;
		public List<VirtueMasterData> virtueData;
		/// <summary>
		/// waveData rows are WaveMasterData records. Each has a group ID, display order, boss flag,
		/// appearance limits and five part group and rate pairs.
		/// </summary>
		public List<WaveMasterData> waveData;
		/// <summary>
		/// workData rows are WorkMasterData records, whose value1 and value2 carry the area ID and
		/// the difficulty.
		/// </summary>
		public List<WorkMasterData> workData;
	}
}
