/*
 * Stores each environment's server addresses and the client's API path strings as static fields.
 * It also keeps one active set of five base URLs (API host, auth host, resource host, web-view
 * host and notice host), which the Get* methods return. The static constructor fills every field
 * once. SetConnectType then copies one environment's row of fields into the five m_tmp fields, and
 * the single Set*Url methods can overwrite any one of them afterward. A later SetConnectType call
 * replaces those overrides, so callers choose the environment first and apply overrides after it.
 * The other helpers format request values, build a Basic authorization value, pick the app version
 * by platform, shift server times to Japan time and encode a payload.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The class has no instance state apart from the nested payload class. Every field is static, so
/// one environment choice is shared by the whole process.
/// </summary>
public class LorvariaHttp
{
	/// <summary>
	/// API host per environment, where the un-suffixed field is the production entry. These fields
	/// are private, so a value reaches callers only when SetConnectType copies it into m_tmpUrl.
	/// HOST_URL_FORWARD is the only one that can be replaced at runtime, through SetHostForwardUrl.
	/// </summary>
	private static string HOST_URL;      //  本番サーバーURI
	private static string HOST_URL_LOCAL;//  開発サーバーURI
	private static string HOST_URL_TEST;
	private static string HOST_URL_EVA;
	private static string HOST_URL_QA;
	private static string HOST_URL_ADV;
	private static string HOST_URL_FORWARD;
	private static string HOST_URL_ST;
	private static string HOST_URL_APPLY;
	private static string HOST_URL_DEV_01;
	private static string HOST_URL_DEV_02;
	private static string HOST_URL_DEV_03;
	private static string HOST_URL_DEV_04;
	private static string HOST_URL_DEV_05;
	private static string HOST_URL_DEV_06;
	private static string HOST_URL_DEV_07;
	private static string HOST_URL_DEV_08;
	private static string HOST_URL_DEV_09;
	private static string HOST_URL_DEV_10;

	/// <summary>
	/// Resource base per environment. Unlike the host fields these are public, so code can read any
	/// environment's value directly without going through the active selection. The active value is
	/// m_tmpAWSUrl, returned by GetAWSUrl. There is no FORWARD entry; that connect type reuses
	/// AWS_S3_URL_TEST.
	/// </summary>
	public static string AWS_S3_URL;
	public static string AWS_S3_URL_LOCAL; //  リソースサーバーURL
	public static string AWS_S3_URL_TEST;
	public static string AWS_S3_URL_EVA;
	public static string AWS_S3_URL_QA;
	public static string AWS_S3_URL_ADV;
	public static string AWS_S3_URL_ST;
	public static string AWS_S3_URL_APPLY;
	public static string AWS_S3_URL_DEV_01;
	public static string AWS_S3_URL_DEV_02;
	public static string AWS_S3_URL_DEV_03;
	public static string AWS_S3_URL_DEV_04;
	public static string AWS_S3_URL_DEV_05;
	public static string AWS_S3_URL_DEV_06;
	public static string AWS_S3_URL_DEV_07;
	public static string AWS_S3_URL_DEV_08;
	public static string AWS_S3_URL_DEV_09;
	public static string AWS_S3_URL_DEV_10;

	/// <summary>
	/// Web-view base per environment. There is a single DEV value, and SetConnectType gives it to
	/// all ten DEV_xx connect types.
	/// </summary>
	public static string AWS_S3_WEBVIEW_URL;		//	ゲームリソースAPI
	public static string AWS_S3_WEBVIEW_URL_LOCAL;	//	ゲームリソースAPI
	public static string AWS_S3_WEBVIEW_URL_TEST;
	public static string AWS_S3_WEBVIEW_URL_EVA;
	public static string AWS_S3_WEBVIEW_URL_QA;
	public static string AWS_S3_WEBVIEW_URL_ADV;
	public static string AWS_S3_WEBVIEW_URL_ST;
	public static string AWS_S3_WEBVIEW_URL_APPLY;
	public static string AWS_S3_WEBVIEW_URL_DEV;

	/// <summary>
	/// Auth host per environment. SetConnectType copies it into m_tmpDorlatraAuthUrl, and
	/// GetTaiokoAuthUrl returns it, even though that method's name differs from these field names.
	/// There is no FORWARD entry; FORWARD takes the un-suffixed field.
	/// </summary>
	private static string DORLATRA_AUTH_URL;	//	本番のダウンロード元サーバー
	private static string DORLATRA_AUTH_URL_LOCAL;	//	開発のダウンロード元サーバー
	private static string DORLATRA_AUTH_URL_TEST;
	private static string DORLATRA_AUTH_URL_EVA;
	private static string DORLATRA_AUTH_URL_QA;
	private static string DORLATRA_AUTH_URL_ADV;
	private static string DORLATRA_AUTH_URL_ST;
	private static string DORLATRA_AUTH_URL_APPLY;
	private static string DORLATRA_AUTH_URL_DEV_01;
	private static string DORLATRA_AUTH_URL_DEV_02;
	private static string DORLATRA_AUTH_URL_DEV_03;
	private static string DORLATRA_AUTH_URL_DEV_04;
	private static string DORLATRA_AUTH_URL_DEV_05;
	private static string DORLATRA_AUTH_URL_DEV_06;
	private static string DORLATRA_AUTH_URL_DEV_07;
	private static string DORLATRA_AUTH_URL_DEV_08;
	private static string DORLATRA_AUTH_URL_DEV_09;
	private static string DORLATRA_AUTH_URL_DEV_10;

	/// <summary>
	/// Notice-page base per environment. GetRelativeBaseUrl returns the active one for relativeType
	/// 1. Several entries carry a path segment after the host, so code that appends a relative path
	/// cannot assume the value is a bare host.
	/// </summary>
	private static string NOTICE_URL;      //   運営情報ページ用URL
	private static string NOTICE_URL_LOCAL;//   運営情報ページ用URL
	private static string NOTICE_URL_TEST;
	private static string NOTICE_URL_EVA;
	private static string NOTICE_URL_QA;
	private static string NOTICE_URL_ADV;
	private static string NOTICE_URL_ST;
	private static string NOTICE_URL_APPLY;
	private static string NOTICE_URL_DEV_01;
	private static string NOTICE_URL_DEV_02;
	private static string NOTICE_URL_DEV_03;
	private static string NOTICE_URL_DEV_04;
	private static string NOTICE_URL_DEV_05;
	private static string NOTICE_URL_DEV_06;
	private static string NOTICE_URL_DEV_07;
	private static string NOTICE_URL_DEV_08;
	private static string NOTICE_URL_DEV_09;
	private static string NOTICE_URL_DEV_10;

	/// <summary>
	/// Path prefix segments. Nothing in this class joins them with the hosts or with the PATH_*
	/// strings.
	/// </summary>
	public static string PATH_PREFIX;
	public static string PATH_PREFIX_MASTER;
	public static string PATH_PREFIX_CONNECT;

	/// <summary>
	/// Endpoint paths, each starting with "/" and carrying no host or prefix. They are public and
	/// assigned once in the static constructor, but they are not readonly, so any assignment
	/// elsewhere changes the path for the whole process.
	/// </summary>
	public static string PATH_AUTH_LOGIN;               //  ログイン
	public static string PATH_AUTH_LOGOUT;              //  ログアウト
	public static string PATH_AUTH_SIGNUP;              //  新規プレイヤー登録
	public static string PATH_AUTH_NEW_SESSION;         //  新規のセッション登録(serverKey取得)
	public static string PATH_AUTH_SNS_REGISTER;        //  SNS用の新規プレイヤー登録
	public static string PATH_AUTH_CHECK_VERSION;		//  アプリバージョンチェック

	public static string PATH_PLAYER_SET_INFO;	        //  プレイヤー情報要素更新
	public static string PATH_PLAYER_INFO;	            //  プレイヤー情報取得
	public static string PATH_PLAYER_SET_PROGRESS;      //  プレイヤー進捗要素更新
	public static string PATH_PLAYER_STAMINA;           //  プレイヤースタミナ詳細情報取得
	public static string PATH_PLAYER_SET_MESSAGE;		//  プレイヤーメッセージ押下
	public static string PATH_PLAYER_SET_MULTI_MESSAGE;	//  プレイヤーメッセージ押下(複数)

	public static string PATH_GOD_LIST;                 //  神一覧
	public static string PATH_GOD_COMP_STRENGTHEN;	    //  神強化
	public static string PATH_GOD_COMP_OVER;	        //  神限界突破
	public static string PATH_GOD_COMP_EVOLVE;	        //  神進化
    public static string PATH_GOD_COMP_ABILITY;         //  神天啓解放
    public static string PATH_GOD_COMP_VIRTUE;
    public static string PATH_GOD_ORB_LIST;		        //  神首一覧取得
    public static string PATH_GOD_ORB_SET;		        //  神首着脱
    public static string PATH_GOD_ORB_SELL;		        //  神首売却
    public static string PATH_GOD_FAVORITE;             //  神お気に入り
    public static string PATH_GOD_COMP_TOP;

	public static string PATH_STUDENT_LIST;            //  生徒一覧
	public static string PATH_STUDENT_PROFILE;         //  生徒プロフ＆好感度一覧
	public static string PATH_STUDENT_FAVORITE;        //  生徒お気に入り
	public static string PATH_STUDENT_COSTUME_LIST;    //  衣装情報
	public static string PATH_STUDENT_COSTUME_SET;	   //  衣装情報
	public static string PATH_STUDENT_COSTUME_GIFT;	   //  プレゼント送信
	public static string PATH_STUDENT_GIFT_LIST;	   //  プレゼント送信可能状態
	public static string PATH_STUDENT_REACTION;	       //  生徒リアクション

	public static string PATH_DECK_LIST;                //  デッキ一覧
	public static string PATH_DECK_SET;                 //  デッキのセット
	public static string PATH_DECK_SET_NAME;	        //	デッキの名前セット
	public static string PATH_DECK_SET_MAIN;            //  デッキを主力デッキにセット

	public static string PATH_ENEMY_LIST;               //  敵情報

	public static string PATH_FRIEND_LIST;      	    //  フレンド一覧
	public static string PATH_FRIEND_OFFER_LIST; 	    //  フレンド申請一覧
	public static string PATH_FRIEND_OFFER;             //  フレンド申請
	public static string PATH_FRIEND_ACCEPT;            //  フレンド申請承認
	public static string PATH_FRIEND_DELETE;            //  フレンド削除
	public static string PATH_FRIEND_SEARCH;            //  フレンド検索
	public static string PATH_FRIEND_FAVORITE;          //  お気に入り登録及び解除

	public static string PATH_AREA_LIST;                //  ステージ情報
    public static string PATH_AREA_HELP_LIST;           //  助っ人プレイヤー一覧情報
    public static string PATH_AREA_START;               //  ステージ戦闘開始
	public static string PATH_AREA_RESULT;              //  ステージ戦闘結果
    public static string PATH_AREA_CONTINUE;            //  ステージ戦闘コンテニュー
	public static string PATH_AREA_BANNER_LIST;		    //  侵略パネル

	
	public static string PATH_AREA_TOP;                 //  侵略トップ
	public static string PATH_AREA_SCHEDULE;            //  侵略スケジュール

	public static string PATH_AREA_POSSIBLE;            //  インカムエリア開放クライアント確認済み通知

	public static string PATH_AREA_START_MH;            //  マルチステージ戦闘開始
	public static string PATH_AREA_RESULT_MH;           //  マルチステージ戦闘結果
	public static string PATH_AREA_START_MG;            //  マルチインカムエリア戦闘開始
	public static string PATH_AREA_RESULT_MG;           //  マルチインカムエリア戦闘結果
	public static string PATH_AREA_CONTINUE_M;          //  マルチ侵略強制終了復帰
	public static string PATH_AREA_RESTART_S;           //  シングル侵略強制終了破棄
	public static string PATH_AREA_RESTART_M;           //  マルチ侵略強制終了破棄

	public static string PATH_ITEM_LIST;                //  アイテムリスト
	public static string PATH_ITEM_USE;                 //  アイテムを使う
	public static string PATH_ITEM_QUANTITY;            //  アイテム所持数取得
	public static string PATH_ITEM_BATTLE_LIST;			//  アイテム(戦闘用、育成練習用)


	public static string PATH_PRESENT_LIST;             //  プレゼントボックスの中身表示
	public static string PATH_PRESENT_RECEIVE;          //  プレゼントを受け取る

	public static string PATH_SCENARIO_LIST;            //  シナリオ(物語)の情報
	public static string PATH_SCENARIO_READ;            //  シナリオ(物語)を読んだことをサーバへ伝える

	public static string PATH_TITLE_LIST;               //  称号情報
	public static string PATH_TITLE_SET;                //  称号を設定する

	public static string PATH_SHOP_LIST;                //  ショップ商品の一覧を取得
	public static string PATH_SHOP_BUY;                 //  ショップで商品を購入

	public static string PATH_SHOP_BANNER_LIST;         //  ショップバナーの一覧を取得
	public static string PATH_GACHA_LIST;               //  ガチャ一覧を取得
	public static string PATH_GACHA_BUY;                //  ガチャで神を引く
	public static string PATH_GACHA_DETAIL;             //  ガチャで引ける詳細な中身一覧説明を取得
	public static string PATH_GACHA_RESET;              //  ガチャ天井リセット

	public static string PATH_HOME_INFO;                //  ホーム画面情報を取得
	public static string PATH_HOME_BANNER_LIST;         //  ホームバナー一覧を取得
	public static string PATH_HOME_TELOP_LIST;          //  ホームテロップリストを取得
	public static string PATH_HOME_BG;                  //  ホームBGの背景を取得
	public static string PATH_HOME_BG_NOSESSION;        //  ホームBGの背景を取得


	public static string PATH_ROOM_CREATE;              //  ロビー部屋情報　作成要求
	public static string PATH_ROOM_LEAVE;               //  ロビー部屋情報　退出要求
	public static string PATH_ROOM_CHANGE_STATE;        //  ロビー部屋情報　スレーブ状態変更
	public static string PATH_ROOM_JOIN;                //  ロビー部屋情報　侵略参加要求
	public static string PATH_ROOM_DECK;                //  ロビー部屋情報　パーティ情報変更要求
	public static string PATH_ROOM_TOP;                 //  ロビー部屋情報　インカムロビー情報取得

	public static string PATH_OPTION_INFO;              //  オプション情報取得
	public static string PATH_OPTION_SET;               //  オプション情報編集

	public static string PATH_WORK_LIST;                //  学校業務一覧取得
	public static string PATH_WORK_START;               //  学校業務開始
	public static string PATH_WORK_RECEIVE;             //  学校業務終了

	public static string PATH_PURCHASE_LIST;            //  購入可能なTAM一覧
	public static string PATH_PURCHASE_ANDROID;         //  購入済みTAM
	public static string PATH_PURCHASE_IOS;
	public static string PATH_PURCHASE_HISTORY_LIST;    //  購入履歴

	public static string PATH_EVENT_LIST;               //  ユーザが開催中イベント開催一覧を取得
	public static string PATH_EVENT_DETAIL;             //  ユーザが選択した開催中イベント詳細情報を取得
	public static string PATH_EVENT_REWARD_LIST;        //  ユーザが選択した開催中イベントの特設ランキング開催要件のポイントマスタ情報を取得
	public static string PATH_EVENT_RANKING_LIST;	    //  ユーザが選択した開催中イベントのランキング情報を取得
	public static string PATH_EVENT_USER_DETAIL;        //  ランキング参照の対象ユーザが作成した得意デッキ情報を取得

	public static string PATH_DEBUG_ADD_YEN;            //  ユーザに円を付与
	public static string PATH_DEBUG_ADD_ITEM;           //  ユーザにアイテムを付与
	public static string PATH_DEBUG_ADD_TITLE;          //  ユーザのflagに称号を付与
	public static string PATH_DEBUG_ADD_GOD;            //  ユーザに神を付与

	public static string PATH_DEBUG_LOG;                //  エラーログ送信

	/// <summary>
	/// Connect type returned by GetConnectType. None of the URL getters read it; they read only the
	/// m_tmp fields. Changing this field alone, as SetHostForwardUrl does, therefore does not
	/// change which servers the Get* methods point at.
	/// </summary>
	private static eHttpConnectType m_eConnectType;     //  ホストサーバの接続先
	/// <summary>
	/// The m_tmp fields hold the active URL set. Each is written by SetConnectType or by its own
	/// Set*Url method and returned by the matching Get* method.
	/// </summary>
	private static string m_tmpUrl;                     //  一時保存したホストURI
	private static string m_tmpAWSUrl;                  //  一時保存したリソースURL
	/// <summary>
	/// Active auth host. It is returned by GetTaiokoAuthUrl and set by SetTaiokoAuthUrl or
	/// SetConnectType.
	/// </summary>
	private static string m_tmpDorlatraAuthUrl;

	/// <summary>
	/// Active web-view base. GetRelativeBaseUrl returns it for relativeType 0 and for any code it
	/// does not list.
	/// </summary>
	private static string m_tmpWebViewUrl;				//	一時保存したゲームリソースURL
	private static string m_tmpNoticeUrl;				//	一時保存した運営情報ページ用URL

	/// <summary>
	/// Holds the last result of GetAppVersion. It is recomputed on every call, so reading it never
	/// skips the platform check.
	/// </summary>
	private static string m_AppVersion;                 //  アプリケーションバージョン

    /// <summary>
    /// GetBasicAuthParam encodes this whole string as it stands. Basic authentication expects it in
    /// user:password form, and no splitting on the colon happens here.
    /// </summary>
    public static string BASIC_AUTH;                    // basic認証
    /// <summary>
    /// GetAppVersion chooses between these two strings by platform. Because they are separate
    /// fields, iOS and Android builds can report different numbers, although both are given the
    /// same value in the static constructor.
    /// </summary>
    public static string APP_VERSION_IOS;               //  アプリケーションバージョン[iOS]
    public static string APP_VERSION_ANDROID;           //  アプリケーションバージョン
    public static string DORLATRA_ERROR_DECRYOTION_UUID;   //  太鼓データ復号エラー用UUID
    public static string APP_VERSION_HASH;

    /// <summary>
    /// Runs once, before any member of the class is first used, so every field is set by the time
    /// SetConnectType or a getter runs. The per-environment fields must be assigned before the
    /// m_tmp block at the end, because that block copies values out of them. Moving it higher would
    /// copy nulls, since unassigned static strings are null.
    /// </summary>
    static LorvariaHttp()
    {
        HOST_URL = "https://prod.game.example";
        HOST_URL_LOCAL = "https://localhost:8080";
        HOST_URL_TEST = "https://203.0.113.10:9443";
        HOST_URL_EVA = "https://lb-eva.game.example";
        HOST_URL_QA = "https://qa-api.game.example";
        HOST_URL_ADV = "https://adv-api.game.example";
        HOST_URL_FORWARD = "http://localhost:8080";
        HOST_URL_ST = "https://stg.game.example";
        HOST_URL_APPLY = "https://review.game.example";
        HOST_URL_DEV_01 = "https://lb-dev01.game.example";
        HOST_URL_DEV_02 = "https://lb-dev02.game.example";
        HOST_URL_DEV_03 = "https://lb-dev03.game.example";
        HOST_URL_DEV_04 = "https://lb-dev04.game.example";
        HOST_URL_DEV_05 = "https://stgstg.game.example";
        // DEV_06 to DEV_10 share the TEST API host. Selecting one of them reaches the same API
        // server as TEST, while each keeps its own numbered auth host.
        HOST_URL_DEV_06 = "https://203.0.113.10:9443";
        HOST_URL_DEV_07 = "https://203.0.113.10:9443";
        HOST_URL_DEV_08 = "https://203.0.113.10:9443";
        HOST_URL_DEV_09 = "https://203.0.113.10:9443";
        HOST_URL_DEV_10 = "https://203.0.113.10:9443";

        AWS_S3_URL = "https://cdn.game.example";
        AWS_S3_URL_LOCAL = "https://resources-dev.game.example";
        AWS_S3_URL_TEST = "https://resources-dev.game.example";
        AWS_S3_URL_EVA = "https://resources-eva.game.example";
        AWS_S3_URL_QA = "https://cdn-qa.game.example";
        AWS_S3_URL_ADV = "https://cdn-adv.game.example";
        AWS_S3_URL_ST = "https://cdn-st.game.example";
        AWS_S3_URL_APPLY = "https://cdn-apply.game.example";
        // Each DEV resource base adds a per-server path segment after a shared host, so resource
        // paths appended to it land under that segment. DEV_06 to DEV_10 use the same segment as
        // DEV_01.
        AWS_S3_URL_DEV_01 = "https://resources-dev.game.example/203.0.113.10";
        AWS_S3_URL_DEV_02 = "https://resources-dev.game.example/203.0.113.11";
        AWS_S3_URL_DEV_03 = "https://resources-dev.game.example/203.0.113.12";
        AWS_S3_URL_DEV_04 = "https://resources-dev.game.example/203.0.113.13";
        AWS_S3_URL_DEV_05 = "https://resources-dev.game.example/203.0.113.14";
        AWS_S3_URL_DEV_06 = "https://resources-dev.game.example/203.0.113.10";
        AWS_S3_URL_DEV_07 = "https://resources-dev.game.example/203.0.113.10";
        AWS_S3_URL_DEV_08 = "https://resources-dev.game.example/203.0.113.10";
        AWS_S3_URL_DEV_09 = "https://resources-dev.game.example/203.0.113.10";
        AWS_S3_URL_DEV_10 = "https://resources-dev.game.example/203.0.113.10";

        AWS_S3_WEBVIEW_URL = "https://cdn.game.example";
        AWS_S3_WEBVIEW_URL_LOCAL = "https://resources-dev.game.example";
        AWS_S3_WEBVIEW_URL_TEST = "https://resources-dev.game.example";
        AWS_S3_WEBVIEW_URL_EVA = "https://resources-eva.game.example";
        AWS_S3_WEBVIEW_URL_QA = "https://cdn-qa.game.example";
        AWS_S3_WEBVIEW_URL_ADV = "https://cdn-adv.game.example";
        AWS_S3_WEBVIEW_URL_ST = "https://cdn-st.game.example";
        AWS_S3_WEBVIEW_URL_APPLY = "https://cdn-apply.game.example";
        AWS_S3_WEBVIEW_URL_DEV = "https://resources-dev.game.example";

        DORLATRA_AUTH_URL = "https://prod.game.example";
        DORLATRA_AUTH_URL_LOCAL = "https://dev.game.example";
        DORLATRA_AUTH_URL_TEST = "https://dev.game.example";
        DORLATRA_AUTH_URL_EVA = "https://eva.game.example";
        DORLATRA_AUTH_URL_QA = "https://qa.game.example";
        DORLATRA_AUTH_URL_ADV = "https://pre.game.example";
        DORLATRA_AUTH_URL_ST = "https://stg.game.example";
        DORLATRA_AUTH_URL_APPLY = "https://review.game.example";
        DORLATRA_AUTH_URL_DEV_01 = "https://dev01.game.example";
        DORLATRA_AUTH_URL_DEV_02 = "https://dev.game.example";
        DORLATRA_AUTH_URL_DEV_03 = "https://dev03.game.example";
        DORLATRA_AUTH_URL_DEV_04 = "https://dev04.game.example";
        DORLATRA_AUTH_URL_DEV_05 = "https://stgstg.game.example";
        DORLATRA_AUTH_URL_DEV_06 = "https://dev06.game.example";
        DORLATRA_AUTH_URL_DEV_07 = "https://dev07.game.example";
        DORLATRA_AUTH_URL_DEV_08 = "https://dev08.game.example";
        DORLATRA_AUTH_URL_DEV_09 = "https://dev09.game.example";
        DORLATRA_AUTH_URL_DEV_10 = "https://dev10.game.example";


        //  本番
        NOTICE_URL = "http://notice.game.example";
        
        // LOCAL, TEST and APPLY, plus DEV_06 to DEV_10 further down, use the same notice base as
        // the un-suffixed entry.
        NOTICE_URL_LOCAL = "http://notice.game.example";//ローカル
		
        NOTICE_URL_TEST = "http://notice.game.example";
        NOTICE_URL_QA = "http://203.0.113.16/web_view";
        NOTICE_URL_EVA = "http://203.0.113.15/admin/web_view";
		
        NOTICE_URL_ADV = "http://203.0.113.17/web_view";
		
        NOTICE_URL_ST = "http://notice-st.game.example";
        NOTICE_URL_APPLY = "http://notice.game.example";
        NOTICE_URL_DEV_01 = "http://203.0.113.10/admin/web_view";
        NOTICE_URL_DEV_02 = "http://203.0.113.11/admin/web_view";
        NOTICE_URL_DEV_03 = "http://203.0.113.12/admin/web_view";
        NOTICE_URL_DEV_04 = "http://203.0.113.13/admin/web_view";
        NOTICE_URL_DEV_05 = "http://203.0.113.14/admin/web_view";
        NOTICE_URL_DEV_06 = "http://notice.game.example";
        NOTICE_URL_DEV_07 = "http://notice.game.example";
        NOTICE_URL_DEV_08 = "http://notice.game.example";
        NOTICE_URL_DEV_09 = "http://notice.game.example";
        NOTICE_URL_DEV_10 = "http://notice.game.example";


        // The three prefixes are plain segments with a leading slash and no trailing slash, the
        // same shape as the PATH_* values.
        PATH_PREFIX = "/api";
        PATH_PREFIX_MASTER = "/master";
        PATH_PREFIX_CONNECT = "/fwskyseanetwork-connect";

        PATH_AUTH_LOGIN				= "/auth/login";             //  ログイン
        PATH_AUTH_LOGOUT			= "/auth/logout";            //  ログアウト
        PATH_AUTH_SIGNUP			= "/auth/signup";            //  新規プレイヤー登録
        PATH_AUTH_NEW_SESSION		= "/auth/new_session";       //  新規のセッション登録
        PATH_AUTH_SNS_REGISTER      = "/auth/sns_register";      //  SNS用の新規プレイヤー登録
        PATH_AUTH_CHECK_VERSION     = "/auth/check_version";	 //  アプリキャッシュバージョンが一致するか

        PATH_PLAYER_SET_INFO		= "/player/set_info";	     //  プレイヤー情報を更新する
        PATH_PLAYER_INFO			= "/player/info";	         //  プレイヤー情報を取得する
        PATH_PLAYER_SET_PROGRESS	= "/player/set_progress";    //  プレイヤー進捗情報を更新する
        PATH_PLAYER_STAMINA         = "/stamina/detail";         //  プレイヤースタミナ詳細情報
        PATH_PLAYER_SET_MESSAGE		= "/player/set_message";     //  プレイヤーメッセージ押下
        PATH_PLAYER_SET_MULTI_MESSAGE = "/player/set_multi_message";     //  プレイヤーメッセージ押下

        PATH_GOD_LIST               = "/god/my_god";           //  神情報を取得
        PATH_GOD_COMP_STRENGTHEN    = "/god_compose/strengthen"; //  神の強化
        PATH_GOD_COMP_OVER          = "/god_compose/over";     //  神の限界を突破する
        PATH_GOD_COMP_EVOLVE        = "/god_compose/evolve";   //  神を進化させる
        PATH_GOD_COMP_ABILITY       = "/god_compose/ability";  //  神の天啓を開放する
        PATH_GOD_COMP_VIRTUE        = "/god_compose/virtue";
        PATH_GOD_ORB_LIST           = "/orb/get";  //  神の神首一覧を取得
        PATH_GOD_ORB_SET            = "/orb/set";  //  神の神首を付け替える
        PATH_GOD_ORB_SELL           = "/orb/sell";  //  神首の売却
        PATH_GOD_FAVORITE           = "/god/favorite";  //  神お気に入り登録
        PATH_GOD_COMP_TOP = "/god_compose/get_top_info";


        PATH_STUDENT_LIST           = "/student/student_list";    //  生徒情報を取得
        PATH_STUDENT_PROFILE        = "/student/student_profile"; //  生徒のプロフィールを取得する
        PATH_STUDENT_FAVORITE       = "/student/set_favorite";    //  生徒のお気に入りを登録する
        PATH_STUDENT_COSTUME_LIST   = "/student/costume_list";    //  生徒の所持衣装一覧情報
        PATH_STUDENT_COSTUME_SET    = "/student/costume_set";     //  生徒の所持衣装更新情報
        PATH_STUDENT_COSTUME_GIFT   = "/gift/send_present";       //  生徒にプレゼントを送る
        PATH_STUDENT_GIFT_LIST      = "/gift/get_info";		      //  生徒に送ったプレゼントの情報を取得する
        PATH_STUDENT_REACTION       = "/student/set_reaction";    //  生徒リアクション

        PATH_DECK_LIST              = "/deck/get";             //  デッキを取得する
        PATH_DECK_SET               = "/deck/set_deck";        //  デッキを設定する
        PATH_DECK_SET_NAME          = "/deck/set_name";		   //	デッキに名前をセットする
        PATH_DECK_SET_MAIN          = "/deck/set_main";        //  デッキを設定する

        PATH_ENEMY_LIST             = "/enemy/get";          //  敵情報を取得

        PATH_FRIEND_LIST            = "/friend/friend_list";    //  フレンド一覧の取得
        PATH_FRIEND_OFFER_LIST      = "/friend/offer_list";     //  フレンド申請一覧の取得
        PATH_FRIEND_OFFER           = "/friend/offer";          //  フレンド申請を送る
        PATH_FRIEND_ACCEPT          = "/friend/accept";         //  フレンド承認を送る
        PATH_FRIEND_DELETE          = "/friend/delete";         //  フレンドを削除する
        PATH_FRIEND_SEARCH          = "/friend/search";         //  フレンドを検索する
        PATH_FRIEND_FAVORITE        = "/friend/favorite";		//	フレンドのお気に入り登録及び解除

        // The AREA paths sit under the ikesu segment on the server, so when tracing a request from
        // a server log, search for the path string rather than the field name.
        PATH_AREA_LIST              = "/ikesu/get_info";	     //  ステージ情報を取得
        PATH_AREA_HELP_LIST         = "/ikesu/get_help_player";  //  助っ人プレイヤー一覧情報を取得
        PATH_AREA_START             = "/ikesu/set_gate_info";	 //  ステージに入る
        PATH_AREA_RESULT            = "/ikesu/set_result";       //  ステージ戦闘結果
		PATH_AREA_CONTINUE			= "/ikesu/continue";		 //  ステージ戦闘コンテニュー
		PATH_AREA_BANNER_LIST		= "/banner/ikesu_get";		 //  侵略パネル

        PATH_AREA_TOP               = "/ikesu_top/get";       //  ステージトップ情報を取得
        PATH_AREA_SCHEDULE          = "/ikesu_schedule/get";     //  侵略スケジュールを取得

        PATH_AREA_POSSIBLE          = "/ikesu/set_checked_id";   //  インカムエリア開放クライアント確認済み通知

        // Multi-player start and result use separate ikesu_mh and ikesu_mg segments, while the
        // shared continue and restart use ikesu_m. Single-player restart stays under ikesu.
        PATH_AREA_START_MH          = "/ikesu_mh/set_gate_info";    //  マルチステージ戦闘開始
        PATH_AREA_RESULT_MH         = "/ikesu_mh/set_result";       //  マルチステージ戦闘結果
        PATH_AREA_START_MG          = "/ikesu_mg/set_gate_info";    //  マルチインカムエリア戦闘開始
        PATH_AREA_RESULT_MG         = "/ikesu_mg/set_result";       //  マルチインカムエリア戦闘結果
        PATH_AREA_CONTINUE_M        = "/ikesu_m/continue";          //  マルチ侵略強制終了復帰
        PATH_AREA_RESTART_S          = "/ikesu/restart";      //  シングル侵略強制終了破棄
        PATH_AREA_RESTART_M          = "/ikesu_m/restart";      //  マルチ侵略強制終了破棄

        PATH_ITEM_LIST              = "/item/get_item_info";     //  ユーザの持っているアイテムリストを取得
        PATH_ITEM_USE               = "/item/use_item";          //  アイテムを使う
        PATH_ITEM_QUANTITY          = "/item/get_item_size";     //  ユーザが持っているアイテム所持数取得
		PATH_ITEM_BATTLE_LIST		= "/item/get_buff_item_info";//	ユーザの持ってるアイテムリスト−戦闘用/育成練習用

        PATH_PRESENT_LIST           = "/present/list";           //  プレゼントボックスの中身を見る
        PATH_PRESENT_RECEIVE        = "/present/receive";        //  プレゼントを受け取る

        PATH_SCENARIO_LIST          = "/scenario/get_info";      //  シナリオ(物語)のリスト情報
        PATH_SCENARIO_READ          = "/scenario/send_read_info";  //  シナリオ(物語)を読んだことをサーバへ伝える

        PATH_TITLE_LIST             = "/title/title_list";       //  ユーザが持つ称号一覧
        PATH_TITLE_SET              = "/title/set_title";        //  ユーザの称号を設定する

        PATH_SHOP_LIST              = "/shop/list";              //  ショップの商品一覧
        PATH_SHOP_BUY               = "/shop/buy";               //  ショップで商品を買う

        PATH_SHOP_BANNER_LIST       = "/banner/shop_get";     //  ショップバナーリスト
        PATH_GACHA_LIST             = "/gacha/gacha_list";       //  ガチャ一覧情報
        PATH_GACHA_BUY              = "/gacha/purchase_gacha";   //  ガチャで神を引く
        PATH_GACHA_DETAIL           = "/gacha/gacha_detail";     //  ガチャで引ける詳細な中身一覧の説明
        PATH_GACHA_RESET            = "/gacha/reset_gacha";      //  ガチャ天井リセット

        PATH_HOME_INFO              = "/player/main_info";       //  ホーム画面情報の取得
        PATH_HOME_BANNER_LIST       = "/banner/get";             //  ホームバナー一覧を取得
        PATH_HOME_TELOP_LIST        = "/telop/get";              //  ホームテロップリストを取得
        // The two background paths differ only in their first segment. Each caller picks which one
        // to send.
        PATH_HOME_BG                = "/bg_secure/get";          //  ホームBGの背景を取得
        PATH_HOME_BG_NOSESSION      = "/bg/get";                 //  ホームBGの背景を取得

        PATH_ROOM_CREATE            = "/room/create";            //  ロビー部屋情報　作成要求
        PATH_ROOM_LEAVE             = "/room/leave";             //  ロビー部屋情報　退出要求
        PATH_ROOM_CHANGE_STATE      = "/room/change_state";      //  ロビー部屋情報　スレーブ状態変更
        PATH_ROOM_JOIN              = "/room/join";              //  ロビー部屋情報　侵略参加要求
        PATH_ROOM_DECK              = "/room/get_deck";          //  ロビー部屋情報　パーティ情報変更要求
        PATH_ROOM_TOP               = "/room/get_deck";          //  ロビー部屋情報　インカムロビー情報取得

        PATH_OPTION_INFO            = "/option/get";             //  オプション情報を取得する
        PATH_OPTION_SET             = "/option/set";             //  オプション情報を更新する

        PATH_WORK_LIST              = "/work/get";               //  学校業務一覧取得
        PATH_WORK_START             = "/work/start";             //  学校業務開始
        PATH_WORK_RECEIVE           = "/work/receive";           //  学校業務受領

        PATH_PURCHASE_LIST          = "/purchase/list";          //  購入可能なTAM一覧取得
        PATH_PURCHASE_ANDROID       = "/purchase/android";       //  購入済みTAM申請 Android
        PATH_PURCHASE_IOS           = "/purchase/ios";           //  購入済みTAM申請 iOS
        PATH_PURCHASE_HISTORY_LIST  = "/purchase/history";       //  購入履歴取得

        PATH_EVENT_LIST             = "/event/get_info";         //  ユーザが開催期間開催中のイベント一覧を取得
        PATH_EVENT_DETAIL           = "/event/get_detail";       //  ユーザが選択した開催中イベント詳細情報を取得
        PATH_EVENT_REWARD_LIST      = "/event/reward_info";      //  ユーザが選択した開催中イベントの特設ランキング開催要件のポイントマスタ情報を取得
        PATH_EVENT_RANKING_LIST     = "/event/ranking";          //  ユーザが選択した開催中イベントのランキング情報を取得
        PATH_EVENT_USER_DETAIL      = "/event/user_event_deck";  //  ランキング参照の対象ユーザが決戦イベントに作成した得意デッキ情報を取得

        PATH_DEBUG_ADD_YEN			= "/debug/add_yen";			 //	ユーザに円を付与
        PATH_DEBUG_ADD_ITEM			= "/debug/add_item";		 //	ユーザにアイテムを付与
        PATH_DEBUG_ADD_TITLE		= "/debug/add_title";		 //	ユーザのflagに称号を付与
        PATH_DEBUG_ADD_GOD			= "/debug/add_god";			 //	ユーザに神を付与

        PATH_DEBUG_LOG			    = "/client_log/put";		 //	サーバにエラーログを送信

        // Initial connect type. It stays this way until SetConnectType or SetHostForwardUrl
        // changes it.
        m_eConnectType = eHttpConnectType.LOCAL;
        // The active URLs start on the un-suffixed fields, so a caller that never calls
        // SetConnectType gets those values from every Get* method.
        m_tmpUrl = LorvariaHttp.HOST_URL;
        m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL;
        m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL;
        m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL;
        m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL;
        // Stays empty until GetAppVersion first runs.
        m_AppVersion = string.Empty;

        // GetBasicAuthParam reads this public field at call time, so reassigning it before that
        // call changes the resulting header value.
        BASIC_AUTH = "BASIC_AUTH_USER:BASIC_AUTH_PASSWORD";
        APP_VERSION_IOS = "1.0.14";
        APP_VERSION_ANDROID = "1.0.14";
        DORLATRA_ERROR_DECRYOTION_UUID = "ZAN01-05";
        APP_VERSION_HASH = "4DA7C078DA68921AFF035847E3C2483C31811BD40124CC8BC029654D58960C29";

    }

    /// <summary>
    /// Stores the forwarding host and records FORWARD as the connect type, but leaves m_tmpUrl as
    /// it was. GetHostUrl keeps returning the previous host until
    /// SetConnectType(eHttpConnectType.FORWARD) runs, which copies HOST_URL_FORWARD into m_tmpUrl
    /// along with FORWARD's other four URLs. A null or empty url is stored without checks.
    /// </summary>
    public static void SetHostForwardUrl(string url)
    {
        LorvariaHttp.HOST_URL_FORWARD = url;
        LorvariaHttp.m_eConnectType = eHttpConnectType.FORWARD;
    }

    /// <summary>
    /// Returns the type last stored by SetConnectType or SetHostForwardUrl. Overrides made through
    /// the single Set*Url methods are not reflected, so the URLs in use can differ from this type's
    /// row of fields.
    /// </summary>
    public static eHttpConnectType GetConnectType()
    {
        return LorvariaHttp.m_eConnectType;
    }

    /// <summary>
    /// Stores the type first, then switches on the stored field and copies that environment's five
    /// URLs into the m_tmp fields. Every listed case writes all five, so an earlier Set*Url
    /// override is lost. Call this before applying single-URL overrides.
    /// </summary>
    public static void SetConnectType(eHttpConnectType type)
    {
        LorvariaHttp.m_eConnectType = type;

        switch (m_eConnectType)
        {
            // MAIN takes the un-suffixed field of each group.
            case eHttpConnectType.MAIN:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL;
                break;
            case eHttpConnectType.LOCAL:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_LOCAL;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_LOCAL;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_LOCAL;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_LOCAL;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_LOCAL;
                break;
            case eHttpConnectType.TEST:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_TEST;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_TEST;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_TEST;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_TEST;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_TEST;
                break;
            case eHttpConnectType.EVA:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_EVA;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_EVA;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_EVA;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_EVA;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_EVA;
                break;
            case eHttpConnectType.QA:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_QA;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_QA;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_QA;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_QA;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_QA;
                break;
            case eHttpConnectType.ADV:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_ADV;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_ADV;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_ADV;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_ADV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_ADV;
                break;
            // FORWARD mixes its sources. The host is HOST_URL_FORWARD, which SetHostForwardUrl can
            // replace at runtime. The auth host is the un-suffixed field, and the resource,
            // web-view and notice bases are the TEST fields.
            case eHttpConnectType.FORWARD:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_FORWARD;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_TEST;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_TEST;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_TEST;
                break;
            case eHttpConnectType.ST:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_ST;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_ST;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_ST;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_ST;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_ST;
                break;
            case eHttpConnectType.APPLY:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_APPLY;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_APPLY;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_APPLY;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_APPLY;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_APPLY;
                break;
            // DEV_01 to DEV_10 each take their own numbered host, auth, resource and notice
            // fields, but all share AWS_S3_WEBVIEW_URL_DEV.
            case eHttpConnectType.DEV_01:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_01;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_01;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_01;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_01;
                break;
            case eHttpConnectType.DEV_02:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_02;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_02;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_02;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_02;
                break;
            case eHttpConnectType.DEV_03:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_03;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_03;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_03;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_03;
                break;
            case eHttpConnectType.DEV_04:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_04;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_04;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_04;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_04;
                break;
            case eHttpConnectType.DEV_05:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_05;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_05;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_05;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_05;
                break;
            case eHttpConnectType.DEV_06:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_06;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_06;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_06;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_06;
                break;
            case eHttpConnectType.DEV_07:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_07;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_07;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_07;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_07;
                break;
            case eHttpConnectType.DEV_08:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_08;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_08;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_08;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_08;
                break;
            case eHttpConnectType.DEV_09:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_09;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_09;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_09;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_09;
                break;
            case eHttpConnectType.DEV_10:
                LorvariaHttp.m_tmpUrl = LorvariaHttp.HOST_URL_DEV_10;
                LorvariaHttp.m_tmpDorlatraAuthUrl = LorvariaHttp.DORLATRA_AUTH_URL_DEV_10;
                LorvariaHttp.m_tmpAWSUrl = LorvariaHttp.AWS_S3_URL_DEV_10;
                LorvariaHttp.m_tmpWebViewUrl = LorvariaHttp.AWS_S3_WEBVIEW_URL_DEV;
                LorvariaHttp.m_tmpNoticeUrl = LorvariaHttp.NOTICE_URL_DEV_10;
                break;
            // A type with no case here is still stored in m_eConnectType, while the five m_tmp
            // URLs keep their previous values.
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces only the active API host; the other four URLs and m_eConnectType are left alone.
    /// The value is stored without checks, so null or empty comes back from GetHostUrl as is. The
    /// next SetConnectType call replaces it.
    /// </summary>
    public static void SetHostUrl(string url)
    {
        LorvariaHttp.m_tmpUrl = url;
    }

    /// <summary>
    /// Sets the field that GetTaiokoAuthUrl returns, which is the same field SetConnectType fills
    /// from the DORLATRA_AUTH_URL group.
    /// </summary>
    public static void SetTaiokoAuthUrl(string url)
    {
        LorvariaHttp.m_tmpDorlatraAuthUrl = url;
    }

    /// <summary>
    /// Replaces the active resource base returned by GetAWSUrl. The public AWS_S3_URL fields stay
    /// unchanged.
    /// </summary>
    public static void SetAWSUrl(string url)
    {
        LorvariaHttp.m_tmpAWSUrl = url;
    }

    /// <summary>
    /// Replaces the active web-view base. GetRelativeBaseUrl also returns this value for
    /// relativeType 0 and for unknown codes.
    /// </summary>
    public static void SetWebViewUrl(string url)
    {
        LorvariaHttp.m_tmpWebViewUrl = url;
    }

    /// <summary>
    /// Replaces the active notice base. GetRelativeBaseUrl also returns this value for relativeType
    /// 1.
    /// </summary>
    public static void SetNoticeUrl(string url)
    {
        LorvariaHttp.m_tmpNoticeUrl = url;
    }

    /// <summary>
    /// Returns the active API host without a prefix or path. The value comes from whichever ran
    /// last: the static constructor, SetConnectType or SetHostUrl.
    /// </summary>
    public static string GetHostUrl()
    {
        return LorvariaHttp.m_tmpUrl;
    }

    public static string GetTaiokoAuthUrl()
    {
        return LorvariaHttp.m_tmpDorlatraAuthUrl;
    }

    public static string GetAWSUrl()
    {
        return LorvariaHttp.m_tmpAWSUrl;
    }

    public static string GetWebViewUrl()
    {
        return LorvariaHttp.m_tmpWebViewUrl;
    }

    public static string GetNoticeUrl()
    {
        return LorvariaHttp.m_tmpNoticeUrl;
    }

    /// <summary>
    /// Chooses between two active bases by a numeric code. For example, 1 gives the notice base,
    /// while 0, 2 or -1 give the web-view base, because url is preset to it before the switch and
    /// only case 1 changes the outcome.
    /// </summary>
    public static string GetRelativeBaseUrl(int relativeType)
    {
        string url = LorvariaHttp.m_tmpWebViewUrl;
        switch (relativeType)
        {
            case 0:
                url = LorvariaHttp.m_tmpWebViewUrl;
                break;
            case 1:
                url = LorvariaHttp.m_tmpNoticeUrl;
                break;
        }
        return url;
    }

    /// <summary>
    /// Joins integers with commas and no spaces. For example, {3, 10, 7} gives "3,10,7" and {3}
    /// gives "3". An empty array gives an empty string, and a null array throws
    /// NullReferenceException at numList.Length.
    /// </summary>
    public static string GetCommaString(int[] numList)
    {
        string tmpStr = string.Empty;

        for (int i = 0; i < numList.Length; i++)
        {
            // A comma goes before every element except the first, so the result never starts or
            // ends with a comma.
            if (i != 0)
            {
                tmpStr += ",";
            }
            // Adding string.Empty changes nothing. The number is turned into text by string
            // concatenation with its default ToString, so -5 appears as "-5".
            tmpStr = tmpStr + string.Empty + numList[i];
        }

        return tmpStr;
    }

    /// <summary>
    /// Same joining for long values, so IDs beyond the int range keep all their digits. For
    /// example, {10000000000, 2} gives "10000000000,2".
    /// </summary>
    public static string GetCommaString(long[] numList)
    {
        string tmpStr = string.Empty;

        for (int i = 0; i < numList.Length; i++)
        {
            if (i != 0)
            {
                tmpStr += ",";
            }
            tmpStr = tmpStr + string.Empty + numList[i];
        }

        return tmpStr;
    }

    /// <summary>
    /// Returns lowercase "true" or "false", whereas bool.ToString would give "True" or "False".
    /// </summary>
    public static string GetBoolString(bool flag)
    {
        string tmpStr = "true";

        if (!flag)
        {
            tmpStr = "false";
        }

        return tmpStr;
    }

    /// <summary>
    /// Builds an HTTP Basic authorization value by turning BASIC_AUTH into ASCII bytes,
    /// Base64-encoding them and prefixing "Basic ". For example, "a:b" becomes the bytes 0x61 0x3A
    /// 0x62, which encode to "YTpi", giving "Basic YTpi". Encoding.ASCII turns any non-ASCII
    /// character into '?', so such characters are not carried through.
    /// </summary>
    public static string GetBasicAuthParam()
    {
        return "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(BASIC_AUTH));
    }

    /// <summary>
    /// Only RuntimePlatform.IPhonePlayer gets APP_VERSION_IOS. Every other platform, including
    /// Android and the Unity editor, gets APP_VERSION_ANDROID. Each call also overwrites
    /// m_AppVersion with the result.
    /// </summary>
    public static string GetAppVersion()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_AppVersion = APP_VERSION_IOS;
        }
        else
        {
            m_AppVersion = APP_VERSION_ANDROID;
        }
        
        return m_AppVersion;
    }

    /// <summary>
    /// Converts a server time string to Japan time by parsing it, converting it to UTC and adding a
    /// fixed nine hours. Input carrying an offset, such as a time of 15:00 with "+00:00", comes out
    /// as 00:00 on the next day. A null string throws ArgumentNullException, and an unparsable one
    /// throws FormatException.
    /// </summary>
    public static DateTime GetJapanDateTime(string serverDateTime)
    {
        // A string without an offset parses with Kind Unspecified, and ToUniversalTime then treats
        // it as device-local time. For such input, the result depends on the device's time zone.
        DateTime temptime = DateTime.Parse(serverDateTime).ToUniversalTime();
        // The returned value keeps Kind Utc even though it holds Japan time. Calling ToLocalTime
        // or ToUniversalTime on it would shift it again.
        DateTime jptime = temptime.AddHours(9);

        return jptime;
    }
    
    /// <summary>
    /// Wraps a user ID in a one-field JSON object and Base64-encodes its ASCII bytes. For example,
    /// userId "u1" is serialized as {"userId":"u1"} before encoding.
    /// </summary>
    public static string GetDeveloperPayload(string userId)
    {
        LorvariaHttpDeveloperPayload payloadClass = new LorvariaHttpDeveloperPayload();

        payloadClass.userId = userId;

        string jsonString = JsonUtility.ToJson(payloadClass);

        // Writes the JSON, user ID included, to the Unity log on every call.
        Debug.Log("LorvariaHttpDeveloper jsonString: " + jsonString);

        // Encoding.ASCII turns any non-ASCII character in the user ID into '?' before the Base64
        // step, so such an ID cannot be recovered exactly from the returned string.
        return Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(jsonString));

    }

    /// <summary>
    /// Defines the shape of the payload JSON. JsonUtility uses the public field name as the JSON
    /// key, so renaming userId changes the key that the receiver of the payload sees.
    /// </summary>
    public class LorvariaHttpDeveloperPayload
    {
        public string userId;
    }
}
