/*
 * Keeps the client's shared server-communication state as static fields on a Unity component. It
 * holds master-data tables keyed by long id, one slot for each kind of response object, and the
 * flags and error text for the current request. Because almost every field is static, all Cserver
 * components and all callers share one copy, and it outlives any single component or scene object.
 * The properties mostly expose this state read-only. The exceptions are maintenance, which callers
 * may also set, and sameFrame, whose read changes flags.
 */
using elrinex.entity;
using elrinex.response;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Cserver : MonoBehaviour
{

    // --------------------------------------------------
	// 定数・宣言
    // --------------------------------------------------

    // 最大値
    private const long cINT_MAX = 2147483647;

    // マスターデータ
    private static Dictionary<long, AbilityMasterData> _abilityDic;         // アビリティ
    /// <summary>
    /// Each table is a static field that starts out null until it is assigned. Code that looks up
    /// an id must therefore run after the table has been filled, or it fails with a null reference
    /// rather than a missing key.
    /// </summary>
    private static Dictionary<long, AreaMasterData> _areaDic;               // マップ
    private static Dictionary<long, BattleItemBoxMasterData> _battleItemBoxDic;   // 戦闘結果ドロップ
    private static Dictionary<long, BattleItemMasterData> _battleItemDic;   // アイテムドロップ抽選 
    private static Dictionary<long, EnemyMasterData> _enemyDic;             // 敵キャラマスター
    private static Dictionary<long, GateMasterData> _gateDic;               // ゲートマスター
    private static Dictionary<long, GimmickMasterData> _gimmickDic;         // ギミックマスター
    private static Dictionary<long, GodMasterData> _godDic;                 // 神姫マスター
    private static Dictionary<long, ItemMasterData> _itemDic;               // アイテム
    private static Dictionary<long, MissionMasterData> _missionDic;         // ミッションマスター
    private static Dictionary<long, PartsMasterData> _partsDic;             // パーツ
    private static Dictionary<long, ScenarioDetailMasterData> _scenarioDetailDic;   // シナリオ詳細
    private static Dictionary<long, ScenarioMasterData> _scenarioDic;       // シナリオ
    private static Dictionary<long, ScenarioSelectMasterData> _scenarioSelectDic;   // シナリオ選択肢
    private static Dictionary<long, StudentMasterData> _charaDic;           // キャラ 
    private static Dictionary<long, StudentProfileMasterData> _charaProfileDic;                 //　キャラプロフィール共通情報
    private static Dictionary<long, StudentProfileTextMasterData> _charaProfileTextDic;         // キャラプロフィール基本テキストマスター
    private static Dictionary<long, WaveMasterData> _waveDic;                   // Waveマスター
    private static Dictionary<long, AreaCampaignMasterData> _areaCampaignDic;   // ステージ攻略RNマスター
    private static Dictionary<long, AreaConditionMasterData> _areaConditionDic; // ステージ攻略条件マスター
    private static Dictionary<long, AttackMasterData> _attackDic;               // 攻撃種類マスター
    private static Dictionary<long, CostumeMasterData> _costumeDic;             // コスチューム
    private static Dictionary<long, ErrorCodeMasterData> _errorCodeDic;         // エラー
    private static Dictionary<long, GiftEffectMasterData> _giftEffectDic;       // プレゼント効果
    private static Dictionary<long, GiftMasterData> _giftDic;                   // プレゼント
    private static Dictionary<long, GodLevelMasterData> _godLevelDic;           // 神格
    private static Dictionary<long, TitleMasterData> _titleDic;                 // 称号マスター
    private static Dictionary<long, LevelupMasterData> _levelupDic;             // レベルアップ
    private static Dictionary<long, OrbMasterData> _orbDic;                     // 神紋オーブ
    private static Dictionary<long, PlayerRankMasterData> _playerRankDic;       // プレイヤーランク
    private static Dictionary<long, RarityMasterData> _rarityDic;               // レアリティ
    private static Dictionary<long, StateChangeMasterData> _stateChangeDic;     // 攻撃確立
    private static Dictionary<long, SkillMasterData> _skillDic;                 // スキル
    private static Dictionary<long, StudentLevelMasterData> _studentLevelDic;   // キャラレベル
    private static Dictionary<long, StudentTrustMasterData> _studentTrustDic;   // キャラ信頼度
    private static Dictionary<long, VirtueMasterData> _virtueDic;               // キャラ徳性

    /// <summary>
    /// These tables are declared the same way as the group above: static, keyed by long, and null
    /// until assigned. Their grouping has no effect on behavior.
    /// </summary>
    private static Dictionary<long, UrlMasterData> _urlDic;                         // URLマスター
    private static Dictionary<long, ExtendMasterData> _extendDic;                   // 拡張職マスター
    private static Dictionary<long, ElementMasterData> _elementDic;                 // 属性マスター
    private static Dictionary<long, GodOverMasterData> _godOverDic;                 // オーバーリミットマスター
    private static Dictionary<long, ShopMasterData> _shopDic;                       // ショップマスター
    private static Dictionary<long, AreaBannerMasterData> _areaBannerDic;           // エリアバナー
    private static Dictionary<long, BannerMasterData> _bannerDic;                   // トップ画面バナー表示マスター
    private static Dictionary<long, LoginMainMasterData> _loginMainDic;             // ログインボーナス全体
    private static Dictionary<long, LoginDetailMasterData> _loginDetailDic;         // ログインボーナス詳細
    private static Dictionary<long, TextMasterData> _textDic;                       // テキスト
    private static Dictionary<long, KindMasterData> _kindDic;                       // カインドマスター
    private static Dictionary<long, FixedChatMasterData> _fixedChatDic;             // 定型文マスター
    private static Dictionary<long, ReactionMasterData> _reactionDic;               // リアクションマスター
    private static Dictionary<long, AreaTopMasterData> _areaTopDic;                 // エリアトップ画像マスター
    private static Dictionary<long, OptionMasterData> _optionDic;                   // オプションマスター
    private static Dictionary<long, TelopContentMasterData> _telopContentDic;       // テロップ文マスター
    private static Dictionary<long, TelopDisplayMasterData> _telopDisplayDic;       // テロップ表示条件マスター
    private static Dictionary<long, BgMasterData> _bgDic;                           // 背景
    private static Dictionary<long, GodTypeMasterData> _godTypeDic;                 // 神姫タイプ
    private static Dictionary<long, TipsInfoMasterData> _tipsInfoDic;               // TIPSインフォメーション
    private static Dictionary<long, TipsSetMasterData> _tipsSetDic;                 // TIPS設定
    private static Dictionary<long, ShopBannerMasterData> _shopBannerDic;           // ショップ画面広告画像追加指定
    private static Dictionary<long, PreBattleItemMasterData> _preBattleItemDic;     //  戦闘前アイテム

    /// <summary>
    /// Like every table here, these two are shared by all instances, so reassigning one replaces it
    /// for every reader at once.
    /// </summary>
    private static Dictionary<long, WorkMasterData> _workDic;                        //  バイトマスター
    private static Dictionary<long, AreaScheduleMasterData> _areaScheduleDic;        //  エリアスケジュールマスター

    /// <summary>
    /// The event-related tables use the same long-keyed, null-until-loaded pattern as the rest. A
    /// reader of event data should check that both the event table and its related tables are
    /// present.
    /// </summary>
    private static Dictionary<long, BattleConfigMasterData> _battleConfigDic;        // バトル設定マスター
    private static Dictionary<long, EventCalcPointMasterData> _evtCalcPointDic;      // イベント計算式マスター
    private static Dictionary<long, EventDisplayDetailMasterData> _evtDisplayDetailDic; // イベント演出マスター
    private static Dictionary<long, EventEffectMasterData> _evtEffectDic;            // イベント効果マスター
    private static Dictionary<long, EventGateMasterData> _evtGateDic;                // イベント利用ゲートマスター
    private static Dictionary<long, EventMasterData> _eventDic;                      // イベントマスター
    private static Dictionary<long, EventPartsMasterData> _evtPartsDic;              // イベント専用パーツマスター
    private static Dictionary<long, EventPointRewardMasterData> _evtPointRewardDic;  // 累計ポイント報酬マスター
    private static Dictionary<long, EventRankingRewardMasterData> _evtRankingRewardDic;// 順位報酬リレーションマスター
    private static Dictionary<long, EventSonarWaveMasterData> _evtSonarWaveDic;      // 海タイプのWaveマスター


    // レスポンス
    private static AreaResponse _areaResponse;                      // エリアレスポンス
    /// <summary>
    /// Each response kind has exactly one static slot. Assigning a new response object replaces the
    /// old one for future reads through the properties. A caller that kept a reference from an
    /// earlier read still holds the previous object.
    /// </summary>
    private static AuthResponse _authResponse;                      // 認証レスポンス
    private static DeckResponse _deckResponse;                      // デッキレスポンス
    private static EnemyResponse _enemyResponse;                    // エネミーレスポンス
    private static GodResponse _godResponse;                        // 神姫レスポンス
    private static ItemResponse _itemResponse;                      // 倉庫レスポンス
    private static PlayerResponse _playerResponse;                  // プレイヤーレスポンス
    private static PresentResponse _presentResponse;                // プレゼントレスポンス
    private static StudentResponse _studentResponse;                // 生徒レスポンス
    private static FriendResponse _friendResponse;                  // フレンドレスポンス
    private static ScenarioResponse _scenarioResponse;              // シナリオレスポンス
    private static CostumeResponse _costumeResponse;                // コスチュームレスポンス
    private static TitleResponse _titleResponse;                    // 称号レスポンス

    // ショップ
    private static ShopResponse _shopResponse;                      // ショップ
    // ガチャ
    private static GachaResponse _gachaResponse;                    // ガチャ

    /// <summary>
    /// These slots follow the same one-object-per-kind rule as the response fields above. The
    /// grouping comments do not change how they are stored or read.
    /// </summary>
    private static HomeResponse _homeResponse;                      // ホーム
    private static RoomResponse _roomResponse;                         // 食堂・マイルーム
    private static OptionResponse _optionResponse;                          // オプション

    private static PurchaseResponse _purchaseResponse;              // 課金

    /// <summary>
    /// Like the other response slots, this is null until assigned. Its property returns the field
    /// directly, without a check.
    /// </summary>
    private static WorkResponse _workResponse;                      // バイト

    private static MasterDataResponse _masterDataResponse;          // マスターデータ

    private static EventResponse _eventResponse;                    // イベント情報

    /// <summary>
    /// The urlResponse property hands out this same List instance rather than a copy. Anything a
    /// caller adds to or removes from it changes the shared list.
    /// </summary>
    private static List<string> _urlResponse;                       // エラーをカバーするURL群

    // クラス
    private static LorvariaWebManager _mWebManager;                                  // WebManager
    /// <summary>
    /// This field and the next are set to null explicitly, which gives them the same value a static
    /// field would have by default. The dictionary maps each eMasterDataType to an int.
    /// </summary>
    private static Dictionary<eMasterDataType, int> _prevVerDic = null;         // マスターデータバージョン
    private static List<IndexData> _masterIdxList = null;                       // マスターデータ一覧
    /// <summary>
    /// These four fields together describe the outcome of a request. Readers see them only through
    /// the getters below, which cannot change them.
    /// </summary>
    private static bool _isEnd;                 // 通信終了フラグ
    private static bool _isSuccess;             // 通信成功フラグ
    private static string _errorMsg;            // エラー文言
    private static string _errorCode;           // エラーコード

    /// <summary>
    /// This is the only state field with a public setter. Any caller can turn the flag on or off,
    /// and the change is visible everywhere at once.
    /// </summary>
    private static bool _maintenance;           // メンテナンス中

    private static bool _initializeSuccess;     // 初期化成功フラグ
    
    /// <summary>
    /// This flag is read and reset only through the sameFrame property, which also marks the
    /// request as ended. Reading it directly from inside the class skips that reset.
    /// </summary>
    private static bool _sameFrame;             // 同フレームキャンセルフラグ
    /// <summary>
    /// The type and parameters of the last request are stored together. They are meant to describe
    /// the same call, so assign them as a pair.
    /// </summary>
    private static eRequestType _prevReq;       // 最後の通信情報
    private static object[] _prevReqParam;      // 最後の通信パラメータ
    
    /// <summary>
    /// This is exposed read-only through the resume property.
    /// </summary>
    private static bool _resume;                // リトライ中か


    /// <summary>
    /// These two fields, unlike the rest, belong to each component instance and are serialized by
    /// Unity. Two Cserver objects can hold different values here while sharing every static field.
    /// </summary>
    [SerializeField] public eMasterDataType _checkType;  // デバッグ時読み込みするマスターデータタイプ
    [SerializeField] public bool _checkOn;               // デバッグ時読み込みするかどうかのフラグ


    /// <summary>
    /// This array stays null until allocated. Its length and what each index stands for are decided
    /// where it is filled, so guard against null and out-of-range indexes when reading it.
    /// </summary>
    private static bool[] _reqSuccess;          // 通信成功フラグ
    
    /// <summary>
    /// This is exposed as continueCount and cannot be changed through that property.
    /// </summary>
    private static int _continueCount;          // エラーコード継続カウント
    
    // ------------------------------------------------------------------
    // プロパティ
    // ------------------------------------------------------------------
    public static eRequestType prevReq { get { return _prevReq; } }                            // 最後の通信情報
    /// <summary>
    /// Besides whatever normally ends a request, reading sameFrame while its flag is set also turns
    /// this to true.
    /// </summary>
    public static bool IsEnd { get { return _isEnd; } }                     // 通信終了フラグ(の取得)
    public static bool IsSuccess { get { return _isSuccess; } }             // 通信成功フラグ(の取得)
    public static string ErrorMsg { get { return _errorMsg; } }             // エラー文言(の取得)
    public static string ErrorCode { get { return _errorCode; } }           // エラーコード(の取得)
    /// <summary>
    /// These getters only read the fields, so a value seen here stays current only until the next
    /// assignment to the field.
    /// </summary>
    public static int continueCount { get { return _continueCount; } }      // エラーコード継続カウント

    /// <summary>
    /// The setter writes straight to the shared static. The new value takes effect for every
    /// reader, with no validation or notification.
    /// </summary>
    public static bool maintenance { get { return _maintenance; } set { _maintenance = value; } }  // メンテナンス中

    public static bool initializeSuccess { get { return _initializeSuccess; } } // 初期化成功フラグ
    
    /// <summary>
    /// Reading this property changes state. If _sameFrame is true, the first read returns true,
    /// clears _sameFrame and sets _isEnd to true, so IsEnd then reports the request as finished. A
    /// second read returns false and leaves _isEnd alone. Any extra read, such as a debug log or
    /// watch, consumes the flag, so read it exactly once where it is handled.
    /// </summary>
    public static bool sameFrame { get { bool flg = _sameFrame; _sameFrame = false; if (flg) { _isEnd = true; } return flg; } } // キャンセルフラグ

    /// <summary>
    /// The value comes from _mWebManager at the moment of reading and is not stored here. It can
    /// only be read after that field has been assigned.
    /// </summary>
    public static float Progress { get { return _mWebManager.Progress; } }  // マスターデータ進捗率
    /// <summary>
    /// The full address is built on every read: the base address from LorvariaHttp followed by _url.
    /// Changing either part changes where the next read points, so keep this value only as long as
    /// the address is meant to stay the same.
    /// </summary>
    public static string URL { get { return LorvariaHttp.GetAWSUrl() + _url; } }  // どのURLにアクセスするか

    /// <summary>
    /// Every response property returns the stored reference itself, not a copy. Changes a caller
    /// makes to the returned object's contents are seen by all other readers.
    /// </summary>
    public static AreaResponse areaResponse { get { return _areaResponse; } }                     // エリアレスポンス
    public static AuthResponse authResponse { get { return _authResponse; } }                     // 認証レスポンス
    public static DeckResponse deckResponse { get { return _deckResponse; } }                     // デッキレスポンス
    public static EnemyResponse enemyResponse { get { return _enemyResponse; } }                  // エネミーレスポンス
    public static GodResponse godResponse { get { return _godResponse; } }                        // 神姫レスポンス
    public static ItemResponse itemResponse { get { return _itemResponse; } }                     // 倉庫レスポンス
    public static PlayerResponse playerResponse { get { return _playerResponse; } }                // プレイヤーレスポンス
    public static PresentResponse presentResponse { get { return _presentResponse; } }            // プレゼントレスポンス
    public static StudentResponse studentResponse { get { return _studentResponse; } }            // 生徒レスポンス
    public static FriendResponse friendResponse { get { return _friendResponse; } }               // フレンドレスポンス
    public static ScenarioResponse scenarioResponse { get { return _scenarioResponse; } }         // シナリオレスポンス
    public static CostumeResponse costumeResponse { get { return _costumeResponse; } }            // コスチュームレスポンス
    public static TitleResponse titleResponse { get { return _titleResponse; } }            // 称号レスポンス
    public static ShopResponse shopResponse { get { return _shopResponse; } }                     // ショップレスポンス
    public static GachaResponse gachaResponse { get { return _gachaResponse; } }                  // ガチャレスポンス
    public static HomeResponse homeResponse { get { return _homeResponse; } }                     // ホームレスポンス
    public static RoomResponse roomResponse { get { return _roomResponse; } }                           // 食堂・マイルームレスポンス
    public static OptionResponse optionResponse { get { return _optionResponse; } }                            // オプションレスポンス
    public static PurchaseResponse purchaseResponse { get { return _purchaseResponse; } }         // 課金リク・レスポンス
    public static WorkResponse workResponse { get { return _workResponse; } }                     // バイトレスポンス
    public static MasterDataResponse masterDataResponse { get { return _masterDataResponse; } }   // マスターデータレスポンス
    public static EventResponse eventResponse { get { return _eventResponse; } }  // イベントレスポンス
    /// <summary>
    /// Because this returns the shared list, callers that need a stable snapshot should copy it
    /// before iterating, since another writer may change it.
    /// </summary>
    public static List<string> urlResponse { get { return _urlResponse; } } // URLレスポンス
    /// <summary>
    /// The flag is read-only from outside. Only code inside this class can set or clear it.
    /// </summary>
    public static bool resume { get { return _resume; } }          // リトライ中か
}
