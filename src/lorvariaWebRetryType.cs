using System.Collections.Generic;
using System.Security.Cryptography;

// ログイン
public class LorvariaWebLogin {
    // リクエストキー
    public string requestKey;
    // 認証ユーザ名
    public string userId;
    // 認証パスワード
    public string password;
    // アプリ バージョン
    public string appVer;
    // デバイスプラットフォーム
    public string devicePf;
    // デバイス名
    public string deviceName;
    // デバイスOS
    public string deviceOs;
    // デバイストークン
    public string deviceToken;
}

// サインアップ
public class LorvariaWebSignup {
    // リクエストキー
    public string requestKey;
    // 認証ユーザ名
    public string userId;
    // アプリ バージョン
    public string appVer;
}

// 新しいセッションキー
public class LorvariaWebNewSession {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 認証ユーザ名
    public string userId;
    // 認証パスワード
    public string password;
}

// リモートプッシュ端末登録
public class LorvariaWebSnsRegister {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 端末登録エンドポイント
    public string endPointArn;
}

// バージョンチェック
public class LorvariaWebCheckVersion {
    // リクエストキー
    public string requestKey;
    // アプリ バージョン
    public string appVer;
    // デバイスプラットフォーム
    public string devicePf;
}

// TAIKO認証
public class LorvariaWebDorlatraAuthResponse {
    // 基本パラメータ
    public elrinex.response.common.Common common;
    // エラー
    public elrinex.response.common.Error error;
    // 口コミポータルパーソナルID
    public string publicUserId;
}

// ユーザ情報設定
public class LorvariaWebSetPlayerInfo {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ニックネーム（プレイヤー名）
    public string playerName;
    // 誕生日
    public string birthday;
}

// プレイヤー進行状況設定
public class LorvariaWebSetPlayerProgress {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 進行状況
    public int progress;
    // チュートリアルVer.
    public int tutorialVer;
    // チュートリアル進行状況
    public bool[] tutorialFinishFlag;
}

// メッセージ設定
public class LorvariaWebSetPlayerMessage {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // メッセージ
    public string message;
}

// マルチプレイメッセージ設定
public class LorvariaWebSetPlayerMultiMessage {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // マルチプレイメッセージ
    public string multiMessage;
}

// 神練成：研磨
public class LorvariaWebGodCompStrengthen {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // 練成を行う対象の神ユーザデータID
    public long targetUserGodId;
    // 素材になるユーザアイテムId配列
    public long[] materialItemId;
    // 素材の個数配列
    public int[] materialItemQuantity;
}

// 神練成：天元
public class LorvariaWebGodCompOver {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // 練成を行う対象の神ユーザデータID
    public long targetUserGodId;
    // 素材神No
    public int materialNo;
    // 素材の神の属性No
    public int elementNo;
}

// 神練成：進化
public class LorvariaWebGodCompEvolve {
    // セッションキー
    public string sessionKey;
    // マスタVer.
    public int masterVersion;
    // リクエストキー
    public string requestKey;
    // 練成を行う対象の神ユーザデータID
    public long targetUserGodId;
}

// 神練成：加護
public class LorvariaWebGodCompAbility {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // 練成を行う対象の神ユーザデータID
    public long targetUserGodId;
    // 練成対象の 加護ID
    public long abilityId;
}

// 神練成：徳
public class LorvariaWebGodCompVirtue {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // 練成を行う対象の神ユーザデータID
    public long targetUserGodId;
    // 上昇回数
    public int upCount;
}

// オーブ 装着
public class LorvariaWebGodSetOrb {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザ神ID
    public long userGodId;
    // ユーザオーブID
    public long[] userOrbId;
    // スロットNo
    public int[] slotNo;
}

// オーブ売却
public class LorvariaWebGodOrbSell {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザオーブID
    public long[] userOrbId;
}

