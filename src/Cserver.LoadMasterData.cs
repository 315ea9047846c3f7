/*
 * Loads cached master tables from client storage into this class's static dictionaries, and checks
 * whether a given table is present in memory. LoadMasterData turns an eMasterDataType into a file
 * name through _masterNameList and cMASTER_EXT, reads that file with CsaveData.LoadData from
 * ePath.cache, and stores the result in the one static field that belongs to that type, cast to
 * that table's Dictionary<long, ...> type. ExistsMasterData reads those same static fields and
 * reports true only for a non-null, non-empty dictionary, so calling it after a load tells whether
 * the cache yielded usable data for that type. A type with no case in a switch is ignored by the
 * load and reported as absent by the check.
 */
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

/// <summary>
/// サーバ処理クラス
/// </summary>
public partial class Cserver : MonoBehaviour
{
    /// <summary>
    /// Replaces the static dictionary for one master type with whatever the client cache holds for
    /// it. The cache file name depends on the type alone, and the switch then picks the field to
    /// fill and the dictionary type to cast to. Nothing is returned and no result is checked here,
    /// so a caller learns the outcome only by reading the field, for example through
    /// ExistsMasterData. Each matched case assigns unconditionally, so a read that yields null or
    /// an object of another type sets the field to null and discards a table that was loaded
    /// earlier.
    /// </summary>
    private static void LoadMasterData(eMasterDataType type)
    {
        // The enum value is used directly as an index. A type whose numeric value is 5 takes entry
        // 5 of _masterNameList, so that list has to follow the enum's numeric order and cover
        // every value passed in. The name is built before the switch, so even a type that reaches
        // default indexes the list, and an index past its end throws before any field is touched.
        string filePathExt = _masterNameList[(int)type] + cMASTER_EXT;

        // クライアント保存されているものを取得し、マスタに格納
        switch (type)
        {
            case eMasterDataType.ability:
                // The as cast yields null instead of throwing when LoadData returns null or an
                // object that is not a Dictionary<long, AbilityMasterData>. The field is assigned
                // either way, so any reader has to treat a null field as not loaded. Every case
                // below repeats this pattern with the same path and file name and differs only in
                // the target field and the element type.
                _abilityDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AbilityMasterData>;
                break;
            case eMasterDataType.area:
                _areaDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AreaMasterData>;
                break;
            case eMasterDataType.battleItemBox:
                // battleItemBox and battleItem are separate types with separate files and fields.
                // Loading one leaves the other untouched.
                _battleItemBoxDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, BattleItemBoxMasterData>;
                break;
            case eMasterDataType.battleItem:
                _battleItemDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, BattleItemMasterData>;
                break;
            case eMasterDataType.enemy:
                _enemyDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EnemyMasterData>;
                break;
            case eMasterDataType.gate:
                _gateDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GateMasterData>;
                break;
            case eMasterDataType.gimmick:
                _gimmickDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GimmickMasterData>;
                break;
            case eMasterDataType.god:
                _godDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GodMasterData>;
                break;
            case eMasterDataType.item:
                _itemDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ItemMasterData>;
                break;
            case eMasterDataType.mission:
                _missionDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, MissionMasterData>;
                break;
            case eMasterDataType.parts:
                _partsDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, PartsMasterData>;
                break;
            case eMasterDataType.scenarioDetail:
                _scenarioDetailDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ScenarioDetailMasterData>;
                break;
            case eMasterDataType.scenario:
                _scenarioDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ScenarioMasterData>;
                break;
            case eMasterDataType.scenarioSelect:
                _scenarioSelectDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ScenarioSelectMasterData>;
                break;
            case eMasterDataType.chara:
                // The chara type is stored in _charaDic as StudentMasterData, and charaProfile and
                // charaProfileText below likewise use StudentProfile element types. Because the
                // enum name and the element type do not share a stem here, tracing readers of this
                // table by one name alone will not find them all.
                _charaDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, StudentMasterData>;
                break;
            case eMasterDataType.charaProfile:
                _charaProfileDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, StudentProfileMasterData>;
                break;
            case eMasterDataType.charaProfileText:
                _charaProfileTextDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, StudentProfileTextMasterData>;
                break;
            case eMasterDataType.wave:
                _waveDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, WaveMasterData>;
                break;
            case eMasterDataType.areaCampaign:
                _areaCampaignDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AreaCampaignMasterData>;
                break;
            case eMasterDataType.areaCondition:
                _areaConditionDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AreaConditionMasterData>;
                break;
            case eMasterDataType.attack:
                _attackDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AttackMasterData>;
                break;
            case eMasterDataType.costume:
                _costumeDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, CostumeMasterData>;
                break;
            case eMasterDataType.errorCode:
                _errorCodeDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ErrorCodeMasterData>;
                break;
			case eMasterDataType.giftEffect:
				_giftEffectDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GiftEffectMasterData>;
				break;
			case eMasterDataType.gift:
				_giftDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GiftMasterData>;
				break;
			case eMasterDataType.godLevel:
				_godLevelDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GodLevelMasterData>;
				break;
			case eMasterDataType.title:
				_titleDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, TitleMasterData>;
				break;
			case eMasterDataType.levelup:
				_levelupDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, LevelupMasterData>;
				break;
			case eMasterDataType.orb:
				_orbDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, OrbMasterData>;
				break;
			case eMasterDataType.playerRank:
				_playerRankDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, PlayerRankMasterData>;
				break;
			case eMasterDataType.rarity:
				_rarityDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, RarityMasterData>;
				break;
			case eMasterDataType.stateChange:
				_stateChangeDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, StateChangeMasterData>;
				break;
			case eMasterDataType.skill:
				_skillDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, SkillMasterData>;
				break;
			case eMasterDataType.charaLevel:
				// charaLevel and charaTrust fill _studentLevelDic and _studentTrustDic.
				// ExistsMasterData checks those same two fields for these types, and that match is
				// what lets the presence check reflect this load.
				_studentLevelDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, StudentLevelMasterData>;
				break;
			case eMasterDataType.charaTrust:
				_studentTrustDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, StudentTrustMasterData>;
				break;
			case eMasterDataType.virtue:
				_virtueDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, VirtueMasterData>;
				break;
			case eMasterDataType.url:
				_urlDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, UrlMasterData>;
				break;
			case eMasterDataType.extend:
				_extendDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ExtendMasterData>;
				break;
			case eMasterDataType.element:
				_elementDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ElementMasterData>;
				break;
			case eMasterDataType.godOver:
				_godOverDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GodOverMasterData>;
				break;
			case eMasterDataType.shop:
				_shopDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ShopMasterData>;
				break;
			case eMasterDataType.areaBanner:
				_areaBannerDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AreaBannerMasterData>;
				break;
			case eMasterDataType.banner:
				_bannerDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, BannerMasterData>;
				break;
			case eMasterDataType.loginMain:
				_loginMainDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, LoginMainMasterData>;
				break;
			case eMasterDataType.loginDetail:
				_loginDetailDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, LoginDetailMasterData>;
				break;
			case eMasterDataType.text:
				_textDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, TextMasterData>;
				break;
			case eMasterDataType.kind:
				_kindDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, KindMasterData>;
				break;
			case eMasterDataType.fixedChat:
				_fixedChatDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, FixedChatMasterData>;
				break;
			case eMasterDataType.reaction:
				_reactionDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ReactionMasterData>;
				break;
			case eMasterDataType.areaTop:
				_areaTopDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AreaTopMasterData>;
				break;
			case eMasterDataType.option:
				_optionDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, OptionMasterData>;
				break;
			case eMasterDataType.telopContent:
				_telopContentDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, TelopContentMasterData>;
				break;
			case eMasterDataType.telopDisplay:
				_telopDisplayDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, TelopDisplayMasterData>;
				break;
			case eMasterDataType.bg:
				_bgDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, BgMasterData>;
				break;
			case eMasterDataType.godType:
				_godTypeDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, GodTypeMasterData>;
				break;
			case eMasterDataType.tipsInfo:
				_tipsInfoDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, TipsInfoMasterData>;
				break;
			case eMasterDataType.tipsSet:
				_tipsSetDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, TipsSetMasterData>;
				break;
			case eMasterDataType.shopBanner:
				_shopBannerDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, ShopBannerMasterData>;
				break;
			case eMasterDataType.preBattleItem:
				_preBattleItemDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, PreBattleItemMasterData>;
				break;
			case eMasterDataType.work:
				_workDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, WorkMasterData>;
				break;
			case eMasterDataType.areaSchedule:
				_areaScheduleDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, AreaScheduleMasterData>;
				break;
			case eMasterDataType.battleConfig:
				// battleConfig is the last type that both this switch and ExistsMasterData handle.
				// Every case after it exists only in this method.
				_battleConfigDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, BattleConfigMasterData>;
				break;
			case eMasterDataType.evtCalcPoint:
				// From here on, the event-related types are loaded into their fields.
				// ExistsMasterData has no case for any of them, so it reports them as absent even
				// after this method has filled the field with a non-empty dictionary.
				_evtCalcPointDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventCalcPointMasterData>;
				break;
			case eMasterDataType.evtDisplayDetail:
				_evtDisplayDetailDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventDisplayDetailMasterData>;
				break;
			case eMasterDataType.evtEffect:
				_evtEffectDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventEffectMasterData>;
				break;
			case eMasterDataType.evtGate:
				_evtGateDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventGateMasterData>;
				break;
			case eMasterDataType.eventt:
				// The enum member eventt maps to _eventDic holding EventMasterData. The enum name
				// and the field name differ in spelling, so they are linked only by this case.
				_eventDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventMasterData>;
				break;
			case eMasterDataType.evtParts:
				_evtPartsDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventPartsMasterData>;
				break;
			case eMasterDataType.evtPointReward:
				_evtPointRewardDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventPointRewardMasterData>;
				break;
			case eMasterDataType.evtRankingReward:
				_evtRankingRewardDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventRankingRewardMasterData>;
				break;
			case eMasterDataType.evtSonarWave:
				// evtSonarWave is the last type mapped here. Any later enum value falls through to
				// default.
				_evtSonarWaveDic = CsaveData.LoadData(ePath.cache, filePathExt) as Dictionary<long, EventSonarWaveMasterData>;
				break;
			// A type without a case lands here. No field changes, so whatever an earlier
			// assignment stored for that type stays in place, and the file name built above goes
			// unused.
			default:
				break;
        }
    }

