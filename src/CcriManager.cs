/*
 * Singleton MonoBehaviour that plays short HCA audio files on a fixed number of layers, each
 * backed by its own CriAtomExPlayer, and combines global and per-layer pause, pitch and volume.
 * Initialize instantiates the prefab once. Awake then makes it persistent, sets up the CriWare
 * objects through CcriApi and builds the players and layer state, and OnDestroy releases them in
 * the reverse order. Every setter stores its value and then calls an UpdateHca* helper, which
 * recomputes the effective setting from global and layer state and pushes it to the player. Update
 * drives timed fade-outs, lowering each layer's fade factor until the layer is stopped.
 */
using UnityEngine;

public class CcriManager : MonoBehaviour {
	//-------------------------
	//--- メンバ変数		---
	//-------------------------
	private static	CcriManager		_criManager = null;

	/// <summary>
	/// Passed to each player as its voice limit, so up to this many sounds can overlap within one
	/// layer.
	/// </summary>
	[SerializeField] private int			_atomPlayMax = 8;			//!<	1レイヤーの最大同時再生数
	/// <summary>
	/// Sets the length of both the player array and the layer array, so layer numbers run from 0 to
	/// this value minus one.
	/// </summary>
	[SerializeField] private int			_atomLayerMax = 8;			//!<	最大レイヤー数
	private CriAtomExPlayer[]				_atomPlayer;
	private bool							_atomPause;					//!<	サウンド全体の一時停止フラグ
	/// <summary>
	/// Kept separate from _atomPause so an app resume does not lift a pause the game set, and the
	/// reverse.
	/// </summary>
	private bool							_atomPauseOnAppPause;		//!<	アプリ制御の一時停止フラグ
	private float							_atomPitch;					//!<	サウンド全体のピッチ(0.0f～1.0f)
	private float							_atomVolume;				//!<	サウンド全体のボリューム(0.0f～1.0f)
	private sAtomLayer[]					_atomLayers;				//!<	レイヤーパラメータ