// 神お気に入り設定
public class LorvariaWebGodFavorite {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // ユーザ神ID
    public long userGodId;
    // お気に入りフラグ
    public bool favoriteFlag;
}

// 生徒プロフィール
public class LorvariaWebStudentProfile {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザ生徒ID
    public long userStudentId;
}

// お気に入り設定
public class LorvariaWebSetStudentFavorite {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // ユーザ生徒ID
    public long userStudentId;
    // お気に入りフラグ
    public bool favoriteFlag;
}

// 生徒のリアクション回数
public class LorvariaWebStudentReactionTimes {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // 生徒ID
    public long studentId;
    // リアクション回数
    public int reactionTimes;
}

// コスチューム　設定
public class LorvariaWebSetCostume {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザ生徒ID
    public long userStudentId;
    // ユーザコスチュームID
    public long userCostumeId;
}

// コスチュームギフト
public class LorvariaWebGiftCostume {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザ生徒ID
    public long userStudentId;
    // ユーザコスチュームID
    public long userCostumeId;
    // ユーザギフトID
    public long userGiftId;
    // ユーザギフトの数
    public int userGiftQuantity;
}

// デッキの編成
public class LorvariaWebSetDeck {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // デッキ番号
    public int number;
    // ユーザ生徒ID1
    public long userStudentId1;
    // ユーザ生徒ID2
    public long userStudentId2;
    // ユーザ生徒ID3
    public long userStudentId3;
    // ユーザ神ID1
    public long userGodId1;
    // ユーザ神ID2
    public long userGodId2;
    // ユーザ神ID3
    public long userGodId3;
}

// デッキの名前
public class LorvariaWebSetDeckName {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // デッキ番号
    public int number;
    // デッキ名
    public string name;
}

// メインデッキの設定
public class LorvariaWebSetDeckMain {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // メインデッキ番号
    public int mainDeck;
}

// フレンドオファー
public class LorvariaWebFriendOffer {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // フレンドオファーする対象ユーザID
    public long targetUserId;
}

// フレンドアクセプト
public class LorvariaWebFriendAccept {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // オファーしてきたフレンドユーザID
    public long offerFriendId;
    // アクセプトフラグ
    public bool acceptFalg;
}

// フレンドデリート
public class LorvariaWebFriendDelete {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 削除するユーザフレンドID
    public long userFriendId;
}

// フレンド検索
public class LorvariaWebFriendSearch {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // フレンドコード
    public string friendCode;
}

// フレンド　お気に入り
public class LorvariaWebFriendFavorite {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // ユーザフレンドID
    public long userFriendId;
    // お気に入りフラグ
    public bool favoriteFlag;
}

// マップ一覧取得
public class LorvariaWebAreaList {
    //セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // オフセット
    public int offset;
    // 件数
    public int count;
    // マップ種別
    public int type;
}

// ヘルプデッキ一覧
public class LorvariaWebAreaHelpList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザデッキID
    public long userDeckId;
}

// マップ戦闘開始
public class LorvariaWebAreaStart {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // エリアID
    public long areaId;
    // ゲートID
    public long gateId;
    // ユーザデッキID
    public long userDeckId;
    // ヘルプユーザID
    public long helpUserId;
    // ヘルプNPC ID
    public long helpNpcId;
    // アイテムID
    public long[] itemId;
    // アイテム数
    public int[] itemQuantity;
    // ボス敵レベル
    public long bossEnemyLevel;
    // マルチ部屋ID
    public long userRoomId;
}

