/*
 * Sends server requests one at a time through the shared _mWebManager and keeps each reply in a
 * static response field of its kind, for callers to read later. Each guarded method first checks
 * _isEnd. It then builds a completion callback that reports the result through SetResult and keeps
 * the response only on Success. Next it clears _isEnd, records the request kind and arguments in
 * _prevReq and _prevReqParam, and passes the callback to the web manager. A call made while _isEnd
 * is false is dropped with an error log, not queued. The guarded methods from RequestInitialize
 * onward also detect a reply that arrives before the send call returns, and flag it in _sameFrame;
 * RequestDebugLog is the one sender that skips the guard.
 */
using UnityEngine;
using elrinex.response;

public partial class Cserver : UnityEngine.MonoBehaviour
{
	//-----------------------------------------------.
	// 追加リクエスト.
	//-----------------------------------------------.

	/// <summary>
	/// プレイヤーマルチメッセージ設定
	/// </summary>
	public static void RequestSetPlayerMultiMessage(string multiMessage) {

		Debug.Log("RequestSetPlayerMultiMessage");
		// _isEnd is the busy flag, and true means no request is outstanding. It must be true on
		// entry, or the call falls to the else branch and nothing is sent.
		if (_isEnd) {
			// The callback runs when the web manager finishes. SetResult always gets the code and
			// the server error first, and only a Success reply changes cached state.
			LorvariaWebManager.RequestPlayerDelegate req = (PlayerResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					// On Success the embedded user status is applied first, and then the whole
					// response is cached in _playerResponse. On any other code neither happens,
					// and the earlier _playerResponse stays.
					UpdateUserData(response.updateUserStatusData);
				}
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_playerResponse = response;
				}
			};

