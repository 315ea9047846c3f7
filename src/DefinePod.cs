/// <summary>
/// Half-open ranges: each Begin is included and each End is excluded, and every End equals the next
/// Begin. For example, enemies take 4 to 67, which is 64 ids. Moving a boundary shifts every range
/// after it.
/// </summary>
public enum eObjectID
{
	godBegin			= 0,
	godEnd			= 4,
	enemyBegin		= 4,
	enemyEnd			= 68,
	gimmickBegin	= 68,
	gimmickEnd		= 100,
	battleItemBegin	= 100,
	battleItemEnd	= 132,
	/// <summary>
	/// Equals battleItemEnd, so it can size arrays that cover every object id.
	/// </summary>
	num				= 132,
}

public enum eFace
{
	normal,
	damage,
	num,
}

public enum eExplosion 
{
	shockwave,
	weakHit,
	popup,
	item,
	hokaku,
}

public enum eIkesuFinishType
{
	/// <summary>
	/// Starts at 1, so a zeroed value of this type matches neither clear nor failure.
	/// </summary>
	clear			= 1,
	failure,
}

/// <summary>
/// 所持アイテムリストのカテゴリー
/// </summary>
/// <remarks>
/// デバッグメニュー文言と並びを合わせてください
/// </remarks>
public enum eItemCategory
{
	consume	= 0,	//!< 消費
	battle,			//!< 戦利品
	gift,			//!< ギフト
	mat,			//!< 素材
	gem,			//!< 宝石
	/// <summary>
	/// Count of categories. Keep the order in step with the debug menu wording, as noted above.
	/// </summary>
	num,
}

public enum eGuiType
{
	other,
	button,
}

public enum eGuiState
{
	non = 0,	//!< 処理なし
	open,		//!< オープン中
	idle,		//!< 待機中
	close,		//!< クローズ中
	num,
}

public enum eSeq
{
	/// <summary>
	/// -1 marks no sequence running. The sequence steps run in order from 0: attack, then effect,
	/// then se.
	/// </summary>
	non = -1,
	attack = 0,	//!< 攻撃オブジェクトの移動開始
	effect,		//!< 攻撃オブジェクトがクリア位置に到達しエフェクト中
	se,			//!< エフェクトが終了(消滅)しSE中
}

/// <summary>
/// Values are written out explicitly, so inserting a screen must not renumber the ones that exist.
/// New screens go before num, and num is raised by one.
/// </summary>
public enum eFlowList
{
	non					= 0,
	title				= 1,
	debug				= 2,
	select				= 3,
	result				= 4,
	ikesu				= 5,
	home				= 6,
	mix					= 7,
	mix_result			= 8,
	event_select		= 9,
	eventt				= 10,
	game02				= 11,
	gacha				= 12,
	training_select		= 13,
	god_box				= 14,
	deck_edit			= 15,
	event_result		= 16,
	helper_select		= 17,
	download			= 18,
	chara_box			= 19,
	input_player		= 20,
	load_game			= 21,
	multi_select		= 22,
	multi_room			= 23,
	viewer				= 24,
	gacha_anim			= 25,
	gacha_result		= 26,
	ikesu_top			= 27,
	ikesu_confirm		= 28,
	item_select			= 29,
	splash				= 30,
	title_movie			= 31,
	title_check			= 32,
	event_apology		= 33,
	present				= 34,
	chara_room			= 35,
	shop				= 36,
	training_top		= 37,
	training_strong		= 38,
	training_evolve		= 39,
	training_limit		= 40,
	training_skill		= 41,
	training_virtue		= 42,
	training_offering	= 43,
	friends				= 44,
	login_bonus			= 45,
	player_profile		= 46,
	home_menu			= 47,
	code_publish		= 48,
	gacha_list			= 49,
	option				= 50,
	item_menu			= 51,
	item_box			= 52,
	book_box			= 53,
	first_select		= 54,
	init_load			= 55,
	result_req			= 56,
	ikesu_event			= 57,
	num					= 58,
}

public enum eGion
{
	gan,
	gashi,
	bunbun,
	bokan,
	parin,
	bachi,
	bashin,
}

public enum eHp
{
	main		= 0,
	subBegin	= 1,
	/// <summary>
	/// Shares the value 1 with subBegin, so sub01 to sub05 are 1 to 5 and subEnd is 6.
	/// </summary>
	sub01		= subBegin,
	sub02,
	sub03,
	sub04,
	sub05,
	subEnd,
	/// <summary>
	/// Works out to 6 - 1 = 5 sub gauges. num is 6, which counts main plus the five subs.
	/// </summary>
	subNum		= subEnd - subBegin,
	num			= subEnd,
}

public enum eSoundLayer
{
	gameSe		= 0,
	gameVoice,
	gameBgm,
	skillSe,
	skillVoice,
	eventSe,
	eventVoice,
	eventBgm,
	menuSe,
	menuVoice,
	menuBgm,
	titleCall,
	log,
	view,
	dialog,
	touchSystem,
	touchFlow,
	touchObj,
	gameSystem,
	/// <summary>
	/// An alias of gameBgm (2), not a layer of its own. A switch cannot list both names.
	/// </summary>
	bgm			= gameBgm,
}