// マップ戦闘終了
public class LorvariaWebAreaResult {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザプレイID
    public long userPlayId;
    // フィニッシュタイプ
    public int finishType;
    // ミッションID
    public long[] missionId;
    // シルバー缶
    public int silverCan;
    // ゴールド缶
    public int goldCan;
    // 虹缶
    public int rainbowCan;
    // パーツ崩し缶
    public int partsCrashCan;
    // ボス缶
    public int bossGoldCan;
    // ボス虹缶
    public int bossRainbowCan;
    // ボスパーツ崩し缶
    public int bossPartsCrashCan;
    // レア缶
    public int rareGoldCan;
    // レア虹缶
    public int rareRainbowCan;
    // レアパーツ崩し缶
    public int rarePartsCrashCan;
    // プレイ時間
    public int playTime;
    // ボス発見フラグ
    public bool bossFoundFlag;
    // 実績
    public List<elrinex.entity.AchievementData> achievementData;
    // ボス敵レベル
    public int bossEnemyLevel;
    // ボス敵ID
    public long bossEnemyId;
}

// マップ戦闘継続
public class LorvariaWebAreaContinue {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザプレイID
    public long userPlayId;
}

// 受験可能判定処理
public class LorvariaWebAreaPossible {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // エリアID
    public long[] areaId;
}

// マップ戦闘リスタート
public class LorvariaWebAreaRestart {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザプレイID
    public long userPlayId;
}

// アイテム所持一覧
public class LorvariaWebItemList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // アイテム種別
    public int type;
}

// アイテム使用
public class LorvariaWebUseItem {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // アイテムID
    public long itemId;
    // アイテム数
    public int quantity;
}

// アイテム数取得
public class LorvariaWebgetItemQuantity {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // アイテムID
    public long itemId;
}

// プレゼント一覧
public class LorvariaWebPresentList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // オフセット
    public int offset;
    // 件数
    public int count;
    // 開封フラグ
    public bool openFlag;
}

// プレゼント受取
public class LorvariaWebPresentReceive {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザプレゼントID
    public long[] userPresentId;
    // 全て受け取るフラグ
    public bool allFlag;
    // オフセット
    public int offset;
    // 件数
    public int count;
    // 開封フラグ
    public bool openFlag;
}

// シナリオ一覧
public class LorvariaWebScenarioList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // シナリオ種別
    public int type;
    // オフセット
    public int offset;
    // 件数
    public int count;
    // 生徒ID
    public long studentId;
}

// シナリオ既読
public class LorvariaWebScenarioRead {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ユーザシナリオ詳細ID
    public long userScenarioDetailId;
    // 状態
    public int state;
    // ユーザシナリオ選択肢ID
    public long[] userScenarioSelectId;
    // 選択肢番号
    public int[] selectNo;
}

// タイトル設定
public class LorvariaWebSetTitle {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // タイトルID
    public long titleId;
}

// ショップ購入
public class LorvariaWebShopBuy {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ショップID
    public long shopId;
    // 購入個数
    public int buyCount;
}

// ガチャ一覧
public class LorvariaWebGachaList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ディスカウントフラグ
    public bool discountFlag;
}

// ガチャ購入
public class LorvariaWebGachaBuy {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ガチャID
    public long gachaId;
    // アイテム価格ID
    public long itemPriceId;
    // 購入個数
    public int buyCount;
    // 購入タイプ
    public int buyType;
    // 10連フラグ
    public bool severalXFlag;
}

// ガチャ表示
public class LorvariaWebGachaDetail {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ガチャID
    public long gachaId;
}

// ホームテロップ情報
public class LorvariaWebHomeTelop {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // アップデート種別
    public int updateType;
    // バージョン
    public int version;
}

// 部屋作成
public class LorvariaWebRoomCreate {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // エリアID
    public long areaId;
    // ゲートID
    public long gateId;
}

// 部屋退出
public class LorvariaWebRoomLeave {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 部屋ID
    public long userRoomId;
    // ユーザID
    public long userId;
}

// 部屋状態変更
public class LorvariaWebRoomChangeState {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 部屋ID
    public long userRoomId;
    // 状態
    public int state;
}

// 部屋参加
public class LorvariaWebRoomJoin {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 部屋ID
    public long userRoomId;
    // ユーザID
    public long[] userId;
    // デッキ番号
    public int[] deckNo;
}