			// Busy is set before the send, so a repeated or nested request made while this one is
			// pending is rejected by the guard above.
			_isEnd = false;
			// _prevReq and _prevReqParam record the request kind and its arguments. The object
			// array follows this method's parameter order, which here is the single message
			// string.
			_prevReq = eRequestType.setPlayerMultiMessage;
			_prevReqParam = new object[]{multiMessage};
			_mWebManager.RequestSetPlayerMultiMessage(req,multiMessage);
		} else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
    }

    #region ショップ.
    /// <summary>
	/// ショップバナー一覧取得
    /// </summary>
    public static void RequestShopBannerList() {

		Debug.Log("RequestShopBannerList");
		if (_isEnd) {
			LorvariaWebManager.RequestShopDelegate req = (ShopResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					// A reply that is not Success leaves _shopResponse untouched, so the field can
					// still hold an earlier banner list after a failed call.
					SetResult(resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.Success) {
						_shopResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.shopBannerList;
			// With no arguments, _prevReqParam is set to null rather than to an empty array, so
			// anything that reads it must handle null.
			_prevReqParam = null;
			
			_mWebManager.RequestShopBannerList(req);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 課金商品一覧取得
    /// </summary>
    public static void RequestPurchaseList() {

		Debug.Log("RequestPurchaseList");
		if (_isEnd) {
			LorvariaWebManager.RequestPurchaseDelegate req = (PurchaseResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.Success) {
						// _purchaseResponse is also written by the purchase and history requests,
						// so the product list lasts only until one of those succeeds.
						_purchaseResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.purchaseList;
			_prevReqParam = null;

			_mWebManager.RequestPurchaseList(req);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 課金処理 Android
    /// </summary>
	/// <param name="purchaseId">課金ID</param>
    public static void RequestPurchaseAndroid(string jsonText, string signature, long purchaseId = 0) {

		Debug.Log("RequestPurchaseList");
		if (_isEnd) {
			LorvariaWebManager.RequestPurchaseDelegate req = (PurchaseResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					// A Success reply applies updateUserStatusData before it replaces
					// _purchaseResponse, the same order the iOS path uses.
					if (resultCode == LorvariaWebResultCodeType.Success) {
						UpdateUserData(response.updateUserStatusData);
					}
					if (resultCode == LorvariaWebResultCodeType.Success) {
						_purchaseResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.purchaseAndroid;
			// When the caller omits purchaseId, the default 0 is what gets both recorded and sent.
			_prevReqParam = new object[] { jsonText, signature, purchaseId };

			_mWebManager.RequestPurchaseAndroid(req,jsonText, signature, purchaseId);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 課金処理 iOS
    /// </summary>
	/// <param name="purchaseId">課金ID</param>
    public static void RequestPurchaseIOS(string receipt, string transactionId, long purchaseId = 0) {

		Debug.Log("RequestPurchaseIOS");
		if (_isEnd) {
			LorvariaWebManager.RequestPurchaseDelegate req = (PurchaseResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.Success) {
						UpdateUserData(response.updateUserStatusData);
					}
					if (resultCode == LorvariaWebResultCodeType.Success) {
						_purchaseResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.purchaseIOS;
			// receipt and transactionId are recorded in the same order in which they are passed to
			// the web manager.
			_prevReqParam = new object[] { receipt, transactionId, purchaseId };

			_mWebManager.RequestPurchaseIOS(req, receipt, transactionId, purchaseId);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	#endregion

	#region アウトゲーム.

	/// <summary>
	/// 出勤可能生徒一覧取得
	/// </summary>
	/// <param name="type">絞込条件</param>
	public static void RequestWorkList( int type ) {

		Debug.Log("RequestWorkList");
		if( _isEnd ) {
			LorvariaWebManager.RequestWorkDelegate req = (WorkResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					// type, the filter condition, is passed through unchanged. All four work
					// requests share _workResponse, so the latest one that succeeds wins.
					SetResult(resultCode, response.error);
					if( resultCode == LorvariaWebResultCodeType.Success ) {
						_workResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.workList;
			_prevReqParam = new object[] { type };
			_mWebManager.RequestWorkList(req, type);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 生徒を出勤させる.
	/// </summary>
	/// <param name="workId">出勤アイテムID</param>
	/// <param name="type">絞込条件</param>
	public static void RequestWorkStart( long workId, int type ) {
		
		Debug.Log("RequestWorkStart");
		if( _isEnd ) {
			LorvariaWebManager.RequestWorkDelegate req = (WorkResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if( resultCode == LorvariaWebResultCodeType.Success ) {
						_workResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.workStart;
			_prevReqParam = new object[] { workId,type };
			
			_mWebManager.RequestWorkStart(req, workId, type);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 出勤から帰還した生徒に対する報酬を受け取る.
	/// </summary>
	/// <param name="workId">出勤アイテムID</param>
	/// <param name="type">絞込条件</param>
	public static void RequestWorkReceive( long workId, int type ) {
		
		Debug.Log("RequestWorkReceive");
		if( _isEnd ) {
			LorvariaWebManager.RequestWorkDelegate req = (WorkResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if( resultCode == LorvariaWebResultCodeType.Success ) {
						_workResponse = response;
						// Receiving rewards also refreshes student data from updateStudentData,
						// after _workResponse is cached. The false argument is passed as it
						// stands.
						UpdateCharaData(response.updateStudentData, false);
					}
				};

			_isEnd = false;

			// The single id is wrapped in a one-element array so that the array endpoint is used.
			// For workId 42 the recorded params are { long[]{42}, type }, the same shape the array
			// overload records.
			long[] arr = { workId };


			_prevReq = eRequestType.workReceive;
			_prevReqParam = new object[] { arr,type };
			
			_mWebManager.RequestWorkReceive(req, arr, type);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}
	/// <summary>
	/// Receives rewards for several work items in one request. Apart from taking the array
	/// directly, it records the request and handles the reply the same way as the single-id
	/// overload.
	/// </summary>
	public static void RequestWorkReceive(long[] workId, int type) {
		
		Debug.Log("RequestWorkReceive");
		if( _isEnd ) {
			LorvariaWebManager.RequestWorkDelegate req = (WorkResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if( resultCode == LorvariaWebResultCodeType.Success ) {
						_workResponse = response;
						UpdateCharaData(response.updateStudentData, false);
					}
				};

			_isEnd = false;

			_prevReq = eRequestType.workReceive;
			_prevReqParam = new object[] { workId,type };
			
			_mWebManager.RequestWorkReceive(req, workId, type);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// ガチャ回せるかチェック
	/// </summary>
	public static void RequestGachaReset( long gachaId ) {

		Debug.Log("RequestGachaReset");
		if( _isEnd ) {
			LorvariaWebManager.RequestGachaDelegate req = (GachaResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if( resultCode == LorvariaWebResultCodeType.Success ) {
						// Only _gachaResponse is cached here, and gachaId is recorded as a boxed
						// long in _prevReqParam.
						_gachaResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.gachaReset;
			_prevReqParam = new object[] { gachaId };

			_mWebManager.RequestGachaReset(req, gachaId);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region バトルフィールド.

	/// <summary>
	/// エリア指定先取得
	/// </summary>
	public static void RequestAreaSchedule() {

		Debug.Log("RequestAreaSchedule");
		if (_isEnd) {
			LorvariaWebManager.RequestAreaDelegate req = (AreaResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.Success) {
						// On failure _areaResponse keeps whatever schedule it held before.
						_areaResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.areaSchedule;
			_prevReqParam = null;
			_mWebManager.RequestAreaSchedule(req);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region 課金履歴.

	/// <summary>
	/// 課金機能_課金履歴取得
    /// </summary>
    public static void RequestPurchaseHistoryList() {

		Debug.Log("RequestPurchaseHistoryList");
		if (_isEnd) {
			LorvariaWebManager.RequestPurchaseDelegate req = (PurchaseResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.Success) {
						// This writes the same _purchaseResponse as the product list and purchase
						// calls, so a history fetch replaces a product list fetched earlier.
						_purchaseResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.purchaseHistoryList;
			_prevReqParam = null;

			_mWebManager.RequestPurchaseHistoryList(req);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	#endregion

	#region リアクション.

	/// <summary>
	/// リアクション回数更新
	/// </summary>
	/// <param name="studentId">生徒ID</param>
	/// <param name="reactionTimes">リアクション回数</param>
	public static void RequestStudentReactionTimes(long studentId, int reactionTimes) {

		Debug.Log("RequestStudentReactionTimes");
		if (_isEnd) {
			LorvariaWebManager.RequestStudentDelegate req = (StudentResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					// The reply and result code are ignored. The callback marks completion and
					// forces _isSuccess to true directly, without SetResult, so a failed update is
					// never reported as an error and nothing is cached.
					_isEnd = true;
					_isSuccess = true;
				};

			_isEnd = false;
			_prevReq = eRequestType.StudentReactionTimes;
			// studentId and reactionTimes are recorded as a boxed long and a boxed int, in
			// parameter order.
			_prevReqParam = new object[] { studentId, reactionTimes };
			_mWebManager.RequestStudentReactionTimes(req, studentId, reactionTimes);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region 部屋.
	/// <summary>
	/// 家具設置情報・生徒スロット情報取得
	/// </summary>
	public static void RequestRoomTop() {

		Debug.Log("RequestRoomTop");
		if (_isEnd) {
			LorvariaWebManager.RequestRoomDelegate req = (RoomResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					if (resultCode == LorvariaWebResultCodeType.Success) {
						// Only a Success reply replaces _roomResponse.
						_roomResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.roomTop;
			_prevReqParam = null;

			_mWebManager.RequestRoomTop(req);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}
	#endregion

	#region 通常関係.

	/// <summary>
	/// サーバーメンテナンスメッセージ取得
	/// </summary>
	public static void RequestGetMaintenanceMessage() {

		Debug.Log("RequestGetMaintenanceMessage");
		if (_isEnd) {
			LorvariaWebManager.RequestGetMasterDataDelegate req = (MasterDataResponse response,
				LorvariaWebResultCodeType resultCode)
				=> {
					SetResult(resultCode, response.error);
					// On Fail, SetResult has already run, and then _isSuccess is forced to true,
					// so a failure counts as success here. The response is not cached, so
					// _masterDataResponse keeps what it held before.
					if (resultCode == LorvariaWebResultCodeType.Fail) {
						//MasterData取得エラー

						//メンテ中なのでMasterData取得できないのは正常処理
						_isSuccess = true;
					}
					else if(resultCode == LorvariaWebResultCodeType.Success) {
						// Success also sets _isSuccess explicitly. Any other result code leaves
						// whatever SetResult decided.
						_isSuccess = true;
						_masterDataResponse = response;
					}
				};

			_isEnd = false;
			_prevReq = eRequestType.getMaintenanceMessage;
			_prevReqParam = null;
			_mWebManager.RequestGetMaintenanceMessage(req);
		}
		else {
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 初期起動情報取得
	/// </summary>
	public static void RequestInitialize() {

		Debug.Log("RequestInitialize");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
				}
			};

			_isEnd = false;
			// end captures _isEnd right after it was cleared, so it is always false here. It
			// serves as the baseline for detecting a reply that arrives inside the send call.
			var end = _isEnd;

			_prevReq = eRequestType.initialize;
			_prevReqParam = null;
			_mWebManager.RequestInitialize(req);

			// If _isEnd differs from end after the send, completion was signalled before the send
			// call returned. _sameFrame records that, and _isEnd is put back to false, so the
			// request still reads as in flight.
			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				// Otherwise the reply is still pending, and _sameFrame is cleared so that a flag
				// from an earlier request is not carried over.
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// プレイヤーID取得
	/// </summary>
	public static void RequestPublicUserId() {

		Debug.Log("RequestPublicUserId");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					// Every auth-type request in this group writes the same _authResponse, so only
					// the latest successful reply is kept.
					_authResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.publicUserId;
			_prevReqParam = null;
			_mWebManager.RequestPublicUserId(req);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 機種変更情報更新
	/// </summary>
	public static void RequestUpdateDeviceChangePassword(string pass) {

		Debug.Log("RequestUpdateDeviceChangePassword");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.updateDeviceChangePassword;
			_prevReqParam = new object[]{pass};
			// The string is recorded in _prevReqParam and sent exactly as passed, with no check
			// for null or empty.
			_mWebManager.RequestUpdateDeviceChangePassword(req,pass);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 機種変更可能かチェック
	/// </summary>
	public static void RequestConfirmDeviceChange(string publicUserId, string deviceChangePassword) {

		Debug.Log("RequestConfirmDeviceChange");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.confirmDeviceChange;
			_prevReqParam = new object[] {publicUserId, deviceChangePassword};
			// publicUserId and deviceChangePassword are recorded and sent in the same order. The
			// execute request below records the same layout.
			_mWebManager.RequestConfirmDeviceChange(req,publicUserId,deviceChangePassword);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 機種変更実行
	/// </summary>
	public static void RequestExecuteDeviceChange(string publicUserId, string deviceChangePassword) {

		Debug.Log("RequestExecuteDeviceChange");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.executeDeviceChange;
			_prevReqParam = new object[] { publicUserId, deviceChangePassword };
			_mWebManager.RequestExecuteDeviceChange(req,publicUserId,deviceChangePassword);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// Simple Notification Service登録処理
	/// </summary>
	public static void RequestSnsRegister(string endPointArn) {

		Debug.Log("RequestSnsRegister");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.snsRegister;
			_prevReqParam = new object[] {endPointArn};
			// endPointArn is forwarded as given and kept as the only recorded argument.
			_mWebManager.RequestSnsRegister(req,endPointArn);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// 起動バージョンチェック
	/// </summary>
	public static void RequestCheckVersion() {

		Debug.Log("RequestCheckVersion");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.checkVersion;
			_prevReqParam = null;
			// A fixed string literal is passed as the second argument. It is not recorded, so
			// _prevReqParam stays null even though an argument is sent.
			_mWebManager.RequestCheckVersion(req, "1.0.14");

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// メンテナンス終了チェック
	/// </summary>
	public static void RequestMaintenanceEndCheck() {

		Debug.Log("RequestMaintenanceEndCheck");
		if(_isEnd)
		{
			LorvariaWebManager.RequestAuthDelegate req = (AuthResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				// Success clears _maintenance and Fail sets it. Any other result code leaves
				// _maintenance as it was.
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_authResponse = response;
					//メンテ終了
					_maintenance = false;
				}
				else if(resultCode == LorvariaWebResultCodeType.Fail)
				{
					//メンテ中
					_maintenance = true;
					//uuidが異なる時のエラーなのでログ処理挟みます
					if(response.error.code == LorvariaHttp.DORLATRA_ERROR_DECRYOTION_UUID)
					{
						// Only a Fail that carries this exact error code triggers the extra log
						// request. That request is sent from inside this callback and does not go
						// through the busy guard.
						RequestDebugLog();
					}
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.maintenanceEndCheck;
			_prevReqParam = null;
			_mWebManager.RequestMaintenanceEndCheck(req);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}
	
	/// <summary>
	/// ログを吐いてもらう
	/// </summary>
	public static void RequestDebugLog(){

		Debug.Log("RequestDebugLog");
		// userID stays 0 when GetUserData returns null, and that 0 is what the log request
		// carries.
		long userID = 0;
		CuserData userData = CuserStatus.GetUserData();
		if( null != userData)
			userID = userData.userID;

		// A null callback is passed, so no reply is processed. The call leaves _isEnd, _prevReq
		// and _prevReqParam untouched, so it neither blocks nor overwrites the record of the
		// request that triggered it.
		_mWebManager.RequestDebugLog(null, userID,"ERROR_DECRYOTION_UUID");
	}
	#endregion

	#region イベント.

	/// <summary>
	/// イベント一覧取得
	/// </summary>
	public static void RequestEventList() {

		Debug.Log("RequestEventList");
		if(_isEnd)
		{
			LorvariaWebManager.RequestEventDelegate req = (EventResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					// All event requests share _eventResponse, so list, detail, reward, ranking
					// and user-detail replies overwrite one another.
					_eventResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.eventList;
			_prevReqParam = null;
			_mWebManager.RequestEventList(req);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// イベント共通情報取得
	/// </summary>
	public static void RequestEventDetail(long eventID) {

		Debug.Log("RequestEventDetail");
		if(_isEnd)
		{
			LorvariaWebManager.RequestEventDelegate req = (EventResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_eventResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.eventDetail;
			// eventID is recorded as a boxed long, so a reader of _prevReqParam must unbox it as
			// long, not int.
			_prevReqParam = new object[] { eventID };
			_mWebManager.RequestEventDetail(req,eventID);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// イベント報酬一覧取得
	/// </summary>
	public static void RequestEventRewardList(long eventId, int rewardGroupType, int index) {

		Debug.Log("RequestEventRewardList");
		if(_isEnd)
		{
			LorvariaWebManager.RequestEventDelegate req = (EventResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_eventResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.eventRewardList;
			_prevReqParam = new object[] { eventId, rewardGroupType, index };
			// eventId, rewardGroupType and index are forwarded unchanged, in the same order in
			// which they are recorded.
			_mWebManager.RequestEventRewardList(req,eventId,rewardGroupType,index);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// イベント参加ユーザー一覧取得
	/// </summary>
	public static void RequestEventRankingList(long eventId, int offset, int count) {

		Debug.Log("RequestEventRankingList");
		if(_isEnd)
		{
			LorvariaWebManager.RequestEventDelegate req = (EventResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_eventResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.eventRankingList;
			_prevReqParam = new object[] { eventId, offset, count };
			// offset and count are forwarded as given, with no range check.
			_mWebManager.RequestEventRankingList(req,eventId,offset,count);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// マスターデータチェック
	/// </summary>
	public static void RequestCheckMasterData() {

		Debug.Log("RequestCheckMasterData");
		if(_isEnd)
		{
			LorvariaWebManager.RequestHomeDelegate req = (HomeResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					// This request uses the home response type and caches into _homeResponse, not
					// _masterDataResponse.
					_homeResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.checkMasterData;
			_prevReqParam = null;
			_mWebManager.RequestCheckMasterData(req);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// イベントユーザ詳細情報取得
	/// </summary>
	public static void RequestEventUserDetail(long eventId, long userId) {

		Debug.Log("RequestEventUserDetail");
		if(_isEnd)
		{
			LorvariaWebManager.RequestEventDelegate req = (EventResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					_eventResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.eventUserDetail;
			_prevReqParam = new object[] { eventId, userId };
			// Both ids are longs and are recorded in parameter order, event first and user second.
			_mWebManager.RequestEventUserDetail(req,eventId,userId);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	/// <summary>
	/// バトルアイテム一覧取得
	/// </summary>
	public static void RequestBattleItemList() {

		Debug.Log("RequestBattleItemList");
		if(_isEnd)
		{
			LorvariaWebManager.RequestItemDelegate req = (ItemResponse response, 
				LorvariaWebResultCodeType resultCode) =>
			{
				SetResult(resultCode, response.error);
				if(resultCode == LorvariaWebResultCodeType.Success)
				{
					// Only a Success reply replaces _itemResponse, so on failure the earlier item
					// list remains available.
					_itemResponse = response;
				}
			};

			_isEnd = false;
			var end = _isEnd;

			_prevReq = eRequestType.battleItemList;
			_prevReqParam = null;
			_mWebManager.RequestBattleItemList(req);

			if(end != _isEnd)
			{
				_sameFrame = true;
				_isEnd = false;
			}
			else
			{
				_sameFrame = false;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("通信中のためリクエストをキャンセルしました");
		}
	}

	#endregion

}