    /// <summary>
    /// Reports whether the static dictionary for a type holds at least one entry. It only inspects
    /// memory and never reads the cache, so it reflects the last LoadMasterData call for that type,
    /// or anything else that assigned the field. For example, a cached file that deserialises to an
    /// empty Dictionary&lt;long, AreaMasterData&gt; leaves _areaDic.Count at 0, so area returns
    /// false just as it would if the file were missing or of the wrong type.
    /// </summary>
    private static bool ExistsMasterData(eMasterDataType type)
    {
        // The flag starts false, so every case whose check fails and every type without a case
        // returns false. No branch sets it back to false once it is true.
        bool ret = false;
        // Each case inspects only its own field, so the answer for one type says nothing about any
        // other. Checking a set of tables takes one call per type.
        switch (type)
        {
            case eMasterDataType.ability:
                // The null test comes first and && short-circuits. A field left null by a missing
                // or mismatched cache read therefore yields false instead of throwing a
                // NullReferenceException on Count.
                if (_abilityDic != null && _abilityDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.area:
                if (_areaDic != null && _areaDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.battleItemBox:
                if (_battleItemBoxDic != null && _battleItemBoxDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.battleItem:
                if (_battleItemDic != null && _battleItemDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.enemy:
                if (_enemyDic != null && _enemyDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.gate:
                if (_gateDic != null && _gateDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.gimmick:
                if (_gimmickDic != null && _gimmickDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.god:
                if (_godDic != null && _godDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.item:
                if (_itemDic != null && _itemDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.mission:
                if (_missionDic != null && _missionDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.parts:
                if (_partsDic != null && _partsDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.scenarioDetail:
                if (_scenarioDetailDic != null && _scenarioDetailDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.scenario:
                if (_scenarioDic != null && _scenarioDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.scenarioSelect:
                if (_scenarioSelectDic != null && _scenarioSelectDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.chara:
                // chara is judged by _charaDic, the same field LoadMasterData fills with
                // StudentMasterData entries.
                if (_charaDic != null && _charaDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.charaProfile:
                if (_charaProfileDic != null && _charaProfileDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.charaProfileText:
                if (_charaProfileTextDic != null && _charaProfileTextDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.wave:
                if (_waveDic != null && _waveDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.areaCampaign:
                if (_areaCampaignDic != null && _areaCampaignDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.areaCondition:
                if (_areaConditionDic != null && _areaConditionDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.attack:
                if (_attackDic != null && _attackDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.costume:
                if (_costumeDic != null && _costumeDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.errorCode:
                if (_errorCodeDic != null && _errorCodeDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.giftEffect:
                if (_giftEffectDic != null && _giftEffectDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.gift:
                if (_giftDic != null && _giftDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.godLevel:
                if (_godLevelDic != null && _godLevelDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.title:
                if (_titleDic != null && _titleDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.levelup:
                if (_levelupDic != null && _levelupDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.orb:
                if (_orbDic != null && _orbDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.playerRank:
                if (_playerRankDic != null && _playerRankDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.rarity:
                if (_rarityDic != null && _rarityDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.stateChange:
                if (_stateChangeDic != null && _stateChangeDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.skill:
                if (_skillDic != null && _skillDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.charaLevel:
                // charaLevel and charaTrust are judged by _studentLevelDic and _studentTrustDic,
                // matching the fields LoadMasterData assigns for them.
                if (_studentLevelDic != null && _studentLevelDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.charaTrust:
                if (_studentTrustDic != null && _studentTrustDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.virtue:
                if (_virtueDic != null && _virtueDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.url:
                if (_urlDic != null && _urlDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.extend:
                if (_extendDic != null && _extendDic.Count > 0)
                {
                    ret = true;
                }
                break;
            case eMasterDataType.element:
                if (_elementDic != null && _elementDic.Count > 0)
                {
                    ret = true;
                }
                break;
			case eMasterDataType.godOver:
				if (_godOverDic != null && _godOverDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.shop:
				if (_shopDic != null && _shopDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.areaBanner:
				if (_areaBannerDic != null && _areaBannerDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.banner:
				if (_bannerDic != null && _bannerDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.loginMain:
				if (_loginMainDic != null && _loginMainDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.loginDetail:
				if (_loginDetailDic != null && _loginDetailDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.text:
				if (_textDic != null && _textDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.kind:
				if (_kindDic != null && _kindDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.fixedChat:
				if (_fixedChatDic != null && _fixedChatDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.reaction:
				if (_reactionDic != null && _reactionDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.areaTop:
				if (_areaTopDic != null && _areaTopDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.option:
				if (_optionDic != null && _optionDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.telopContent:
				if (_telopContentDic != null && _telopContentDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.telopDisplay:
				if (_telopDisplayDic != null && _telopDisplayDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.bg:
				if (_bgDic != null && _bgDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.godType:
				if (_godTypeDic != null && _godTypeDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.tipsInfo:
				if (_tipsInfoDic != null && _tipsInfoDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.tipsSet:
				if (_tipsSetDic != null && _tipsSetDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.shopBanner:
				if (_shopBannerDic != null && _shopBannerDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.preBattleItem:
				if (_preBattleItemDic != null && _preBattleItemDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.work:
				if (_workDic != null && _workDic.Count > 0)
				{
					ret = true;
				}
				break;
			case eMasterDataType.areaSchedule:
				if (_areaScheduleDic != null && _areaScheduleDic.Count > 0)
				{
					ret = true;
				}
				break;
			// battleConfig is the last type given a check. Types the load handles after it have no
			// case here.
			case eMasterDataType.battleConfig:
				if (_battleConfigDic != null && _battleConfigDic.Count > 0)
				{
					ret = true;
				}
				break;
			// evtCalcPoint, evtDisplayDetail, evtEffect, evtGate, eventt, evtParts,
			// evtPointReward, evtRankingReward, evtSonarWave and any other type without a case
			// arrive here. They leave ret false whatever their field holds.
			default:
                    break;
        }
        // The flag is returned at this single exit, and no case returns early, so the result is
        // decided entirely by the one case that matched.
        return ret;
    }
}
