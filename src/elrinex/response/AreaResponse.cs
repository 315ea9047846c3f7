/*
 * Describes the server's reply to area requests as one flat serializable object. Besides the
 * Common block (session key) and the Error block (code and message), it carries the area list and
 * the total area count. It also holds deck and item state, enemy and rare-enemy data, and reward
 * lists split by source: first clear, each mission, all missions, and silver, gold, rainbow and
 * parts-crash boxes. Separate update fields hold changed item, enemy and user status state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class AreaResponse
	{
		/// <summary>
		/// Common and Error are the same blocks that most response classes in this namespace begin
		/// with.
		/// </summary>
		public Common common;
		public Error error;

		// エリアデータ
		public List<AreaData> data;
		// デッキデータ
		public List<DeckData> userDeckData;
		// 消耗品データ
		public List<ItemData> userItemData;
		// DB上の全エリアの件数
		public int allAreaDataNum;
		// 周回中のキャンペーンID一覧
		public long[] areaCampaignId;
		// 協力してくれた生徒一覧
		public List<HelpUserData> helpUserData;
		// 協力してくれたＮＰＣ一覧
		public List<NpcMasterData> helpNpcData;
		// 再挑戦に使用するプレイID
		public long userPlayId;
		// 消耗品リスト
		public List<ItemData> updateItemData;
		// エネミーデータ
		public EnemyData enemyData;
		// r龍の報酬
		public List<RewardData> partsCrashRewardData;
		// レアエネミーフラグ
		public bool rareEnemyFlag;
		// 敵金箱獲得可能数
		public List<RewardData> enemyGoldCanRewardData;
		// 敵虹箱獲得可能数
		public List<RewardData> enemyRainbowCanRewardData;
		// 敵銀箱獲得可能数
		public int enemySilverCanNum;
		// 龍銀箱獲得可能数
		public int partsCrashSilverCanNum;
		// 加護効果usergod_uuid列
		public long[] giftEffectId;
		// 見つけきれなかった報酬フラグ
		public bool missRewardFlag;
		// イベントID
		public long eventId;
		// 初回クリア報酬
		public List<ResultRewardData> initClearRewardData;
		// ミッション1クリア報酬
		public List<ResultRewardData> mission1ClearRewardData;
		// ミッション2クリア報酬
		public List<ResultRewardData> mission2ClearRewardData;
		// ミッション3クリア報酬
		public List<ResultRewardData> mission3ClearRewardData;
		// 全ミッションクリア報酬
		public List<ResultRewardData> missionAllClearRewardData;
		// 発見した銀箱の報酬一覧
		public List<ResultRewardData> silverCanRewardData;
		// 発見したゴールドの宝箱の報酬一覧
		public List<ResultRewardData> goldCanRewardData;
		// 発見した虹箱の報酬一覧
		public List<ResultRewardData> rainbowCanRewardData;
		// 発見した龍銀箱の報酬一覧
		public List<ResultRewardData> partsCrashCanRewardData;
		// 発見したSP報酬一覧
		public List<ResultRewardData> spRewardData;
		// 全滅報酬
		public List<ResultRewardData> getaAllClearRewardData;
		// update情報
		public UpdateData updateData;
		// 増加した貢献度
		public int addHelpPoint;
		// 秘宝の鍵データ載せる
		public List<KeyData> keyData;
		// 更新敵データ
		public EnemyData updateEnemyData;
		// イベント加護報酬設定マスタデータ 入手
		public List<EventResultRewardData> eventResultRewardData;
		// バトルアイテムディスプレイID
		public long[] itemId;
		// コンティニュー回数
		public int continueCount;
		// 更新情報
		public UserStatusData updateUserStatusData;
		// エリア赤枠バナーデータ
		public List<AreaBannerData> areaBannerData;
		// エリアトップ背景データ
		public List<AreaTopData> areaTopData;
		// エリア追加スケジュール
		public List<AreaScheduleData> areaScheduleData;
	}
}