	/*==========================================================================*/
	/*!
	 *	@brief	インスタンスを生成してDontDestroyOnLoadで保護する
	 */
	/*==========================================================================*/
	public static void Initialize(string path = "system/criMgr") {
		// Repeated calls do nothing once an instance exists; if the prefab lacks a CcriManager
		// component, Instance stays null.
		if(_criManager == null) {
			GameObject obj = Instantiate( Resources.Load(path) ) as GameObject;
			if(obj != null) {
				obj.name = "criManager";
				_criManager = obj.GetComponent<CcriManager>();
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	インスタンスを返す
	 */
	/*==========================================================================*/
	public static CcriManager Instance {
		get { return(_criManager); }
	}

	/*==========================================================================*/
	/*!
	 *	@brief	MonoBehaviourのメソッドの処理群
	 */
	/*==========================================================================*/
	private void Awake() {
		DontDestroyOnLoad(gameObject);
		// Runs before Init so the CriWare library objects exist before the players are created.
		CcriApi.Initialize();
		Init();
	}

	private void OnDestroy() {
		// Players are disposed before the CriWare objects are destroyed, the reverse of the order
		// in Awake.
		Term();
		CcriApi.Dispose();
	}

	private void OnApplicationPause(bool pauseStatus) {
		// Recomputes every layer's pause, so an app pause holds all layers and a resume restarts
		// only the layers not held by other flags.
		_atomPauseOnAppPause = pauseStatus;
		if(_atomLayers != null) {
			for(int i=0; i<_atomLayers.Length; i++) {
				UpdateHcaPause(i);
			}
		}
	}

	private void Update() {
		Calc();
	}




	/*==========================================================================*/
	/*!
	 *	@brief	初期化処理
	 */
	/*==========================================================================*/
	private void Init() {
		//--- プレイヤー初期化
		if((_atomPlayer == null) || (_atomPlayer.Length == 0)) {
			// Arrays are built only when absent or empty, so existing players and layer settings
			// are kept.
			_atomPlayer = new CriAtomExPlayer[_atomLayerMax];
			for(int i=0; i<_atomLayerMax; i++) {
				_atomPlayer[i] = new CriAtomExPlayer(256, _atomPlayMax);
			}
		}

		//--- レイヤー初期化
		if((_atomLayers == null) || (_atomLayers.Length == 0)) {
			_atomLayers = new sAtomLayer[_atomLayerMax];
			for(int i=0; i<_atomLayerMax; i++) {
				// Layers start unpaused at full pitch and volume with no fade.
				_atomLayers[i].pause = false;
				_atomLayers[i].pitch = 1.0f;
				_atomLayers[i].volume = 1.0f;
				_atomLayers[i].fade = false;
				_atomLayers[i].fadeTime = 0.0f;
				_atomLayers[i].fadeCnt = 0.0f;
				_atomLayers[i].fadeVolume = 1.0f;
			}
		}

		//--- グローバルパラメータ
		_atomPause = false;
		_atomPauseOnAppPause = false;
		_atomPitch = 1.0f;
		_atomVolume = 1.0f;
	}

	/*==========================================================================*/
	/*!
	 *	@brief	後処理
	 */
	/*==========================================================================*/
	private void Term() {
		//--- プレイヤー解放
		if(_atomPlayer != null) {
			for(int i=0; i<_atomLayerMax; i++) {
				_atomPlayer[i].Dispose();
				_atomPlayer[i] = null;
			}
			_atomPlayer = null;
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	演算処理
	 */
	/*==========================================================================*/
	private void Calc() {
		if(_atomLayers != null) {
			for(int i=0; i<_atomLayers.Length; i++) {
				if((_atomLayers[i].fade == true) && (_atomLayers[i].fadeTime > 0.0f)) {
					// Example: with fadeTime 2 s, after 0.5 s fadeCnt is 0.5 and fadeVolume is
					// 0.75; once fadeCnt reaches 2 the layer stops and fading ends.
					_atomLayers[i].fadeCnt += Time.deltaTime;
					if(_atomLayers[i].fadeCnt >= _atomLayers[i].fadeTime) {
						// Called with no time, so this stops the player at once instead of
						// starting another fade.
						HcaLayerStop(i);
						_atomLayers[i].fade = false;
					}
					else {
						_atomLayers[i].fadeVolume = 1.0f - (_atomLayers[i].fadeCnt / _atomLayers[i].fadeTime);
						UpdateHcaVolume(i);
					}
				}
			}
		}
	}




	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の再生
	 *	@param	layerNo		レイヤー番号
	 *	@param	filepath	再生するサウンドのファイル名
	 *	@retval	再生ID
	 */
	/*==========================================================================*/
	public CriAtomExPlayback HcaPlay(int layerNo, string filepath) {
		CriAtomExPlayback play = new CriAtomExPlayback();
		// An out-of-range layer returns a default playback value without playing anything.
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return(play);
		}

		//--- 指定レイヤーのプレイヤーを再生状態にする
		_atomPlayer[layerNo].SetFile(null, filepath);
		_atomPlayer[layerNo].SetFormat(CriAtomEx.Format.HCA);
		play = _atomPlayer[layerNo].Start();

		// Starting a sound cancels any fade on the layer and restores the full fade factor, so the
		// new sound is not faded out.
		_atomLayers[layerNo].fade = false;
		_atomLayers[layerNo].fadeVolume = 1.0f;
		UpdateHcaVolume(layerNo);

		return(play);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の停止
	 *	@param	time		自然消失の時間
	 */
	/*==========================================================================*/
	public void HcaStop(float time = 0.0f) {
		if(_atomLayers != null) {
			for(int i=0; i<_atomLayers.Length; i++) {
				// Each layer either starts a fade over the given time or stops now.
				HcaLayerStop(i, time);
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のレイヤー停止
	 *	@param	layerNo		レイヤー
	 *	@param	time		自然消失の時間
	 */
	/*==========================================================================*/
	public void HcaLayerStop(int layerNo, float time = 0.0f) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}
		// A fade already in progress keeps its original duration and progress; a second call with
		// a time does not restart it.
		if(time > 0.0f) {								//--- 自然消失処理(徐々に音を消す)
			if(_atomLayers[layerNo].fade == false) {
				_atomLayers[layerNo].fade = true;
				_atomLayers[layerNo].fadeTime = time;
				_atomLayers[layerNo].fadeCnt = 0.0f;
				_atomLayers[layerNo].fadeVolume = 1.0f;
			}
		}
		else {											//--- 即座に停止させる
			// With a time of zero or less, the player stops immediately and the fade flag is left
			// unchanged.
			_atomPlayer[layerNo].Stop();
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の再生状態取得
	 *	@retval	再生中かどうか
	 */
	/*==========================================================================*/
	public bool HcaIsPlay() {
		if(_atomLayers == null) {
			return(false);
		}
		for(int i=0; i<_atomLayers.Length; i++) {
			// Returns true as soon as any layer reports Playing.
			if(HcaLayerIsPlay(i) == true) {
				return(true);
			}
		}
		return(false);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のレイヤー再生状態取得
	 *	@param	layerNo		レイヤー
	 *	@retval	再生中かどうか
	 */
	/*==========================================================================*/
	public bool HcaLayerIsPlay(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return(false);
		}
		// Any player status other than Playing yields false.
		if(_atomPlayer[layerNo].GetStatus() == CriAtomExPlayer.Status.Playing) {
			return(true);
		}
		return(false);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の一時停止
	 *	@param	pause		ポーズ状態
	 */
	/*==========================================================================*/
	public void SetHcaPause(bool pause) {
		_atomPause = pause;
		if(_atomLayers != null) {
			for(int i=0; i<_atomLayers.Length; i++) {
				UpdateHcaPause(i);
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の指定レイヤーの一時停止
	 *	@param	layerNo		レイヤー
	 *	@param	pause		ポーズ状態
	 */
	/*==========================================================================*/
	public void SetHcaLayerPause(int layerNo, bool pause) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}
		// Stores the layer flag; the effective state still depends on the global and app flags.
		_atomLayers[layerNo].pause = pause;
		UpdateHcaPause(layerNo);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のポーズ状態反映(内部処理)
	 *	@param	layerNo		レイヤー
	 */
	/*==========================================================================*/
	private void UpdateHcaPause(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}

		// A layer is held if any one of the global, app or layer flags is set, and it is resumed
		// only when all three are clear.
		if(_atomPause || _atomPauseOnAppPause || _atomLayers[layerNo].pause) {
			// The IsPaused checks avoid calling Pause or Resume on a player already in that state.
			if(_atomPlayer[layerNo].IsPaused() == false) {
				_atomPlayer[layerNo].Pause();
			}
		}
		else {
			if(_atomPlayer[layerNo].IsPaused() == true) {
				_atomPlayer[layerNo].Resume(CriAtomEx.ResumeMode.AllPlayback);
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の一時停止の取得
	 *	@retval	一時停止状態
	 */
	/*==========================================================================*/
	public bool GetHcaPause() {
		// Reports only the game-set global flag, not the app-pause flag or the layer flags.
		return(_atomPause);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の指定レイヤーの一時停止取得
	 *	@param	layerNo		レイヤー
	 *	@retval	一時停止状態
	 */
	/*==========================================================================*/
	public bool GetHcaLayerPause(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return(false);
		}
		return(_atomLayers[layerNo].pause);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のピッチ設定
	 *	@param	pitch		ピッチ設定
	 */
	/*==========================================================================*/
	public void SetHcaPitch(float pitch) {
		// The global pitch multiplies with each layer's pitch, so a product of 1.0 means no shift.
		_atomPitch = pitch;
		if(_atomLayers != null) {
			for(int i=0; i<_atomLayers.Length; i++) {
				UpdateHcaPitch(i);
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の指定レイヤーのピッチ設定
	 *	@param	layerNo		レイヤー
	 *	@param	pitch		ピッチ設定
	 */
	/*==========================================================================*/
	public void SetHcaLayerPitch(int layerNo, float pitch) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}
		_atomLayers[layerNo].pitch = pitch;
		UpdateHcaPitch(layerNo);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のピッチ反映(内部処理)
	 *	@param	layerNo		レイヤー
	 */
	/*==========================================================================*/
	private void UpdateHcaPitch(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}

		// Global and layer pitch multiply; e.g. 0.8 × 0.5 gives 0.4, then the ratio is set as cents.
		_atomPlayer[layerNo].SetPitch(1200.0f * Mathf.Log(_atomPitch * _atomLayers[layerNo].pitch, 2.0f));
		// UpdateAll applies the new setting to sounds already playing, not only to later ones.
		_atomPlayer[layerNo].UpdateAll();
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のピッチ取得
	 *	@retval	ピッチ
	 */
	/*==========================================================================*/
	public float GetHcaPitch() {
		return(_atomPitch);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のピッチ取得
	 *	@param	layerNo		レイヤー
	 *	@retval	ピッチ
	 */
	/*==========================================================================*/
	public float GetHcaLayerPitch(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			// An invalid layer reports the neutral pitch 1.0.
			return(1.0f);
		}
		return(_atomLayers[layerNo].pitch);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のボリューム設定
	 *	@param	volume		ボリューム設定
	 */
	/*==========================================================================*/
	public void SetHcaVolume(float volume) {
		_atomVolume = volume;
		if(_atomLayers != null) {
			for(int i=0; i<_atomLayers.Length; i++) {
				UpdateHcaVolume(i);
			}
		}
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の指定レイヤーのボリューム設定
	 *	@param	layerNo		レイヤー
	 *	@param	volume		ボリューム設定
	 */
	/*==========================================================================*/
	public void SetHcaLayerVolume(int layerNo, float volume) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}
		_atomLayers[layerNo].volume = volume;
		UpdateHcaVolume(layerNo);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のボリューム反映(内部処理)
	 *	@param	layerNo		レイヤー
	 */
	/*==========================================================================*/
	private void UpdateHcaVolume(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			return;
		}

		// Example: global 0.8, layer 0.5 and fade factor 0.75 give 0.8 × 0.5 × 0.75 = 0.3; the
		// fade factor applies only while a fade runs.
		float vol = _atomVolume * _atomLayers[layerNo].volume;
		if(_atomLayers[layerNo].fade == true) {
			vol *= _atomLayers[layerNo].fadeVolume;
		}
		_atomPlayer[layerNo].SetVolume(vol);
		_atomPlayer[layerNo].UpdateAll();
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)のグローバルボリューム取得
	 *	@retval	グローバルボリューム
	 */
	/*==========================================================================*/
	public float GetHcaVolume() {
		return(_atomVolume);
	}

	/*==========================================================================*/
	/*!
	 *	@brief	短音声(HCA)の指定レイヤーのボリューム取得
	 *	@param	layerNo		レイヤー
	 *	@retval	ボリューム
	 */
	/*==========================================================================*/
	public float GetHcaLayerVolume(int layerNo) {
		if((_atomLayers == null) || (layerNo < 0) || (layerNo >= _atomLayers.Length)) {
			// An invalid layer reports full volume 1.0.
			return(1.0f);
		}
		return(_atomLayers[layerNo].volume);
	}




	/*==========================================================================*/
	/*!
	 *	@brief	サウンドパラメータ
	 */
	/*==========================================================================*/
	private struct sAtomLayer {
		public bool				pause;			//!<	一時停止
		public float			pitch;			//!<	ピッチ(0.0f～1.0f)
		public float			volume;			//!<	ボリューム(0.0f～1.0f)
		public bool				fade;			//!<	フェードフラグ
        public float			fadeTime;		//!<	フェードタイム
		/// <summary>
		/// Seconds elapsed since the fade began, advanced by Time.deltaTime in Calc.
		/// </summary>
		public float			fadeCnt;		//!<	フェード時間
        public float			fadeVolume;		//!<	フェードによるボリューム係数
	};
}