/// <summary>
/// HTTP通信先タイプ
/// </summary>
public enum eHttpConnectType {
	/// <summary>
	/// MAIN comes first and so has the value 0. The DEV_ entries are numbered by position alone, so
	/// inserting an entry shifts every value after it.
	/// </summary>
	MAIN,		
	// [変数名]	[備考]
	LOCAL,		// localサーバ
	TEST,		// test環境
	EVA,		// 評価環境
	QA,			// Ｑ＆Ａ環境
	ADV,		// 開発環境共通書庫
	FORWARD,	// 開発環境共通先行

	// [新規作成時は確実にMAIN追加を行ってください]

	ST,
	APPLY,
	DEV_01,
	DEV_02,
	DEV_03,
	DEV_04,
	DEV_05,
	DEV_06,
	DEV_07,
	DEV_08,
	DEV_09,
	DEV_10,
}

// ローカルテキストデータId
public enum eLocalTextList {
	non							= 0,
	// 0-30 index.xmlでのみ使用する
	error_connect				= 1,	// ネットワーク接続エラー
	data_reload					= 2,	// データ更新
	take_over					= 3,	// データ引き継ぎ
	info						= 4,	// お知らせ

	// 30-100 共通テキスト
	data_reload_check			= 5,	// データ更新の確認文
	connecting					= 6,	// 通信中
	data_reloading				= 7,	// データ更新中
	data_reload_comp			= 8,	// データ更新完了
	data_reload_latest			= 9,	// データが最新
	limit_over					= 10,	// 容量制限オーバー
	save_break					= 11,	// セーブデータ破損
	version_check				= 12,	// バージョンチェック中
	maintenance					= 13,	// メンテナンス中
	go_store					= 14,	// ストアを起動し更新
	go_title					= 15,	// タイトルに戻ります
	go_contract					= 16,	// 利用規約同意フロー
	go_contract_update			= 17,	// 本アプリ起動の際に遵守する規約が変更になりました
	retry						= 18,	// リトライ
	resource_error				= 19,	// リソースのロードに失敗しました
	go_init_load				= 20,	// 初期データロードへ戻り、再起動
	push_regster_error			= 21,	// プッシュ通知の登録に失敗しました

	// ストア
	store_url_android			= 22,	// AndroidのストアURL
	// 端末
	local_id					= 23,	// ローカルID

	// sns
	sns_name1					= 24,	// SNS種別
	sns_name2					= 25,	// SNS種別
	data_inheriting				= 26,	// データ引き継ぎ
	inheriting_select			= 27,	// 引き継ぎ方法選択
	inheriting_name				= 28,	// アカウント名
	inheriting					= 29,	// 引き継ぎ
	dlg_inheriting				= 30,	// 引き継ぐデータアカウント確認テキスト
	dlg_user_transfer			= 31,	// 引き継ぎ実行確認
	inheriting_id				= 32,	// グランミィランドID
	user_id						= 33,	// ユーザーID
	password					= 34,	// パスワード
	dlg_inheriting_comp			= 35,	// 引き継ぎ完了
	dlg_error_initialize		= 36,	// データの引き継ぎ失敗
	sp_warning01				= 37,	// トレーニングキャラ選択時確認テキスト
	sp_warning02				= 38,	// 限界突破キャラ選択時確認テキスト
	sp_warning03				= 39,	// 進化素材キャラ選択時確認テキスト
	sp_warning04				= 40,	// デッキ編成キャラ選択時の確認テキスト
	sp_warning05				= 41,	// ギフト選択時確認テキスト
	dlg_quit_app				= 42,   // アプリで強制終了
	dlg_id_empty				= 43,   // ユーザーIDを入力してください。
	dlg_pass_empty				= 44,   // パスワードを入力してください。
	dlg_id_same					= 45,	// 引き継ぎ先のユーザーIDが取得元のユーザーIDと同字です。

	// ストア
	store_url_ios				= 46,	// iOSのストアURL

	// 汎用
	official_url				= 47,	// 公式サイトURL
	corporation					= 48,	// 運営・企画元

	/// <summary>
	/// One past the highest id, which is 48.
	/// </summary>
	num							= 49,
}

/// <summary>
/// 移動物の移動方向
/// </summary>
/// <remarks>
/// value値はアニメーションと併せて設定しています。
/// そちらも修正をお願いいたします
/// </remarks>
public enum eFlickFlg
{
	/// <summary>
	/// Single-bit values, so directions can be OR-combined and tested with a mask. The values are
	/// also set up in the animations and must change with them.
	/// </summary>
	upper = 0x0001,
	lower = 0x0002,
	left  = 0x0004,
	right = 0x0008,
}

public enum eMissionType
{
	func				= 0,	// 条件を満たせば良い
	time				= 1,	// 倒すまでの時間

	notBreak			= 2,	// ノーブレイク
	allBreak			= 3,	// オールブレイク
	killSplash			= 4,	// 飛沫で討伐
	killSkill			= 5,	// スキルで討伐
	killClap			= 6,	// 拍手で討伐
	godMale				= 7,	// 男神編成
	godFemale			= 8,	// 女神編成
	useCAD				= 9,	// カードを使用
	notCAD				= 10,	// カードを不使用
	useElement			= 11,	// 属性石を使用
	notElement			= 12,	// 属性石を不使用
	rareEqual			= 13,	// 女神編成のレアリティが指定値
	rareLequal			= 14,	// 女神編成のレアリティ数が指定値以下

	useGUA				= 15,	// 女神編成のグアを使用
	notGUA				= 16,	// 女神編成のグアを不使用
	clear				= 17,	// クリア

}
