/*
 * Checks that the resource ids stored in loaded master data exist in the file list, and builds
 * runtime parameter objects for costumes, characters and enemies from the master tables. Update
 * triggers the file check once each time _checkOn is set, using the table chosen by _checkType.
 * The two-step CreateCharaParam builds base stats from the level table, and its longer overload
 * then adds the costume, motivation, trust and an ability list filtered by GetValidAbility,
 * costume abilities appended and the result sorted with abiCompare. UpdateCharaParam fills an
 * existing CcharaParam from player data the same way. All of these methods read the shared static
 * master dictionaries, so those must be loaded before any call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// マスターデータを取得するサーバーAPI
/// </summary>
public partial class Cserver : MonoBehaviour 
{

    /// <summary>
    /// FileIDの未設定もしくはマスターに存在しないIDを出力
    /// </summary>
    /// <param name="type"></param>
    static void CheckFileID(Cserver.eMasterDataType type)
    {
        // Every path that passes its table's null check reaches the end message at the bottom,
        // while the early returns inside the switch skip it, so a start message with no end
        // message means the chosen table was null.
        Debug.Log("開始");
        // A single index is shared by every resourceId loop in the switch; it is reset by each for
        // statement, so no value carries over between cases or entries.
        int i = 0;
        // Only the result of the latest lookup is kept, and it is only ever tested against null,
        // so a missing file is reported but nothing about a found one is used.
        ZDS_TFileList fileList = null;
        // Each case follows the same pattern: a null dictionary logs a message and returns,
        // otherwise every entry is visited, id fields equal to 0 count as not set and are skipped,
        // and each non-zero id is looked up with CdataTable.Instance.GetFileList, a null result
        // logging a warning with the entry id, the field name and its value. An enum value with no
        // case here falls through to the end message with nothing checked.
        switch (type) {
            case eMasterDataType.ability:
                // A null dictionary means that table has not been fetched yet; returning here
                // avoids enumerating null.
                if (_abilityDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.AbilityMasterData master in _abilityDic.Values) {
                }
                break;
            
            case eMasterDataType.area:
                if (_areaDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.AreaMasterData master in _areaDic.Values) {
                }
                break;
            case eMasterDataType.battleItemBox:
                if (_battleItemBoxDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.BattleItemBoxMasterData master in _battleItemBoxDic.Values) {
                }
                break;
            case eMasterDataType.battleItem:
                if (_battleItemDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.BattleItemMasterData master in _battleItemDic.Values) {
                    // Zero is treated as no resource assigned, so it is neither looked up nor
                    // warned about.
                    if (master.gameResourceId != 0) {
                        // The long id is narrowed to int before the lookup, because GetFileList
                        // takes the int form.
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.enemy:
                if (_enemyDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                // Enemy entries carry three kinds of reference: a game resource, a menu resource
                // and an array of further resource ids, each checked in turn.
                foreach (elrinex.entity.EnemyMasterData master in _enemyDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                    if (master.menuResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.menuResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているmenuResourceId:" + master.menuResourceId + "はFileListには存在しません");
                        }
                    }
                    // Every slot of resourceId is checked separately, and the warning includes the
                    // index, so a missing file in slot 2 is reported as resourceId[2] with its
                    // value.
                    for (i = 0; i < master.resourceId.Length; i++) {
                        if (master.resourceId[i] != 0) {
                            fileList = CdataTable.Instance.GetFileList((int)master.resourceId[i]);
                            if (fileList == null) {
                                Debug.LogWarning("ID" + master.id + "に設定されているresourceId[" + i + "]:" + master.resourceId[i] + "はFileListには存在しません");
                            }
                        }
                    }
                }
                break;
            case eMasterDataType.gate:
                if (_gateDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.GateMasterData master in _gateDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.gimmick:
                if (_gimmickDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.GimmickMasterData master in _gimmickDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.god:
                if (_godDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                // God entries have the most references of any table here: game, menu, icon and
                // skill resources plus the resourceId array.
                foreach (elrinex.entity.GodMasterData master in _godDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                    if (master.menuResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.menuResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているmenuResourceId:" + master.menuResourceId + "はFileListには存在しません");
                        }
                    }
                    if (master.iconResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.iconResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているiconResourceId:" + master.iconResourceId + "はFileListには存在しません");
                        }
                    }
                    if (master.skillResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.skillResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているskillResourceId:" + master.skillResourceId + "はFileListには存在しません");
                        }
                    }
                    for (i = 0; i < master.resourceId.Length; i++) {
                        if (master.resourceId[i] != 0) {
                            fileList = CdataTable.Instance.GetFileList((int)master.resourceId[i]);
                            if (fileList == null) {
                                Debug.LogWarning("ID" + master.id + "に設定されているresourceId[" + i + "]:" + master.resourceId[i] + "はFileListには存在しません");
                            }
                        }
                    }
                }
                break;
            case eMasterDataType.item:
                if (_itemDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.ItemMasterData master in _itemDic.Values) {
                    // Items are checked only through iconFileId.
                    if (master.iconFileId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.iconFileId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているiconFileId:" + master.iconFileId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.mission:
                if (_missionDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.MissionMasterData master in _missionDic.Values) {
                }
                break;
            case eMasterDataType.parts:
                if (_partsDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.PartsMasterData master in _partsDic.Values) {
                }
                break;
            case eMasterDataType.scenarioDetail:
                if (_scenarioDetailDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.ScenarioDetailMasterData master in _scenarioDetailDic.Values) {
                    // Scenario detail entries are checked through three fields, the event file,
                    // the event resource and the event sound resource; the field name evnetFileId
                    // is used as the entity declares it.
                    if (master.evnetFileId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.evnetFileId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているevnetFileId:" + master.evnetFileId + "はFileListには存在しません");
                        }
                    }
                    if (master.eventResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.eventResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているeventResourceId:" + master.eventResourceId + "はFileListには存在しません");
                        }
                    }
                    if (master.eventSoundResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.eventSoundResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているeventSoundResourceId:" + master.eventSoundResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.scenario:
                if (_scenarioDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.ScenarioMasterData master in _scenarioDic.Values) {
                    if (master.menuResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.menuResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているmenuResourceId:" + master.menuResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.scenarioSelect:
                if (_scenarioSelectDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.ScenarioSelectMasterData master in _scenarioSelectDic.Values) {
                }
                break;
            case eMasterDataType.chara:
                if (_charaDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                // The chara case reads StudentMasterData entries from _charaDic and checks only
                // their resourceId array.
                foreach (elrinex.entity.StudentMasterData master in _charaDic.Values) {
                    for (i = 0; i < master.resourceId.Length; i++) {
                        if (master.resourceId[i] != 0) {
                            fileList = CdataTable.Instance.GetFileList((int)master.resourceId[i]);
                            if (fileList == null) {
                                Debug.LogWarning("ID" + master.id + "に設定されているresourceId[" + i + "]:" + master.resourceId[i] + "はFileListには存在しません");
                            }
                        }
                    }
                }
                break;
            case eMasterDataType.charaProfile:
                if (_charaProfileDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.StudentProfileMasterData master in _charaProfileDic.Values) {
                }
                break;
            case eMasterDataType.charaProfileText:
                if (_charaProfileTextDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.StudentProfileTextMasterData master in _charaProfileTextDic.Values) {
                }
                break;
            case eMasterDataType.wave:
                if (_waveDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.WaveMasterData master in _waveDic.Values) {
                }
                break;
            case eMasterDataType.areaCampaign:
                if (_areaCampaignDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.AreaCampaignMasterData master in _areaCampaignDic.Values) {
                }
                break;
            case eMasterDataType.areaCondition:
                if (_areaConditionDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.AreaConditionMasterData master in _areaConditionDic.Values) {
                }
                break;
            case eMasterDataType.attack:
                if (_attackDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.AttackMasterData master in _attackDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.costume:
                if (_costumeDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.CostumeMasterData master in _costumeDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.errorCode:
                if (_errorCodeDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.ErrorCodeMasterData master in _errorCodeDic.Values) {
                }
                break;
            case eMasterDataType.giftEffect:
                if (_giftEffectDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.GiftEffectMasterData master in _giftEffectDic.Values) {
                }
                break;
            case eMasterDataType.gift:
                if (_giftDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.GiftMasterData master in _giftDic.Values) {
                }
                break;
            case eMasterDataType.godLevel:
                if (_godLevelDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.GodLevelMasterData master in _godLevelDic.Values) {
                }
                break;
            case eMasterDataType.title:
                if (_titleDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.TitleMasterData master in _titleDic.Values) {
                    // Titles are checked through two fields, the flag resource and the frame
                    // resource.
                    if(master.flagResourceId!=0){
                        fileList = CdataTable.Instance.GetFileList((int)master.flagResourceId);
                        if(fileList == null){
                            Debug.LogWarning("ID"+master.id+"に設定されているflagResourceId:"+master.flagResourceId+"はFileListには存在しません");
                        }
                    }
                    if(master.frameResourceId!=0){
                        fileList = CdataTable.Instance.GetFileList((int)master.frameResourceId);
                        if(fileList == null){
                            Debug.LogWarning("ID"+master.id+"に設定されているframeResourceId:"+master.frameResourceId+"はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.levelup:
                if (_levelupDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.LevelupMasterData master in _levelupDic.Values) {
                }
                break;
            case eMasterDataType.orb:
                if (_orbDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.OrbMasterData master in _orbDic.Values) {
                }
                break;
            case eMasterDataType.playerRank:
                if (_playerRankDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.PlayerRankMasterData master in _playerRankDic.Values) {
                }
                break;
            case eMasterDataType.rarity:
                if (_rarityDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.RarityMasterData master in _rarityDic.Values) {
                }
                break;
            case eMasterDataType.stateChange:
                if (_stateChangeDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.StateChangeMasterData master in _stateChangeDic.Values) {
                    if (master.gameResourceId != 0) {
                        fileList = CdataTable.Instance.GetFileList((int)master.gameResourceId);
                        if (fileList == null) {
                            Debug.LogWarning("ID" + master.id + "に設定されているgameResourceId:" + master.gameResourceId + "はFileListには存在しません");
                        }
                    }
                }
                break;
            case eMasterDataType.skill:
                if (_skillDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.SkillMasterData master in _skillDic.Values) {
                }
                break;
            case eMasterDataType.charaLevel:
                // The charaLevel case reads _studentLevelDic, the same table that CreateCharaParam
                // and UpdateCharaParam use for per-level stats.
                if (_studentLevelDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.StudentLevelMasterData master in _studentLevelDic.Values) {
                }
                break;
            case eMasterDataType.charaTrust:
                if (_studentTrustDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.StudentTrustMasterData master in _studentTrustDic.Values) {
                }
                break;
            case eMasterDataType.virtue:
                if (_virtueDic == null) {
                    Debug.Log("マスターデータを取得していません");
                    return;
                }
                foreach (elrinex.entity.VirtueMasterData master in _virtueDic.Values) {
                }
                break;
        }
        // Reached only when the selected table was non-null or the type had no case.
        Debug.Log("終了");
    }

	/// <summary>
	/// Unity calls Update every frame, so setting _checkOn from outside makes the check run on the
	/// next frame for whichever table _checkType names.
	/// </summary>
	void Update () 
	{
        if (_checkOn == true)
        {
            CheckFileID(_checkType);
            // The flag is cleared after the check so it runs once per request; if CheckFileID
            // throws, this line is not reached and the check repeats on the next frame.
            _checkOn = false;
        }
	}

    /// <summary>
    /// 指定したIDから衣装のパラメータを作成する
    /// </summary>
    /// <param name="costumeID"></param>
    /// <returns></returns>
	public static CcostumeParam CreateCostumeParam( long costumeID )
                                                    {
		// The object is allocated before the lookup, but the method returns null rather than a
		// half-filled object when the costume id is unknown.
		CcostumeParam	param = new CcostumeParam();
		int	i;

        elrinex.entity.CostumeMasterData master = GetMasterCostume(costumeID);
        if (master == null)
        {
            return null;
        }
        // Ids and the character id are narrowed from long to int to match the CcostumeParam
        // fields.
        param.costumeID = (int)master.id;
        param.name = master.name;
        param.description = master.description;
        param.useType = master.useType;
        param.charaID = (int)master.studentId;
        // Only the first resourceId slot is used, as the icon; a null or empty array leaves
        // res_icon at its default.
        if (master.resourceId != null && master.resourceId.Length > 0)
        {
            param.res_icon = (int)master.resourceId[0];
        }
        // Abilities are copied one by one with each id narrowed to int; a null array leaves
        // abilityID as CcostumeParam sets it.
        if (master.abilityId != null)
        {
            param.abilityID = new int[master.abilityId.Length];
            for (i = 0; i < master.abilityId.Length; i++)
            {
                param.abilityID[i] = (int)master.abilityId[i];
            }
        }
        // The game resource id is stored as the costume file id without any conversion.
        param.cosFileID = master.gameResourceId;
        param.orderNo = master.orderNo;
        param.dictionaryNo = master.dictionaryNo;
		
		return	param;
	}

    /// <summary>
    /// CharaIDから初期衣装を返す
    /// </summary>
    public static long GetInitCostumeID(long charaId)
    {
        // Returns the initial costume id stored on the character's master entry.
        elrinex.entity.StudentMasterData chara = GetMasterChara(charaId);
        return chara.initCostumeId;
    }

    /// <summary>
    /// 有効な装備IDを返す（とりあえず効果引く奴だけ対応）
    /// </summary>
    private static int[] GetValidAbility( long[] abilityID )
    {
        // Filters equipped abilities: entries with no master data are dropped, abilities with a
        // non-zero type keep only the highest level per type and value2 pair, and type 0 abilities
        // keep only the first per value1. For example, with A, B and C all of type 2, value2 5 and
        // levels 1, 3 and 2, A is added, B replaces A in slot 0, and C is rejected because 2 is
        // not above 3, leaving just B.
        int     i, j;
        List<int>   validList = new List<int>();

        // A null or empty input skips the loop and yields an empty array, never null.
        if ( abilityID != null && abilityID.Length > 0 )
        {
            for ( i = 0; i < abilityID.Length; i++ )
            {
                // Ids with no master entry are silently left out of the result.
                elrinex.entity.AbilityMasterData abiData = GetMasterAbility( abilityID[i] );
                if ( abiData != null )
                {
                    elrinex.entity.AbilityMasterData selData;
                    if ( abiData.type != 0 )    // 精霊固有タイプでない場合は全部取っておき、同タイプがある場合は最も高レベルなものを残す
                    {
                        // isValid and changeNo are reset for each candidate, so every candidate is
                        // compared against all the entries kept so far.
                        bool        isValid = true;
                        int     changeNo = -1;

                        // Only the level decides which entry wins; with equal levels the
                        // comparison is not greater, so the entry already kept stays and a
                        // repeated id collapses to a single entry.
                        for ( j = 0; j < validList.Count; j++ )
                        {
                            // Kept ids are stored as int and widened back to long for the lookup;
                            // they were added only after their master lookup succeeded, so selData
                            // is found.
                            selData = GetMasterAbility( (int)validList[j] );

                            if ( abiData.type == selData.type && abiData.value2 == selData.value2 )
                            {   // 同タイプ
                                if ( abiData.level > selData.level )
                                {   // 自分のほうが高い場合は変更対象に
                                    changeNo = j;
                                }
                                else
                                {   // そうでない場合、自分のは無効
                                    isValid = false;
                                }
                            }
                        }

                        if ( isValid == true )
                        {   // 有効なら
                            if ( changeNo != -1 )
                            {   // 変更対象があったらそれに上書き
                                // Replacing in place keeps the slot where the first ability of
                                // that type and value2 appeared, so the result follows first-seen
                                // order.
                                validList[changeNo] = (int)abilityID[i];
                            }
                            else
                            {   // そうでなければとりあえずリストに突っ込んどく
                                validList.Add( (int)abilityID[i] );
                            }
                        }
                    }
                    else
                    {   // 精霊固有の場合はリストにないタイプのみ
                        bool        isValid = true;

                        // Type 0 candidates are compared on value1 against every kept entry,
                        // including those with a non-zero type.
                        for ( j = 0; j < validList.Count; j++ )
                        {
                            selData = GetMasterAbility( (int)validList[j] );

                            if ( abiData.value1 == selData.value1 )
                            {
                                isValid = false;
                                break;
                            }
                        }
                        if ( isValid == true )
                        {
                            validList.Add( (int)abilityID[i] );
                        }
                    }
                }
            }
        }

        // The list is turned into an array whose length is the number of surviving abilities,
        // which can be fewer than the input.
        return validList.ToArray();
    }
    
    /// <summary>
    /// CharaBoxから渡されたPlayerCharaDataの情報をCBoxCharaの情報に設定します
    /// </summary>
    /// <param name="data"></param>
    public static void UpdateCharaBoxParam(elrinex.entity.StudentData data)
    {
        // The box entry is looked up by the player-side data.id, not by studentId, and its fields
        // are overwritten by UpdateCharaParam; the returned reference is discarded.
        CcharaParam boxChara = CcharaBox.Instance.GetParam(data.id);
        UpdateCharaParam(ref boxChara, data);
    }

    /// <summary>
    /// DBから得たPlayerCharaDataの情報をCcharaParamの情報に設定するメソッドです
    /// </summary>
    /// <param name="param"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static CcharaParam UpdateCharaParam(ref CcharaParam param, elrinex.entity.StudentData data)
    {
        // The master entry is looked up before the null check on param, so the lookup happens even
        // when nothing will be updated.
        elrinex.entity.StudentMasterData master = GetMasterChara(data.studentId);
        // A null param is returned unchanged as null and no fields are written.
        if (param == null)
        {
            return null;
        }
        param.charaID = (int)data.studentId;
        param.lv = data.level;
        param.exp = (uint)data.exp;
        // Stats come from the level table, keyed by the player's level and the character's
        // levelGroupId from master data.
        elrinex.entity.StudentLevelMasterData levelData = GetMasterStudentLevelLevel(param.lv, master.levelGroupId);
        param.hp = (int)levelData.hp;
        // Layout of str: slot 0 is the base strength, 1 is coopStr, 9 is turnStr, 10 is throwStr,
        // and slots 2 to 8 are zeroed. The array is not reallocated here, so param.str must
        // already hold at least 11 entries, as CreateCharaParam and CreateCharaDummyParam provide.
        param.str[0] = (int)levelData.str;
        param.str[1] = (int)levelData.coopStr;
        param.str[2] = 0;
        param.str[3] = 0;
        param.str[4] = 0;
        param.str[5] = 0;
        param.str[6] = 0;
        param.str[7] = 0;
        param.str[8] = 0;
        param.str[9] = (int)levelData.turnStr;
        param.str[10] = (int)levelData.throwStr;
        param.def = (int)levelData.def;
        // The loop runs over param.element's existing length, so levelData.elementStr must have at
        // least that many entries.
        for (int i = 0; i < param.element.Length; i++)
        {
            param.element[i] = levelData.elementStr[i];
        }
        param.trust = data.trust;
        param.userCostumeID = (int)data.costumeId;
        param.motivation = data.motivation;
        param.favorite = data.favoriteFlag;
        param.giftID = data.giftId;
        // A null or empty end time becomes DateTime.MinValue; otherwise the string is converted
        // with LorvariaHttp.GetJapanDateTime.
        if (!string.IsNullOrEmpty(data.giftEffectEndTime))
        {
            param.giftendEffectTime = LorvariaHttp.GetJapanDateTime(data.giftEffectEndTime);
        }
        else
        {
            param.giftendEffectTime = DateTime.MinValue;
        }
        param.abilityID = new int[data.abilityId.Length];
        for (int i = 0; i < param.abilityID.Length; i++)
        {
            param.abilityID[i] = (int)data.abilityId[i];
        }

        // Equipped abilities are first reduced by GetValidAbility to one entry per type group.
        List<int> abiList = new List<int>();
        abiList.AddRange( GetValidAbility( data.abilityId ) );

        // こだわりスキルを追加
        if ( data.costumeId != 0 )
        {
            // Costume abilities are appended without passing through GetValidAbility, so one can
            // sit beside an equipped ability of the same type; costume ids with no master entry
            // add nothing.
            elrinex.entity.CostumeMasterData cosMaster = GetMasterCostume( data.costumeId );
            if ( cosMaster != null )
            {
                for ( int i = 0; i < cosMaster.abilityId.Length; i++ )
                {
                    elrinex.entity.AbilityMasterData abiData = GetMasterAbility( cosMaster.abilityId[i] );
                    if ( abiData != null )
                    {
                        abiList.Add( (int)abiData.id );
                    }
                }
            }
        }

        // ソートしておく
        abiList.Sort( (int a, int b) => { return abiCompare( a,b ); });
        // The final list replaces abilityID after sorting with abiCompare, so its length is the
        // number of valid equipped abilities plus the costume abilities.
        param.abilityID = abiList.ToArray();
        return param;
    }

    /// <summary>
    /// ダミー用のPlayerCharacterParamを作成
    /// </summary>
    /// <param name="charaId"></param>
    /// <param name="lv"></param>
    public static CcharaParam CreateCharaDummyParam(long charaId, int lv)
    {
        // Only the character id and two zero-filled arrays are set; every other field keeps the
        // CcharaParam default, and no master lookup is made.
        CcharaParam param = new CcharaParam();
        param.charaID = (int)charaId;

        // Eleven strength slots and eight ability slots match the sizes CreateCharaParam
        // allocates, so code that indexes those arrays works on a dummy too.
        param.str = new int[11];
        param.abilityID = new int[8];

        return param;
    }

    /// <summary>
    /// 指定したIDから仲間のパラメータを作成する
    /// </summary>
    /// <param name="charaId"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static CcharaParam CreateCharaParam(long charaId, int lv, uint exp, long costumeID, long[] abilityID, int motivation, int trust)
    {
        // 元となるパラメータを作る
        CcharaParam param = CreateCharaParam(charaId, lv, exp);
        // An unknown character id makes the base overload return null, which is passed straight
        // on.
        if (param == null)
        {
            return null;
        }

        // A costume id of 0 keeps the initial costume the base overload took from master data.
        if ( costumeID != 0 )
        {   // 衣装設定
            param.costumeID = (int)costumeID;
        }

        // These overwrite the base values; trust in particular is 0 after the base overload.
        param.motivation = motivation;
        param.trust = trust;
        
        List<int> abiList = new List<int>();
        // A null or empty ability array gives an empty filtered list, leaving only costume
        // abilities.
        abiList.AddRange( GetValidAbility( abilityID ) );

        if ( costumeID != 0 )
        {   // 衣装追加対応（取ってきたパラメータは無視する）
            // The costume abilities are taken from the costume master entry, not from abilityID,
            // and are appended after the filtered list.
            elrinex.entity.CostumeMasterData cosMaster = GetMasterCostume( costumeID );
            if ( cosMaster != null )
            {
                for ( int i = 0; i < cosMaster.abilityId.Length; i++ )
                {
                    elrinex.entity.AbilityMasterData abiData = GetMasterAbility( cosMaster.abilityId[i] );
                    if ( abiData != null )
                    {
                        abiList.Add( (int)abiData.id );
                    }
                }
            }
        }
        // ソートしておく
        abiList.Sort( (int a, int b) => { return abiCompare( a,b ); });
        // This replaces the eight zero slots set by the base overload, so the array length can be
        // anything from zero upward.
        param.abilityID = abiList.ToArray();
        return param;
    }

    /// <summary>
    /// 指定したIDから仲間のパラメータを作成する
    /// </summary>
    /// <param name="charaId"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static CcharaParam CreateCharaParam(long charaId, int lv = 1, uint exp = 0)
    {
        // With the default arguments this gives a level 1 character with 0 experience.
        CcharaParam param = new CcharaParam();
        elrinex.entity.StudentMasterData master = GetMasterChara(charaId);
        if (master == null)
        {
            // Returns null for an unknown character id. The overload above passes this null
            // result on to its caller.
            return null;
        }
        param.charaID = (int)charaId;
        param.name = master.name;
        param.kana = master.kana;
        // A level of -1 means use the number of entries in _studentLevelDic as the level; for
        // example a table of 80 entries gives level 80.
        if (lv != -1)
        {
            param.lv = lv;
        }
        else
        {
            param.lv = _studentLevelDic.Count;
        }
        // Per-level stats are read for the chosen level within the character's levelGroupId.
        elrinex.entity.StudentLevelMasterData levelData = GetMasterStudentLevelLevel(param.lv, master.levelGroupId);
        param.hp = (int)levelData.hp;
        param.exp = exp;
        // The master's initial costume becomes costumeID, and userCostumeID is reset to 0.
        param.costumeID = (int)master.initCostumeId;
        param.userCostumeID = 0;
        // A fresh 11-slot array is allocated here, laid out the same way UpdateCharaParam fills
        // it.
        param.str = new int[11];
        param.str[0] = (int)levelData.str;
        param.str[1] = (int)levelData.coopStr;
        param.str[2] = 0;
        param.str[3] = 0;
        param.str[4] = 0;
        param.str[5] = 0;
        param.str[6] = 0;
        param.str[7] = 0;
        param.str[8] = 0;
        param.str[9] = (int)levelData.turnStr;
        param.str[10] = (int)levelData.throwStr;
        param.def = (int)levelData.def;
        param.elementID = master.element;
        // The element array takes its length from the level data, unlike UpdateCharaParam, which
        // keeps the existing length.
        param.element = new int[levelData.elementStr.Length];
        for (int i = 0; i < param.element.Length; i++)
        {
            param.element[i] = levelData.elementStr[i];
        }
        param.trust = 0;
        // The resourceId slots map to fields in order: 0 game, 1 icon, 2 status, 3 cutin, 4
        // training, 5 name, 6 frame and 9 date; slots 7 and 8 are not read, and any slot past the
        // array's end leaves its field at the default.
        if (master.resourceId != null)
        {
            if (master.resourceId.Length > 0)
            {
                param.res_game = (int)master.resourceId[0];
            }
            if (master.resourceId.Length > 1)
            {
                param.res_icon = (int)master.resourceId[1];
            }
            if (master.resourceId.Length > 2)
            {
                param.res_status = (int)master.resourceId[2];
            }
            if (master.resourceId.Length > 3)
            {
                param.res_cutin = (int)master.resourceId[3];
            }
            if (master.resourceId.Length > 4)
            {
                param.res_training = (int)master.resourceId[4];
            }
            if (master.resourceId.Length > 5)
            {
                param.res_name = (int)master.resourceId[5];
            }
            if (master.resourceId.Length > 6)
            {
                param.res_frame = (int)master.resourceId[6];
            }
            if (master.resourceId.Length > 9)
            {
                param.res_date = (int)master.resourceId[9];
            }
        }

        // Eight zeroed ability slots; the longer CreateCharaParam overload replaces this array.
        param.abilityID = new int[8];
        for (int i = 0; i < param.abilityID.Length; i++)
        {
            param.abilityID[i] = 0;
        }

        return param;
    }

    /// <summary>
    /// 指定したIDから魔物のパラメータを作成する
    /// 所属しているモンスターの姿を１つ作成するための情報が設定される。
    /// </summary>
    /// <param name="enemyId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static CenemyParam CreateEnemyParam(long enemyId, int level)
    {
        // Returns null when the enemy id has no master entry; otherwise each stat with a Min and
        // Max pair is picked by level between them.
        CenemyParam param = new CenemyParam();
        elrinex.entity.EnemyMasterData master = GetMasterEnemy(enemyId);
        if (master == null)
        {
            return null;
        }
        //レベルを指定しない場合は100にする
        //データベース上は1～100なので調整
        int max_level;
        // A level of -1 selects the top level of 100 for the stat calculation.
        if (level != -1)
        {
            max_level = level;
        }
        else
        {
            max_level = 100;
        }
        // percent maps level 1 to 0, level 50 to 49/99, about 0.495, and level 100 to 1. Levels
        // below 1 are clamped to 0 by the next check, while levels above 100 give values above 1.
        float percent = (max_level - 1) / 99f;
        if (percent < 0f)
        {
            percent = 0f;
        }

        param.enemyID       = (int)master.id;
        // The level is stored as passed, so a request with -1 keeps lv at -1 while the stats are
        // those of level 100.
        param.lv            = level;
        param.name          = master.name;
        param.kana          = master.kana;
        param.type          = master.type;
        param.weakPoint     = master.weakPoint;
        // percent is passed to Clerp.LerpInt for every Min and Max pair, including hp, part hp,
        // defence, shot strength and body strength.
        param.hp            = Clerp.LerpInt(master.hpMin, master.hpMax, percent); 
        
        // The part count comes from partsHpMin, so partsHpMax must have at least as many entries.
        param.partsHp = new int[master.partsHpMin.Length];
        for (int i = 0; i < master.partsHpMin.Length; i++)
        {
            param.partsHp[i] = Clerp.LerpInt(master.partsHpMin[i], master.partsHpMax[i], percent);
        }
        param.def = Clerp.LerpInt(master.defMin, master.defMax, percent);
        // Collision radii are copied as they are, with no level scaling.
        param.radius = new int[master.radius.Length];
        for (int i = 0; i < master.radius.Length; i++)
        {
            param.radius[i] = master.radius[i];
        }
        //当たり判定のオフセットをVector3にしてセットする
        if(master.radiusOffsetX != null)
        {
            // Offsets are built only when the X array is non-null; the Y array is read at the same
            // indices, so it must be at least as long, and z stays 0.
            param.radiusOffs = new Vector3[master.radiusOffsetX.Length];
            for (int i = 0; i < master.radiusOffsetX.Length; i++)
            {
                Vector3 v = Vector3.zero;
                v.x = master.radiusOffsetX[i];
                v.y = master.radiusOffsetY[i];
                param.radiusOffs[i] = v;
            }
        }

        // Shot strength is sized from shotStrMin, so shotStrMax must have at least as many
        // entries.
        param.shotStr = new int[master.shotStrMin.Length];
        for (int i = 0; i < param.shotStr.Length; i++)
        {
            param.shotStr[i] = Clerp.LerpInt(master.shotStrMin[i], master.shotStrMax[i], percent);
        }
        param.bodyStr = Clerp.LerpInt(master.bodyStrMin, master.bodyStrMax, percent);
        param.initTurnStr = master.initTurnStr;
        param.repeatTurnStr = master.repeatTurnStr;

        // Can counts are kept as two-element arrays, with the minimum at index 0 and the maximum
        // at index 1.
        param.normalCan     = new int[] { master.normalCanMin, master.normalCanMax};
        param.specialCan    = new int[] { master.specialCanMin, master.specialCanMax};
        
        //特殊玉・激レア玉の出現確率
        param.specialCanRate = master.specialCanRate;
        // Each rate has a separate denominator field, copied as is.
        param.specialCanRateDeno = master.specialCanRateDeno;
        param.rainbowCanRate = master.rainbowCanRate;
        param.rainbowCanRateDeno = master.rainbowCanRateDeno;

        // Game and menu resource ids are copied directly from master data.
        param.res_game      = master.gameResourceId;
        param.res_menu      = master.menuResourceId;
        if (master.resourceId != null)
        {
            if (master.resourceId.Length > 0)
            {
                // Only the first resourceId slot is used, stored as res_ikesu_icon; a null or
                // empty array leaves it at its default.
                param.res_ikesu_icon = master.resourceId[0];
            }
        }
        param.dictionaryNo = master.dictionaryNo;
        // Length is kept as a two-element array, minimum first and maximum second.
        param.length        = new float[] { master.lengthMin,  master.lengthMax};
        param.kingmarkLength = master.kingmarkLength;

        //装備スキルID
        int abilityNum = 0;
        // Eight slots are always allocated; master abilities fill them in order, any beyond the
        // eighth are ignored, and unused slots stay 0.
        param.abilityID = new int[8];
        for (int i = 0; i < param.abilityID.Length; i++)
        {
            param.abilityID[i] = 0;
        }
        for (int i = 0; i < master.abilityId.Length; i++)
        {
            if (i < master.abilityId.Length && abilityNum < param.abilityID.Length)
            {
                param.abilityID[abilityNum] = (int)master.abilityId[i];
                abilityNum++;
            }
        }

        //使用発射制御ID
        if (master.shotNum != null)
        {
            // Shot numbers are copied only when the master array is non-null; otherwise shotNum
            // keeps the CenemyParam default.
            param.shotNum = new int[master.shotNum.Length];
            for (int i = 0; i < master.shotNum.Length; i++)
            {
                param.shotNum[i] = master.shotNum[i];
            }
        }

        return param;
    }

    /// <summary>
    /// ダミー用の魔物のパラメータを作成する
    /// </summary>
    /// <param name="enemyId"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public static CenemyParam CreateEnemyDummyParam(long enemyId, int lv)
    {
        // No master lookup is made, so this works for any id; hp and every part hp are set to
        // 1000.
        CenemyParam param = new CenemyParam();

        param.enemyID       = (int)enemyId;
        param.lv            = lv;
        param.hp = 1000;
        param.partsHp = new int[5];
        for (int i = 0; i < param.partsHp.Length; i++)
        {
            param.partsHp[i] = 1000;
        }
        // The arrays are allocated at fixed sizes and left zeroed or false, so code that indexes
        // them on a real enemy does not meet null on a dummy.
        param.weakPoint = new bool[6];
        param.shotStr = new int[8];
        param.shotNum = new int[8];
        param.abilityID = new int[8];
        param.radius = new int[1];
        param.radiusOffs = new Vector3[1];

        return param;
    }
}
