/*
 * Drives Live2D characters held in numbered slots: it loads each character's costume and reaction
 * resources, builds the model and its touch pads, and picks and plays face and body motions with
 * voice and lip sync. It also blends where the head, body and eyes look from touch input. A caller
 * sizes the slots with InitSetCharaNum, passes the input system and parent transforms with
 * InitSetInfo, fills a slot with Load and then calls Ready. From then on Update steps each slot
 * through the eLoadState stages and handles idle motions, touches and look blending every frame.
 * All per-slot state lives in the shared _charaInfo array, which every public method indexes by
 * slot number.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ui;
using elrinex.entity;

public class CmotionResManager : MonoBehaviour
{
	/// <summary>
	/// Stages Update moves a slot through, in declaration order; IsLoadEnd and the per-frame motion
	/// logic treat a slot as usable only from initPlay onward.
	/// </summary>
	private enum eLoadState
	{
		non,			// 未指定
		initStreaming,	// 初回ストリーミング
		initSetting,	// 初回設定
		initPlay,		// 初回再生
		initEnd,		// 初回読み込み終了
		streaming,		// ストリーミング
		loadEnd,		// 読み込み終了
		end,			// 終了
	}

	/// <summary>
	/// After a touch starts, SetCharaDir ignores direction input until Update has counted waitTime
	/// down past zero.
	/// </summary>
	private const float c_waitTimeToStartDir = 0.15f;	// タッチ移動ストップ中の値を維持する時間
	private const float c_blendTime = 0.3f;				// ブレンド時間

	/// <summary>
	/// Used instead of c_blendTime as the blend length in CalcCharaDir once backCenter is set.
	/// </summary>
	private const float c_backCenterTime = 0.3f;		// モデルを中心に戻す時間

	/// <summary>
	/// Indexes the preCharaDir and charaDir arrays; num is their length.
	/// </summary>
	private enum eDirIdx
	{
		body,
		face,
		eye,

		num,
	}

	private enum eEquipSpr
	{
		head,
		body,
		arm,

		num,
	}

	/// <summary>
	/// Track numbers on the model: face motions play on track 0 and body motions on track 1, and
	/// InitMotionFiles is given num tracks.
	/// </summary>
	private enum eMotionPlayNo
	{
		face,
		body,

		num,
	}

	/// <summary>
	/// Touch targets for one motion state; the first pad found for a state goes in pad and a later
	/// one goes in pad02.
	/// </summary>
	private class CpadInfo
	{
		public CbuttonCtrl			pad;
		public CbuttonCtrl			pad02;
		public CmotionRes.eState	state;
	}

	/// <summary>
	/// Everything one slot needs; InitSetCharaNum creates it, Load and the Update stages fill it,
	/// and UnloadModel clears it.
	/// </summary>
	private class CcharaInfo
	{
		public Vector3[]		preCharaDir;					// 前回の向き保存用
		public Vector3[]		charaDir;						// 入力された向き保存用
		public eLoadState		loadEnd;						// 読み込み状態
		public bool				setting;						// セット後か
		public bool				backCenter;						// 中心に戻す
		public bool				active;							// 有効か
		public float			waitTime;						// 待機時間
		public float			blendTime;						// ブレンド時間
		public int				playResNo;						// 再生したリアクションの番号
		public int				playMotionNo;					// 再生したモーションの番号
		public int				playSoundID;					// ボイスの再生番号
		public int				charaID;						// キャラID
		public int				costumeID;						// コスチュームID（ミニキャラ画像番号）
		public int[]			initLoadMasterID;				// 初期起動時にDLだけするリアクションのマスターID
		public int[]			reactionMasterID;				// 使用するリアクションのマスターID
		public int[]			reactionResID;					// 使用するリアクションのリソースID
		/// <summary>
		/// Same length and order as reactionResID and motRes; each entry is the index of the
		/// resource that must play just before it, or -1 for the start of a chain.
		/// </summary>
		public int[]			beforeReaction;					// 前のリアクションの番号
		public eFlowList		useFlow;						// 使用するフローの番号
		public CmotionRes.eState missState;						// 乱入中にタッチして取れなかったステータス
		public CmotionRes.eState state;							// 今のステート
		public Clive2DModel		model;							// とりあえず
		public CmotionRes[]		motRes;							// 読み込んだレスポンス
		/// <summary>
		/// Indexed by the numeric value of a CmotionRes.eState, so pad states must be below the
		/// array length of 8.
		/// </summary>
		public CpadInfo[]		usePadInfo;						// 対応するパッド情報。onlyTouchで使う

		public bool				warikomi;						// 乱入アニメーション中か
		public int				warikomiResNo;					// 今の乱入アニメーションが何回目か
		public CmotionRes[]		warikomiRes;					// 乱入用モーション
	}

	private CcharaInfo[]	_charaInfo		= null;		// 動かすキャラの情報

	private CmtUIEventSystem _input			= null;		// 入力

	private Transform	_live2DDir			= null;		// live2Dのルートディレクトリ
	private Transform	_motDir				= null;		// モーション動かす時に使うディレクトリ

	private bool		_pause				= false;	// ポーズ
	private bool		_touchEnable		= true;		// キャラ移動が出来る状態か
	/// <summary>
	/// Update does nothing until Ready sets this.
	/// </summary>
	private bool		_ready;
	private int			_touchCount			= 0;		// タッチした回数

	/// <summary>
	/// Ready this instance.
	/// </summary>
	public void Ready()
	{
		// Call after InitSetCharaNum, and after InitSetInfo if pads are to receive input.
		_ready = true;
	}

	/// <summary>
	/// Sets the pause.
	/// </summary>
	/// <param name="pause">Pause.</param>
	public void SetPause( bool pause )
	{
		_pause = pause;
	}

	/// <summary>
	/// Sets the touch enable.
	/// </summary>
	/// <param name="enable">Enable.</param>
	public void SetTouchEnable( bool enable )
	{
		_touchEnable = enable;
	}

	/// <summary>
	/// Inits the set chara info.
	/// </summary>
	/// <param name="num">Number.</param>
	public void InitSetCharaNum( int num )
	{
		// Replaces every slot; -1 in the ID and play fields marks a slot as holding nothing, which
		// UnloadModel and PlayMotion rely on.
		_charaInfo = new CcharaInfo[num];
		for ( int i = 0; i < num; i++ ) {
			_charaInfo[i] = new CcharaInfo();
			_charaInfo[i].active				= true;
			_charaInfo[i].preCharaDir			= new Vector3[(int)eDirIdx.num];
			_charaInfo[i].charaDir				= new Vector3[(int)eDirIdx.num];
			_charaInfo[i].state					= CmotionRes.eState.defaultt;
			_charaInfo[i].missState				= CmotionRes.eState.defaultt;
			for ( int j = 0; j < (int)eDirIdx.num; j++ ) {
				_charaInfo[i].preCharaDir[j]	= new Vector3();
				_charaInfo[i].charaDir[j]		= new Vector3();
			}
			_charaInfo[i].playResNo				= -1;
			_charaInfo[i].playMotionNo			= -1;
			_charaInfo[i].playSoundID			= -1;
			_charaInfo[i].charaID				= -1;
			_charaInfo[i].costumeID				= -1;
			_charaInfo[i].loadEnd				= eLoadState.non;
			_charaInfo[i].warikomi				= false;
			_charaInfo[i].warikomiResNo			= -1;
			// Eight entries, one per motion state value, filled when motion prefabs are
			// instantiated.
			_charaInfo[i].usePadInfo			= new CpadInfo[8];
		}
	}

	/// <summary>
	/// Inits the set info.
	/// </summary>
	/// <param name="input">Input.</param>
	/// <param name="live2DDir">Live2 dddir.</param>
	/// <param name="motDir">Mot dddir.</param>
	public void InitSetInfo( CmtUIEventSystem input, Transform live2DDir, Transform motDir = null )
	{
		_input			= input;
		_live2DDir		= live2DDir;
		_motDir			= motDir;
		// Without a separate motion parent, motion prefabs are parented under the Live2D root.
		if ( _motDir == null ) {
			_motDir		= live2DDir;
		}
	}

	/// <summary>
	/// Gets the model.
	/// </summary>
	/// <returns>The model.</returns>
	/// <param name="index">Index.</param>
	public Clive2DModel GetModel( int index )
	{
		// まだ入っていなかったら抜ける
		if ( _charaInfo == null || index < 0 || index >= _charaInfo.Length ) {
			return null;
		}

		return _charaInfo[index].model;
	}

	/// <summary>
	/// Load the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="charaID">Chara I.</param>
	/// <param name="nowFlow">Now flow.</param>
	public void Load( int index, int charaID, eFlowList nowFlow, int[] reactionID, Clive2DModel model, bool async = false, bool loadFile = false )
	{
		// 所持しているキャラか確認
		long	charaUniqueID	= CcharaBox.Instance.CheckChara( charaID );
		int		costumeID		= 0;
		// A unique ID of 0 means the character is not owned, so nothing is loaded and the slot
		// keeps its previous contents.
		if ( charaUniqueID == 0 ) {
			return;
		}

		CcharaParam charaParam = CcharaBox.Instance.GetParam( charaUniqueID );
		if ( charaParam == null ) {
			return;
		}

		// 着替えていればそのコスチュームを使う
		costumeID = charaParam.costumeID;
		// A nonzero user costume replaces the base costume when its parameters can be found;
		// otherwise the base costume ID is kept.
		if ( charaParam.userCostumeID != 0 ) {
			CcostumeParam costumeParam = CcostumeBox.Instance.GetParam( charaParam.userCostumeID );
			if ( costumeParam != null ) {
				costumeID = costumeParam.costumeID;
			}
		}
		Load( index, charaID, costumeID, nowFlow, reactionID, model, async, loadFile );
	}

	/// <summary>
	/// Load the specified index, charaID, costumeID and reactionID.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="charaID">Chara I.</param>
	/// <param name="costumeID">Costume I.</param>
	/// <param name="nowFlow">Now flow.</param>
	/// <param name="reactionID">Reaction I.</param>
	public void Load( int index, int charaID, int costumeID, eFlowList nowFlow, int[] reactionID, Clive2DModel model, bool async = false, bool loadFile = false )
	{
		// まだ入っていなかったら抜ける
		if ( _charaInfo == null || index < 0 || index >= _charaInfo.Length ) {
			return;
		}

		// 古いキャラだったら淘汰
		UnloadModel( index, true );

		// 新しいやつ入れ
		_charaInfo[index].charaID	= charaID;
		// UnloadModel has just released the previous contents, so these start the new character.
		_charaInfo[index].costumeID	= costumeID;
		_charaInfo[index].useFlow	= nowFlow;

		// 本当に読み込むのか
		if ( loadFile ) {
			// Skips the non and initStreaming stages, so Update goes straight to building the
			// model on its next pass.
			_charaInfo[index].loadEnd	= eLoadState.initSetting;
		}

		int i, j;

		List<int>	charaResList	= new List<int>();		// 読み込むレスポンス番号一時保存用
		List<int>	beforeResList	= new List<int>();		// 前のリアクションを格納する配列
		List<int>	reactionResList	= new List<int>();		// マスター番号格納用

		int			firstMasterID	= 0;					// 読み込む予定のリアクション
		int			autoMasterID	= 0;					// 読み込む予定のリアクション
		int			defaultMasterID	= 0;					// 読み込む予定のリアクション

		// A caller-supplied model is reused as is; only without one is the costume requested for
		// Update to build from.
		if ( model == null ) {
			// コスチューム
			CcostumeLoader.LoadCostumeAtCostumeID( charaID, costumeID, true, _charaInfo[index].useFlow );
		}

		// リアクション読み込み
		if ( reactionID != null ) {
			for ( i = 0; i < reactionID.Length; i++ ) {
				// とりあえず初回で読み込む奴を登録
				// データ作る時にreactionIDのサーバーデータに最初に挨拶系使うの入れて
				if ( reactionID[i] != 0 ) {
					ReactionMasterData reactionData = Cserver.GetMasterReaction( reactionID[i] );
					if ( reactionData != null && reactionData.resourceId != null ) {
						// インターバルで遷移する花、気持ち悪いモーションとかボイス再生したくないので
						// 最初に再生するモーションに影響を与えないよにカテゴリで判定
						switch ( reactionData.type ) {
						// The reaction category picks the candidates for the first motions: types
						// 1, 2 and 102 become firstMasterID, 3 and 101 autoMasterID, 999
						// defaultMasterID; types 201 to 204 and others set none, but their
						// resources are still listed below.
						case 1:
						case 2:
						case 102:
							firstMasterID	= reactionID[i];
							break;
						case 201:
						case 202:
						case 203:
						case 204:
							break;
						case 3:
						case 101:
							autoMasterID	= reactionID[i];
							break;
						case 999:
							defaultMasterID = reactionID[i];
							break;
						}
						// Every nonzero resource ID becomes one entry in three parallel lists. For
						// resourceId {10, 11, 0, 12} the entries are 10 with before -1, 11 with
						// before pointing at the entry for 10, and 12 with before -1 because the
						// slot ahead of it is 0.
						for ( j = 0; j < reactionData.resourceId.Length; j++ ) {
							if ( reactionData.resourceId[j] != 0 ) {
								// 前のやつを追加
								int beforeNo = -1;
								int resNo = (int)reactionData.resourceId[j];
								// The previous nonzero resource of the same reaction was the last
								// entry added, so Count - 1 is its index.
								if ( j > 0 && reactionData.resourceId[j - 1] != 0 ) {
									beforeNo = charaResList.Count - 1;
								}

								// 一旦キャラのリソースIDと次に再生するリアクションのマスターIDを保存して
								charaResList.Add( resNo );
								beforeResList.Add( beforeNo );
								reactionResList.Add( reactionID[i] );
							}
						}
					}
				}
			}
		}

		_charaInfo[index].model				= model;										// モデル
		// Allocated empty; entries are filled by the initSetting and initEnd stages of Update once
		// each resource has loaded.
		_charaInfo[index].motRes			= new CmotionRes[charaResList.Count];			// レスポンス数
		_charaInfo[index].reactionMasterID	= reactionResList.ToArray();					// 必要なリアクションのマスター番号
		_charaInfo[index].reactionResID		= charaResList.ToArray();						// 必要なリアクションのリソース番号
		_charaInfo[index].beforeReaction	= beforeResList.ToArray();						// 前のリアクションの番号
		_charaInfo[index].initLoadMasterID	= new int[2];									// とりあえずキャラ登場時に挨拶の後にモーションが遷移するので追加したやつ
		_charaInfo[index].initLoadMasterID[0]= defaultMasterID;
		// The second entry prefers a first-category reaction and falls back to an automatic one; a
		// 0 here matches no reaction, since zero reaction IDs were skipped.
		_charaInfo[index].initLoadMasterID[1]= ( firstMasterID != 0 )?firstMasterID : autoMasterID;

		// リアクション読み込み
		LoadReaction( index, true );
	}

	/// <summary>
	/// Loads the reaction.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="init">If set to <c>true</c> init.</param>
	private void LoadReaction( int index, bool init )
	{
		// 描画するキャラの情報だけ取り出す
		CcharaInfo charaInfo = _charaInfo[index];

		// Finds whether each resource belongs to a reaction in initLoadMasterID; with no such list
		// every resource counts as initial.
		if ( charaInfo.reactionResID != null ) {
			int i, j;
			for ( i = 0; i < charaInfo.reactionResID.Length; i++ ) {
				bool masterFlag = true;

				// フローの最初だけ再生する使用
				if ( charaInfo.initLoadMasterID != null && charaInfo.initLoadMasterID.Length > 0 ) {
					masterFlag = false;
					for ( j = 0; j < charaInfo.initLoadMasterID.Length; j++ ) {
						if ( charaInfo.initLoadMasterID[j] == charaInfo.reactionMasterID[i] ) {
							masterFlag = true;
							break;
						}
					}
				}

				// AWAYみたいに初回だけ読み込むリアクションをここで判定
				if ( masterFlag == init ) {
					// With init true only the initial resources are requested, and with init false
					// only the rest, so calling both loads each resource once.
					CresourceManager.Instance.Load( charaInfo.reactionResID[i], true, true );
				}
			}
		}
	}

	/// <summary>
	/// Determines if is load end the specified index useFlow init.
	/// </summary>
	/// <returns><c>true</c> if is load end the specified index useFlow; otherwise, <c>false</c>.</returns>
	/// <param name="index">Index.</param>
	/// <param name="useFlow">Use flow.</param>
	/// <param name="init">If set to <c>true</c> init.</param>
	public bool IsLoadEnd( int index, eFlowList useFlow, bool init = true )
	{
		bool returnVal = true;

		// まだ入っていなかったら抜ける
		if ( index < 0 || index >= _charaInfo.Length ) {
			return returnVal;
		}

		// Ready from initPlay onward; an index outside the slots counts as loaded.
		returnVal = ( _charaInfo[index].loadEnd != eLoadState.non && _charaInfo[index].loadEnd != eLoadState.initStreaming && _charaInfo[index].loadEnd != eLoadState.initSetting );

		return returnVal;
	}

	/// <summary>
	/// Determines if is end reaction load the specified index and init.
	/// </summary>
	/// <returns><c>true</c> if is end reaction load the specified index init; otherwise, <c>false</c>.</returns>
	/// <param name="index">Index.</param>
	/// <param name="init">If set to <c>true</c> init.</param>
	private bool IsEndReactionLoad( int index, bool init )
	{
		// 読み込めているかのフラグ
		bool returnVal = true;

		// 描画するキャラの情報だけ取り出す
		CcharaInfo charaInfo = _charaInfo[index];

		// コスチュームファイルの読み込みチェック
		if ( !CcostumeLoader.IsEndCostumeAtCostumeID( charaInfo.charaID, charaInfo.costumeID, eFlowList.non ) ) {
			// The costume is checked even when the model was supplied by the caller.
			returnVal = false;
		}

		// リアクションの読み込みチェック
		if ( charaInfo.reactionResID != null ) {
			int i, j;
			for ( i = 0; i < charaInfo.reactionResID.Length; i++ ) {
				bool masterFlag = true;

				// フローの最初だけ再生する使用
				if ( init && charaInfo.initLoadMasterID != null && charaInfo.initLoadMasterID.Length > 0 ) {
					masterFlag = false;
					for ( j = 0; j < charaInfo.initLoadMasterID.Length; j++ ) {
						if ( charaInfo.initLoadMasterID[j] == charaInfo.reactionMasterID[i] ) {
							masterFlag = true;
							break;
						}
					}
				}

				// 読み込みチェック
				if ( masterFlag && !CresourceManager.Instance.IsEnd( charaInfo.reactionResID[i], false ) ) {
					// With init true, only the initial resources chosen by initLoadMasterID must
					// be finished; with init false, every resource must be.
					returnVal = false;
					break;
				}
			}
		}

		// どっちも読み込み終わっていればおｋ
		return returnVal;
	}

	/// <summary>
	/// Unload the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="unloadCostume">If set to <c>true</c> unload costume.</param>
	public void Unload( int index, bool unloadCostume = true )
	{
		// Releases the slot's reactions and motions; with unloadCostume false the model and
		// costume stay and the slot keeps its character IDs.
		UnloadModel( index, unloadCostume );
	}

	/// <summary>
	/// Sets the model active.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetModelActive( int index, bool active )
	{
		if ( index < 0 || index >= _charaInfo.Length ) {
			return;
		}

		// Stored even without a model, so the initSetting stage of Update applies it when the
		// model is created.
		_charaInfo[index].active = active;
		if ( _charaInfo[index].model != null ) {
			_charaInfo[index].model.gameObject.SetActive( active );
		}
	}

	public void SetCharaDir( int index, Vector2 dir, bool onlyWait, bool blend = true, bool touchStart = false )
	{
		// 範囲外だったら抜ける
		if ( _charaInfo == null || index < 0 || index >= _charaInfo.Length ) {
			return;
		}

		// まだ入ってなかったら抜ける
		if ( _charaInfo[index].model == null ) {
			return;
		}

		// 待機中しか受け付けないならバイバイ
		if ( onlyWait && _charaInfo[index].state != CmotionRes.eState.defaultt ) {
			return;
		}

		// モーションで移動させたくないから
		if ( touchStart ) {
			// Starts the hold-off: later calls do nothing until Update has brought waitTime to
			// zero or below.
			_charaInfo[index].waitTime = c_waitTimeToStartDir;
			_charaInfo[index].setting = false;
		} else {
			if ( _charaInfo[index].waitTime <= 0.0f ) {
				if ( !_charaInfo[index].setting ) {
					// First call after a hold-off snapshots the model's current angles as the
					// blend start, so the turn begins from the pose the motion left.
					_charaInfo[index].preCharaDir[(int)eDirIdx.body].x	= _charaInfo[index].model.GetBodyAngleRefX();
					_charaInfo[index].preCharaDir[(int)eDirIdx.body].y	= _charaInfo[index].model.GetBodyAngleRefY();

					_charaInfo[index].preCharaDir[(int)eDirIdx.face].x	= _charaInfo[index].model.GetAngleRefX();
					_charaInfo[index].preCharaDir[(int)eDirIdx.face].y	= _charaInfo[index].model.GetAngleRefY();
					_charaInfo[index].preCharaDir[(int)eDirIdx.face].z	= _charaInfo[index].model.GetAngleRefZ();

					_charaInfo[index].preCharaDir[(int)eDirIdx.eye].x	= _charaInfo[index].model.GetEyeBallRefX();
					_charaInfo[index].preCharaDir[(int)eDirIdx.eye].y	= _charaInfo[index].model.GetEyeBallRefY();

					// ブレンド設定するかしないか
					float blendTime		= 1e-5f;
					if ( blend ) {
						blendTime		= c_blendTime;
					}
					// Without blending, a tiny positive time still keeps Update calling
					// CalcCharaDir for one frame.
					_charaInfo[index].blendTime = blendTime;
					_charaInfo[index].backCenter = false;
				}

				// 中心に戻すモーションが入っているときはブレンド時間を早くしとく
				if ( _charaInfo[index].backCenter ) {
					// backCenter is set by CalcCharaDir when a blend ends, and a near-zero time
					// makes the next frame finish at once.
					_charaInfo[index].blendTime = 1e-5f;
				} else {
					// Keeps blendTime positive so Update keeps blending while input keeps
					// arriving.
					_charaInfo[index].blendTime += 1e-5f;
				}

				// X軸y軸回転それぞれx-idy-idに当ててて
				// Faceもｙは入るので入れとく

				// 顔の角度はinputMgrのやつをそのまま使うと首の角度と値にズレが出て嫌な感じでした
				_charaInfo[index].charaDir[(int)eDirIdx.face] = dir;
				// Face z becomes -x*y/2 of the input; dir (0.4, 0.6) gives face (0.4, 0.6, -0.12).
				_charaInfo[index].charaDir[(int)eDirIdx.face].z = dir.y / 2.0f;
				_charaInfo[index].charaDir[(int)eDirIdx.face].z *= -_charaInfo[index].charaDir[(int)eDirIdx.face].x;

				_charaInfo[index].charaDir[(int)eDirIdx.body] = dir;
				// The body turns half as far sideways and a quarter as far vertically, so dir
				// (0.4, 0.6) gives body (0.2, 0.15, 0).
				_charaInfo[index].charaDir[(int)eDirIdx.body].x = dir.x / 2.0f;
				_charaInfo[index].charaDir[(int)eDirIdx.body].y = dir.y * 0.25f;

				_charaInfo[index].charaDir[(int)eDirIdx.eye] = dir;

				// setting stays true, so later calls skip the snapshot and blend toward each new
				// target from the same start.
				_charaInfo[index].waitTime = 0.0f;
				_charaInfo[index].setting = true;
				_charaInfo[index].backCenter = false;
			}
		}
	}


	/// <summary>
	/// Ises the state of the button.
	/// </summary>
	/// <returns><c>true</c> if this instance is state of the button; otherwise, <c>false</c>.</returns>
	/// <param name="index">Index.</param>
	public bool IsPushChara( int index )
	{
		bool isPush = false;

		if ( index < 0 || index >= _charaInfo.Length ) {
			return isPush;
		}
		
		CcharaInfo charaData = _charaInfo[index];
		for( int j = 0; j < charaData.usePadInfo.Length; j++ ) {
			if ( charaData.usePadInfo[j] == null ) {
				continue;
			}
			// True when any registered pad, main or second, reports a change to the fixed state;
			// null pad slots are skipped.
			if ( charaData.usePadInfo[j].pad.ChangeButtonState( eButtonState.fix ) || ( charaData.usePadInfo[j].pad02 != null && charaData.usePadInfo[j].pad02.ChangeButtonState( eButtonState.fix ) ) ) {
				isPush = true;
				break;
			}
		}

		return isPush;
	}

	/// <summary>
	/// Ends the flow.
	/// </summary>
	public void EndFlow()
	{
		if ( _charaInfo == null ) {
			return;
		}

		for ( int i = 0; i < _charaInfo.Length; i++ ) {
			// Plays a move motion in every slot; move also stops any voice in PlayMotion.
			PlayMotion( i, CmotionRes.eState.move );
		}
	}

	/// <summary>
	/// Unloads the file.
	/// </summary>
	/// <param name="nextFlow">Next flow.</param>
	public void UnloadFile( eFlowList nextFlow )
	{
		if ( _charaInfo != null ) {
			// ここでfalseになると初回演出再生
			bool		unloadCostume = true;

			// homeと会員証からは1発目再生は絶対しないのであらかじめ他の物は消しておく
			if ( nextFlow == eFlowList.home || nextFlow == eFlowList.chara_room ) {
				// Going to home or chara_room keeps each model and costume loaded; any other flow
				// releases them.
				unloadCostume = false;
			}

			for ( int i = 0; i < _charaInfo.Length; i++ ) {
				UnloadModel( i, unloadCostume );
			}
		}
	}

	/// <summary>
	/// Term this instance.
	/// </summary>
	public void Term()
	{
	}

	/// <summary>
	/// Gets the touch count.
	/// </summary>
	/// <returns>The touch count.</returns>
	public int GetTouchCount()
	{
		return _touchCount;
	}

	/// <summary>
	/// Sets the interrupt mot.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="motion">Motion.</param>
	public void SetInterruptMot( int index, CmotionRes[] motion )
	{
		if ( index < 0 || index >= _charaInfo.Length ) {
			return;
		}

		// Interrupt motions play in array order, one per PlayMotion call, starting at entry 0.
		_charaInfo[index].warikomiRes		= motion;
		_charaInfo[index].warikomi			= true;
		_charaInfo[index].warikomiResNo		= 0;

		// 移動モーションを強制再生する
		PlayMotion( index, CmotionRes.eState.defaultt );
	}

	/// <summary>
	/// Plaies the motion.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="state">State.</param>
	public void PlayMotion( int index, CmotionRes.eState state )
	{
		int nextPlayMotion = -1;
		int nextPlayRes = -1;

		// モーションぬく時に乱入抽選していないモーションを再生したくないので、ここで判定して終わらせる
		bool isLottery = LotteryMotion( index, state, ref nextPlayRes, ref nextPlayMotion );
		// When no candidate exists for the requested state, the state is kept in missState and an
		// idle motion is drawn instead; Update later retries missState.
		if ( !isLottery ) {
			// missStateを入れて、成功したら消す
			_charaInfo[index].missState = state;
			_charaInfo[index].warikomi = false;
			state = CmotionRes.eState.defaultt;

			// 移動モーションを抽選する
			LotteryMotion( index, state, ref nextPlayRes, ref nextPlayMotion );
		} else {
			_charaInfo[index].missState = CmotionRes.eState.defaultt;
		}

		bool loopFlag = false;
		// Move requests and interrupts cut off any voice before choosing whether to play.
		bool stopFlag = ( state == CmotionRes.eState.move || _charaInfo[index].warikomi ) ? true : false;

		// 差し込みアニメーションは見境なく止めていく
		if ( stopFlag ) {
			// ボイス止める
			StopVoice( index );
		}

		// Both indices stay -1 when even the idle draw finds nothing, and then nothing changes.
		if ( nextPlayRes != -1 && nextPlayMotion != -1 ) {
			// loop以外再生中は、加速モーション以外は再生しない
			if ( stopFlag || _charaInfo[index].model.IsEnd( (int)eMotionPlayNo.body ) || _charaInfo[index].state == CmotionRes.eState.defaultt ) {
				// モーションを再生	自動モーション再生中以外なら乱入モーションで再生前の待機が入るので内
				CmotionRes.CmotionInfo motionInfo;

				// サウンドリソース取り出すよん
				CsoundResourcesCri.Cres		voice;


				// Advancing warikomiResNo makes the next draw use the next interrupt resource.
				if ( _charaInfo[index].warikomi ) {
					motionInfo = _charaInfo[index].warikomiRes[nextPlayRes].GetMotionInfo()[nextPlayMotion];
					voice =  _charaInfo[index].warikomiRes[nextPlayRes].GetSoundRes( nextPlayMotion );
					_charaInfo[index].warikomiResNo++;
				} else {
					motionInfo = _charaInfo[index].motRes[nextPlayRes].GetMotionInfo()[nextPlayMotion];
					voice =  _charaInfo[index].motRes[nextPlayRes].GetSoundRes( nextPlayMotion );
				}

				// モーション再生
				PlayMotion( index, (int)eMotionPlayNo.face, motionInfo.faceMot, false );
				_charaInfo[index].state			= state;
				// An interrupt records -1 so the following draw does not follow a chain from the
				// interrupt's indices.
				_charaInfo[index].playResNo		= _charaInfo[index].warikomi ? -1 : nextPlayRes;
				_charaInfo[index].playMotionNo	= nextPlayMotion;
				// Zero blend time stops Update from blending direction, leaving the angles to the
				// new motion.
				_charaInfo[index].blendTime		= 0.0f;
				PlayMotion( index, (int)eMotionPlayNo.body, motionInfo.bodyMot, loopFlag );

				// 口パク切り替え
				// ループ中に挨拶に入った時はしゃべらない
				if ( voice != null ) {
					if ( voice.criData != null || voice.soundID != 0 ) {
						// StopVoice resets playSoundID to -1, so the check below passes and the
						// new voice and lip sync start.
						StopVoice( index );
						if ( _charaInfo[index].playSoundID == -1 ) {
							_charaInfo[index].playSoundID = CsoundManagerCri.Instance.Play( voice, false, 0.0f, 9, 1, 5 );
							SetMouth( index, motionInfo.mouthForm, motionInfo.mouthSpeed, motionInfo.mouthTime );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the scale.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="vec">Vec.</param>
	public void SetScale( int index, Vector3 vec )
	{
		// No index or model check; the slot must already hold a model.
		_charaInfo[index].model.SetScale( vec );
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="vec">Vec.</param>
	public void SetPosition( int index, Vector3 vec )
	{
		_charaInfo[index].model.SetPosition( vec );
	}


	/// <summary>
	/// Plaies the motion.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="playNo">Play no.</param>
	/// <param name="motion">Motion.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public void PlayMotion( int index, int playNo, TextAsset motion, bool loop )
	{
		// モーションの再生設定を行う場合は、視線の動きを切っておく
		// 表情モーション再生終了時は顔行くぎりぎりまで視線が戻らないのがあるので
		// Dir動かす時しか動かさないように切っておくことにした
		SetDirSetEnable( index, false );

		// トラックの登録 0〜15で重複して登録されている物は優先度が高い物再生
		_charaInfo[index].model.SetMotionFile( playNo, motion );

		// モーション読み込み
		_charaInfo[index].model.LoadMotion( playNo );

		// ループ状態切り替え
		_charaInfo[index].model.SetLoop( playNo, loop );

		// 再生
		_charaInfo[index].model.Play( playNo );
	}

	/// <summary>
	/// Called from Update while blendTime is positive; eases each direction from preCharaDir toward
	/// charaDir and writes it to the model.
	/// </summary>
	private void CalcCharaDir( int index )
	{
		Vector3	nowDir	= new Vector3();
		Vector3 faceDir	= new Vector3();
		Vector3 eyeDir	= new Vector3();

		CcharaInfo charaInfo = _charaInfo[index];

		// 向きの制御を切るか
		bool	dirEnd					= false;

		// A finished blend applies one last frame and then returns control to the motion; the
		// first end also sets backCenter, so the next blend uses c_backCenterTime.
		if ( charaInfo.blendTime <= 0.0f ) {
			if ( !charaInfo.backCenter ) {
				dirEnd					= true;
				charaInfo.backCenter	= true;
			} else {
				charaInfo.blendTime		= 0.0f;
				dirEnd					= true;
			}
		}

		float	blendTime				= c_blendTime;
		if ( charaInfo.backCenter ) {
			blendTime = c_backCenterTime;
		}

		// 滑らかに再生するためにLerp
		float	blendRate		= 1.0f - Clerp.Lerp( charaInfo.blendTime, blendTime );

		// Each axis is pre + (target - pre) * blendRate, so a rate of 0 keeps the snapshot and 1
		// reaches the target.
		for ( int i = 0; i < (int)eDirIdx.num; i++ ) {
			Vector3 dirVec = charaInfo.charaDir[i] - charaInfo.preCharaDir[i];
			dirVec.x = charaInfo.preCharaDir[i].x + dirVec.x * blendRate;
			dirVec.y = charaInfo.preCharaDir[i].y + dirVec.y * blendRate;
			dirVec.z = charaInfo.preCharaDir[i].z + dirVec.z * blendRate;

			// The body result is held in faceDir and the face result in nowDir, and both are
			// passed to SetDir in its bodyDir and faceDir order.
			if ( i == (int)eDirIdx.body ) {
				faceDir = dirVec;
			} else if ( i == (int)eDirIdx.face ) {
				nowDir = dirVec;
			} else if ( i == (int)eDirIdx.eye ) {
				eyeDir = dirVec;
			}
		}

		SetDir( index, faceDir, nowDir, eyeDir );

		// Disabling after the final SetDir lets motion files drive the angles again.
		if ( dirEnd ) {
			SetDirSetEnable( index, false );
		}
	}

	private void SetDir( int index, Vector3 bodyDir, Vector3 faceDir, Vector3 eyeDir )
	{
		// Enables manual control before writing angles, and turns off eye auto-centering while it
		// is on.
		SetDirSetEnable( index, true );

		_charaInfo[index].model.SetEyeBallX( eyeDir.x );
		_charaInfo[index].model.SetEyeBallY( eyeDir.y );

		_charaInfo[index].model.SetAngle( faceDir.x, faceDir.y, faceDir.z );
		_charaInfo[index].model.SetBodyAngle( bodyDir.x, bodyDir.y, 0.0f );
	}

	private void SetDirSetEnable( int index, bool enable )
	{
		// true gives eyes, face and body angles to code; false gives them back to motions and lets
		// the eyes center themselves.
		_charaInfo[index].model.SetEyeBallEnable( enable );
		_charaInfo[index].model.SetEyeBallAutoCenter( !enable );
		_charaInfo[index].model.SetAngleEnable( enable );
		_charaInfo[index].model.SetBodyAngleEnable( enable );
	}

	private void SetMouth( int index, string text, float interval, float[] mouthTime )
	{
		// Each mouth shape lasts 0.125 seconds.
		float time = 0.125f;

		string		mouthStr = string.Empty;

		// A motion without mouth shapes uses this default sequence.
		if ( string.IsNullOrEmpty( text ) ) {
			// Used when the motion gives no mouth shape text.
			text = "aeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaon";
		}


		int length;
		// Estimates speech length at 30 ms per character; 40 characters give 1.2 s, which is 9
		// frames, so the first 9 characters are used.
		float voiceTime = text.Length * 30 / 1000.0f;

		if ( mouthTime == null || mouthTime.Length == 0 ) {
			// 音声の長さを口のフレーム数で割って、小さくなったフレーム数を文字数から引いて、その文字数分の文字を入れる
			length = (int)( voiceTime / time );

			// mouthTimeが入っていなかったら、文字数分で再生
			if ( length < text.Length ) {
				text = text.Substring( 0, length );
			}

			if ( length > 0 ) {
				if ( length < text.Length ) {
					mouthStr += text.Substring( 0, length );
				} else {
					mouthStr += text;
				}
			}
		} else {
			// 喋り中と静止中が交互に入っていて、静止中は口を閉じる
			mouthStr = string.Empty;
			// Even entries are speaking spans that take a prefix of the text, odd entries are
			// pauses filled with the closed shape n; mouthTime {0.5, 0.25} gives 4 characters then
			// nn.
			for ( int i = 0; i < mouthTime.Length; i++ ) {
				length = (int)( mouthTime[i] / time );
				if ( i % 2 == 0 ) {
					if ( length > 0 ) {
						if ( length < text.Length ) {
							mouthStr += text.Substring( 0, length );
						} else {
							mouthStr += text;
						}
					}
				} else {
					for ( int j = 0; j < length; j++ ) {
						mouthStr += "n";
					}
				}
			}
		}

		_charaInfo[index].model.SetMouthSequenceStr( mouthStr );
		_charaInfo[index].model.SetMouthSequenceInterval( time );
		_charaInfo[index].model.StartMouthSequence();
	}

	private void StopVoice( int index )
	{
		// -1 means no voice is playing; resetting it here is what lets PlayMotion start the next
		// voice.
		if ( _charaInfo[index].playSoundID != -1 ) {
			CsoundManagerCri.Instance.Stop( _charaInfo[index].playSoundID, 0.0f );
			_charaInfo[index].playSoundID = -1;
		}

		if ( _charaInfo[index].model != null ) {
			_charaInfo[index].model.StopMouthSequence();
		}
	}

	/// <summary>
	/// Lotteries the motion.
	/// </summary>
	/// <returns><c>true</c>, if motion was lotteryed, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	/// <param name="state">State.</param>
	/// <param name="resNo">Res no.</param>
	/// <param name="motNo">Mot no.</param>
	private bool LotteryMotion( int index, CmotionRes.eState state, ref int resNo, ref int motNo )
	{
		// 抽選用変数初期化
		resNo = -1;
		// Both outputs are reset first, so every false return leaves them at -1.
		motNo = -1;

		// データ整理
		if ( _charaInfo == null || index < 0 || index >= _charaInfo.Length ) {
			return false;
		}
		if ( _charaInfo[index].motRes == null || _charaInfo[index].motRes.Length == 0 ) {
			return false;
		}
		
		bool		lottery		= false;			// 抽選できたか
		bool		reLottery	= false;			// ボイス再生が爆発しないように同じボイス再生は微小確率で無し
		int			max			= 0;
		int			count		= 0;

		// 乱入モーションを再生中ならば、乱入用のモーション再生を強制する
		if ( _charaInfo[index].warikomi ) {
			// While interrupting, the next interrupt resource is used if it exists and is not
			// null; otherwise interrupting ends and a normal draw follows.
			if ( _charaInfo[index].warikomiRes != null ) {
				// まだ乱入用のモーション持ってたら使うよ
				if ( _charaInfo[index].warikomiResNo < _charaInfo[index].warikomiRes.Length && _charaInfo[index].warikomiRes[_charaInfo[index].warikomiResNo] != null ) {
					// Interrupt draws ignore the requested state and weigh all motions of that
					// resource.
					resNo = _charaInfo[index].warikomiResNo;

					// 最大値を求める
					for ( int i = 0; i < _charaInfo[index].warikomiRes[resNo].GetMotInfoCount(); i++ ) {
						CmotionRes.CmotionInfo motionInfo = _charaInfo[index].warikomiRes[resNo].GetMotionInfo()[i];
						max += motionInfo.rate;
					}

					// ダイスを振る
					int dice = Random.Range( 0, max );

					// どのモーションを再生するか確定
					count = 0;
					// Walks running totals of rate and takes the first motion whose total reaches
					// the dice value.
					for ( int i = 0; i < _charaInfo[index].warikomiRes[resNo].GetMotInfoCount(); i++ ) {
						CmotionRes.CmotionInfo motionInfo = _charaInfo[index].warikomiRes[resNo].GetMotionInfo()[i];
						count += motionInfo.rate;
						if ( count >= dice ) {
							motNo = i;
							break;
						}
					}
					// Returns true even if no motion was chosen, leaving motNo at -1.
					return true;
				} else {
					// 乱入モーションを消化しきったら、後は通常の抽選を行う
					_charaInfo[index].warikomi = false;
				}
			} else {
				// 通常抽選させるため、ここでfalseにしちゃう
				_charaInfo[index].warikomi = false;
			}
		}

		// 初回モーション再生以外は前に再生したボイスのやつ以外抽選できないようにする
		// 移動中なら抽選方法あわせたいし
		if ( _charaInfo[index].playResNo != -1 && state != CmotionRes.eState.move ) {
			// 再生したリアクションだけ抽選したい
			for ( int i = 0; i < _charaInfo[index].motRes.Length; i++ ) {
				// After a non-move motion, if some resource follows the one just played, only
				// those followers are eligible.
				if ( _charaInfo[index].playResNo == _charaInfo[index].beforeReaction[i] ) {
					reLottery = true;
					break;
				}
			}
		}

		// 返却重複で抽選している奴を作る
		for ( int i = 0; i < _charaInfo[index].motRes.Length; i++ ) {
			// 抽選条件
			if ( reLottery ) {
				if ( _charaInfo[index].beforeReaction[i] != _charaInfo[index].playResNo ) {
					continue;
				}
			} else {
				if ( _charaInfo[index].beforeReaction[i] != -1 ) {
					continue;
				}
			}

			if ( _charaInfo[index].motRes[i] == null ) {
				continue;
			}

			// Sums the weights of eligible motions: every motion of a follower, or motions
			// matching the state in chain-start resources.
			count = _charaInfo[index].motRes[i].GetMotInfoCount();
			// 最大値を求める
			for ( int j = 0; j < count; j++ ) {
				CmotionRes.CmotionInfo motionInfo = _charaInfo[index].motRes[i].GetMotionInfo()[j];
				if ( reLottery || state == motionInfo.state ) {
					max += motionInfo.rate;
				}
			}
		}

		// ダイスを振る
		int lotteryDice	= Random.Range( 0, max );

		// どのモーションを再生するか確定
		count = 0;
		// Repeats the same eligibility test as the sum so running totals line up with max.
		for ( int i = 0; i < _charaInfo[index].motRes.Length; i++ ) {
			// 抽選条件
			if ( reLottery ) {
				if ( _charaInfo[index].beforeReaction[i] != _charaInfo[index].playResNo ) {
					continue;
				}
			} else {
				if ( _charaInfo[index].beforeReaction[i] != -1 ) {
					continue;
				}
			}

			if ( _charaInfo[index].motRes[i] == null ) {
				continue;
			}

			int motCount = _charaInfo[index].motRes[i].GetMotInfoCount();
			for ( int j = 0; j < motCount; j++ ) {
				if ( !lottery ) {
					CmotionRes.CmotionInfo motionInfo = _charaInfo[index].motRes[i].GetMotionInfo()[j];
					if ( reLottery || state == motionInfo.state ) {
						count += motionInfo.rate;
						// Rates 3, 5 and 2 give max 10; dice 0 to 3 picks the first, 4 to 8 the
						// second and 9 the third.
						if ( count >= lotteryDice ) {
							resNo		= i;
							motNo		= j;
							lottery		= true;
							break;
						}
					}
				}
			}
		}
		// False when no eligible motion exists, which makes PlayMotion fall back to an idle draw.
		return lottery;
	}

	private void UnloadModel( int index, bool unloadCostume )
	{
		// Without the resource manager nothing is released.
		if ( CresourceManager.Instance == null ) {
			return;
		}


		StopVoice( index );

		// -1 means the slot holds no character, so motion and costume cleanup is skipped but
		// reactions below are still released.
		if ( _charaInfo[index].costumeID != -1 ) {
			if ( _charaInfo[index].motRes != null ) {
				for ( int i = 0; i < _charaInfo[index].motRes.Length; i++ ) {
					if ( _charaInfo[index].motRes[i] == null ) {
						continue;
					}

					// 消す時はイベントシステムと切っていく
					int padNum = _charaInfo[index].usePadInfo.Length;
					// Pads are detached from the input system before their prefab is destroyed.
					for ( int j = 0; j < padNum; j++ ) {
						// エラー出そうな時は判定文通過させる
						if ( _charaInfo[index].usePadInfo[j] == null ) {
							continue;
						}

						if ( _charaInfo[index].usePadInfo[j].pad != null ) {
							_charaInfo[index].usePadInfo[j].pad.SetEventSystem( null );
						}
						if ( _charaInfo[index].usePadInfo[j].pad02 != null ) {
							_charaInfo[index].usePadInfo[j].pad02.SetEventSystem( null );
						}
					}

					// Destroys the instantiated motion prefab, taking its pads with it.
					Destroy( _charaInfo[index].motRes[i].gameObject );
				}

				// 持ってるやつ消したよん
				for ( int i = 0; i < _charaInfo[index].usePadInfo.Length; i++ ) {
					// Clears pad slots so the next initSetting stage registers fresh pads as pad
					// rather than pad02.
					_charaInfo[index].usePadInfo[i] = null;
				}
			}

			// モーションのアセットを消したので情報を削除する
			_charaInfo[index].motRes						= null;
			_charaInfo[index].initLoadMasterID				= null;
			// Resetting to non makes Update restart the load stages for this slot.
			_charaInfo[index].loadEnd						= eLoadState.non;

			_charaInfo[index].warikomi						= false;
			_charaInfo[index].missState						= CmotionRes.eState.defaultt;
			_charaInfo[index].warikomiRes					= null;
			_charaInfo[index].warikomiResNo					= -1;

			_charaInfo[index].playMotionNo					= -1;
			_charaInfo[index].playResNo						= -1;

			_charaInfo[index].playSoundID					= -1;

			// 描画物を消すかどうか
			if ( unloadCostume ) {
				// 描画物消して
				if ( _charaInfo[index].model != null ) {
					// Only when unloading the costume is the model destroyed and the slot marked
					// empty.
					Destroy( _charaInfo[index].model.gameObject );
				}
				_charaInfo[index].model							= null;

				// コスチューム系のもの外して
				CcostumeLoader.UnloadCostumeAtCostumeID( _charaInfo[index].charaID, _charaInfo[index].costumeID, _charaInfo[index].useFlow );

				// 何も入っていないフラグを立てる
				_charaInfo[index].charaID						= -1;
				// With these at -1 a later call skips the costume block.
				_charaInfo[index].costumeID						= -1;
			}
		}

		// リアクションファイルあったら外す
		if ( _charaInfo[index].reactionResID != null ) {
			// 各アンロードを実行
			for ( int i = 0; i < _charaInfo[index].reactionResID.Length; i++ ) {
				// Zero entries were never loaded; every entry is zeroed so a repeat call unloads
				// nothing twice.
				if ( _charaInfo[index].reactionResID[i] != 0 ) {
					CresourceManager.Instance.Unload( _charaInfo[index].reactionResID[i], true );
				}
				_charaInfo[index].reactionResID[i] = 0;
			}

			// 開放終わったので削除
			_charaInfo[index].reactionMasterID	= null;
			_charaInfo[index].reactionResID	= null;
		}
	}

	// 起動
	void Awake()
	{
		// Resets flags when the component wakes.
		_pause			= false;
		_touchEnable	= true;
	}

	// Update is called once per frame
	void  Update()
	{
		// Nothing runs before Ready, including the load stages.
		if ( !_ready ) {
			return;
		}

		// キャラ情報が入っていたら
		if ( _charaInfo != null ) {
			// Paused frames pass zero time, which freezes hold-off and blend timers while motions
			// still get checked.
			float dt = Ctime.GetUpdate();
			if ( _pause ) {
				dt = 0.0f;
			}

			// 再生しているキャラの数だけチェック
			for ( int i = 0; i < _charaInfo.Length; i++ ) {
				CcharaInfo charaInfo = _charaInfo[i];
				
				// Motion and touch handling only run once the model exists, from initPlay onward.
				if ( charaInfo.loadEnd != eLoadState.non && charaInfo.loadEnd != eLoadState.initStreaming && charaInfo.loadEnd != eLoadState.initSetting ) {

					bool isMotPlay = false;

					// 描画してモーションを再生している時しか判定しない
					if ( charaInfo.active ) {

						// 最初とモーションが最後迄行った時とモーションが入っていないときはアイドリング
						if ( charaInfo.missState == CmotionRes.eState.greet || charaInfo.playMotionNo == -1 || ( charaInfo.model.IsEnd( (int)eMotionPlayNo.body ) && !CsoundManagerCri.Instance.IsPlay( charaInfo.playSoundID ) ) ) {
							// Idle handling: right after a greet, or a greet kept in missState,
							// the motivation state is requested; otherwise an idle motion is
							// drawn.
							if ( charaInfo.missState == CmotionRes.eState.greet || charaInfo.state == CmotionRes.eState.greet ) {
								PlayMotion( i, CmotionRes.eState.motivation );
							} else {
								PlayMotion( i, CmotionRes.eState.defaultt );
							}
						} else if ( _touchEnable && charaInfo.usePadInfo != null ) {
							// ここでタッチ判定
							for( int j = 0; j < charaInfo.usePadInfo.Length; j++ ) {
								if ( charaInfo.usePadInfo[j] == null ) {
									continue;
								}
								// The first pad reporting a change to fixed plays its state's
								// motion and counts a touch; later pads wait for another frame.
								if ( charaInfo.usePadInfo[j].pad.ChangeButtonState( eButtonState.fix ) || ( charaInfo.usePadInfo[j].pad02 != null && charaInfo.usePadInfo[j].pad02.ChangeButtonState( eButtonState.fix ) ) ) {
									isMotPlay = true;
									_touchCount++;
									PlayMotion( i, charaInfo.usePadInfo[j].state );
									break;
								}
							}
						}

						// 向き設定
						charaInfo.waitTime -= dt;
						// A touch that started a motion this frame skips blending; blendTime
						// counts down by real frame time.
						if ( !isMotPlay && charaInfo.blendTime > 0.0f ) {
							charaInfo.blendTime -= dt;
							CalcCharaDir( i );
						}
					}
				}

				bool endFlag = true;
				switch ( charaInfo.loadEnd ) {
				case eLoadState.non:
					// 非同期が終わったらDL開始
					endFlag = IsEndReactionLoad( i, true );
					if ( endFlag ) {
						CstreamingManager.Instance.Download();
						charaInfo.loadEnd = eLoadState.initStreaming;
					}
					break;
				case eLoadState.initStreaming:
					// DL終了したらモデル作成
					if ( CstreamingManager.Instance.IsEnd( false ) ) {
						charaInfo.loadEnd = eLoadState.initSetting;
					}
					break;
				case eLoadState.initSetting:
					// モデルの大きさ
					Vector3 scale = Vector3.one;
					// Instantiates each finished reaction prefab under _motDir and registers its
					// pads; the model scale is taken from the last motion that loaded.
					if ( charaInfo.reactionResID != null ) {
						GameObject gameObj;
						for ( int k = 0; k < charaInfo.reactionResID.Length; k++ ) {
							if ( CresourceManager.Instance.IsEnd( charaInfo.reactionResID[k], false ) ) {
								// プレハブから取り出してObject化
								GameObject originalObj = CresourceManager.Instance.GetAsset( charaInfo.reactionResID[k] ) as GameObject;
								if ( originalObj != null ) {
									gameObj = Instantiate( originalObj ) as GameObject;
									charaInfo.motRes[k] = gameObj.GetComponent<CmotionRes>();

									// モーションにコールバック登録
									if ( charaInfo.motRes[k] != null ) {
										// 一旦コスチューム情報以下にモーション情報渡してからそっちのやつ参照してもらう
										scale = charaInfo.motRes[k].GetScale();

										// 便宜上モーション読み込む場所と描画する場所を変えてるのでここで親変える
										gameObj.transform.SetParent( _motDir, false );
										// Hand pads are pushed to z -5 so they sit over the model.
										for ( int l = charaInfo.motRes[k].GetPadInfoCount(), m = 0; m < l; m++ ) {
											CbuttonCtrl				pad		= charaInfo.motRes[k].GetPadInfo()[m].pad;
											CmotionRes.eState		state	= charaInfo.motRes[k].GetPadInfo()[m].state;

											// Handのみオーバーレイ表示させたいのでZを手動で合わせておく
											if ( state == CmotionRes.eState.hand ) {
												Vector3	handPos	= pad.transform.localPosition;
												handPos.z		= -5.0f;
												pad.transform.localPosition	= handPos;
											}

											// The first pad for a state becomes pad and a later
											// one pad02, and both are connected to the input
											// system.
											if ( charaInfo.usePadInfo[(int)state] == null ) {
												charaInfo.usePadInfo[(int)state]			= new CpadInfo();
												charaInfo.usePadInfo[(int)state].pad		= pad;
												charaInfo.usePadInfo[(int)state].state		= state;
												charaInfo.usePadInfo[(int)state].pad.SetEventSystem( _input );
											} else {
												charaInfo.usePadInfo[(int)state].pad02		= pad;
												charaInfo.usePadInfo[(int)state].pad02.SetEventSystem( _input );
											}
										}
									}
								}
							}
						}
					}

					// ここから先は戻せない
					if ( _charaInfo[i].model == null ) {
						GameObject model;

						// Builds the model and its textures from the costume when the caller did
						// not supply one.
						model						= Instantiate( CcostumeLoader.GetModelAtCostumeID( charaInfo.charaID, charaInfo.costumeID ) ) as GameObject;
						Texture2D[] charaTex		= CcostumeLoader.GetCostumeAtCostumeID( charaInfo.charaID, charaInfo.costumeID );
						charaInfo.model				= model.GetComponent<Clive2DModel>();

						_charaInfo[i].model.LoadModel();
						_charaInfo[i].model.LoadTexture( 0, charaTex );
					}

					// モーションは2つで表情と体に分けた
					_charaInfo[i].model.InitMotionFiles( (int)eMotionPlayNo.num );
					// Two motion tracks are created before the model is placed under the Live2D
					// root at the scale found above.
					_charaInfo[i].model.transform.SetParent( _live2DDir, false );
					_charaInfo[i].model.SetScale( scale );
					_charaInfo[i].model.gameObject.SetActive( _charaInfo[i].active );

					// Requests the remaining, non-initial reaction resources.
					LoadReaction( i, false );

					charaInfo.loadEnd = eLoadState.initPlay;
					break;
				// GC殺しに入る予定だったので初回読み込み後のモーション再生は
				// ちょっとなら待ってもらったの、歩っけど、そうでもないのかな
				case eLoadState.initPlay:
					// An inactive slot waits here, so the greeting only plays when the character
					// is shown.
					if ( charaInfo.active ) {
						_charaInfo[i].model.gameObject.SetActive( _charaInfo[i].active );
						PlayMotion( i, CmotionRes.eState.greet );

						// モーション再生が終わったら次の状態行くぞよ
						charaInfo.loadEnd = eLoadState.initEnd;
					}
					break;
				case eLoadState.initEnd:
					// Waits until every reaction resource has finished loading before the rest are
					// instantiated.
					if ( charaInfo.reactionResID != null ) {
						for ( int j = 0; j < charaInfo.reactionResID.Length; j++ ) {
							if ( !CresourceManager.Instance.IsEnd( charaInfo.reactionResID[j], false ) ) {
								endFlag = false;
								break;
							}
						}
					}

					if ( endFlag ) {
						if ( charaInfo.reactionResID != null ) {
							GameObject gameObj;
							for ( int j = 0; j < charaInfo.reactionResID.Length; j++ ) {
								// Skips resources already instantiated in initSetting.
								if ( charaInfo.motRes[j] == null && CresourceManager.Instance.IsEnd( charaInfo.reactionResID[j], false ) ) {
									// プレハブから取り出してObject化
									GameObject originalObj = CresourceManager.Instance.GetAsset( charaInfo.reactionResID[j] ) as GameObject;
									if ( originalObj != null ) {
										gameObj = Instantiate( originalObj ) as GameObject;
										charaInfo.motRes[j] = gameObj.GetComponent<CmotionRes>();

										// 便宜上モーション読み込む場所と描画する場所を変えてるのでここで親変える
										gameObj.transform.SetParent( _motDir, false );

										// モーションにコールバック登録
										if ( charaInfo.motRes[j] != null ) {
											for ( int l = charaInfo.motRes[j].GetPadInfoCount(), m = 0; m < l; m++ ) {
												CbuttonCtrl				pad		= charaInfo.motRes[j].GetPadInfo()[m].pad;
												CmotionRes.eState		state	= charaInfo.motRes[j].GetPadInfo()[m].state;

												// Handのみオーバーレイ表示させたいのでZを手動で合わせておく
												if ( state == CmotionRes.eState.hand ) {
													Vector3	handPos	= pad.transform.localPosition;
													handPos.z		= -5.0f;
													pad.transform.localPosition	= handPos;
												}

												if ( charaInfo.usePadInfo[(int)state] == null ) {
													charaInfo.usePadInfo[(int)state]			= new CpadInfo();
													charaInfo.usePadInfo[(int)state].pad		= pad;
													charaInfo.usePadInfo[(int)state].state		= state;
													charaInfo.usePadInfo[(int)state].pad.SetEventSystem( _input );
												} else {
													charaInfo.usePadInfo[(int)state].pad02		= pad;
													charaInfo.usePadInfo[(int)state].pad02.SetEventSystem( _input );
												}
											}
										}
									}
								}
							}
						}
						// A second streaming download runs for what the later reactions need.
						charaInfo.loadEnd = eLoadState.streaming;
						CstreamingManager.Instance.Download();
					}
					break;
				case eLoadState.streaming:
					// ストリーミング終わってるか確認
					if ( CstreamingManager.Instance.IsEnd( false ) ) {
						charaInfo.loadEnd = eLoadState.end;

						// 演出再生 乱入用に違うやつを再生できるように抽選へ回す
						if ( charaInfo.state == CmotionRes.eState.defaultt && charaInfo.missState != CmotionRes.eState.defaultt ) {
							// A request the idle draw could not serve is retried once loading is
							// done, if the slot is idle.
							PlayMotion( i, charaInfo.missState );
						}
					}
					break;
				}
			}
		}
	}

	// 終了
	void OnDestroy()
	{
		Term();
	}
}
