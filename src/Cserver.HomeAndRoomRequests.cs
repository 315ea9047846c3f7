/*
 * Sends home, area, room, option, orb and collection requests to the web manager one at a time and
 * folds successful results into shared static client state. Each public method checks the static
 * _isEnd flag. If a request is already outstanding, it logs an error and drops the call. Otherwise
 * it builds a callback, closes the flag, records the request kind in _prevReq and its arguments in
 * _prevReqParam, and hands the callback to _mWebManager. Each callback first passes the result
 * code and error to SetResult. Only on SUCCESS does it store the response in a per-category static
 * field (_homeResponse, _areaResponse, _roomResponse, _playerResponse, _godResponse,
 * _optionResponse) and apply any bundled update data through the Update helpers. The callbacks
 * here never write those fields on failure.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using elrinex.entity;
using elrinex.response;

public partial class Cserver : MonoBehaviour {

	#region ホームバナーリスト取得
		public static void RequestHomeBannerList() {
			UnityEngine.Debug.Log ("RequestHomeBannerList");
			// _isEnd works as a single-slot gate: true means no request from these methods is in
			// flight. When it is false, this call sends nothing, changes no response field, and
			// only logs, so code waiting on the banner list must not assume it was requested.
			if (_isEnd == true) {
				// The lambda runs later, when _mWebManager delivers a result. SetResult is called
				// before the code is checked, so the outcome is recorded on failure too, while
				// _homeResponse is replaced only on SUCCESS.
				LorvariaWebManager.RequestHomeDelegate callback = (HomeResponse response, LorvariaWebResultCodeType resultCode) => {
					SetResult (resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
						_homeResponse = response;
					}
				};
				// The flag is closed before the send call, so it is already false while the
				// request is pending. Any request from this file made before completion falls into
				// the else branch and is dropped.
				_isEnd = false;
				// _prevReq and _prevReqParam record the last request issued and its arguments,
				// always set before the send. The parameter array is null here because this
				// request takes no arguments.
				_prevReq = eRequestType.homeBannerList;
				_prevReqParam = null;
				_mWebManager.RequestHomeBannerList (callback);
			} else {
				// The logged message says the request was cancelled because communication is in
				// progress.
				UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
			}		
		}
	#endregion

	#region エリアバナーリスト取得
	/// <summary>
	/// Same gate-and-callback sequence as the home banner list, but the result goes to
	/// _areaResponse. Many area requests below share that field, so it holds whichever area request
	/// succeeded last.
	/// </summary>
	public static void RequestAreaBannerList() {
		UnityEngine.Debug.Log ("RequestAreaBannerList");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.areaBannerList;
			_prevReqParam = null;
			_mWebManager.RequestAreaBannerList(callback);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region ホーム情報取得
	/// <summary>
	/// Besides storing _homeResponse, this pushes the bundled update data from the response into
	/// the local caches for user, god, student, item, gift, orb, costume and title data.
	/// </summary>
	public static void RequestHomeInfo() {
		UnityEngine.Debug.Log ("RequestHomeInfo");
		if (_isEnd == true) {
			LorvariaWebManager.RequestHomeDelegate callback = (HomeResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_homeResponse = response;
					// updateData is optional; when it is null, only _homeResponse changes. The
					// helpers for the add lists get true and the one for updateStudentData gets
					// false, the same calls the area result callbacks make.
					if(response.updateData != null) {
						UpdateUserData(response.updateData.updateUserStatusData);
						UpdateGodData(response.updateData.addGodData, true);
						UpdateCharaData(response.updateData.updateStudentData, false);
						UpdateItemData(response.updateData.addItemData, true);
						UpdateGiftData(response.updateData.addGiftData, true);
						UpdateOrbData(response.updateData.addOrbData, true);
						UpdateCostumeData(response.updateData.addCostumeData, true);
						UpdateTitleData(response.updateData.addTitleData, true);
					}
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.homeInfo;
			_prevReqParam = null;
			_mWebManager.RequestHomeInfo (callback);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region ルーム作成
	/// <summary>
	/// ルーム作成
	/// </summary>
	public static void RequestRoomCreate(long areaId, long gateId) {

		// Room creation sends the area and gate ids. Its callback only records the result and, on
		// success, replaces _roomResponse; it touches no deck or user state, unlike
		// RequestRoomJoin.
		UnityEngine.Debug.Log ("RequestRoomCreate");
		if (_isEnd == true) {
			LorvariaWebManager.RequestRoomDelegate callback = (RoomResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_roomResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.roomCreate;
			// Boxed longs in the same order as the send arguments: index 0 is areaId and index 1
			// is gateId.
			_prevReqParam = new object[]{areaId, gateId};
			_mWebManager.RequestRoomCreate(callback, areaId, gateId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region ルーム退室
	/// <summary>
	/// ルーム退室
	/// </summary>
	public static void RequestRoomLeave(long userRoomId, long userId) {

		// Leaving a room follows the room-create pattern: nothing but SetResult and, on success,
		// _roomResponse is affected.
		UnityEngine.Debug.Log ("RequestRoomLeave");
		if (_isEnd == true) {
			LorvariaWebManager.RequestRoomDelegate callback = (RoomResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_roomResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.roomLeave;
			// Recorded as {userRoomId, userId}, matching the argument order passed to the web
			// manager.
			_prevReqParam = new object[]{userRoomId, userId};
			_mWebManager.RequestRoomLeave(callback, userRoomId, userId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region ルーム状態変更
	/// <summary>
	/// ルーム状態変更
	/// </summary>
	public static void RequestRoomChangeState(long userRoomId, int state) {

		// Changes a room's state by sending an int state value. The success path only replaces
		// _roomResponse.
		UnityEngine.Debug.Log ("RequestRoomChangeState");
		if (_isEnd == true) {
			LorvariaWebManager.RequestRoomDelegate callback = (RoomResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_roomResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.roomChangeState;
			// Index 0 holds a boxed long and index 1 a boxed int, so anything reading this array
			// back must unbox each element with its own type.
			_prevReqParam = new object[]{userRoomId, state};
			_mWebManager.RequestRoomChangeState(callback, userRoomId, state);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region ルーム入室
	/// <summary>
	/// ルーム入室
	/// </summary>
	public static void RequestRoomJoin(long userRoomId,  long[] userId, int[] deckNo = null) {
			
		// Joining a room rebuilds the local deck from the roomDeckData in the response before
		// storing _roomResponse. A failed join leaves the deck as it was.
		UnityEngine.Debug.Log ("RequestRoomJoin");
		if (_isEnd == true) {
			LorvariaWebManager.RequestRoomDelegate callback = (RoomResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					// ClearDeck runs before the loop, so the slots written below follow the
					// response order starting from 0.
					CgameStatus.ClearDeck();
					// An empty roomDeckData leaves the loop without setting any slot, so the deck
					// stays as ClearDeck left it.
					for(int i = 0; i < response.roomDeckData.Count; i++) {
						// The character param is seeded from studentId and level with 0 as the
						// third argument. UpdateCharaParam then receives it by ref, so its changes
						// land in the local cPrm that goes into the deck.
						CcharaParam cPrm = CreateCharaParam(response.roomDeckData[i].studentData.studentId, response.roomDeckData[i].studentData.level, 0);
						UpdateCharaParam(ref cPrm, response.roomDeckData[i].studentData);
						// The god param is built from godId and level, then updated by ref from
						// the full godData in the same way.
						CgodParam gPrm = CreateGodParam(response.roomDeckData[i].godData.godId, response.roomDeckData[i].godData.level);
						UpdateGodParam(ref gPrm, response.roomDeckData[i].godData);
						// The slot index is the entry's position in roomDeckData; for example, a
						// response with three entries fills slots 0, 1 and 2 in that order.
						CgameStatus.SetDeck(i, cPrm, gPrm);
					}
				}
				// This runs after the deck is rebuilt in the same callback, so once _roomResponse
				// changes, the deck already matches it.
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_roomResponse = response;				
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.roomJoin;
			// deckNo defaults to null and is stored as null when omitted. The userId and deckNo
			// arrays are placed in the record as references, not copies.
			_prevReqParam = new object[]{userRoomId, userId, deckNo};
			_mWebManager.RequestRoomJoin(callback, userRoomId, userId, deckNo);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region プレイヤー進行度更新
	/// <summary>
	/// プレイヤー進行度更新
	/// </summary>
	/// <param name="progress">Progress.</param>
	/// <param name="tutorialVer">Tutorial.</param>
	/// <param name="tutorialFinishFlag">Tutorial finish flag.</param>
	public static void RequestSetPlayerProgress(int progress, int tutorialVer, bool[] tutorialFinishFlag) {
		
		// Saves the player's progress and tutorial state. On success, the user status returned by
		// the server is applied before _playerResponse is stored.
		UnityEngine.Debug.Log ("RequestSetPlayerProgress");
		if (_isEnd == true) {
			LorvariaWebManager.RequestPlayerDelegate callback = (PlayerResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					UpdateUserData(response.updateUserStatusData);
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_playerResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.setPlayerProgress;
			// Three elements: progress, tutorialVer and the tutorialFinishFlag array reference, in
			// send order.
			_prevReqParam = new object[]{progress, tutorialVer, tutorialFinishFlag};
			_mWebManager.RequestSetPlayerProgress(callback, progress, tutorialVer, tutorialFinishFlag);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region マップハンティング ゲーム開始
	/// <summary>
	/// マップハンティングゲーム開始
	/// </summary>
	/// <param name="areaId">Area id.</param>
	/// <param name="gateId">Gate id.</param>
	/// <param name="bossEnemyLevel">Boss enemy level.</param>
	public static void RequestAreaStartMH(long areaId, long gateId, int bossEnemyLevel, long userRoomId) {

		// Starts a map hunting game. On success, the response is handed to CgameStatus for the
		// game to use, item data is updated with false, and _areaResponse is also set.
		UnityEngine.Debug.Log ("RequestAreaStartMH");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					// パラメータをステータスにセット
					CgameStatus.response = response;	
					UpdateItemData(response.updateItemData, false);
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.areaStartMH;
			// Four elements: areaId and gateId (long), bossEnemyLevel (int), and userRoomId
			// (long), matching the send order.
			_prevReqParam = new object[]{areaId, gateId, bossEnemyLevel, userRoomId};
			_mWebManager.RequestAreaStartMH(callback, areaId, gateId, bossEnemyLevel, userRoomId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region マップハンティング ゲーム開始
	/// <summary>
	/// マップハンティングゲーム開始
	/// </summary>
	public static void RequestAreaStartMG(long userRoomId) {
		
		// This variant takes only the room id. Its callback does exactly what RequestAreaStartMH's
		// does, so both leave CgameStatus.response and _areaResponse in the same shape.
		UnityEngine.Debug.Log ("RequestAreaStartMG");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					// パラメータをステータスにセット
					CgameStatus.response = response;	
					UpdateItemData(response.updateItemData, false);
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.areaStartMG;
			_prevReqParam = new object[]{userRoomId};
			_mWebManager.RequestAreaStartMG(callback, userRoomId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region マップハンティングゲーム終了
		/// <summary>
		/// Packs the eighteen result values into one LorvariaWebAreaResult and sends it. The
		/// callback applies reward updates and enemy data only on success.
		/// </summary>
		public static void RequestAreaResultMH(long userPlayId, int finishType, long[] missionId,
		                                       int silverCan, int goldCan, int rainbowCan, int partsCrashCan,
		                                       int bossGoldCan, int bossRainbowCan, int bossPartsCrashCan,
										       int rareGoldCan, int rareRainbowCan, int rarePartsCrashCan,
		                                       int playTime, bool bossFoundFlag,
		                                       List<AchievementData> achievementData,
		                                       long bossEnemyId = 0, int bossEnemyLevel = 1){
			UnityEngine.Debug.Log ("RequestAreaResultMH");
			if (_isEnd == true) {
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
					SetResult (resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.SUCCESS){
						// The bundled update block is skipped when updateData is null, but
						// UpdateEnemyParam still runs on every successful result.
						if(response.updateData != null) {
							UpdateUserData(response.updateData.updateUserStatusData);
							UpdateGodData(response.updateData.addGodData, true);
							UpdateCharaData(response.updateData.updateStudentData, false);
							UpdateItemData(response.updateData.addItemData, true);
							UpdateGiftData(response.updateData.addGiftData, true);
							UpdateOrbData(response.updateData.addOrbData, true);
							UpdateCostumeData(response.updateData.addCostumeData, true);
							UpdateTitleData(response.updateData.addTitleData, true);
						}
						UpdateEnemyParam(response.updateEnemyData);					
					}
					if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
						_areaResponse = response;
					}
			};
			// The result object is built after the callback and before the gate closes. missionId
			// and achievementData are assigned as references to the caller's array and list.
			LorvariaWebAreaResult res = new LorvariaWebAreaResult ();
			res.userPlayId = userPlayId;
			res.finishType = finishType;
			res.missionId = missionId;
			res.silverCan = silverCan;
			res.goldCan = goldCan;
			res.rainbowCan = rainbowCan;
			res.partsCrashCan = partsCrashCan;
			res.bossGoldCan = bossGoldCan;
			res.bossRainbowCan = bossRainbowCan;
			res.bossPartsCrashCan = bossPartsCrashCan;
			res.rareGoldCan = rareGoldCan;
			res.rareRainbowCan = rareRainbowCan;
			res.rarePartsCrashCan = rarePartsCrashCan;
			res.playTime = playTime;
			res.bossFoundFlag = bossFoundFlag;
			res.achievementData = achievementData;
			// When the caller omits them, bossEnemyId is 0 and bossEnemyLevel is 1.
			res.bossEnemyId = bossEnemyId;
			res.bossEnemyLevel = bossEnemyLevel;
			_isEnd = false;
			_prevReq = eRequestType.areaResultMH;
			// The whole result is recorded as a one-element array, not as eighteen separate
			// values.
			_prevReqParam = new object[]{res};
			_mWebManager.RequestAreaResultMH (callback, res);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// This private overload takes a ready-made result object, the same single value the public
	/// overload stores in _prevReqParam[0]. A stored record can therefore be sent again without
	/// rebuilding it. Its callback matches the public one.
	/// </summary>
	private static void RequestAreaResultMH(LorvariaWebAreaResult res) {
		UnityEngine.Debug.Log ("RequestAreaResultMH");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					if(response.updateData != null) {
						UpdateUserData(response.updateData.updateUserStatusData);
						UpdateGodData(response.updateData.addGodData, true);
						UpdateCharaData(response.updateData.updateStudentData, false);
						UpdateItemData(response.updateData.addItemData, true);
						UpdateGiftData(response.updateData.addGiftData, true);
						UpdateOrbData(response.updateData.addOrbData, true);
						UpdateCostumeData(response.updateData.addCostumeData, true);
						UpdateTitleData(response.updateData.addTitleData, true);
					}
					UpdateEnemyParam(response.updateEnemyData);					
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.areaResultMH;
			_prevReqParam = new object[]{res};
			_mWebManager.RequestAreaResultMH (callback, res);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
		}
	#endregion

	#region マップハンティングリザルト
	/// <summary>
	/// Same packing and callback as RequestAreaResultMH, but it records eRequestType.arearesultMG
	/// and calls RequestAreaResultMG on the web manager.
	/// </summary>
	public static void RequestAreaResultMG(long userPlayId, int finishType, long[] missionId,
	                                       int silverCan, int goldCan, int rainbowCan, int partsCrashCan,
	                                       int bossGoldCan, int bossRainbowCan, int bossPartsCrashCan,
	                                       int rareGoldCan, int rareRainbowCan, int rarePartsCrashCan,
	                                       int playTime, bool bossFoundFlag,
	                                       List<AchievementData> achievementData,
	                                       long bossEnemyId = 0, int bossEnemyLevel = 1){
		UnityEngine.Debug.Log ("RequestAreaResultMG");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					if(response.updateData != null) {
						UpdateUserData(response.updateData.updateUserStatusData);
						UpdateGodData(response.updateData.addGodData, true);
						UpdateCharaData(response.updateData.updateStudentData, false);
						UpdateItemData(response.updateData.addItemData, true);
						UpdateGiftData(response.updateData.addGiftData, true);
						UpdateOrbData(response.updateData.addOrbData, true);
						UpdateCostumeData(response.updateData.addCostumeData, true);
						UpdateTitleData(response.updateData.addTitleData, true);
					}
					UpdateEnemyParam(response.updateEnemyData);					
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			LorvariaWebAreaResult res = new LorvariaWebAreaResult ();
			res.userPlayId = userPlayId;
			res.finishType = finishType;
			res.missionId = missionId;
			res.silverCan = silverCan;
			res.goldCan = goldCan;
			res.rainbowCan = rainbowCan;
			res.partsCrashCan = partsCrashCan;
			res.bossGoldCan = bossGoldCan;
			res.bossRainbowCan = bossRainbowCan;
			res.bossPartsCrashCan = bossPartsCrashCan;
			res.rareGoldCan = rareGoldCan;
			res.rareRainbowCan = rareRainbowCan;
			res.rarePartsCrashCan = rarePartsCrashCan;
			res.playTime = playTime;
			res.bossFoundFlag = bossFoundFlag;
			res.achievementData = achievementData;
			res.bossEnemyId = bossEnemyId;
			res.bossEnemyLevel = bossEnemyLevel;
			_isEnd = false;
			// The request kind is spelled arearesultMG, unlike the areaResultMH kind used by the
			// MH result methods.
			_prevReq = eRequestType.arearesultMG;
			_prevReqParam = new object[]{res};
			_mWebManager.RequestAreaResultMG (callback, res);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// Private counterpart taking a prebuilt result object, shaped like the single element stored
	/// in _prevReqParam by the public overload.
	/// </summary>
	private static void RequestAreaResultMG(LorvariaWebAreaResult res) {
		UnityEngine.Debug.Log ("RequestAreaResultMG");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					if(response.updateData != null) {
						UpdateUserData(response.updateData.updateUserStatusData);
						UpdateGodData(response.updateData.addGodData, true);
						UpdateCharaData(response.updateData.updateStudentData, false);
						UpdateItemData(response.updateData.addItemData, true);
						UpdateGiftData(response.updateData.addGiftData, true);
						UpdateOrbData(response.updateData.addOrbData, true);
						UpdateCostumeData(response.updateData.addCostumeData, true);
						UpdateTitleData(response.updateData.addTitleData, true);
					}
					UpdateEnemyParam(response.updateEnemyData);					
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}

			};
			_isEnd = false;
			_prevReq = eRequestType.arearesultMG;
			_prevReqParam = new object[]{res};
			_mWebManager.RequestAreaResultMG (callback, res);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region コンティニュー
		/// <summary>
		/// Asks the server to continue a play. On success, the user status and _continueCount are
		/// taken from the response.
		/// </summary>
		public static void RequestAreaContinueM(long userPlayId){
			UnityEngine.Debug.Log ("RequestAreaContinueM");
			if (_isEnd == true) {
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
					SetResult (resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.SUCCESS){
						UpdateUserData(response.updateUserStatusData);
						// _continueCount is written only on success, so after a failed continue it
						// keeps its previous value.
						_continueCount = response.continueCount;
					}
					if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
						_areaResponse = response;
					}
				};
				_isEnd = false;
				_prevReq = eRequestType.AreaContinueM;
				_prevReqParam = new object[]{userPlayId};
				_mWebManager.RequestAreaContinueM (callback, userPlayId);
			} else {
				UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
			}
		}
	#endregion

	#region  エリアトップへ戻る
		/// <summary>
		/// Returns to the area top. Only SetResult and, on success, _areaResponse are affected.
		/// </summary>
		public static void RequestAreaTop(){
			UnityEngine.Debug.Log ("RequestAreaTop");
			if (_isEnd == true) {
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
					SetResult (resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
						_areaResponse = response;
					}
				};
				_isEnd = false;
				_prevReq = eRequestType.areaTop;
				_prevReqParam = null;
				_mWebManager.RequestAreaTop (callback);
			} else {
				UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
			}
		}
	#endregion


	#region  クリスタル売却
		/// <summary>
		/// Sells the orbs with the given user orb ids. On success, the orb cache is updated from
		/// the response and the user's money is overwritten with the currency total the server
		/// returns.
		/// </summary>
		public static void RequestGodOrbSell(long[] userOrbId){

			UnityEngine.Debug.Log ("RequestGodOrbSell");
			if (_isEnd == true) {
				LorvariaWebManager.RequestGodDelegate callback = (GodResponse response, LorvariaWebResultCodeType resultCode) => {
					SetResult (resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.SUCCESS){
						UpdateOrbData(response.orbData, true);
						// The user data object is changed in place rather than passed through
						// UpdateUserData; only its money field is set.
						CuserData data = CuserStatus.GetUserData();
						// The server value is cast to uint, so it keeps its meaning only within 0
						// to uint.MaxValue; for example, 1500 stays 1500.
						data.money = (uint)response.ingameCurrency;
					}
					if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
						_godResponse = response;
					}
				};
				_isEnd = false;
				_prevReq = eRequestType.godOrbSell;
				_prevReqParam = new object[]{userOrbId};
				_mWebManager.RequestGodOrbSell (callback, userOrbId);
			} else {
				UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
			}
		}
	#endregion


	#region オプション情報取得
	/// <summary>
	/// Reads option settings from the server and copies all nine of them into CmenuStatus.option on
	/// success, before storing _optionResponse.
	/// </summary>
	public static void RequestOptionInfo() {
		UnityEngine.Debug.Log ("RequestOptionInfo");
		if (_isEnd == true) {
			LorvariaWebManager.RequestOptionDelegate callback = (OptionResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					// Field names differ between the two sides: areaPushFlag goes to pushLimited,
					// eventPushFlag to pushSchedule, notificationPushFlag to pushInfo, and the
					// timer fields to the reject fields.
					CmenuStatus.option.vibration = response.optionData.vibrationFlag;
					CmenuStatus.option.pushAp = response.optionData.apPushFlag;
					CmenuStatus.option.pushBp = response.optionData.bpPushFlag;
					CmenuStatus.option.pushLimited = response.optionData.areaPushFlag;
					CmenuStatus.option.pushSchedule = response.optionData.eventPushFlag;
					CmenuStatus.option.pushInfo = response.optionData.notificationPushFlag;
					CmenuStatus.option.rejectTimeEnable = response.optionData.timerEnableFlag;
					CmenuStatus.option.rejectStart = response.optionData.timerStartTime;
					CmenuStatus.option.rejectEnd = response.optionData.timerEndTime;
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_optionResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.optionInfo;
			_prevReqParam = null;
			_mWebManager.RequestOptionInfo (callback);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region オプション設定
	/// <summary>
	/// Sends nine option values. The local option state is then copied from the server's response
	/// rather than from these arguments, so it matches what the server returned.
	/// </summary>
	public static void RequestSetOption(bool vibrationFlag, bool apPushFlag, bool bpPushFlag, bool areaPushFlag
	                                  , bool eventPushFlag, bool notificationPushFlag, bool timerEnableFlag
	                                  , int[] timerStartTime, int[] timerEndTime) {
		UnityEngine.Debug.Log ("RequestSetOption");
		if (_isEnd == true) {
			LorvariaWebManager.RequestOptionDelegate callback = (OptionResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					CmenuStatus.option.vibration = response.optionData.vibrationFlag;
					CmenuStatus.option.pushAp = response.optionData.apPushFlag;
					CmenuStatus.option.pushBp = response.optionData.bpPushFlag;
					CmenuStatus.option.pushLimited = response.optionData.areaPushFlag;
					CmenuStatus.option.pushSchedule = response.optionData.eventPushFlag;
					CmenuStatus.option.pushInfo = response.optionData.notificationPushFlag;
					CmenuStatus.option.rejectTimeEnable = response.optionData.timerEnableFlag;
					CmenuStatus.option.rejectStart = response.optionData.timerStartTime;
					CmenuStatus.option.rejectEnd = response.optionData.timerEndTime;
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_optionResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.setOption;
			// Nine elements in the same order as the send arguments. The two timer arrays are
			// stored by reference.
			_prevReqParam = new object[]{vibrationFlag, apPushFlag, bpPushFlag, areaPushFlag, eventPushFlag,
				notificationPushFlag, timerEnableFlag, timerStartTime, timerEndTime};
			_mWebManager.RequestSetOption (callback, vibrationFlag, apPushFlag, bpPushFlag, areaPushFlag
	                                  , eventPushFlag, notificationPushFlag, timerEnableFlag
	                                  , timerStartTime, timerEndTime);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region 他プレイヤーのデッキ情報取得
	/// <summary>
	/// Fetches the deck data of the players in a room. Unlike RequestRoomJoin, it does not rebuild
	/// the local deck; it only replaces _roomResponse on success.
	/// </summary>
	public static void RequestRoomDeck(long userRoomId) {
		UnityEngine.Debug.Log ("RequestRoomDeck");
		if (_isEnd == true) {
			LorvariaWebManager.RequestRoomDelegate callback = (RoomResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_roomResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.roomDeck;
			_prevReqParam = new object[]{userRoomId};
			_mWebManager.RequestRoomDeck (callback, userRoomId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region 挑戦可能エリア
	/// <summary>
	/// Sends an array of area ids and, on success, stores the answer in _areaResponse. The array is
	/// recorded by reference.
	/// </summary>
	public static void RequestAreaPossible(long[] areaId) {
		UnityEngine.Debug.Log ("RequestAreaPossible");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.areaPossible;
			_prevReqParam = new object[]{areaId};
			_mWebManager.RequestAreaPossible (callback, areaId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region テロップ
	/// <summary>
	/// Requests the ticker (telop) list for an update type and version. On success, both the telop
	/// data and the version the server returns go into CmenuStatus.
	/// </summary>
	public static void RequestHomeTelopList(int updateType, int version) {
		UnityEngine.Debug.Log ("RequestHomeTelopList");
		if (_isEnd == true) {
			LorvariaWebManager.RequestHomeDelegate callback = (HomeResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_homeResponse = response;
				}
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					// Runs after _homeResponse is set in the same callback. The stored version
					// comes from the response, not from the version argument.
					CmenuStatus.telopData = response.telopData;
					CmenuStatus.telopVersion = response.version;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.homeTelopList;
			_prevReqParam = new object[]{updateType, version};
			_mWebManager.RequestHomeTelopList (callback, updateType, version);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}		
	}
	#endregion

	#region 図鑑お気に入り
	/// <summary>
	/// Sets or clears the favorite flag on a god in the collection. On success, the god box entry,
	/// user status and item data are updated from the response, items with false.
	/// </summary>
	public static void RequestGodFavorite(long userGodId, bool flg) {
		UnityEngine.Debug.Log ("RequestGodFavorite");
		if (_isEnd == true) {
			LorvariaWebManager.RequestGodDelegate callback = (GodResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					UpdateGodBoxParam(response.updateGodData);
					UpdateUserData(response.updateUserStatusData);
					UpdateItemData(response.updateItemData, false);
				}
				
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_godResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.godFavorite;
			_prevReqParam = new object[]{userGodId, flg};
			_mWebManager.RequestGodFavorite (callback, userGodId, flg);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region マップハンティング中断  中断した状態でqpが足りないときは再開不能
	/// <summary>
	///  マップハンティング中断  中断した状態でqpが足りないときは再開不能
	/// </summary>
	/// <param name="userPlayId">User play id.</param>
	public static void RequestAreaRestartS(long userPlayId) {
		// Restores a suspended map hunting play. _resume reports the outcome: false while waiting
		// and after failure, true after success.
		UnityEngine.Debug.Log ("RequestAreaRestartS");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				// The failure branch sets _resume false again, even though it was already cleared
				// before sending.
				if (resultCode != LorvariaWebResultCodeType.SUCCESS) {
					_resume=false;
				} else {
					// On success, the response is also handed to CgameStatus, as when a game
					// starts.
					_resume=true;
					// パラメータをステータスにセット
					CgameStatus.response = response;					
				}
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
			};
			_isEnd = false;
			// Cleared before the send, so code polling _resume during the request sees false until
			// a successful response arrives.
			_resume = false;
			_prevReq = eRequestType.areaRestartS;
			_prevReqParam = new object[]{userPlayId};
			_mWebManager.RequestAreaRestartS (callback, userPlayId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region マップハンティング中断  中断した状態でqpが足りないときは再開不能
	/// <summary>
	///  マップハンティング中断  中断した状態でqpが足りないときは再開不能
	/// </summary>
	/// <param name="userPlayId">User play id.</param>
	public static void RequestAreaRestartM(long userPlayId) {
		// Same flow as RequestAreaRestartS, except that _areaResponse is written before _resume.
		// Both writes happen in the same callback.
		UnityEngine.Debug.Log ("RequestAreaRestartM");
		if (_isEnd == true) {
			LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_areaResponse = response;
				}
				if (resultCode != LorvariaWebResultCodeType.SUCCESS) {
					_resume=false;
				} else {
					_resume=true;
					// パラメータをステータスにセット
					CgameStatus.response = response;					
				}
			};
			_isEnd = false;
			// As in the S variant, _resume is false for the whole time the request is pending.
			_resume = false;
			_prevReq = eRequestType.areaRestartM;
			_prevReqParam = new object[]{userPlayId};
			_mWebManager.RequestAreaRestartM (callback, userPlayId);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region 背景リスト
	/// <summary>
	/// Fetches the home background list. On success, the list is stored in CmenuStatus.bgData after
	/// _homeResponse is set.
	/// </summary>
	public static void RequestHomeBgList() {
		UnityEngine.Debug.Log ("RequestHomeBgList");
		if (_isEnd == true) {
			LorvariaWebManager.RequestHomeDelegate callback = (HomeResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_homeResponse = response;
				}
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					CmenuStatus.bgData = response.bgData;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.homeBgList;
			_prevReqParam = null;
			_mWebManager.RequestHomeBgList (callback);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion
	
	#region 背景リスト(NoSession用)
	/// <summary>
	/// Has the same callback as RequestHomeBgList; only the recorded request kind and the web
	/// manager method differ. Either one fills CmenuStatus.bgData.
	/// </summary>
	public static void RequestHomeBgListNoSession() {
		UnityEngine.Debug.Log ("RequestHomeBgListNoSession");
		if (_isEnd == true) {
			LorvariaWebManager.RequestHomeDelegate callback = (HomeResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_homeResponse = response;
				}
				if(resultCode == LorvariaWebResultCodeType.SUCCESS){
					CmenuStatus.bgData = response.bgData;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.homeBgListNoSession;
			_prevReqParam = null;
			_mWebManager.RequestHomeBgListNoSession (callback);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion
	
	#region 図鑑TOP
	/// <summary>
	/// Fetches the collection top data and stores it in _godResponse on success. No local cache is
	/// updated.
	/// </summary>
	public static void RequestGodCompTop() {
		UnityEngine.Debug.Log ("RequestGodCompTop");
		if (_isEnd == true) {
			LorvariaWebManager.RequestGodDelegate callback = (GodResponse response, LorvariaWebResultCodeType resultCode) => {
				SetResult (resultCode, response.error);
				if (resultCode == LorvariaWebResultCodeType.SUCCESS) {
					_godResponse = response;
				}
			};
			_isEnd = false;
			_prevReq = eRequestType.godCompTop;
			_prevReqParam = null;
			_mWebManager.RequestGodCompTop (callback);
		} else {
			UnityEngine.Debug.LogError ("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion
}