// ルームデッキ確認
public class LorvariaWebRoomDeck {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 部屋ID
    public long userRoomId;
}

// オプション設定保存
public class LorvariaWebSetOption {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // バイブレーションフラグ
    public bool vibrationFlag;
    // AP通知フラグ
    public bool apPushFlag;
    // BP通知フラグ
    public bool bpPushFlag;
    // エリアプッシュフラグ
    public bool areaPushFlag;
    // イベントプッシュフラグ
    public bool eventPushFlag;
    // お知らせプッシュフラグ
    public bool notificationPushFlag;
    // タイマー通知フラグ
    public bool timerEnableFlag;
    // タイマー開始時刻
    public int[] timerStartTime;
    // タイマー終了時刻
    public int[] timerEndTime;
}

// 仕事一覧取得
public class LorvariaWebWorkList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // 種別
    public int type;
}

// 仕事開始
public class LorvariaWebWorkStart {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ワークID
    public long workId;
    // 種別
    public int type;
}

// 仕事受取
public class LorvariaWebWorkReceive {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ワークID
    public long workId;
    // 種別
    public int type;
}

// 仕事受取　配列
public class LorvariaWebWorkReceiveArray {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // ワークID
    public long[] workId;
    // 種別
    public int type;
}

// 商品購入 Android
public class LorvariaWebPurchaseAndroid {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // レシート情報
    public string jsonText;
    // 署名
    public string signature;
    // 商品ID
    public long purchaseId;
}

// 商品購入 iOS
public class LorvariaWebPurchaseIOS {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // レシート情報
    public string receipt;
    // トランザクションID
    public string transactionId;
    // 商品ID
    public long purchaseId;
}

// イベント一覧
public class LorvariaWebEventList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
}

// イベント詳細
public class LorvariaWebEventDetail {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // イベントID
    public long eventId;
}

// イベント報酬一覧
public class LorvariaWebEventRewardList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // イベントID
    public long eventId;
    // 報酬グループ種別
    public int rewardGroupType;
    // インデックス
    public int index;
}

// イベントランキング一覧
public class LorvariaWebEventRankingList {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // イベントID
    public long eventId;
    // オフセット
    public int offset;
    // 件数
    public int count;
}

// イベント詳細ユーザ
public class LorvariaWebEventUserDetail {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
    // イベントID
    public long eventId;
    // ユーザID
    public long userId;
}

// デバッグ　課金追加
public class LorvariaWebDebugAddMoney {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 金額（円）
    public int yen;
    // 有償ジェム
    public int chargedGem;
    // 無償ジェム
    public int freeGem;
}

// デバッグ アイテム　追加
public class LorvariaWebDebugAddItem {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // アイテムID
    public long itemId;
    // 個数
    public int count;
}

// デバッグ　称号追加
public class LorvariaWebDebugAddTitle {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 称号ID
    public long titleId;
}

// 神追加
public class LorvariaWebDebugAddGod {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // 神ID
    public long godId;
    // レベル
    public int level;
    // 天元限界突破Over数
    public int over;
    // 加護発動フラグ
    public bool[] abilityFlag;
}

// デバッグ ログ
public class LorvariaWebDebugLog {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // ユーザーID
    public long userId;
    // uuId
    public string uuId;
    // アプリ バージョン
    public string appVer;
    // デバイスプラットフォーム
    public string devicePf;
    // デバイス名
    public string deviceName;
    // デバイスOS
    public string deviceOs;
    // MACアドレス
    public string macAddress;
    // ログ
    public string logData;
}

// 共通
public class LorvariaWebCommon {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
    // マスタVer.
    public int masterVersion;
}

// 共通 マスタVer.無し
public class LorvariaWebCommonNonMasterVersion {
    // セッションキー
    public string sessionKey;
    // リクエストキー
    public string requestKey;
}
