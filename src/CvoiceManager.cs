using UnityEngine;

/// <summary>
/// Plays voice lines for four deck slots, one line at a time per slot, and stops the previous line
/// before a new one starts.
/// </summary>
public class CvoiceManager : MonoBehaviour {
	/// <summary>
	/// ボイスの種類
	/// </summary>
	public enum eVoice : int {
		non = -1,		//!< 何も再生してない状態

		// ゲーム部のボイス
		gameBegin = 0,
		talkBegin = 0,	//会話前
		start01 = 0,	//掛け声
		start02 = 1,
		damage01 = 2,	//ダメージ
		damage02 = 3,
		bunMax01 = 4,	//ゲージMAX
		bunMax02 = 5,
		bunPush01 = 6,	//たくさん殴った
		bunPush02 = 7,
		bunStart01 = 8,	//掛け声
		bunStart02 = 9,
		talkEnd = 10,			//会話後
		/// <summary>
		/// Several members share values, so casting a value back to eVoice does not give a unique
		/// name.
		/// </summary>
		talkNum = talkEnd - talkBegin,

		cutinBegin = 10,	//キャラ独自カットイン前
		throww01 = 10,		//投げ
		throww02 = 11,
		wave01 = 12,		//波
		wave02 = 13,
		boss01 = 14,		//ボス戦
		boss02 = 15,
		rare01 = 16,		//レア戦
		rare02 = 17,
		win01 = 18,			//勝利した
		win02 = 19,
		danger01 = 20,		//ピンチ
		danger02 = 21,
		death01 = 22,		//死亡
		death02 = 23,
		clap01 = 24,		//拍手
		clap02 = 25,
		cutinEnd = 26,			//キャラ独自カットイン後

		cutinNum = cutinEnd - cutinBegin,

		skill = 26,		//スキル発動

		sonarStart = 27,	//ソナー前
		sonar01 = 27,		//ソナー
		sonar02 = 28,
		sonarLv5_01 = 29,	//ソナーLevel5
		sonarLv5_02 = 30,
		sonarLv4_01 = 31,	//ソナーLevel4
		sonarLv4_02 = 32,
		sonarLv3_01 = 33,	//ソナーLevel3
		sonarLv3_02 = 34,
		sonarLv2_01 = 35,	//ソナーLevel2
		sonarLv2_02 = 36,
		sonarLv1_01 = 37,	//ソナーLevel1
		sonarLv1_02 = 38,
		sonarEnd = 39,		//ソナー後

		/// <summary>
		/// Counts entries from 27 through 38: 39 - 27 = 12.
		/// </summary>
		sonarNum = 12,

		gameEnd = 39,

		gameNum = gameEnd - gameBegin,

		// ホーム部のボイス
		homeBegin = talkBegin,
		homeEnd = 1,

		homeNum = homeEnd - homeBegin
	}

	/// <summary>
	/// ボイスの管理情報
	/// </summary>
	private struct sVoice {
		public int playID;	//<! 再生管理ID
		public int type;	//<! タイプ eVoiceの値
	}

	/// <summary>
	/// 各デッキのボイス管理配列
	/// </summary>
	private sVoice[] _voice;

	private static CvoiceManager _voiceMgr;

	//オフセット
	[SerializeField]
	private int _offset = 0;

	//流す時のインターバル
	[SerializeField]
	private int _interval = 0;

	//ロードしたサウンドリソース
	private CsoundResourcesCri[] _soundResource;

	///<sammary>
	///CvoiceManager.Instanceでアクセスしてください
	///</sammary>
	public static CvoiceManager Instance {
		get {
			return _voiceMgr;
		}
	}

	/// <summary>
	/// ボイス再生命令
	/// </summary>
	public void Play(int deckNo, eVoice type, eSoundLayer layer) {
		// Repeating the same type is ignored until Update resets type to -1 after playback ends.
		if (_voice[deckNo].type == (int)type) {	// 前回と違うボイスでなければ処理しない
			return;
		}

		if (_voice[deckNo].playID != -1) {		// まだ再生中だったら止める
			CsoundManagerCri.Instance.Stop(_voice[deckNo].playID, 0.0f);
			_voice[deckNo].playID = -1;
		}

		// A null resource still records the type, so asking again for that voice does nothing
		// until another type plays.
		if (_soundResource[deckNo].res[(int)type] != null) {
			_voice[deckNo].playID = CsoundManagerCri.Instance.Play(_soundResource[deckNo].res[(int)type], false, 0.0f, (int)layer);
		}

		_voice[deckNo].type = (int)type;
	}

	public void SetSoundResource(int idx, CsoundResourcesCri resources) {
		_soundResource[idx] = resources;
	}

	private void Awake() {
		// A second instance returns before allocating, so it keeps null arrays and its Update
		// does nothing.
		if (_voiceMgr != null) {
			Debug.LogWarning("CvoiceManagerは複数作成できません");
			return;
		}

		_voiceMgr = this;

		// Four slots are fixed here; deckNo and idx must be 0 to 3.
		_voice = new sVoice[4];

		for (int i = 0; i < _voice.Length; i++) {
			_voice[i].playID = -1;
			_voice[i].type = -1;
		}

		_soundResource = new CsoundResourcesCri[4];
	}

	private void OnDestroy() {
		if (_voiceMgr == this) {
			_voiceMgr = null;
		}
		_voice = null;
		_soundResource = null;
	}

	/// <summary>
	/// Clears finished lines so the same voice can play again later.
	/// </summary>
	private void Update () {
		if (_voice == null) {
			return;
		}
		for (int i = 0; i < _voice.Length; i++) {
			if (_voice[i].playID != -1) {
				if (CsoundManagerCri.Instance.IsPlay(_voice[i].playID) == false) {
					_voice[i].playID = -1;
					_voice[i].type = -1;
				}
			}
		}
	}
}
