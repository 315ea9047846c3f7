/*
 * Holds process-wide state that scenes read and write through static properties: player
 * selections, helper details, tutorial progress, multiplayer flags, server responses and
 * friend-point tallies. Every CmenuOption volume setter immediately pushes its value into the
 * sound manager. The BGM layers are remapped into a 0.1–1.0 range and fully muted only when both
 * the BGM and voice volumes of the same group are zero. `Initialize` must run before `option`,
 * `item`, `schedule`, `reactionRecList` or `bgData` are used, because it is what creates them, and
 * it runs only once per process. CmenuItem and CpushSchedule keep their data in static fields, so
 * every instance shares one copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;
using elrinex.response;

/// <summary>
/// Serializable container for the player's sound, vibration, push-notification and scenario
/// settings. Assigning a volume property changes what is heard at once, not only what is stored.
/// </summary>
[System.Serializable]
public class CmenuOption
{
	/// <summary>
	/// Together with c_bgmMini, this maps a slider value v to v*0.9+0.1, so 0 gives about 0.1 and 1
	/// gives about 1.0. A BGM layer therefore never drops below about 0.1 unless the mute rule in
	/// the setter applies.
	/// </summary>
	private const float c_bgmMag = 0.9f;
	private const float c_bgmMini = 0.100000024f;

	private float _gameBgmVolume;
	public float gameBgmVolume {
		get {return this._gameBgmVolume;}
		set {
			this._gameBgmVolume = value;
			// Worked example: 0.5*0.9+0.1 = 0.55 is sent to layer 2. A value of 0 sends about 0.1
			// unless the voice volume is also 0.
			float tmp = this._gameBgmVolume * c_bgmMag + c_bgmMini;
			// Reads the voice field, so the result depends on the order of assignment. In the
			// constructor this setter runs while the voice volume is still 0, and the
			// gameVoiceVolume setter then re-applies this value.
			if (this._gameBgmVolume == 0.0f && this._gameVoiceVolume == 0.0f) {
				tmp = 0.0f;
			}
			CsoundManagerCri.Instance.SetLayerVolume(2, 0, tmp);
		}
	}

	private float _gameSeVolume;
	public float gameSeVolume {
		get {return this._gameSeVolume;}
		set {
			this._gameSeVolume = value;
			// Sound-effect volume is written unmapped, and the same value goes to both layer 0 and
			// layer 3.
			CsoundManagerCri.Instance.SetLayerVolume(0, 0, value);
			CsoundManagerCri.Instance.SetLayerVolume(3, 0, value);
		}
	}

	private float _gameVoiceVolume;
	public float gameVoiceVolume {
		get {return this._gameVoiceVolume;}
		set {
			this._gameVoiceVolume = value;
			CsoundManagerCri.Instance.SetLayerVolume(1, 0, value);
			CsoundManagerCri.Instance.SetLayerVolume(4, 0, value);
			// Re-runs the BGM setter so the mute rule is re-checked. For example, with BGM at 0,
			// changing voice from 0.3 to 0 moves layer 2 from about 0.1 to 0.
			this.gameBgmVolume = this._gameBgmVolume;
		}
	}

	private float _menuBgmVolume;
	public float menuBgmVolume {
		get {return this._menuBgmVolume;}
		set {
			this._menuBgmVolume = value;
			// Same remapping and mute rule as the game group, applied to layer 10 and tied to
			// menuVoiceVolume.
			float tmp = this._menuBgmVolume * c_bgmMag + c_bgmMini;
			if (this._menuBgmVolume == 0.0f && this._menuVoiceVolume == 0.0f) {
				tmp = 0.0f;
			}
			CsoundManagerCri.Instance.SetLayerVolume(10, 0, tmp);
		}
	}

	private float _menuSeVolume;
	public float menuSeVolume {
		get { return this._menuSeVolume; }
		set {
			this._menuSeVolume = value;
			CsoundManagerCri.Instance.SetLayerVolume(8, 0, value);
		}
	}

	private float _menuVoiceVolume;
	public float menuVoiceVolume {
		get {return this._menuVoiceVolume;}
		set {
			this._menuVoiceVolume = value;
			CsoundManagerCri.Instance.SetLayerVolume(9, 0, value);
			// Re-applies the menu BGM value so layer 10 is muted or unmuted when the voice volume
			// crosses zero.
			this.menuBgmVolume = this._menuBgmVolume;
		}
	}

	private float _eventBgmVolume;
	public float eventBgmVolume {
		get { return this._eventBgmVolume; }
		set {
			this._eventBgmVolume = value;
			// Event group remap. With the constructor default of 0.3, the result is 0.3*0.9+0.1 =
			// 0.37 on layer 7.
			float tmp = this._eventBgmVolume * c_bgmMag + c_bgmMini;
			if (this._eventBgmVolume == 0.0f && this._eventVoiceVolume == 0.0f) {
				tmp = 0.0f;
			}
			CsoundManagerCri.Instance.SetLayerVolume(7, 0, tmp);
		}
	}

	private float _eventSeVolume;
	public float eventSeVolume {
		get { return this._eventSeVolume; }
		set {
			this._eventSeVolume = value;
			CsoundManagerCri.Instance.SetLayerVolume(5, 0, value);
		}
	}

	private float _eventVoiceVolume;
	public float eventVoiceVolume {
		get { return this._eventVoiceVolume; }
		set {
			this._eventVoiceVolume = value;
			CsoundManagerCri.Instance.SetLayerVolume(6, 0, value);
			// Re-evaluates the event BGM mute rule whenever the event voice volume changes.
			this.eventBgmVolume = this._eventBgmVolume;
		}
	}

	private int _hitSeverity;
	public int hitSeverity {
		get { return this._hitSeverity; }
		set { this._hitSeverity = value; }
	}

	private bool _vibration;
	public bool vibration {
		get { return this._vibration; }
		set { this._vibration = value; }
	}

	private bool _pushAp;
	public bool pushAp {
		get { return this._pushAp; }
		set { this._pushAp = value; }
	}

	private bool _pushBp;
	public bool pushBp {
		get { return this._pushBp; }
		set { this._pushBp = value; }
	}

	private bool _pushLimited;
	public bool pushLimited {
		get { return this._pushLimited; }
		set { this._pushLimited = value; }
	}

	private bool _pushSchedule;
	public bool pushSchedule {
		get { return this._pushSchedule; }
		set { this._pushSchedule = value; }
	}

	private bool _pushInfo;
	public bool pushInfo {
		get { return this._pushInfo; }
		set { this._pushInfo = value; }
	}

	private bool _rejectTimeEnable;
	public bool rejectTimeEnable {
		get { return this._rejectTimeEnable; }
		set { this._rejectTimeEnable = value; }
	}

	/// <summary>
	/// The setter accepts any array, including null or one of a different length. The constructor
	/// supplies two-element arrays.
	/// </summary>
	private int[] _rejectStart;
	public int[] rejectStart {
		get { return this._rejectStart; }
		set { this._rejectStart = value; }
	}

	private int[] _rejectEnd;
	public int[] rejectEnd {
		get { return this._rejectEnd; }
		set { this._rejectEnd = value; }
	}

	private bool _scenarioAuto;
	public bool scenarioAuto {
		get { return this._scenarioAuto; }
		set { this._scenarioAuto = value; }
	}

	/// <summary>
	/// Building an instance calls CsoundManagerCri.Instance through every volume setter, so the
	/// sound manager must already exist. Creating an instance also overwrites the live layer
	/// volumes with these defaults.
	/// </summary>
	public CmenuOption()
	{
		// 各音量はデフォルト値を設定しておく
		this.gameBgmVolume = 0.5f;
		this.gameSeVolume = 0.7f;
		this.gameVoiceVolume = 1.0f;
		this.menuBgmVolume = 0.5f;
		this.menuSeVolume = 0.7f;
		this.menuVoiceVolume = 1.0f;
		this.eventBgmVolume = 0.3f;
		this.eventSeVolume = 0.7f;
		this.eventVoiceVolume = 1.0f;
		this.hitSeverity = 0;
		this.vibration = true;
		this.pushAp = true;
		this.pushBp = true;
		this.pushLimited = true;
		this.pushSchedule = true;
		this.pushInfo = true;
		this.rejectTimeEnable = true;
		this.rejectStart = new int[2]{15, 0};
		this.rejectEnd = new int[2]{18, 0};
		// Written straight to the backing field; the property setter has no side effect, so the
		// result is the same.
		this._scenarioAuto = false;

		// 画面のBGMはデフォルトで0.8倍の音量にする
		CsoundManagerCri.Instance.SetLayerVolume(2, 1, 0.8f);
		// The property setters only ever write slot 0 of a layer, so this slot-1 value of 0.8 on
		// layers 2, 10 and 7 is not touched by them.
		CsoundManagerCri.Instance.SetLayerVolume(10, 1, 0.8f);
		CsoundManagerCri.Instance.SetLayerVolume(7, 1, 0.8f);
	}
}

/// <summary>
/// The instance properties read and write static fields, so every CmenuItem instance sees and
/// changes the same flag and lists.
/// </summary>
[System.Serializable]
public class CmenuItem {
	[SerializeField] public static bool _useItemFlg;
	public bool useItemFlg {
		get { return _useItemFlg; }
		set { _useItemFlg = value; }
	}

	[SerializeField] public static List<int> _useItemID;
	public List<int> useItemID {
		get { return _useItemID; }
		set { _useItemID = value; }
	}

	[SerializeField] public static List<bool> _useItemIndividual;
	public List<bool> useItemIndividual {
		get { return _useItemIndividual; }
		set { _useItemIndividual = value; }
	}

	/// <summary>
	/// Because the lists are static, each new instance replaces the lists seen by all earlier
	/// instances. The static _useItemFlg is left as it was.
	/// </summary>
	public CmenuItem()
	{
		_useItemID = new List<int>();
		_useItemIndividual = new List<bool>();
	}
}

/// <summary>
/// Like CmenuItem, every instance shares the static arrays. There is no constructor, so both arrays
/// stay null until assigned.
/// </summary>
[System.Serializable]
public class CpushSchedule {
	[SerializeField] public static string[] _msg;
	public string[] msg {
		get { return _msg; }
		set { _msg = value; }
	}

	[SerializeField] public static DateTime[] _startDate;
	public DateTime[] startDate {
		get { return _startDate; }
		set { _startDate = value; }
	}
}

/// <summary>
/// All members are static, so values set in one scene remain visible in later scenes for the life
/// of the process.
/// </summary>
public class CmenuStatus {
	#region メンバ変数
	//	基本的に絶対領域クラス
	private static int _baseWidth = 0;
	private static int _baseHeight;
	private static bool _initialize;

	//	ゴッドボックスのユニークID
	private static long _selectGodBoxUniqueID;

	//	選択スロットNo
	private static int _selectSlotNo;

	//	選択デッキの神Index
	private static int _selectDeckGodIdx;

	//	選択中フレンドNo
	private static int _selectFriendNo;

	//	選択中ヘルパー情報
	private static long _selectHelperId;
	private static string _selectHelperName;
	private static int _selectHelperRank;
	private static CcharaParam _selectHelperCp;
	private static CgodParam _selectHelperGp;
	private static bool _selectHelperFriend;
	private static bool _selectHelperNpc;

	private static long _tutorialID;

	private static long _subTutorialID;

	private static int _tutorialType;

	/// <summary>
	/// Starts false, and Initialize does not change it.
	/// </summary>
	private static bool _subTutorialSave = false;

	// チュートリアルの終了フラグ
	private static bool[] _saveFinishFlag = null;

	//	供物機にて獲得した供物数
	private static int _offerNum;

	//	ひとつ前のシーン(BattleReward⇒HomeScene専用)
	private static eFlowList _nextFlow;

	//	オプション設定担当クラス
	private static CmenuOption _option;

	//	アイテム(おまじない)設定担当クラス
	private static CmenuItem _item;

	//	プッシュ通知スケジュール設定担当クラス
	private static CpushSchedule _schedule;

	// 反応状態記録配列
	private static List<CreactionRec> _reactionRecList;

	// Homeシーン生成時に使用するキャラクターID
	private static int _dispHomeCharaId;
	// Homeシーン生成時に使用するコスチュームID
	private static int _dispHomeCostumeId;

	// イケスサーバー用
	private static int _ikesuType;
	private static int _selectIkesuId;
	private static int _ikesuTopId;

	// ガチャID
	private static int _gachaId;

	// イベントID
	private static int _eventId;

	/// <summary>
	/// マルチプレイフラグ
	/// </summary>
	private static bool _multi;

	/// <summary>
	/// マルチプレイホストフラグ
	/// </summary>
	private static bool _host;

	/// <summary>
	/// マルチプレイパスワード
	/// </summary>
	private static int _password;

	/// <summary>
	/// マルチプレイパスワード有効フラグ
	/// </summary>
	private static bool _enablePassword;

	private static HomeResponse _homeResponse;

	private static List<BgData> _bgData;

	private static List<TelopData> _telopData;
	private static int _telopVersion;

	private static elrinex.entity.CompTopData _compTopData;

	private static Clive2DModel _model;

	private static bool _resolution;

	private static int _friendFriendPt;

	private static int _normalFriendPt;

	private static int _npcFriendPt;

	private static int _itemNpcFriendPt;

	private static bool _loadFileList;
	#endregion

	#region プロパティ
	/// <summary>
	/// 絶対座標クラスの横サイズ
	/// </summary>
	public static int BaseWidth {
		get {
			return CmenuStatus._baseWidth;
		}
		set {
			CmenuStatus._baseWidth = value;
		}
	}

	/// <summary>
	/// 絶対座標クラスの縦サイズ
	/// </summary>
	public static int BaseHeight {
		get { return CmenuStatus._baseHeight; }
		set { CmenuStatus._baseHeight = value; }
	}

	/// <summary>
	/// ゴッドボックスユニークIDプロパティ
	/// </summary>
	public static long SelectGodBoxUniqueID {
		get { return CmenuStatus._selectGodBoxUniqueID; }
		set { CmenuStatus._selectGodBoxUniqueID = value; }
	}

	/// <summary>
	/// 選択スロットNoプロパティ
	/// </summary>
	public static int SelectSlotNo {
		get { return CmenuStatus._selectSlotNo; }
		set { CmenuStatus._selectSlotNo = value; }
	}

	/// <summary>
	/// 選択していたデッキの神Indexプロパティ
	/// </summary>
	public static int SelectDeckGodIdx {
		get { return CmenuStatus._selectDeckGodIdx; }
		set { CmenuStatus._selectDeckGodIdx = value; }
	}

	/// <summary>
	/// 選択フレンドプロパティ
	/// </summary>
	public static int SelectFriendNo {
		get { return CmenuStatus._selectFriendNo; }
		set { CmenuStatus._selectFriendNo = value; }
	}

	/// <summary>
	/// 選択ヘルパーIDプロパティ
	/// </summary>
	public static long SelectHelperId {
		get { return CmenuStatus._selectHelperId; }
		set { CmenuStatus._selectHelperId = value; }
	}

	/// <summary>
	/// 選択ヘルパー名プロパティ
	/// </summary>
	public static string SelectHelperName {
		get { return CmenuStatus._selectHelperName; }
		set { CmenuStatus._selectHelperName = value; }
	}

	/// <summary>
	/// 選択ヘルパーランクプロパティ
	/// </summary>
	public static int SelectHelperRank {
		get { return CmenuStatus._selectHelperRank; }
		set { CmenuStatus._selectHelperRank = value; }
	}

	/// <summary>
	/// 選択ヘルパーのカードパラメータプロパティ
	/// </summary>
	public static CcharaParam SelectHelperCp {
		get { return CmenuStatus._selectHelperCp; }
		set { CmenuStatus._selectHelperCp = value; }
	}

	/// <summary>
	/// 選択ヘルパーの神パラメータプロパティ
	/// </summary>
	public static CgodParam SelectHelperGp {
		get { return CmenuStatus._selectHelperGp; }
		set { CmenuStatus._selectHelperGp = value; }
	}

	/// <summary>
	/// 選択ヘルパーがフレンドかどうかプロパティ
	/// </summary>
	public static bool SelectHelperFriend {
		get { return CmenuStatus._selectHelperFriend; }
		set { CmenuStatus._selectHelperFriend = value; }
	}

	/// <summary>
	/// 選択ヘルパーがNPCかどうかプロパティ
	/// </summary>
	public static bool SelectHelperNpc {
		get { return CmenuStatus._selectHelperNpc; }
		set { CmenuStatus._selectHelperNpc = value; }
	}

	/// <summary>
	/// 供物機にて獲得した供物数プロパティ
	/// </summary>
	public static int OfferNum {
		get { return CmenuStatus._offerNum; }
		set { CmenuStatus._offerNum = value; }
	}

	/// <summary>
	/// ひとつ前シーン(BattleReward⇒HomeScene専用)プロパティ
	/// </summary>
	public static eFlowList NextFlow {
		get { return CmenuStatus._nextFlow; }
		set { CmenuStatus._nextFlow = value; }
	}

	/// <summary>
	/// オプション設定担当クラスプロパティ
	/// </summary>
	public static CmenuOption option {
		get { return CmenuStatus._option; }
		set { CmenuStatus._option = value; }
	}

	/// <summary>
	/// アイテム(おまじない)設定担当クラスプロパティ
	/// </summary>
	public static CmenuItem item {
		get { return CmenuStatus._item; }
		set { CmenuStatus._item = value; }
	}

	/// <summary>
	/// プッシュ通知スケジュール設定担当クラス
	/// </summary>
	public static CpushSchedule schedule {
		get { return CmenuStatus._schedule; }
		set { CmenuStatus._schedule = value; }
	}

	/// <summary>
	/// Read-only reference, but callers can add to or remove from the returned list. It is null
	/// until Initialize creates it.
	/// </summary>
	public static List<CreactionRec> reactionRecList
	{
		get { return CmenuStatus._reactionRecList; }
	}

	/// <summary>
	/// Homeシーン生成時に使用するキャラクターID
	/// </summary>
	public static int dispHomeCharaId
	{
		get { return CmenuStatus._dispHomeCharaId; }
		set { CmenuStatus._dispHomeCharaId = value; }
	}

	/// <summary>
	/// Homeシーン生成時に使用するコスチュームID
	/// </summary>
	public static int dispHomeCostumeId
	{
		get { return CmenuStatus._dispHomeCostumeId; }
		set { CmenuStatus._dispHomeCostumeId = value; }
	}

	/// <summary>
	/// イケスのシーンタイプ
	/// </summary>
	public static int ikesuType
	{
		get { return CmenuStatus._ikesuType; }
		set { CmenuStatus._ikesuType = value; }
	}

	public static int selectIkesuId
	{
		get { return CmenuStatus._selectIkesuId; }
		set { CmenuStatus._selectIkesuId = value; }
	}

	public static int ikesuTopId
	{
		get { return CmenuStatus._ikesuTopId; }
		set { CmenuStatus._ikesuTopId = value; }
	}

	/// <summary>
	/// ガチャID
	/// </summary>
	public static int gachaId
	{
		get { return CmenuStatus._gachaId; }
		set { CmenuStatus._gachaId = value; }
	}

	/// <summary>
	/// イベントID
	/// </summary>
	public static int eventId
	{
		get { return CmenuStatus._eventId; }
		set { CmenuStatus._eventId = value; }
	}

	/// <summary>
	/// マルチプレイフラグ
	/// </summary>
	public static bool multi
	{
		get { return CmenuStatus._multi; }
		set { CmenuStatus._multi = value; }
	}

	/// <summary>
	/// マルチプレイホストフラグ
	/// </summary>
	public static bool host
	{
		get { return CmenuStatus._host; }
		set { CmenuStatus._host = value; }
	}
	
	/// <summary>
	/// マルチプレイパスワード
	/// </summary>
	public static int password
	{
		get { return CmenuStatus._password; }
		set { CmenuStatus._password = value; }
	}

	/// <summary>
	/// マルチプレイパスワード有効フラグ
	/// </summary>
	public static bool enablePassword
	{
		get { return CmenuStatus._enablePassword; }
		set { CmenuStatus._enablePassword = value; }
	}

	/// <summary>
	/// チュートリアル 
	/// </summary>
	public static long tutorialID {
		get {
			return _tutorialID;
		}
		set {
			_tutorialID = value;
		}
	}

	/// <summary>
	/// チュートリアル
	/// </summary>
	public static int tutorialType {
		get {
			return _tutorialType;
		}
		set {
			_tutorialType = value;
		}
	}

	/// <summary>
	/// サブチュートリアル
	/// </summary>
	public static bool subTutorialSave {
		get {
			return _subTutorialSave;
		}
		set {
			_subTutorialSave = value;
		}
	}

	/// <summary>
	/// サブチュートリアル
	/// </summary>
	public static long subTutorialID {
		get {
			return _subTutorialID;
		}
		set {
			_subTutorialID = value;
		}
	}

	public static HomeResponse homeResponse
	{
		get {
			return _homeResponse;
		}
		set {
			_homeResponse = value;
		}
	}

	public static List<BgData> bgData
	{
		get { return _bgData; }
		set { _bgData = value; }
	}

	public static List<TelopData> telopData
	{
		get { return _telopData; }
		set {
			//	ロードの場合と更新取得の場合で対応を分ける
			if (value != null) {
				// A null assignment is ignored, so this property cannot be cleared back to null.
				// The first non-null assignment copies the incoming list instead of keeping the
				// caller's reference.
				if (_telopData == null) {
					//	ロードの場合
					_telopData = new List<TelopData>(value);
				}
				else {
					//	更新の場合。一度ロード済みの情報を削除してから保持
					for (int a = 0; a < value.Count; a++) {
						// Walks backwards so that RemoveAt does not skip the element that shifts
						// into the freed index. Every held entry whose telopId appears in the new
						// data is dropped.
						for (int b = _telopData.Count - 1; b >= 0; b--) {
							if (_telopData[b].telopId == value[a].telopId) {
								_telopData.RemoveAt(b);
							}
						}
					}
					// Appended after the removals. For example, held ids [1,2,3] updated with
					// [2,4] become [1,3,2,4]. Duplicate ids inside the new data are all kept.
					_telopData.AddRange(value);
				}
			}
		}
	}

	public static int telopVersion
	{
		get { return _telopVersion; }
		set { _telopVersion = value; }
	}

	/// <summary>
	/// 来てる！上書きデータ
	/// </summary>
	public static CompTopData compTopData
	{
		get { return _compTopData; }
		set { _compTopData = value; }
	}

	/// <summary>
	/// Live2Dモデル
	/// </summary>
	public static Clive2DModel model
	{
		get { return _model; }
		set { _model = value; }
	}

	/// <summary>
	/// リソースをダウンロードしていない端末が
	/// 480x800でゲームを起動して、ダウンロードダイアログを表示した
	/// 状態で、ゲームを終了して、640x960で起動するため、
	/// リソースを取得しないでゲーム中に新しいリソースを取得して
	/// しまう問題。
	/// このフラグはアプリ起動直後に取得して、それ以降false状態に
	/// することで、不整合が発生しないように制御する。
	/// </summary>
	public static bool resolution
	{
		get { return _resolution; }
		set { _resolution = value; }
	}

	/// <summary>
	/// 取得したフレンドポイント(フレンドからの取得分)
	/// </summary>
	public static int friendFriendPt
	{
		get { return _friendFriendPt; }
		set { _friendFriendPt = value; }
	}

	/// <summary>
	/// 取得したフレンドポイント(クラン、ランダムNPC、堕神からの取得分）
	/// </summary>
	public static int normalFriendPt
	{
		get { return _normalFriendPt; }
		set { _normalFriendPt = value; }
	}

	/// <summary>
	/// 取得したフレンドポイント(NPC・モンスターからの取得分 ※カードは除く)
	/// </summary>
	public static int npcFriendPt
	{
		get { return _npcFriendPt; }
		set { _npcFriendPt = value; }
	}

	/// <summary>
	/// 取得したフレンドポイント(アイテムから取得分)
	/// </summary>
	public static int itemNpcFriendPt
	{
		get { return _itemNpcFriendPt; }
		set { _itemNpcFriendPt = value; }
	}

	public static bool loadFileList
	{
		get { return _loadFileList; }
		set { _loadFileList = value; }
	}
	#endregion

	#region 関数
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
		// The guard makes later calls do nothing, even if the state has since been replaced or
		// cleared. Fields not reset below keep their declared defaults or whatever was assigned
		// earlier.
		if (_initialize) {
			return;
		}
		_initialize = true;
		//	ゴッドボックスユニークID
		_selectGodBoxUniqueID = 0;
		//	選択していたデッキの神Index
		_selectDeckGodIdx = -1;
		//	選択フレンド
		_selectFriendNo = -1;
		//	メニューオプション担当クラス初期化
		_option = new CmenuOption();
		//	アイテム(おまじない)設定担当クラス初期化
		_item = new CmenuItem();
		//	プッシュ通知スケジュールクラス初期化
		_schedule = new CpushSchedule();

		// 反応状態記録配列初期化
		_reactionRecList = new List<CreactionRec>();

		_dispHomeCharaId = 0;

		_bgData = new List<BgData>();
	}

	/// <summary>
	/// Returns the stored array itself, not a copy. It stays null until SetSaveFinishFlag has been
	/// called with a non-null array.
	/// </summary>
	public static bool[] GetFinishFlag() {
		return _saveFinishFlag;
	}

	/// <summary>
	/// 保持していないフラグ情報は保持しつつ、確実に与えられたフラグを保持する.
	/// </summary>
	/// <param name="userFinishFlag">User finish flag.</param>
	/// <param name="finishIdx">Finish lv.</param>
	public static void SetSaveFinishFlag(bool[] userFinishFlag, int finishIdx) {
		// A null input leaves the stored flags unchanged.
		if (userFinishFlag == null) {
			return;
		}
		// A length change discards every previously stored flag and starts from an all-false array
		// of the new length.
		if (_saveFinishFlag == null || _saveFinishFlag.Length != userFinishFlag.Length) {
			_saveFinishFlag = new bool[userFinishFlag.Length];
		}
		// An out-of-range index returns before merging. If the array was just reallocated, it
		// stays all false. Otherwise the input is OR-merged into the stored flags and the given
		// index is set. For example, stored [T,F,F], input [F,T,F] and index 2 give [T,T,T].
		if (finishIdx < 0 || finishIdx >= _saveFinishFlag.Length) {
			return;
		}
		//	フラグコピー
		for (int i = 0; i < _saveFinishFlag.Length; i++) {
			//	他から取得したか
			_saveFinishFlag[i] = userFinishFlag[i] || _saveFinishFlag[i];
		}
		//	今回クリアしたのでクリア
		_saveFinishFlag[finishIdx] = true;
	}
	#endregion
}
