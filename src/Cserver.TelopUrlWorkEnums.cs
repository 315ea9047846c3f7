using UnityEngine;

public partial class Cserver : MonoBehaviour {
	
	// ターゲットID
	public enum eTelopDisplayID
	{
		/// <summary>
		/// Values are fixed by the server's screen codes, so existing entries must keep their
		/// numbers; new screens are appended, not inserted.
		/// </summary>
		home = 1,						// ホーム
		charaRoom = 2,					// キャラルーム
		charaRoomCloset = 3,			// キャラルーム更衣室
		charaRoomGift = 4,				// キャラルームプレゼント
		charaRoomEvent = 5,				// キャラルームイベントルーム
		homeMenu = 6,					// ホームメニュー
		playerProfile = 7,				// プロフィール
		friend = 8,						// フレンド一覧
		option = 9,						// オプション
		itemBox = 10,					// アイテムボックス
		dictionary = 11,				// 図鑑
		dictionaryGod = 12,				// 図鑑（真祖）
		dictionaryFish = 13,			// 図鑑（魔物）
		codePublish = 14,				// コード発行
		work = 15,						// ワーク
		training = 16,					// 鍛練
		cat = 17,						// ネコ集会
		ikesuTop = 18,					// イケズトップ
		ikesuNormal = 19,				// イケズ通常
		ikesuWeek = 20,					// イケズウィーク
		ikesuLimit = 21,				// イケズリミット
		ikesuEvent = 22,				// イケズエベント
		ikesuGateSelect = 23,			// ゲート選択（イケズ）
		ikesuSoloMulti = 24,			// ソロマルチ選択
		deckSelect = 25,				// デッキ選択
		helperSelect = 26,				// 助っ人選択
		itemSelect = 27,				// アイテム選択
		ikesuConfirm = 28,				// イケズ確認
		multiDeckSelect = 29,			// マルチデッキ選択
		multiRoomSelect = 30,			// マルチルーム選択
		multiRoom = 31,					// マルチルーム
		scenarioTop = 32,				// シナリオトップ
		scenarioMain = 33,				// シナリオメイン
		scenarioChara = 34,				// シナリオキャラ
		trainingTop = 35,				// 鍛練トップ
		deckEdit = 36,					// デッキ編集
		charaBox = 37,					// キャラBOX
		godBox = 38,					// 守護神BOX
		trainingBtn = 39,				// 鍛練ボタン
		trainingStrong = 40,			// 鍛練ボタン・強化
		trainingEvolve = 41,			// 鍛練ボタン・輪廻
		trainingLimit = 42,				// 鍛練ボタン・限界
		trainingVirtue = 43,			// 鍛練ボタン・君慎
		trainingOffering = 44,			// 鍛練ボタン・奉納
		gacha = 45,						// ガチャ
		shop = 46,						// ショップ
		friendProfile = 47,				// フレンドプロフィール
		eventScenairo = 48,				// イベントシナリオ
	};

	// ターゲットID
	public enum eTelopUpdateType{
		/// <summary>
		/// Members after all take implicit values 1, 2, 3, so inserting a member shifts every later
		/// code.
		/// </summary>
		all = 0,		// 更新対象.
		operation,		// お知らせ.
		gacha,			// ガチャ.
		ikesu,			// イケズ.
	};

	/// <summary>
	/// Numbers are link codes the server resolves; the gaps (12 to 49, 49 to 10001) are intentional
	/// and must be kept.
	/// </summary>
	public enum eUrlID
	{
		notice = 1,										// お知らせ一覧.
		contact = 2,									// お問い合わせ.
		help = 3,										// ヘルプ.
		terms_service = 4,								// 利用規約.
		specified_law = 5,								// 特定商取引法に基づく表記.
		settlement_law = 6,								// 資金決済法施行に基づく表記.
		privacy_policy = 7,								// プライバシーポリシー.
		purchase = 8,									// ポイント購入.
		device_check = 9,								// 機種依存文字チェック.
		terms_service_menu = 10,						// 利用規約(2014/08/04追加)
		deck_edit = 11,									// デッキ編集.
		deck_select = 12,								// デッキ選択.
		faq = 49,										// よくある質問
		movie = 10001,									// 神使PV動画
		wiki = 10002,									// 神使Wiki
	}

	/// <summary>
	/// non must stay first so a default-initialised value means no work is running.
	/// </summary>
	public enum eWorkType
	{
		non,						// ワークしていない.
		work,						// 通常ワーク.
		training,					// 鍛錬ワーク.
	}

	/// <summary>
	/// Values skip 2 and 3, so these are explicit codes rather than positions; do not renumber.
	/// </summary>
	public enum ecampinType
	{
		trainingCost = 0,
		trainingRandup = 1,
		evolCost = 4,
		limitCost = 5,
		virtueCost = 6,
		orbCost = 7,
		skillOpenCost = 8,
	}
	
}
