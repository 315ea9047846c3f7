/*
 * Sends game-server, master-data and DorlatraAuth calls through one persistent MonoBehaviour and
 * turns each reply into a typed callback. Request methods build a payload stamped with RequestKey,
 * SessionKey and often MasterVersion, store the caller's delegate in a static slot for that
 * response family, and send it through RequestURL, RequestURL_NoCheck or RequestURL_MasterData on
 * the shared LorvariaWebRequest. The OnDone handler of that request object only parks the result;
 * Update consumes it later, either releasing a request held back behind a master index check or
 * handing the result to Response or ResponseMaster. Response picks the JSON type by URL path,
 * refreshes the session key and advances RequestKey, while ResponseMaster installs host URLs and
 * renames master JSON before parsing. DorlatraAuth calls bypass this loop and end in
 * DorlatraAuthResponse, which turns the library's status codes into game error JSON for
 * mOnAuthDone.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using elrinex.response;
using elrinex.response.common;
using Dorlatra;

/// <summary>
/// Singleton that survives scene loads; nearly all of its state is static, so the static fields
/// outlive any one component and are shared by whichever instance is registered in mInstance.
/// </summary>
public class LorvariaWebManager : MonoBehaviour
{
	//==============================================================
    //  Variable
    //==============================================================
    private static LorvariaWebManager	mInstance = null;			//!< インスタンス
    /// <summary>
    /// Static, so it is shared by every component and created once in Awake; its OnDone is the only
    /// path by which network results reach this class, through mWebResult and mWaitResponse.
    /// </summary>
    private static LorvariaWebRequest	mWebRequest;				//!< Web接続用クラス
    /// <summary>
    /// Raised by OnDone and lowered by Update once the result has been dispatched; while it stays
    /// true, Update processes mWebResult again on each call, which the index-check branch relies on
    /// to dispatch on the following frame.
    /// </summary>
    private static bool				mWaitResponse = false;		//!< Web接続結果フラグ
    /// <summary>
    /// Holds only the latest finished result; Update may rewrite its mMessage, mResultCode and mUrl
    /// before the result reaches a parser.
    /// </summary>
    private static LorvariaWebResult		mWebResult;					//!< Web結果

    /// <summary>
    /// Decimal string of an int: drawn at random in Awake, copied into each game-server payload
    /// built here, and moved on by one after each Response dispatch, wrapping from int.MaxValue to
    /// 0.
    /// </summary>
    private static string			mRequestKey  = string.Empty;//!< リクエストキー
    /// <summary>
    /// Replaced by login replies, new-session replies, any common block carrying a non-empty
    /// sessionKey, and the DorlatraAuth Initialize and ExecuteDeviceChange callbacks; copied into
    /// most payloads.
    /// </summary>
    private static string			mSessionKey  = string.Empty;//!< サーバーへと送られるセッション用キー
    /// <summary>
    /// Only read here, to fill the masterVersion field of payloads; callers set it through
    /// MasterVersion.
    /// </summary>
    private static int				mMasterVersion;             //!< マスターデータバージョン

    /// <summary>
    /// Recorded from master fetches whose IndexData name is empty and handed to mWebRequest with
    /// every RequestURL index check; a 304 reply to that check is what lets a held request go out.
    /// </summary>
    private static string			mLastModified;              //!< Lastモディファイ

    /// <summary>
    /// Non-null while a master-data fetch is pending: Update then sends the reply to ResponseMaster
    /// instead of Response, and ResponseMaster sets it back to null before calling the delegate.
    /// </summary>
    private IndexData               mIndexData;                 //!< 総合IndexData
    /// <summary>
    /// The caller's real request held back by RequestURL while the master index is checked; if the
    /// check does not answer 304, this URL is written into mWebResult.mUrl so Response routes the
    /// failure to the caller's delegate.
    /// </summary>
    private string					mWaitUrl;					//!< Url
    /// <summary>
    /// Payload for mWaitUrl, serialized only when the held request is finally sent by
    /// RequestURL_NoCheck.
    /// </summary>
    private object					mWaitObject;				//!< Json送信オブジェクト
    /// <summary>
    /// Raised by RequestURL and lowered once Update has judged the index reply; RequestURL_NoCheck,
    /// RequestURL_MasterData and RequestDummy also lower it.
    /// </summary>
    private bool					mWaitRequest = false;		//!< Request送信フラグ

	/// <summary>
	/// URL of the host lookup started by RequestGetHostUrl; ResponseMaster compares each reply URL
	/// against it to know when to install host URLs, then empties it.
	/// </summary>
	private string					mMasterUrl;					//!< MasterData Url取得用URL

	/// <summary>
	/// True while a DorlatraAuth call is outstanding, which makes Progress report
	/// mDorlatraProgress; lowered at the end of DorlatraAuthResponse.
	/// </summary>
	private static bool				mDorlatraAuth = false;			//!< DorlatraAuth フラグ
	/// <summary>
	/// Takes only 0 or 1 in this class: set to 1 on entering DorlatraAuthResponse and back to 0 as
	/// it leaves.
	/// </summary>
	private static float			mDorlatraProgress = 0.0f;		//!< DorlatraAuth進捗
	/// <summary>
	/// Records which DorlatraAuth API the last Request method started; convertErrorCode reads it to
	/// pick API-specific error codes.
	/// </summary>
	private static eLorvariaManagerDorlatraAPI mDorlatraApi;				//!< 利用しているAPI

    /// <summary>
    /// While set, DorlatraAuthResponse reports most Initialize failures as Success, keeping Fail
    /// only for the C0000-18 game-server message and the U9002 status.
    /// </summary>
    private bool                    mMaintenanceEndCheck = false;    //!< メンテ終了後の接続確認用フラグ

    //!< 通信完了時のコールバック
    private static RequestLoginDelegate			mOnLoginDone;
    /// <summary>
    /// Each slot holds one delegate per response family; a new request in that family overwrites
    /// it, and the shown code never clears a slot after use, so the delegate stays until the next
    /// request of that family replaces it.
    /// </summary>
    private static RequestLogoutDelegate		mOnLogoutDone;
    private static RequestSignupDelegate		mOnSignupDone;
    /// <summary>
    /// Shared by new-session, SNS registration, version check and every DorlatraAuth call, so
    /// starting any of them replaces the delegate the others would have called.
    /// </summary>
    private static RequestAuthDelegate			mOnAuthDone;
    private static RequestPlayerDelegate		mOnPlayerDone;
    private static RequestGodDelegate			mOnGodDone;
    private static RequestStudentDelegate		mOnStudentDone;
    private static RequestCostumeDelegate		mOnCostumeDone;
    private static RequestDeckDelegate			mOnDeckDone;
    private static RequestEnemyDelegate			mOnEnemyDone;
    private static RequestFriendDelegate		mOnFriendDone;
    private static RequestAreaDelegate			mOnAreaDone;
    private static RequestItemDelegate			mOnItemDone;
    private static RequestPresentDelegate		mOnPresentDone;
    private static RequestScenarioDelegate		mOnScenarioDone;
    private static RequestTitleDelegate			mOnTitleDone;
    private static RequestShopDelegate			mOnShopDone;
    private static RequestGachaDelegate			mOnGachaDone;
    /// <summary>
    /// Also taken by RequestCheckMasterData, whose reply arrives as a HomeResponse.
    /// </summary>
    private static RequestHomeDelegate			mOnHomeDone;
    private static RequestRoomDelegate			mOnRoomDone;
    private static RequestOptionDelegate		mOnOptionDone;
    private static RequestWorkDelegate			mOnWorkDone;
    private static RequestPurchaseDelegate		mOnPurchaseDone;
    private static RequestEventDelegate			mOnEventDone;
    private static RequestDebugDelegate			mOnDebugDone;
    /// <summary>
    /// Shared by the master index, master file, maintenance message and host lookup fetches;
    /// ResponseMaster calls whichever of them registered last.
    /// </summary>
    private static RequestGetMasterDataDelegate	mOnGetMasterDataDone;

    //==============================================================
    //  Delegate
    //==============================================================
    public delegate void RequestAreaDelegate(AreaResponse response, LorvariaWebResultCodeType resultCode);
    /// <summary>
    /// Every delegate gets the parsed reply and the transport result code; a Fail or NetworkError
    /// code can still come with a parsed body, because failures are turned into substituted error
    /// JSON before parsing.
    /// </summary>
    public delegate void RequestAuthDelegate(AuthResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestCostumeDelegate(CostumeResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestDebugDelegate(DebugResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestDeckDelegate(DeckResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestEnemyDelegate(EnemyResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestEventDelegate(EventResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestFriendDelegate(FriendResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestGachaDelegate(GachaResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestGetMasterDataDelegate(MasterDataResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestGodDelegate(GodResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestHomeDelegate(HomeResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestItemDelegate(ItemResponse response, LorvariaWebResultCodeType resultCode);
    /// <summary>
    /// Login, logout and signup replies come wrapped in WWWResponse and skip ResponseCommon; only
    /// the login branch copies a session key out of the wrapper.
    /// </summary>
    public delegate void RequestLoginDelegate(WWWResponse<AuthResponse> response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestLogoutDelegate(WWWResponse<AuthResponse> response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestOptionDelegate(OptionResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestPlayerDelegate(PlayerResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestPresentDelegate(PresentResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestPurchaseDelegate(PurchaseResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestRoomDelegate(RoomResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestScenarioDelegate(ScenarioResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestShopDelegate(ShopResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestSignupDelegate(WWWResponse<AuthResponse> response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestStudentDelegate(StudentResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestTitleDelegate(TitleResponse response, LorvariaWebResultCodeType resultCode);
    public delegate void RequestWorkDelegate(WorkResponse response, LorvariaWebResultCodeType resultCode);
    
    //==============================================================
    //  Property
    //==============================================================
    public string RequestKey
    {
        get
        {
            return mRequestKey;
        }
        set
        {
            mRequestKey = value;
        }
    }
    /// <summary>
    /// Backed by a static field, so every component and every caller sees the same session key.
    /// </summary>
    public string SessionKey
    {
    	get
    	{
    		return mSessionKey;
    	}
    	set
    	{
    		mSessionKey = value;
    	}
    }
    /// <summary>
    /// Backed by a static field; nothing in this class changes it, it is only read into payloads.
    /// </summary>
    public int MasterVersion
    {
    	get
    	{
    		return mMasterVersion;
    	}
    	set
    	{
    		mMasterVersion = value;
    	}
	}
	public float Progress
	{
		// Returns 0 during the master index check, since that download does not belong to the
		// caller's request. During DorlatraAuth calls it returns the auth progress instead.
		get
		{
			// Progess is the transfer progress reported by the shared LorvariaWebRequest; the
			// checks below override it, and mDorlatraAuth wins when both flags are set.
			float tempValue = mWebRequest.Progess;
			if( mWaitRequest )
			{
				tempValue = 0f;
			}
			if( mDorlatraAuth )
			{
				tempValue = mDorlatraProgress;
			}
			return tempValue;
		}
	}
	//==============================================================
	//!	インスタンスの取得
	public static LorvariaWebManager Instance
	{
		// AddComponent runs Awake at once, which registers the new component in mInstance; the
		// assignment below then stores the same component again.
		get
	    {
	        // インスタンスがなければ作成する
	        if (mInstance == null)
	        {
	            // The GameObject name is only a label; the component is found again through
	            // mInstance, not by name.
	            GameObject obj = new GameObject("LorvariaWebManager");
	            mInstance = obj.AddComponent<LorvariaWebManager>();
	        }
	        return mInstance;
	    }
	}

    //!< インスタンスがあったら削除、なかったら自身を保持 破棄されないようにする
    void Awake() {
        // A second component destroys its own GameObject so that only the component already held
        // in mInstance keeps handling results.
        if (mInstance != null) {
            Destroy(gameObject);
        }
        else {
            mInstance = this;
        }
        // Keeps the manager across scene loads, since pending callbacks and the static state have
        // to outlive the scene that issued a request.
        DontDestroyOnLoad(gameObject);

        //!< Web接続用クラスがnullならインスタンスを新規作成する
        if ( mWebRequest == null) {
            // Created only when absent, so every component reuses the single static request object
            // and its progress.
            mWebRequest = new LorvariaWebRequest();
        }
        // The handler does no parsing itself: it stores the result and raises mWaitResponse, and
        // all dispatching happens later in Update.
        mWebRequest.OnDone = (result) => {
            Debug.Log("LorvariaWebManager OnDone In");
            mWebResult = result;
            mWaitResponse = true;
        };

        // Random.Range with int arguments excludes the upper bound, so the first key lies between
        // 0 and int.MaxValue - 1 and int.Parse in Response can read it back.
        RequestKey  = string.Empty + Random.Range(0, int.MaxValue);
    }
    
    //!< シーン開始時に呼ばれる
    void Start() {
    }
    
    //!< シーン内で毎フレーム呼ばれる
    void Update() {
        // Runs in two passes for RequestURL: the first pass judges the master index reply, a later
        // pass dispatches to the caller's delegate. Other requests need only the second pass.
        if( mWaitResponse ) {
            Debug.Log("LorvariaWebManager Update mWaitResponse:" + mWaitResponse);
			// mWaitRequest set means this reply belongs to RequestURL's index check, not to the
			// caller's request.
			if( mWaitRequest )
			{
				// HTTP 304 means the index has not changed since mLastModified, so the held
				// request is sent now and its own reply comes back through this method later.
				if((int)mWebResult.mStatusCode == 304 ) {
					mWaitRequest = false;
					mWaitResponse = false;
					// Both flags are lowered first so that the reply to the held request is
					// treated as an ordinary response and not as another index check.
					RequestURL_NoCheck(mWaitUrl, mWaitObject);
				}
				else
				{
					// Any other status, including 200, keeps the held request from being sent. A
					// result code of NetworkError, Unknown or Timeout, or status 403, keeps the
					// body CheckErrorCode wrote; every other reply becomes Fail with the ZAN00-02
					// body, which the caller's delegate receives as the outcome of its own
					// request.
					if( !CheckErrorCode( mWebResult ) ) {
                        Debug.Log("Master Data need update!");
                        mWebResult.mMessage = "{\"error\":{\"code\":\"ZAN00-02\"}}";
						mWebResult.mResultCode = LorvariaWebResultCodeType.Fail;
					}
	                // Pointing mUrl at the held request lets Response match that path and call the
	                // caller's delegate instead of finding no branch for the index URL.
	                mWebResult.mUrl = mWaitUrl;
					mWaitRequest = false;
					// Leaving mWaitResponse true makes the next Update take the else branch with
					// mWaitRequest now false, so this substituted result is dispatched one frame
					// later.
					mWaitResponse = true;
				}
			}
			else
			{
				// The returned flag is ignored here; the call only replaces the body of transport
				// failures and 403 replies before parsing. A result already turned into the
				// ZAN00-02 Fail passes unchanged, since its code is Fail and its status is not
				// 403.
				CheckErrorCode( mWebResult );
	            // mIndexData chooses the parser: null means a game API reply, non-null means a
	            // master-data fetch is pending.
	            if (mIndexData == null) {
	                Response(mWebResult);
	            }
	            else
	            {
	                ResponseMaster(mWebResult);
	            }
	            // Lowered only after the delegate has returned, ending this result's cycle; the
	            // next OnDone raises it again.
	            mWaitResponse = false;
	        }
        }
    }
    
    //!< レスポンスの処理
    private void Response(LorvariaWebResult result)
    {
        // Removes host and prefix so the path can be compared with the LorvariaHttp.PATH_* constants.
        // If the host URL changed between sending and receiving, nothing is removed and no branch
        // matches.
        string temp = result.mUrl.Replace( LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_PREFIX, string.Empty );
        
        Debug.Log( "LorvariaWebManager:Response Json parse URL_Path = " + temp );
		Debug.Log( "LorvariaWebManager:Response Json parse URL_Path Json = " + result.mMessage );
        
		//!< Authクラス
        if( temp == LorvariaHttp.PATH_AUTH_LOGIN ) {
            // The session key is taken from the wrapper before mOnLoginDone runs, so the callback
            // can already build requests that carry the new session.
            WWWResponse<AuthResponse> response = JsonUtility.FromJson<WWWResponse<AuthResponse>>(result.mMessage);
			SessionKey = response.sessionKey;
            if( mOnLoginDone != null ) {
                mOnLoginDone(response, result.mResultCode);
            }
        }
		else if( temp == LorvariaHttp.PATH_AUTH_LOGOUT ) {
			// Logout and signup leave SessionKey untouched; the old key stays until something else
			// replaces it.
			WWWResponse<AuthResponse> response = JsonUtility.FromJson<WWWResponse<AuthResponse>>(result.mMessage);
			if (mOnLogoutDone != null) {
				mOnLogoutDone(response, result.mResultCode);
			}
		}
		else if( temp == LorvariaHttp.PATH_AUTH_SIGNUP ) {
			WWWResponse<AuthResponse> response = JsonUtility.FromJson<WWWResponse<AuthResponse>>(result.mMessage);
			if (mOnSignupDone != null) {
				mOnSignupDone(response, result.mResultCode);
			}
		}
		else if( temp == LorvariaHttp.PATH_AUTH_NEW_SESSION ) {
			// New-session reads the key at the top level first; ResponseCommon may then overwrite
			// it if the common block also carries a non-empty one.
			AuthResponse response = JsonUtility.FromJson<AuthResponse>(result.mMessage);
			SessionKey = response.sessionKey;
			ResponseCommon(response.common, response.error);
			if (mOnAuthDone != null) {
				mOnAuthDone(response, result.mResultCode);
			}
		}
		else if( temp == LorvariaHttp.PATH_AUTH_SNS_REGISTER || 
				 temp == LorvariaHttp.PATH_AUTH_CHECK_VERSION ) 
		{
			// SNS registration and version checks share mOnAuthDone with new-session, so whichever
			// of the three was requested last receives this reply.
			AuthResponse response = JsonUtility.FromJson<AuthResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
			if (mOnAuthDone != null) {
				mOnAuthDone(response, result.mResultCode);
			}
		}
		//!< Playerクラス
		else if( temp == LorvariaHttp.PATH_PLAYER_SET_INFO || 
				 temp == LorvariaHttp.PATH_PLAYER_INFO || 
				 temp == LorvariaHttp.PATH_PLAYER_SET_PROGRESS || 
				 temp == LorvariaHttp.PATH_PLAYER_STAMINA || 
				 temp == LorvariaHttp.PATH_PLAYER_SET_MESSAGE || 
				 temp == LorvariaHttp.PATH_PLAYER_SET_MULTI_MESSAGE ) {
			// From here on each family parses its own response type, lets ResponseCommon refresh
			// the session key, then calls its slot; paths tested together share one delegate and
			// one response type.
			PlayerResponse response = JsonUtility.FromJson<PlayerResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnPlayerDone != null) {
	            mOnPlayerDone(response, result.mResultCode);
	        }
        }
		//!< Godクラス
		else if( temp == LorvariaHttp.PATH_GOD_LIST ||
				 temp == LorvariaHttp.PATH_GOD_COMP_STRENGTHEN ||
				 temp == LorvariaHttp.PATH_GOD_COMP_OVER ||
				 temp == LorvariaHttp.PATH_GOD_COMP_EVOLVE ||
				 temp == LorvariaHttp.PATH_GOD_COMP_ABILITY ||
				 temp == LorvariaHttp.PATH_GOD_COMP_VIRTUE ||
				 temp == LorvariaHttp.PATH_GOD_ORB_LIST ||
				 temp == LorvariaHttp.PATH_GOD_ORB_SET ||
				 temp == LorvariaHttp.PATH_GOD_ORB_SELL ||
				 temp == LorvariaHttp.PATH_GOD_FAVORITE ||
				 temp == LorvariaHttp.PATH_GOD_COMP_TOP ) {
			// God strengthening, orb and favorite paths all end in mOnGodDone with a GodResponse.
			GodResponse response = JsonUtility.FromJson<GodResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnGodDone != null) {
	            mOnGodDone(response, result.mResultCode);
	        }
        }
		//!< Studentクラス
		else if( temp == LorvariaHttp.PATH_STUDENT_LIST ||
				 temp == LorvariaHttp.PATH_STUDENT_PROFILE ||
				 temp == LorvariaHttp.PATH_STUDENT_FAVORITE ||
				 temp == LorvariaHttp.PATH_STUDENT_GIFT_LIST || 
				 temp == LorvariaHttp.PATH_STUDENT_REACTION ) {
			// The student family alone guards against a null parse result and still passes it on,
			// so a RequestStudentDelegate handler may receive null.
			StudentResponse response = JsonUtility.FromJson<StudentResponse>(result.mMessage);
			if( response != null ) {
				ResponseCommon(response.common, response.error);
			}
	        if (mOnStudentDone != null) {
	            mOnStudentDone(response, result.mResultCode);
	        }
        }
		//!< Costumeクラス
		else if( temp == LorvariaHttp.PATH_STUDENT_COSTUME_LIST ||
				 temp == LorvariaHttp.PATH_STUDENT_COSTUME_SET ||
				 temp == LorvariaHttp.PATH_STUDENT_COSTUME_GIFT ) {
			// Costume paths use PATH_STUDENT_COSTUME_* constants yet route to the costume
			// delegate, not the student one.
			CostumeResponse response = JsonUtility.FromJson<CostumeResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnCostumeDone != null) {
	            mOnCostumeDone(response, result.mResultCode);
	        }
        }
		//!< Deckクラス
		else if( temp == LorvariaHttp.PATH_DECK_LIST ||
				 temp == LorvariaHttp.PATH_DECK_SET ||
				 temp == LorvariaHttp.PATH_DECK_SET_NAME ||
				 temp == LorvariaHttp.PATH_DECK_SET_MAIN) {
			// Deck list, set, rename and main-deck replies share mOnDeckDone even though only the
			// rename request goes through the index check.
			DeckResponse response = JsonUtility.FromJson<DeckResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
            if (mOnDeckDone != null) {
	            mOnDeckDone(response, result.mResultCode);
	        }
        }
		//!< Enemyクラス
		else if( temp == LorvariaHttp.PATH_ENEMY_LIST ) {
			EnemyResponse response = JsonUtility.FromJson<EnemyResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnEnemyDone != null) {
	            mOnEnemyDone(response, result.mResultCode);
	        }
        }
		//!< Friendクラス
		else if( temp == LorvariaHttp.PATH_FRIEND_LIST ||
				 temp == LorvariaHttp.PATH_FRIEND_OFFER_LIST ||
				 temp == LorvariaHttp.PATH_FRIEND_OFFER ||
				 temp == LorvariaHttp.PATH_FRIEND_ACCEPT ||
				 temp == LorvariaHttp.PATH_FRIEND_DELETE ||
				 temp == LorvariaHttp.PATH_FRIEND_SEARCH ||
				 temp == LorvariaHttp.PATH_FRIEND_FAVORITE ) {
			// Friend list, offer, accept, delete, search and favorite replies all report through
			// mOnFriendDone.
			FriendResponse response = JsonUtility.FromJson<FriendResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnFriendDone != null) {
	            mOnFriendDone(response, result.mResultCode);
	        }
        }
		//!< Areaクラス
		else if( temp == LorvariaHttp.PATH_AREA_LIST ||
				 temp == LorvariaHttp.PATH_AREA_HELP_LIST ||
				 temp == LorvariaHttp.PATH_AREA_START ||
				 temp == LorvariaHttp.PATH_AREA_RESULT ||
				 temp == LorvariaHttp.PATH_AREA_CONTINUE ||
				 temp == LorvariaHttp.PATH_AREA_BANNER_LIST ||
				 temp == LorvariaHttp.PATH_AREA_TOP ||
				 temp == LorvariaHttp.PATH_AREA_SCHEDULE ||
				 temp == LorvariaHttp.PATH_AREA_START_MH ||
				 temp == LorvariaHttp.PATH_AREA_RESULT_MH ||
				 temp == LorvariaHttp.PATH_AREA_START_MG ||
				 temp == LorvariaHttp.PATH_AREA_RESULT_MG ||
				 temp == LorvariaHttp.PATH_AREA_CONTINUE_M ||
				 temp == LorvariaHttp.PATH_AREA_POSSIBLE ||
				 temp == LorvariaHttp.PATH_AREA_RESTART_S ||
				 temp == LorvariaHttp.PATH_AREA_RESTART_M ) {
			// Single and multi play area calls, including RequestAreaPossible, all report through
			// mOnAreaDone with one AreaResponse type.
			AreaResponse response = JsonUtility.FromJson<AreaResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnAreaDone != null) {
	            mOnAreaDone(response, result.mResultCode);
	        }
        }
		//!< Itemクラス
		else if( temp == LorvariaHttp.PATH_ITEM_LIST ||
				 temp == LorvariaHttp.PATH_ITEM_USE ||
				 temp == LorvariaHttp.PATH_ITEM_QUANTITY || 
				 temp == LorvariaHttp.PATH_ITEM_BATTLE_LIST) {
			ItemResponse response = JsonUtility.FromJson<ItemResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnItemDone != null) {
	            mOnItemDone(response, result.mResultCode);
	        }
        }
		//!< Presentクラス
		else if( temp == LorvariaHttp.PATH_PRESENT_LIST ||
				 temp == LorvariaHttp.PATH_PRESENT_RECEIVE ) {
			PresentResponse response = JsonUtility.FromJson<PresentResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnPresentDone != null) {
	            mOnPresentDone(response, result.mResultCode);
	        }
        }
		//!< Scenarioクラス
		else if( temp == LorvariaHttp.PATH_SCENARIO_LIST ||
				 temp == LorvariaHttp.PATH_SCENARIO_READ ) {
			ScenarioResponse response = JsonUtility.FromJson<ScenarioResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnScenarioDone != null) {
	            mOnScenarioDone(response, result.mResultCode);
	        }
        }
		//!< Titleクラス
		else if( temp == LorvariaHttp.PATH_TITLE_LIST ||
				 temp == LorvariaHttp.PATH_TITLE_SET ) {
			TitleResponse response = JsonUtility.FromJson<TitleResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnTitleDone != null) {
	            mOnTitleDone(response, result.mResultCode);
	        }
        }
		//!< Shopクラス
		else if( temp == LorvariaHttp.PATH_SHOP_LIST ||
				 temp == LorvariaHttp.PATH_SHOP_BUY ||
				 temp == LorvariaHttp.PATH_SHOP_BANNER_LIST ) {
			ShopResponse response = JsonUtility.FromJson<ShopResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnShopDone != null) {
	            mOnShopDone(response, result.mResultCode);
	        }
        }
		//!< Gachaクラス
		else if( temp == LorvariaHttp.PATH_GACHA_LIST ||
				 temp == LorvariaHttp.PATH_GACHA_BUY  ||
				 temp == LorvariaHttp.PATH_GACHA_DETAIL ||
				 temp == LorvariaHttp.PATH_GACHA_RESET ) {
			GachaResponse response = JsonUtility.FromJson<GachaResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnGachaDone != null) {
	            mOnGachaDone(response, result.mResultCode);
	        }
        }
		//!< Homeクラス
		else if( temp == LorvariaHttp.PATH_HOME_INFO ||
				 temp == LorvariaHttp.PATH_HOME_BANNER_LIST ||
				 temp == LorvariaHttp.PATH_HOME_TELOP_LIST ||
				 temp == LorvariaHttp.PATH_HOME_BG ||
				 temp == LorvariaHttp.PATH_HOME_BG_NOSESSION ) {
			// PATH_HOME_BG_NOSESSION replies land here for both RequestHomeBgListNoSession and
			// RequestCheckMasterData, going to whichever registered mOnHomeDone last.
			HomeResponse response = JsonUtility.FromJson<HomeResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnHomeDone != null) {
	            mOnHomeDone(response, result.mResultCode);
	        }
        }
		//!< Roomクラス
		else if( temp == LorvariaHttp.PATH_ROOM_CREATE ||
				 temp == LorvariaHttp.PATH_ROOM_LEAVE ||
				 temp == LorvariaHttp.PATH_ROOM_CHANGE_STATE ||
				 temp == LorvariaHttp.PATH_ROOM_JOIN ||
				 temp == LorvariaHttp.PATH_ROOM_DECK ||
				 temp == LorvariaHttp.PATH_ROOM_TOP ) {
			// PATH_ROOM_TOP is matched here as well, so the canned body from RequestRoomTop is
			// parsed as a RoomResponse like a real reply.
			RoomResponse response = JsonUtility.FromJson<RoomResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnRoomDone != null) {
	            mOnRoomDone(response, result.mResultCode);
	        }
        }
		//!< Optionクラス
		else if( temp == LorvariaHttp.PATH_OPTION_INFO ||
				 temp == LorvariaHttp.PATH_OPTION_SET ) {
			OptionResponse response = JsonUtility.FromJson<OptionResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnOptionDone != null) {
	            mOnOptionDone(response, result.mResultCode);
	        }
        }
		//!< Workクラス
		else if( temp == LorvariaHttp.PATH_WORK_LIST ||
				 temp == LorvariaHttp.PATH_WORK_START ||
				 temp == LorvariaHttp.PATH_WORK_RECEIVE ) {
			WorkResponse response = JsonUtility.FromJson<WorkResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnWorkDone != null) {
	            mOnWorkDone(response, result.mResultCode);
	        }
        }
		//!< Purchaseクラス
		else if( temp == LorvariaHttp.PATH_PURCHASE_LIST ||
				 temp == LorvariaHttp.PATH_PURCHASE_ANDROID ||
				 temp == LorvariaHttp.PATH_PURCHASE_IOS ||
				 temp == LorvariaHttp.PATH_PURCHASE_HISTORY_LIST ) {
			PurchaseResponse response = JsonUtility.FromJson<PurchaseResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnPurchaseDone != null) {
	            mOnPurchaseDone(response, result.mResultCode);
	        }
        }
		//!< Eventクラス
		else if( temp == LorvariaHttp.PATH_EVENT_LIST ||
				 temp == LorvariaHttp.PATH_EVENT_DETAIL ||
				 temp == LorvariaHttp.PATH_EVENT_REWARD_LIST ||
				 temp == LorvariaHttp.PATH_EVENT_RANKING_LIST ||
				 temp == LorvariaHttp.PATH_EVENT_USER_DETAIL ) {
			EventResponse response = JsonUtility.FromJson<EventResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnEventDone != null) {
	            mOnEventDone(response, result.mResultCode);
	        }
        }
		//!< Debugクラス
		else if( temp == LorvariaHttp.PATH_DEBUG_ADD_YEN ||
				 temp == LorvariaHttp.PATH_DEBUG_ADD_ITEM ||
				 temp == LorvariaHttp.PATH_DEBUG_ADD_TITLE ||
				 temp == LorvariaHttp.PATH_DEBUG_ADD_GOD ||
				 temp == LorvariaHttp.PATH_DEBUG_LOG ) {
			// RemoveUserId sends its log with a null delegate, so that reply is parsed and then
			// goes to no callback here.
			DebugResponse response = JsonUtility.FromJson<DebugResponse>(result.mMessage);
			ResponseCommon(response.common, response.error);
	        if (mOnDebugDone != null) {
	            mOnDebugDone(response, result.mResultCode);
	        }
		}
		else
		{
			// An unmatched path, for example when the host URL changed between send and reply,
			// reaches no callback, but RequestKey still advances below.
			Debug.Log("LorvariaWebManager Json Archive Error Url = " + result.mUrl );
		}

		// Failures are logged after dispatch; the delegate has already received the result code.
		if( result.mResultCode != LorvariaWebResultCodeType.Success ) {
			Debug.Log( result.mMessage );
		}
		//!< リクエストキーを進める（上限に達した場合は0に戻す）
		int tempRandom = int.Parse(RequestKey);
		// Wraps instead of overflowing: 2147483647 becomes 0, any smaller n becomes n + 1, so "41"
		// becomes "42". The step runs after the delegate returns, so a request built inside that
		// delegate still carries the key before the increment.
		if (tempRandom < int.MaxValue)
		{
			tempRandom++;
		}
		else {
			tempRandom = 0;
		}
		// Stored back as a string because payloads carry requestKey as text.
		RequestKey = string.Empty + tempRandom;
    }
	//!< 共通処理処理
	//===================================================================================
	private void ResponseCommon(Common common,Error error)
	{
		// An absent or empty key in the common block keeps the current session; only a non-empty
		// key replaces it. common must be non-null, since its field is read without a check.
		if( !string.IsNullOrEmpty( common.sessionKey ) ) {
			SessionKey = common.sessionKey;
			Debug.Log("SessionKey Update!");
		}
		
	}
	//!< MasterDataレスポンスの処理
	private void ResponseMaster(LorvariaWebResult result) {
		// A non-empty name marks a master file fetched through RequestGetMasterData, whose body is
		// renamed before parsing; empty-name fetches (index, maintenance message, host lookup)
		// instead record their last-modified value.
		if( mIndexData.name != string.Empty ) {
			result.mMessage = ChangeMasterName(result.mMessage,mIndexData.name);
			Debug.Log("ChangeMasterName = " + result.mMessage );
		}
		else
		{
			// This value feeds the next RequestURL, so index checks are compared against the last
			// empty-name master fetch.
			mLastModified = result.mLastModified;
			Debug.Log("WebManager LastModified " + mLastModified );
		}
        // Every master fetch is parsed as MasterDataResponse, whichever file it came from;
        // ChangeMasterName is what lets one type take different files.
        MasterDataResponse response = JsonUtility.FromJson<MasterDataResponse>(result.mMessage);

		Debug.Log( "LorvariaWebManager Json Archive Url = " + result.mUrl );
		// Only the reply to RequestGetHostUrl matches mMasterUrl; other master replies skip the
		// URL installation.
		if( mMasterUrl == result.mUrl ) {
			// All five URLs must be present and the fetch successful before any are installed, so
			// LorvariaHttp never receives a partial set from this reply.
			if( result.mResultCode == LorvariaWebResultCodeType.Success 
				&& !string.IsNullOrEmpty(response.url)
				&& !string.IsNullOrEmpty(response.urlDorlatraAuth)
			    && !string.IsNullOrEmpty(response.urlAWS)
				&& !string.IsNullOrEmpty(response.urlWebView)
			    && !string.IsNullOrEmpty(response.urlNotice) ) {
				// From here on, GetURL and every later index check use the new hosts; requests
				// already sent keep their old URLs, which Response can then fail to match.
				LorvariaHttp.SetHostUrl(response.url);
				LorvariaHttp.SetTaiokoAuthUrl(response.urlDorlatraAuth);
				LorvariaHttp.SetAWSUrl(response.urlAWS);
				LorvariaHttp.SetWebViewUrl(response.urlWebView);
				LorvariaHttp.SetNoticeUrl(response.urlNotice);
				Debug.Log( "SetHostUrl : " + response.url );
				Debug.Log( "SetTaiokoAuthUrl : " + response.urlDorlatraAuth );
				Debug.Log( "SetAWSUrl : " + response.urlAWS );
				Debug.Log( "SetWebViewUrl : " + response.urlWebView );
				Debug.Log( "SetNoticeUrl : " + response.urlNotice );
			}
			else
			{
				// An absent or failed host list is reported as Success and LorvariaHttp keeps its
				// current URLs, so the result code alone does not tell the delegate whether new
				// hosts arrived.
				result.mResultCode = LorvariaWebResultCodeType.Success;
				Debug.Log( "SetHostUrl Not Found" );
			}
		}

        // Cleared before the callback, so a master download that the callback starts keeps its own.
        mIndexData = null;
		mMasterUrl = string.Empty;
        if (mOnGetMasterDataDone != null) {
            mOnGetMasterDataDone(response, result.mResultCode);
        }
        if (result.mResultCode != LorvariaWebResultCodeType.Success) {
            Debug.Log( result.mMessage );
        }
    }
	//!アチーブメント削除処理
	private void RemoveAchievementData(List<AchievementData> dataList) {
		// Removes in place every entry whose achievementType appears in removeTable; the table
		// values are used as given.
		int[] removeTable = new int[]{ 51, 53, 59, 61 };
		for( int i = 0; i < dataList.Count; i++ ){
			for( int j = 0; j < removeTable.Length; j++ ) {
				if( removeTable[j] == dataList[i].achievementType ) {
					Debug.Log("RemoveAchievementData: " + dataList[i].achievementType );
					// Remove shifts later entries down one place, so i-- makes the loop test the
					// element that moved into slot i, and break stops comparing the removed one.
					// Example: types [51, 51, 7] end as [7].
					dataList.Remove(dataList[i]);
					i--;
					break;
				}
			}
		}
	}
	//!< リセット処理
	//===================================================================================

	private void Reset() {
	}
	/// <summary>
	/// Builds host + PATH_PREFIX + path; Response strips the same host and prefix, so both must
	/// read the same host URL for a reply to be routed.
	/// </summary>
	private string GetURL(string path) {
		return LorvariaHttp.GetHostUrl() + LorvariaHttp.PATH_PREFIX + path;
	}
	//!MasterName変更処理
	private string ChangeMasterName(string strSrc,string dataName) {
		// Replaces "data" only within the first 10 characters, leaving a key of that name deeper
		// in the body alone. Example: with dataName "items", a body starting {"data":[{ becomes
		// {"items":[{ followed by the unchanged rest. strSrc must be at least 10 characters long.
		string dest = string.Empty;
		string left = strSrc.Substring(0, 10);
		dest = left.Replace("data", dataName) + strSrc.Substring( 10 ,strSrc.Length - 10);
		return dest;
	}
    //!< URLの登録　送る処理
    public bool RequestURL(string url, object jsonObject)
    {
		// Sends a check for the master index instead of the request itself; the request is held in
		// mWaitUrl and mWaitObject and goes out from Update only if the index answers 304.
		bool httpsFlag = true;
        if (mIndexData != null)
        {
            httpsFlag = true;
            Debug.Log("RequestURL : httpsFlag = " + httpsFlag );
        }
		// Only one request can be held: a second RequestURL before Update judges the first check
		// overwrites the held URL and payload.
		mWaitUrl = url;
	    mWaitObject = jsonObject;
        mWaitRequest = true;
		// The index URL is rebuilt from GetAWSUrl on each call, so hosts installed by
		// RequestGetHostUrl apply to later checks.
		string tempIndexUrl = LorvariaHttp.GetAWSUrl() + "/master/index.json";
        // mLastModified goes with the check; the final false is the argument RequestURL_MasterData
        // exposes as enryption, so the index is fetched unencrypted. The bool returned is what
        // mWebRequest reports for the index check, not for the held request.
        return mWebRequest.Request(tempIndexUrl, null, httpsFlag, mLastModified, false);
    }
	//!< URLの登録・送る処理
	public bool RequestURL_NoCheck(string url,object jsonObject) {
        bool httpsFlag = true;
        Debug.Log("LorvariaWebManager:Response RequestURL_NoCheck Start");
        if (mIndexData != null)
        {
            httpsFlag = true;
            Debug.Log("RequestURL : httpsFlag = " + httpsFlag);
        }
        // A null payload is sent as an empty string rather than being serialized.
        string jsonString = string.Empty;
		if( jsonObject != null ) {
			jsonString = JsonUtility.ToJson(jsonObject);
		}
		// Lowering the flag makes Update treat the coming reply as the caller's own; when called
		// from Update it also ends the index-check phase.
		mWaitRequest = false;
		// No last-modified value is passed and the encryption argument is true for every
		// game-server request.
		return mWebRequest.Request(url, jsonString, httpsFlag, null, true);        
	}
	//!< URLの登録・送る処理
	public bool RequestURL_MasterData(string url,string jsonString,bool enryption) {
	    // The caller chooses encryption: index, maintenance and host lookup fetches pass false,
	    // master files pass true.
	    bool httpsFlag = true;
	    if (mIndexData != null) {
	        httpsFlag = true;
	        Debug.Log("RequestURL : httpsFlag = " + httpsFlag);
	    }
	    // Lowering the flag matters because Update would otherwise treat the master reply as an
	    // index check for a held request.
	    mWaitRequest = false;
	    return mWebRequest.Request(url, jsonString, httpsFlag, null, enryption);
	}
	//!< ダミーレスポンス
	public bool RequestDummy(string url,object jsonObject,string responseJson) {
        string jsonString = string.Empty;
		if( jsonObject != null ) {
			jsonString = JsonUtility.ToJson(jsonObject);
		}
		// Lowered so that the canned reply is dispatched directly by Update rather than judged as
		// an index check.
		mWaitRequest = false;
		// Hands mWebRequest the canned responseJson in place of a server body; the URL is still
		// given so Response can route the reply by path.
		return mWebRequest.RequestDummy(url, jsonString, responseJson);
	}
	
	/// <summary>
	/// Returns true and swaps the body for failures that carry no usable JSON: NetworkError,
	/// Unknown or Timeout get a ZAN00-00 error body, and status 403 gets an empty common block.
	/// Everything else returns false with the result untouched; Update turns that false into the
	/// ZAN00-02 Fail during an index check.
	/// </summary>
	private bool CheckErrorCode( LorvariaWebResult result ) {
		if( result.mResultCode == LorvariaWebResultCodeType.NetworkError ||
		    result.mResultCode == LorvariaWebResultCodeType.Unknown || 
			result.mResultCode == LorvariaWebResultCodeType.Timeout ) {
				result.mMessage = "{\"error\":{\"code\":\"ZAN00-00\"}}";
			return true;
		}
		if( (int)result.mStatusCode == 403 ) {
			// An empty common block has no sessionKey, so ResponseCommon keeps the current session
			// while the delegate still runs with the original result code.
			result.mMessage = "{\"common\":{}}";
			return true;
		}
		return false;	
	}


	public void TextSave(string txt){
		// Appends to JsonDataLog.txt in the folder above Application.dataPath; each entry is a
		// timestamp line followed by the text.
		string URL = Application.dataPath + "/../JsonDataLog.txt";
		System.IO.StreamWriter file = null;

		try{
			// The true argument opens the file for appending, so earlier entries are kept.
			file = new System.IO.StreamWriter( URL, true);
			file.WriteLine(System.DateTime.Now);
			file.WriteLine(txt);
			file.Flush();
			file.Close();
		}catch(System.Exception){
			Debug.Log("TextSave catch error");
			if (file!= null) {
				file.Close();
			}
		}
	}

	//!< 認証処理群
	//===================================================================================
    //!< ログイン処理
    public bool RequestLogin(RequestLoginDelegate requestDelegate, string userId, string password, string appVer , string deviceToken = "") {
        // Login skips the index check and masterVersion; its reply sets SessionKey before
        // mOnLoginDone runs.
        string url = GetURL(LorvariaHttp.PATH_AUTH_LOGIN);
        
        LorvariaWebLogin jsonObject = new LorvariaWebLogin();
        jsonObject.userId = userId;
        jsonObject.password = password;
        jsonObject.appVer = appVer;
        jsonObject.deviceOs = SystemInfo.operatingSystem;
        jsonObject.deviceToken = deviceToken;
		jsonObject.deviceName = "deviceName";
		jsonObject.devicePf = "devicePf";
		// These later assignments replace the placeholder strings, so deviceName is sent as
		// SystemInfo.deviceModel and devicePf as "Android".
		jsonObject.deviceName = SystemInfo.deviceModel.ToString();
		jsonObject.devicePf = "Android";
        jsonObject.requestKey = RequestKey;
        
        mOnLoginDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
	//!< ログアウト処理
	public bool RequestLogout(RequestLogoutDelegate requestDelegate) {
		// Sends the current SessionKey and skips the index check; the reply goes to mOnLogoutDone
		// and does not clear SessionKey.
		string url = GetURL(LorvariaHttp.PATH_AUTH_LOGOUT);
		
		LorvariaWebCommonNonMasterVersion jsonObject = new LorvariaWebCommonNonMasterVersion();
		jsonObject.requestKey = RequestKey;
		jsonObject.sessionKey = SessionKey;
		
		mOnLogoutDone = requestDelegate;
		return RequestURL_NoCheck(url, jsonObject);
	}
	//!< サインアップ処理
    public bool RequestSignup(RequestSignupDelegate requestDelegate, string userId, string appVer) {
        // Signup carries neither a session key nor masterVersion; its reply does not set a session
        // key either.
        string url = GetURL(LorvariaHttp.PATH_AUTH_SIGNUP);

        LorvariaWebSignup jsonObject = new LorvariaWebSignup();
        jsonObject.userId = userId;
        jsonObject.appVer = appVer;
        jsonObject.requestKey = RequestKey;

        mOnSignupDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 汎用クラス:新しいセッションIDの発行
    public bool RequestNewSession(RequestAuthDelegate requestDelegate, string userId, string password) {
        // Sends the old SessionKey together with the credentials; the new key comes back in the
        // reply and Response stores it before mOnAuthDone runs.
        string url = GetURL(LorvariaHttp.PATH_AUTH_NEW_SESSION);

        LorvariaWebNewSession jsonObject = new LorvariaWebNewSession();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userId = userId;
        jsonObject.password = password;

        mOnAuthDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 汎用クラス:アプリ起動時のプッシュ通知（SNS）を登録
    public bool RequestSnsRegister(RequestAuthDelegate requestDelegate, string endPointArn) {
        // The reply shares mOnAuthDone, replacing any delegate a pending new-session or version
        // check had registered.
        string url = GetURL(LorvariaHttp.PATH_AUTH_SNS_REGISTER);

        LorvariaWebSnsRegister jsonObject = new LorvariaWebSnsRegister();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.endPointArn = endPointArn;

        mOnAuthDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 汎用クラス:アプリバージョンチェック
    public bool RequestCheckVersion(RequestAuthDelegate requestDelegate, string appVer) {
        // Runs without a session key, so it can be called before any login.
        string url = GetURL(LorvariaHttp.PATH_AUTH_CHECK_VERSION);

        LorvariaWebCheckVersion jsonObject = new LorvariaWebCheckVersion();
        jsonObject.requestKey = RequestKey;
        jsonObject.appVer = appVer;
		// devicePf follows the running platform: "iOS" only on iPhone players, "Android" on every
		// other platform, the editor included.
		if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			jsonObject.devicePf = "iOS";
		}
		else {
			jsonObject.devicePf = "Android";
		}
        mOnAuthDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
	//===================================================================================
	
	//!< プレイヤークラス
	//===================================================================================
    //!< プレイヤー登録:プレイヤー登録情報設定
    public bool RequestSetPlayerInfo(RequestPlayerDelegate requestDelegate,
										string playerName, string birthDay) {
        // Goes through RequestURL, so it is sent only after the master index answers 304; any
        // other index reply reaches mOnPlayerDone as a Fail without the request being sent.
        string url = GetURL(LorvariaHttp.PATH_PLAYER_SET_INFO);
        
        LorvariaWebSetPlayerInfo jsonObject = new LorvariaWebSetPlayerInfo();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.playerName = playerName;
        jsonObject.birthday = birthDay;
        
        mOnPlayerDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< プレイヤー登録:プレイヤー登録情報取得
    public bool RequestGetPlayerInfo(RequestPlayerDelegate requestDelegate) {
        // Player info skips the index check and sends no masterVersion, unlike the stamina and
        // message calls that share its delegate.
        string url = GetURL(LorvariaHttp.PATH_PLAYER_INFO);
        
        LorvariaWebCommonNonMasterVersion jsonObject = new LorvariaWebCommonNonMasterVersion();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;

        mOnPlayerDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< プレイヤー登録:プレイヤー進捗情報設定
    public bool RequestSetPlayerProgress(RequestPlayerDelegate requestDelegate,
										int progress, 
										int tutorialVer, bool[] tutorialFinishFlag) {
        // Progress updates skip the index check; tutorialVer and tutorialFinishFlag are sent as
        // given, with no check on the flag array's length.
        string url = GetURL(LorvariaHttp.PATH_PLAYER_SET_PROGRESS);
        
        LorvariaWebSetPlayerProgress jsonObject = new LorvariaWebSetPlayerProgress();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.progress = progress;
        
		jsonObject.tutorialVer = tutorialVer;
		jsonObject.tutorialFinishFlag = tutorialFinishFlag;

	    mOnPlayerDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< プレイヤー登録:スタミナ情報取得
    public bool RequestGetPlayerStamina(RequestPlayerDelegate requestDelegate) {
        // Uses the plain common payload, so only requestKey, masterVersion and sessionKey are
        // sent, after the index check.
        string url = GetURL(LorvariaHttp.PATH_PLAYER_STAMINA);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnPlayerDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< プレイヤー登録:メッセージ登録
	public bool RequestSetPlayerMessage(RequestPlayerDelegate requestDelegate,
		                                string message) {
		// The message is sent as given and passes the index check first; the reply shares
		// mOnPlayerDone with every other player call.
		string url = GetURL(LorvariaHttp.PATH_PLAYER_SET_MESSAGE);
		
		LorvariaWebSetPlayerMessage jsonObject = new LorvariaWebSetPlayerMessage();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.message = message;
		
		mOnPlayerDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
    //!< プレイヤー登録:マルチメッセージ登録
    public bool RequestSetPlayerMultiMessage(RequestPlayerDelegate requestDelegate,
											string multiMessage) {
        // Same flow as the single message call, with only the multiMessage field filled.
        string url = GetURL(LorvariaHttp.PATH_PLAYER_SET_MULTI_MESSAGE);
        
        LorvariaWebSetPlayerMultiMessage jsonObject = new LorvariaWebSetPlayerMultiMessage();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.multiMessage = multiMessage;

        mOnPlayerDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< 神クラス
	//===================================================================================
    //!< 所持一覧の獲得
    public bool RequestGodList(RequestGodDelegate requestDelegate) {
        // Every god call reports to mOnGodDone, so a new god request replaces the delegate of one
        // still pending.
        string url = GetURL(LorvariaHttp.PATH_GOD_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }

	//!< 神強化
	public bool RequestGodCompStrengthen(RequestGodDelegate requestDelegate, long targetUserGodId, long[] materialItemId, int[] materialItemQuantity) {
		// materialItemId and materialItemQuantity go out as paired arrays; their lengths are not
		// compared here.
		string url = GetURL(LorvariaHttp.PATH_GOD_COMP_STRENGTHEN);

		LorvariaWebGodCompStrengthen jsonObject = new LorvariaWebGodCompStrengthen();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.targetUserGodId = targetUserGodId;
		jsonObject.materialItemId = materialItemId;
		jsonObject.materialItemQuantity = materialItemQuantity;

		mOnGodDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
    //!< 神覚醒
    public bool RequestGodCompOver(RequestGodDelegate requestDelegate, long targetUserGodId, int materialNo, int elementNo) {
        // Sends the target god with materialNo and elementNo after the index check; the reply
        // comes back as a GodResponse.
        string url = GetURL(LorvariaHttp.PATH_GOD_COMP_OVER);

        LorvariaWebGodCompOver jsonObject = new LorvariaWebGodCompOver();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.targetUserGodId = targetUserGodId;
        jsonObject.materialNo = materialNo;
        jsonObject.elementNo = elementNo;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 神進化
    public bool RequestGodCompEvolve(RequestGodDelegate requestDelegate, long targetUserGodId) {
        // Only the target god id is added to the common fields.
        string url = GetURL(LorvariaHttp.PATH_GOD_COMP_EVOLVE);

        LorvariaWebGodCompEvolve jsonObject = new LorvariaWebGodCompEvolve();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.targetUserGodId = targetUserGodId;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 技能解放
    public bool RequestGodCompAbility(RequestGodDelegate requestDelegate, long targetUserGodId,long abilityId) {
        // abilityId is sent as given; which abilities may be opened is not checked here.
        string url = GetURL(LorvariaHttp.PATH_GOD_COMP_ABILITY);

        LorvariaWebGodCompAbility jsonObject = new LorvariaWebGodCompAbility();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.targetUserGodId = targetUserGodId;
		jsonObject.abilityId = abilityId;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 徳獲得
    public bool RequestGodCompVirtue(RequestGodDelegate requestDelegate, long targetUserGodId,int upCount) {
        // upCount is sent as given after the index check.
        string url = GetURL(LorvariaHttp.PATH_GOD_COMP_VIRTUE);

        LorvariaWebGodCompVirtue jsonObject = new LorvariaWebGodCompVirtue();
        jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.targetUserGodId = targetUserGodId;
		jsonObject.upCount = upCount;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< オーブ一覧の獲得
    public bool RequestGodOrbList(RequestGodDelegate requestDelegate) {
        // The orb list travels on the god family's delegate and response type, not a separate orb
        // one.
        string url = GetURL(LorvariaHttp.PATH_GOD_ORB_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< オーブ装着
    public bool RequestGodSetOrb(RequestGodDelegate requestDelegate,long userGodId, long userOrbId, int slotNo) {
        // Single-orb overload; it fills element 0 of the payload's arrays instead of replacing
        // them.
        string url = GetURL(LorvariaHttp.PATH_GOD_ORB_SET);

        LorvariaWebGodSetOrb jsonObject = new LorvariaWebGodSetOrb();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userGodId = userGodId;
        // Writes into element 0 of the object's arrays. LorvariaWebGodSetOrb must create userOrbId and
        // slotNo with at least one element.
        jsonObject.userOrbId[0] = userOrbId;
        jsonObject.slotNo[0] = slotNo;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< オーブ装着
	public bool RequestGodSetOrb(RequestGodDelegate requestDelegate,long userGodId, long[] userOrbId, int[] slotNo) {
		// Array overload: the caller's arrays replace the payload's own, so several orb and slot
		// pairs can be sent in one call; their lengths are not compared here.
		string url = GetURL(LorvariaHttp.PATH_GOD_ORB_SET);
		
		LorvariaWebGodSetOrb jsonObject = new LorvariaWebGodSetOrb();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userGodId = userGodId;
		jsonObject.userOrbId = userOrbId;
		jsonObject.slotNo = slotNo;
		
		mOnGodDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
    //!< オーブ売却
    public bool RequestGodOrbSell(RequestGodDelegate requestDelegate, long[] userOrbId) {
        // Any number of orb ids can be sold in one call; the array is sent as given.
        string url = GetURL(LorvariaHttp.PATH_GOD_ORB_SELL);

        LorvariaWebGodOrbSell jsonObject = new LorvariaWebGodOrbSell();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userOrbId = userOrbId;

        mOnGodDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< お気に入り設定
	public bool RequestGodFavorite(RequestGodDelegate requestDelegate,long userGodId, bool favoriteFlag) {
		// Favorite toggles skip the index check and masterVersion, unlike the other god calls.
		string url = GetURL(LorvariaHttp.PATH_GOD_FAVORITE);
		
		LorvariaWebGodFavorite jsonObject = new LorvariaWebGodFavorite();
		jsonObject.requestKey = RequestKey;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userGodId = userGodId;
		jsonObject.favoriteFlag = favoriteFlag;
		
		mOnGodDone = requestDelegate;
		return RequestURL_NoCheck(url, jsonObject);
	}
	//!< 補強完了上限設定
	public bool RequestGodCompTop(RequestGodDelegate requestDelegate) {
		// Plain common payload through the index check; the reply arrives as a GodResponse.
		string url = GetURL(LorvariaHttp.PATH_GOD_COMP_TOP);

		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnGodDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< 生徒クラス
	//===================================================================================
    //!< 生徒一覧の取得
    public bool RequestStudentList(RequestStudentDelegate requestDelegate) {
        // Student calls report to mOnStudentDone, whose handler may receive a null response from
        // Response.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnStudentDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 生徒プロフィールの取得
    public bool RequestStudentProfile(RequestStudentDelegate requestDelegate, long userStudentId) {
        // Adds one student id to the common fields and passes the index check first.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_PROFILE);

        LorvariaWebStudentProfile jsonObject = new LorvariaWebStudentProfile();
        jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userStudentId = userStudentId;

        mOnStudentDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 生徒お気に入り登録
    public bool RequestSetStudentFavorite(RequestStudentDelegate requestDelegate, long userStudentId, bool favoriteFlag) {
        // The favorite toggle skips the index check and masterVersion, as the god favorite call
        // does.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_FAVORITE);

        LorvariaWebSetStudentFavorite jsonObject = new LorvariaWebSetStudentFavorite();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userStudentId = userStudentId;
        jsonObject.favoriteFlag = favoriteFlag;

        mOnStudentDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 生徒プレゼント種類一覧取得
    public bool RequestGiftList(RequestStudentDelegate requestDelegate) {
        // The gift list belongs to the student family, so it shares mOnStudentDone with profile
        // and favorite calls.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_GIFT_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnStudentDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 生徒リアクション再生回数登録
    public bool RequestStudentReactionTimes(RequestStudentDelegate requestDelegate, long studentId, int reactionTimes) {
        // Sends studentId and reactionTimes as given, after the index check.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_REACTION);

        LorvariaWebStudentReactionTimes jsonObject = new LorvariaWebStudentReactionTimes();
        jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.studentId = studentId;
        jsonObject.reactionTimes = reactionTimes;

        mOnStudentDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< 装備クラス
	//===================================================================================
    //!< 所持一覧の獲得
    public bool RequestCostumeList(RequestCostumeDelegate requestDelegate) {
        // Costume calls use the student-prefixed path constants but report to mOnCostumeDone.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_COSTUME_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnCostumeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 装備の紐付け
    public bool RequestSetCostume(RequestCostumeDelegate requestDelegate, long userStudentId, long userCostumeId) {
        // Links one costume to one student; both ids are sent unchecked.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_COSTUME_SET);

        LorvariaWebSetCostume jsonObject = new LorvariaWebSetCostume();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userStudentId = userStudentId;
        jsonObject.userCostumeId = userCostumeId;

        mOnCostumeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 装備のプレゼント
    public bool RequestGiftCostume(RequestCostumeDelegate requestDelegate, long userStudentId, long userCostumeId,long userGiftId, int userGiftQuantity = 1) {
        // userGiftQuantity defaults to 1 when the caller omits it.
        string url = GetURL(LorvariaHttp.PATH_STUDENT_COSTUME_GIFT);

        LorvariaWebGiftCostume jsonObject = new LorvariaWebGiftCostume();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userStudentId = userStudentId;
        jsonObject.userCostumeId = userCostumeId;
        jsonObject.userGiftId = userGiftId;
        jsonObject.userGiftQuantity = userGiftQuantity;

        mOnCostumeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< デッキクラス
	//===================================================================================
    //=================================================================
    //!< デッキ取得メソッド
    public bool RequestDeckList(RequestDeckDelegate requestDelegate) {
        // Deck list, set and main-deck calls skip the index check; only the rename call goes
        // through RequestURL.
        string url = GetURL(LorvariaHttp.PATH_DECK_LIST);

        LorvariaWebCommonNonMasterVersion jsonObject = new LorvariaWebCommonNonMasterVersion();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;

        mOnDeckDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //=================================================================
    //!< デッキ編成メソッド
    public bool RequestSetDeck(RequestDeckDelegate requestDelegate, int number, long userStudentId1, long userStudentId2, long userStudentId3, long userGodId1, long userGodId2, long userGodId3) {
        // Three student ids and three god ids travel in fixed fields, so this call always sends
        // exactly three of each.
        string url = GetURL(LorvariaHttp.PATH_DECK_SET);

        LorvariaWebSetDeck jsonObject = new LorvariaWebSetDeck();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.number = number;
        jsonObject.userStudentId1 = userStudentId1;
        jsonObject.userStudentId2 = userStudentId2;
        jsonObject.userStudentId3 = userStudentId3;
        jsonObject.userGodId1 = userGodId1;
        jsonObject.userGodId2 = userGodId2;
        jsonObject.userGodId3 = userGodId3;

        mOnDeckDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //=================================================================
    //!< デッキ名変更メソッド
    public bool RequestSetDeckName(RequestDeckDelegate requestDelegate, int number, string name) {
        // The rename is the one deck call that carries masterVersion and waits for the index
        // check.
        string url = GetURL(LorvariaHttp.PATH_DECK_SET_NAME);

        LorvariaWebSetDeckName jsonObject = new LorvariaWebSetDeckName();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;		
        jsonObject.sessionKey = SessionKey;
        jsonObject.number = number;
		jsonObject.name = name;

        mOnDeckDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//=================================================================
	//!< メインデッキ設定メソッド
	public bool RequestSetDeckMain(RequestDeckDelegate requestDelegate,int mainDeck) {
		// Sends only mainDeck beside the keys, without masterVersion or the index check.
		string url = GetURL(LorvariaHttp.PATH_DECK_SET_MAIN);
		
		LorvariaWebSetDeckMain jsonObject = new LorvariaWebSetDeckMain();
		jsonObject.requestKey = RequestKey;
		jsonObject.sessionKey = SessionKey;
		jsonObject.mainDeck = mainDeck;
		
		mOnDeckDone = requestDelegate;
		return RequestURL_NoCheck(url, jsonObject);
	}
    //!< エネミークラス
    //=================================================================
    //!< エネミー取得メソッド
	public bool RequestEnemyList(RequestEnemyDelegate requestDelegate) {
		// Passes the index check first; the reply comes back as an EnemyResponse.
		string url = GetURL(LorvariaHttp.PATH_ENEMY_LIST);

		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnEnemyDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< フレンドクラス
    //=================================================================
    //!< フレンド取得メソッド
	public bool RequestFriendList(RequestFriendDelegate requestDelegate) {
		// Every friend call skips the index check and masterVersion.
		string url = GetURL(LorvariaHttp.PATH_FRIEND_LIST);

		LorvariaWebCommonNonMasterVersion jsonObject = new LorvariaWebCommonNonMasterVersion();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;

        mOnFriendDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
	//=================================================================
	//!< フレンド申請一覧取得メソッド
	public bool RequestFriendOfferList(RequestFriendDelegate requestDelegate) {
		// Same common payload as the friend list; only the path differs.
		string url = GetURL(LorvariaHttp.PATH_FRIEND_OFFER_LIST);

		LorvariaWebCommonNonMasterVersion jsonObject = new LorvariaWebCommonNonMasterVersion();
		jsonObject.requestKey = RequestKey;
		jsonObject.sessionKey = SessionKey;

		mOnFriendDone = requestDelegate;
		return RequestURL_NoCheck(url, jsonObject);
	}
    //=================================================================
    //!< フレンド申請メソッド（申請側）
	public bool RequestFriendOffer(RequestFriendDelegate requestDelegate, long targetUserId) {
            // Sends the target user's id as given; the reply shares mOnFriendDone with every
            // friend call.
            string url = GetURL(LorvariaHttp.PATH_FRIEND_OFFER);

            LorvariaWebFriendOffer jsonObject = new LorvariaWebFriendOffer();
            jsonObject.requestKey = RequestKey;
            jsonObject.sessionKey = SessionKey;
            jsonObject.targetUserId = targetUserId;

            mOnFriendDone = requestDelegate;
            return RequestURL_NoCheck(url, jsonObject);
        }
    //=================================================================
    //!< フレンド承認メソッド
    public bool RequestFriendAccept(RequestFriendDelegate requestDelegate, long offerFriendId, bool acceptFlag = true) {
        // acceptFlag defaults to true, so omitting it accepts the offer.
        string url = GetURL(LorvariaHttp.PATH_FRIEND_ACCEPT);

        LorvariaWebFriendAccept jsonObject = new LorvariaWebFriendAccept();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.offerFriendId = offerFriendId;
		jsonObject.acceptFalg = acceptFlag;

        mOnFriendDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //=================================================================
    //!< フレンド解除メソッド
    public bool RequestFriendDelete(RequestFriendDelegate requestDelegate, long userFriendId) {
        // Sends the friend entry id to remove; the reply goes to mOnFriendDone.
        string url = GetURL(LorvariaHttp.PATH_FRIEND_DELETE);

        LorvariaWebFriendDelete jsonObject = new LorvariaWebFriendDelete();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userFriendId = userFriendId;

        mOnFriendDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //=================================================================
    //!< フレンド検索メソッド
    public bool RequestFriendSearch(RequestFriendDelegate requestDelegate, string friendCode) {
        // friendCode is sent as the caller gives it, with no trimming or validation here.
        string url = GetURL(LorvariaHttp.PATH_FRIEND_SEARCH);

        LorvariaWebFriendSearch jsonObject = new LorvariaWebFriendSearch();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.friendCode = friendCode;

        mOnFriendDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //=================================================================
    //!< フレンドお気に入り登録メソッド
    public bool RequestFriendFavorite(RequestFriendDelegate requestDelegate, long userFriendId, bool favoriteFlag) {
        string url = GetURL(LorvariaHttp.PATH_FRIEND_FAVORITE);

        LorvariaWebFriendFavorite jsonObject = new LorvariaWebFriendFavorite();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userFriendId = userFriendId;
        jsonObject.favoriteFlag = favoriteFlag;

        mOnFriendDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //=================================================================
    //!< エリアクラス
    //=================================================================
    //!< 探索済エリア履歴取得メソッド
	public bool RequestAreaList(RequestAreaDelegate requestDelegate, int offset, int count, int type = 0) {
		// type defaults to 0 when omitted; offset and count are sent unchecked.
		string url = GetURL(LorvariaHttp.PATH_AREA_LIST);

		LorvariaWebAreaList jsonObject = new LorvariaWebAreaList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.offset = offset;
        jsonObject.count = count;
        jsonObject.type = type;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
	}
    //=================================================================
    //!< 探索開始メソッド
	public bool RequestAreaStart(RequestAreaDelegate requestDelegate, long areaId, long gateId, long userDeckId, long helpUserId, long helpNpcId, long[] itemId, int[] itemQuantity, int bossEnemyLevel) {
		// itemId and itemQuantity go out as paired arrays whose lengths are not compared here.
		string url = GetURL(LorvariaHttp.PATH_AREA_START);

		LorvariaWebAreaStart jsonObject = new LorvariaWebAreaStart();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.areaId = areaId;
        jsonObject.gateId = gateId;
        jsonObject.userDeckId = userDeckId;
        jsonObject.helpUserId = helpUserId;
        jsonObject.helpNpcId = helpNpcId;
        jsonObject.itemId = itemId;
        jsonObject.itemQuantity = itemQuantity;
        jsonObject.bossEnemyLevel = bossEnemyLevel;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< 探索結果送信メソッド
    public bool RequestAreaResult(RequestAreaDelegate requestDelegate, LorvariaWebAreaResult result) {
        // The caller's result object is sent with requestKey, masterVersion and sessionKey filled
        // in here, so the caller need not set them.
        string url = GetURL(LorvariaHttp.PATH_AREA_RESULT);

        LorvariaWebAreaResult jsonObject = new LorvariaWebAreaResult();
        jsonObject = result;
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< ヘルプ探索一覧取得メソッド
    public bool RequestAreaHelpList(RequestAreaDelegate requestDelegate, long userDeckId) {
        // Adds the deck id to the common fields and passes the index check first.
        string url = GetURL(LorvariaHttp.PATH_AREA_HELP_LIST);

        LorvariaWebAreaHelpList jsonObject = new LorvariaWebAreaHelpList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userDeckId = userDeckId;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< 継続確認メソッド
    public bool RequestAreaContinue(RequestAreaDelegate requestDelegate, long userPlayId) {
        // Takes the play id whose continuation is checked; the reply goes to mOnAreaDone.
        string url = GetURL(LorvariaHttp.PATH_AREA_CONTINUE);

        LorvariaWebAreaContinue jsonObject = new LorvariaWebAreaContinue();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userPlayId = userPlayId;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< 探索バナー一覧取得メソッド
    public bool RequestAreaBannerList(RequestAreaDelegate requestDelegate) {
        // Plain common payload; banner replies share the AreaResponse type with play results.
        string url = GetURL(LorvariaHttp.PATH_AREA_BANNER_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< TOPページ用一覧取得メソッド
    public bool RequestAreaTop(RequestAreaDelegate requestDelegate) {
        string url = GetURL(LorvariaHttp.PATH_AREA_TOP);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //=================================================================
    //!< スケジュール用一覧取得メソッド
    public bool RequestAreaSchedule(RequestAreaDelegate requestDelegate) {
        string url = GetURL(LorvariaHttp.PATH_AREA_SCHEDULE);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< マルチ探索開始(ホスト)
	public bool RequestAreaStartMH(RequestAreaDelegate requestDelegate, long areaId, long gateId, int bossEnemyLevel, long userRoomId) {
		// Host multi start reuses the single-play payload and fills only area, gate, boss level
		// and room; deck, helper and item fields keep whatever the new object holds.
		string url = GetURL(LorvariaHttp.PATH_AREA_START_MH);
		
		LorvariaWebAreaStart jsonObject = new LorvariaWebAreaStart();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.areaId = areaId;
		jsonObject.gateId = gateId;
		jsonObject.bossEnemyLevel = bossEnemyLevel;
		jsonObject.userRoomId = userRoomId;
		
		mOnAreaDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< マルチ探索開始(ゲスト)
	public bool RequestAreaStartMG(RequestAreaDelegate requestDelegate, long userRoomId) {
		// Guest start sends the room id alone among the area fields.
		string url = GetURL(LorvariaHttp.PATH_AREA_START_MG);
		
		LorvariaWebAreaStart jsonObject = new LorvariaWebAreaStart();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userRoomId = userRoomId;
		
		mOnAreaDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< マルチ探索結果送信(ホスト)
	public bool RequestAreaResultMH(RequestAreaDelegate requestDelegate, LorvariaWebAreaResult result) {
		// Same flow as the single-play result, sent to the host result path.
		string url = GetURL(LorvariaHttp.PATH_AREA_RESULT_MH);
		
		LorvariaWebAreaResult jsonObject = new LorvariaWebAreaResult();
        jsonObject = result;
        jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnAreaDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< マルチ探索結果送信(ゲスト)
	public bool RequestAreaResultMG(RequestAreaDelegate requestDelegate, LorvariaWebAreaResult result) {
		string url = GetURL(LorvariaHttp.PATH_AREA_RESULT_MG);
		
		LorvariaWebAreaResult jsonObject = new LorvariaWebAreaResult();
        jsonObject = result;
        jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnAreaDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< マルチ継続確認
	public bool RequestAreaContinueM(RequestAreaDelegate requestDelegate, long userPlayId) {
		// Multi variant of the continuation check, through the index check as well.
		string url = GetURL(LorvariaHttp.PATH_AREA_CONTINUE_M);
		
		LorvariaWebAreaContinue jsonObject = new LorvariaWebAreaContinue();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userPlayId = userPlayId;
		
		mOnAreaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< マルチ挑戦可能区間一覧取得
	public bool RequestAreaPossible(RequestAreaDelegate requestDelegate, long[] areaId) {
		// The one area call that skips the index check and masterVersion; several area ids can be
		// asked for at once.
		string url = GetURL(LorvariaHttp.PATH_AREA_POSSIBLE);
		
		LorvariaWebAreaPossible jsonObject = new LorvariaWebAreaPossible();
		jsonObject.requestKey = RequestKey;
		jsonObject.sessionKey = SessionKey;
		jsonObject.areaId = areaId;
		
		mOnAreaDone = requestDelegate;
		return RequestURL_NoCheck(url, jsonObject);
	}
	//!< 探索やり直し（シングル）
	public bool RequestAreaRestartS(RequestAreaDelegate requestDelegate,long userPlayId) {
		// Single and multi restarts share the LorvariaWebAreaRestart payload; only the path
		// differs.
		string url = GetURL(LorvariaHttp.PATH_AREA_RESTART_S);
		
		LorvariaWebAreaRestart jsonObject = new LorvariaWebAreaRestart();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userPlayId = userPlayId;
		
		mOnAreaDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< 探索やり直し（マルチ）
	public bool RequestAreaRestartM(RequestAreaDelegate requestDelegate,long userPlayId) {
		string url = GetURL(LorvariaHttp.PATH_AREA_RESTART_M);
		
		LorvariaWebAreaRestart jsonObject = new LorvariaWebAreaRestart();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userPlayId = userPlayId;
		
		mOnAreaDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< アイテムクラス
	//===================================================================================
    //!< 所持一覧の獲得
    public bool RequestItemList(RequestItemDelegate requestDelegate,int type = 0) {
        // type defaults to 0 when the caller omits it.
        string url = GetURL(LorvariaHttp.PATH_ITEM_LIST);

        LorvariaWebItemList jsonObject = new LorvariaWebItemList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
        jsonObject.type = type;
        
        mOnItemDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< アイテムのオープン
    public bool RequestUseItem(RequestItemDelegate requestDelegate, long itemId, int quantity) {
        // Sends item id and quantity as given, after the index check.
        string url = GetURL(LorvariaHttp.PATH_ITEM_USE);

        LorvariaWebUseItem jsonObject = new LorvariaWebUseItem();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.itemId = itemId;
        jsonObject.quantity = quantity;

        mOnItemDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< アイテム個数取得処理
    public bool RequestGetItemQuantity(RequestItemDelegate requestDelegate, long itemId) {
        // Asks for one item's quantity; the reply comes back as an ItemResponse.
        string url = GetURL(LorvariaHttp.PATH_ITEM_QUANTITY);

        LorvariaWebgetItemQuantity jsonObject = new LorvariaWebgetItemQuantity();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.itemId = itemId;

        mOnItemDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< 戦闘用アイテム一覧
    public bool RequestBattleItemList(RequestItemDelegate requestDelegate) {
        // Plain common payload; battle items share mOnItemDone with the other item calls.
        string url = GetURL(LorvariaHttp.PATH_ITEM_BATTLE_LIST);

        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnItemDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< プレゼントクラス
	//===================================================================================
    //!< プレゼント情報一覧取得後のリスト登録
    public bool RequestPresentList(RequestPresentDelegate requestDelegate,
                                    int offset, int count, bool openFlag = false) {
        // openFlag defaults to false; offset and count are sent unchecked.
        string url = GetURL(LorvariaHttp.PATH_PRESENT_LIST);

        LorvariaWebPresentList jsonObject = new LorvariaWebPresentList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.offset = offset;
        jsonObject.count = count;
        jsonObject.openFlag = openFlag;
        
        mOnPresentDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< プレゼント情報受取肯定後後のリスト登録
    public bool RequestPresentReceive(RequestPresentDelegate requestDelegate,
                                        long[] userPresentId,bool allFlag,
                                        int offset = 0, int count = 100, bool openFlag = false) {
        // Defaults are offset 0, count 100 and openFlag false; allFlag is sent together with
        // whatever ids are listed.
        string url = GetURL(LorvariaHttp.PATH_PRESENT_RECEIVE);

        LorvariaWebPresentReceive jsonObject = new LorvariaWebPresentReceive();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.userPresentId = userPresentId;
        jsonObject.allFlag = allFlag;
        jsonObject.offset = offset;
        jsonObject.count = count;
        jsonObject.openFlag = openFlag;
        
        mOnPresentDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< シナリオクラス
	//===================================================================================
	//=================================================================
	//!< シナリオ獲得一覧リクエスト（範囲指定）
	public bool RequestScenarioList(RequestScenarioDelegate requestDelegate,int type,int offset,int count,long studentId) 
    {
		// Range form; the short overload below fixes offset 0 and count 100.
		string url = GetURL(LorvariaHttp.PATH_SCENARIO_LIST);
		
		LorvariaWebScenarioList jsonObject = new LorvariaWebScenarioList();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.type = type;
		jsonObject.offset = offset;
		jsonObject.count = count;
		jsonObject.studentId = studentId;
		
		mOnScenarioDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
    //!< シナリオ獲得一覧リクエスト
    public bool RequestScenarioList(RequestScenarioDelegate requestDelegate,int type,long studentId) 
    {
        // Example: RequestScenarioList(d, 2, 5) sends type 2, offset 0, count 100 and studentId 5.
        return RequestScenarioList(requestDelegate, type, 0, 100, studentId);
    }
    //!< シナリオ再生データ送信リクエスト
	public bool RequestScenarioRead(RequestScenarioDelegate requestDelegate,long userScenarioDetailId,int state,long[] userScenarioSelectId,int[] selectNo) 
	{
		// userScenarioSelectId and selectNo go out as paired arrays whose lengths are not compared
		// here.
		string url = GetURL(LorvariaHttp.PATH_SCENARIO_READ);
			
		LorvariaWebScenarioRead jsonObject = new LorvariaWebScenarioRead();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userScenarioDetailId = userScenarioDetailId;
		jsonObject.state = state;
        jsonObject.userScenarioSelectId =userScenarioSelectId;
        jsonObject.selectNo =selectNo;
		
		mOnScenarioDone = requestDelegate;
		return RequestURL(url, jsonObject);	
	}
	//!< タイトルクラス
	//===================================================================================
    //!< 所持一覧の獲得
    public bool RequestTitleList(RequestTitleDelegate requestDelegate) {
        // Plain common payload through the index check; the reply arrives as a TitleResponse.
        string url = GetURL(LorvariaHttp.PATH_TITLE_LIST);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        
        mOnTitleDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< タイトルの紐づけ
    public bool RequestSetTitle(RequestTitleDelegate requestDelegate, long titleId) {
        // Sends one title id; the reply shares mOnTitleDone with the title list.
        string url = GetURL(LorvariaHttp.PATH_TITLE_SET);
        
        LorvariaWebSetTitle jsonObject = new LorvariaWebSetTitle();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.titleId = titleId;
        
        mOnTitleDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< ショップクラス
	//===================================================================================
    //!< ショップ商品一覧取得
    public bool RequestShopList(RequestShopDelegate requestDelegate) {
        // Shop list and banner list send the same common payload; only the path differs.
        string url = GetURL(LorvariaHttp.PATH_SHOP_LIST);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnShopDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ショップ商品の購入処理
    public bool RequestShopBuy(RequestShopDelegate requestDelegate, long shopId,int buyCount) {
        // buyCount is sent as given, with no range check here.
        string url = GetURL(LorvariaHttp.PATH_SHOP_BUY);
        
        LorvariaWebShopBuy jsonObject = new LorvariaWebShopBuy();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.shopId = shopId;
        jsonObject.buyCount = buyCount;
        
        mOnShopDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< ショップバナー情報一覧取得
	public bool RequestShopBannerList(RequestShopDelegate requestDelegate) {
		string url = GetURL(LorvariaHttp.PATH_SHOP_BANNER_LIST);
		
		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnShopDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< ガチャクラス
	//===================================================================================
    //!< ガチャ情報一覧取得呼び出し
    public bool RequestGachaList(RequestGachaDelegate requestDelegate, bool discountFlag) {
        // discountFlag is the only field added to the common ones.
        string url = GetURL(LorvariaHttp.PATH_GACHA_LIST);
        
        LorvariaWebGachaList jsonObject = new LorvariaWebGachaList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.discountFlag = discountFlag;
        
        mOnGachaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ガチャ回した時の呼び出し
    public bool RequestGachaBuy(RequestGachaDelegate requestDelegate, long gachaId, long itemPriceId, int buyCount, int buyType, bool severalXFlag) {
        // Every argument is sent as given; the reply reaches mOnGachaDone after the index check.
        string url = GetURL(LorvariaHttp.PATH_GACHA_BUY);
        
        LorvariaWebGachaBuy jsonObject = new LorvariaWebGachaBuy();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.gachaId = gachaId;
        jsonObject.itemPriceId = itemPriceId;
        jsonObject.buyCount = buyCount;
        jsonObject.buyType = buyType;
		jsonObject.severalXFlag = severalXFlag;

        mOnGachaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ガチャ排出リスト取得メソッド
    public bool RequestGachaDetail(RequestGachaDelegate requestDelegate, long gachaId) {
        // Asks for one gacha's details through the index check.
        string url = GetURL(LorvariaHttp.PATH_GACHA_DETAIL);
        
        LorvariaWebGachaDetail jsonObject = new LorvariaWebGachaDetail();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.gachaId = gachaId;
        
        mOnGachaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ガチャ排出リスト再作成メソッド
    public bool RequestGachaReset(RequestGachaDelegate requestDelegate, long gachaId) {
        // Reset reuses the detail payload, so only the path differs, and both replies come back to
        // mOnGachaDone.
        string url = GetURL(LorvariaHttp.PATH_GACHA_RESET);
        
        LorvariaWebGachaDetail jsonObject = new LorvariaWebGachaDetail();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.gachaId = gachaId;
        
        mOnGachaDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< Homeクラス
	//===================================================================================
    //!< ホーム情報取得メソッド
    public bool RequestHomeInfo(RequestHomeDelegate requestDelegate) {
        // Plain common payload; home info shares mOnHomeDone with banner, telop and background
        // calls.
        string url = GetURL(LorvariaHttp.PATH_HOME_INFO);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnHomeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ホーム別ベナーのURL取得メソッド
    public bool RequestHomeBannerList(RequestHomeDelegate requestDelegate) {
        string url = GetURL(LorvariaHttp.PATH_HOME_BANNER_LIST);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        
        mOnHomeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ホームテロップ取得メソッド
    public	bool RequestHomeTelopList(RequestHomeDelegate requestDelegate,int updateType, int version) {
        // updateType and version are sent as given beside the common fields.
        string url = GetURL(LorvariaHttp.PATH_HOME_TELOP_LIST);
        
        LorvariaWebHomeTelop jsonObject = new LorvariaWebHomeTelop();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.updateType = updateType;
        jsonObject.version = version;

        mOnHomeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ホーム背景取得メソッド
    public bool RequestHomeBgList(RequestHomeDelegate requestDelegate) {

        // Session-bound background request through the index check.
        string url = GetURL(LorvariaHttp.PATH_HOME_BG);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        
        mOnHomeDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< ホーム背景取得メソッド NoSession
	public bool RequestHomeBgListNoSession(RequestHomeDelegate requestDelegate) {
		
		// The no-session variant still sends SessionKey, whatever it currently holds, and also
		// waits for the index check.
		string url = GetURL( LorvariaHttp.PATH_HOME_BG_NOSESSION );
		
		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnHomeDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< Roomクラス
	//===================================================================================
    //!< ルーム作成メソッド
	public bool RequestRoomCreate(RequestRoomDelegate requestDelegate, long areaId, long gateId) {
            // Room create, leave, state, join and deck calls skip the index check and
            // masterVersion.
            string url = GetURL(LorvariaHttp.PATH_ROOM_CREATE);

            LorvariaWebRoomCreate jsonObject = new LorvariaWebRoomCreate();
            jsonObject.requestKey = RequestKey;
            jsonObject.sessionKey = SessionKey;
            jsonObject.areaId = areaId;
            jsonObject.gateId = gateId;

            mOnRoomDone = requestDelegate;
            return RequestURL_NoCheck(url, jsonObject);
        }
    //!< ルーム退室メソッド
	public bool RequestRoomLeave(RequestRoomDelegate requestDelegate, long userRoomId, long userId) {
            // Sends both room id and user id; the reply goes to mOnRoomDone.
            string url = GetURL(LorvariaHttp.PATH_ROOM_LEAVE);

            LorvariaWebRoomLeave jsonObject = new LorvariaWebRoomLeave();
            jsonObject.requestKey = RequestKey;
            jsonObject.sessionKey = SessionKey;
            jsonObject.userRoomId = userRoomId;
            jsonObject.userId = userId;

            mOnRoomDone = requestDelegate;
            return RequestURL_NoCheck(url, jsonObject);
        }
    //!< ルームステート変更メソッド
	public bool RequestRoomChangeState(RequestRoomDelegate requestDelegate, long userRoomId, int state) {
            string url = GetURL(LorvariaHttp.PATH_ROOM_CHANGE_STATE);

            LorvariaWebRoomChangeState jsonObject = new LorvariaWebRoomChangeState();
            jsonObject.requestKey = RequestKey;
            jsonObject.sessionKey = SessionKey;
            jsonObject.userRoomId = userRoomId;
            jsonObject.state = state;

            mOnRoomDone = requestDelegate;
            return RequestURL_NoCheck(url, jsonObject);
        }
    //!< ルーム参加メソッド
	public bool RequestRoomJoin(RequestRoomDelegate requestDelegate, long userRoomId, long[] userId, int[] deckNo = null) {
		// userId must be non-null, since its length sizes the default deck list below.
		string url = GetURL(LorvariaHttp.PATH_ROOM_JOIN);

            LorvariaWebRoomJoin jsonObject = new LorvariaWebRoomJoin();
            jsonObject.requestKey = RequestKey;
            jsonObject.sessionKey = SessionKey;
            jsonObject.userRoomId = userRoomId;
            jsonObject.userId = userId;
            jsonObject.deckNo = deckNo;
            // Without deck numbers a zero-filled array of the same length is sent. Example: three
            // user ids give deckNo {0, 0, 0}.
            if (deckNo == null)
            {
                jsonObject.deckNo = new int[userId.Length];
            }

            mOnRoomDone = requestDelegate;
            return RequestURL_NoCheck(url, jsonObject);
        }
    //!< ルームデッキ変更メソッド
	public bool RequestRoomDeck(RequestRoomDelegate requestDelegate, long userRoomId) {
		// Sends the room id only; the reply goes to mOnRoomDone.
		string url = GetURL(LorvariaHttp.PATH_ROOM_DECK);
		
		LorvariaWebRoomDeck jsonObject = new LorvariaWebRoomDeck();
		jsonObject.requestKey = RequestKey;
		jsonObject.sessionKey = SessionKey;
		jsonObject.userRoomId = userRoomId;

		mOnRoomDone = requestDelegate;
		return RequestURL_NoCheck(url, jsonObject);
	}
	//!< ルームトップメソッド
	public bool RequestRoomTop(RequestRoomDelegate requestDelegate) {
		// Builds a normal payload but does not reach the server; the reply comes from a canned
		// body.
		string url = GetURL(LorvariaHttp.PATH_ROOM_TOP);
		
		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnRoomDone = requestDelegate;

		// The canned body holds an empty common block, so ResponseCommon keeps the current session
		// key.
		string testJson = "{\"common\":{}}";
		return RequestDummy(url, jsonObject, testJson);
	}
	//!< Optionクラス
	//===================================================================================
    //!< オプション情報取得通信
    public bool RequestOptionInfo(RequestOptionDelegate requestDelegate) {
        // Option info goes through the index check while the setting call below does not.
        string url = GetURL(LorvariaHttp.PATH_OPTION_INFO);
        
        LorvariaWebCommon jsonObject = new LorvariaWebCommon();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;

        mOnOptionDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< オプション登録通信
    public bool RequestSetOption(RequestOptionDelegate requestDelegate,
                                    bool vibrationFlag,bool apPushFlag,bool bpPushFlag,bool areaPushFlag,
                                    bool eventPushFlag,bool notificationPushFlag,
                                    bool timerEnableFlag,int[] timerStartTime,int[] timerEndTime) {
        // All flags and both timer arrays are sent as given, without masterVersion or the index
        // check.
        string url = GetURL(LorvariaHttp.PATH_OPTION_SET);
        
        LorvariaWebSetOption jsonObject = new LorvariaWebSetOption();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.vibrationFlag = vibrationFlag;
        jsonObject.apPushFlag = apPushFlag;
        jsonObject.bpPushFlag = bpPushFlag;
        jsonObject.areaPushFlag = areaPushFlag;
        jsonObject.eventPushFlag = eventPushFlag;
        jsonObject.notificationPushFlag = notificationPushFlag;
        jsonObject.timerEnableFlag = timerEnableFlag;
        jsonObject.timerStartTime = timerStartTime;
        jsonObject.timerEndTime = timerEndTime;

        mOnOptionDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
	//!< Workクラス
	//===================================================================================
    //!< ワーク一覧取得メソッド
    public bool RequestWorkList(RequestWorkDelegate requestDelegate, int type = 1) {
        // type defaults to 1 in every work call.
        string url = GetURL(LorvariaHttp.PATH_WORK_LIST);

        LorvariaWebWorkList jsonObject = new LorvariaWebWorkList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.type = type;

        mOnWorkDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ワーク開始メソッド
    public bool RequestWorkStart(RequestWorkDelegate requestDelegate, long workId, int type = 1) {
        // Sends one work id and type after the index check.
        string url = GetURL(LorvariaHttp.PATH_WORK_START);

        LorvariaWebWorkStart jsonObject = new LorvariaWebWorkStart();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.workId = workId;
        jsonObject.type = type;
        
        mOnWorkDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ワーク実行メソッド
    public bool RequestWorkReceive(RequestWorkDelegate requestDelegate, long workId, int type = 1) {
        // Single-id form; the array overload below sends several ids on the same path.
        string url = GetURL(LorvariaHttp.PATH_WORK_RECEIVE);

        LorvariaWebWorkReceive jsonObject = new LorvariaWebWorkReceive();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.workId = workId;
        jsonObject.type = type;

        mOnWorkDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ワーク実行メソッド
    public bool RequestWorkReceive(RequestWorkDelegate requestDelegate, long[] workId, int type = 1) {
        // Array form; it uses its own payload type but the same path and delegate as the single-id
        // form.
        string url = GetURL(LorvariaHttp.PATH_WORK_RECEIVE);

        LorvariaWebWorkReceiveArray jsonObject = new LorvariaWebWorkReceiveArray();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.workId = workId;
        jsonObject.type = type;
        
        mOnWorkDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< Purchaseクラス
	//===================================================================================
	//!< 購入設定リスト取得
	public bool RequestPurchaseList(RequestPurchaseDelegate requestDelegate) {
		// Plain common payload through the index check; the reply arrives as a PurchaseResponse.
		string url = GetURL(LorvariaHttp.PATH_PURCHASE_LIST);
		
		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnPurchaseDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< AndroidGooglePlay購入処理
	public bool RequestPurchaseAndroid(RequestPurchaseDelegate requestDelegate, string jsonText, string signature, long purchaseId = 0) {
		// jsonText and signature are sent unchanged; purchaseId defaults to 0 when omitted.
		string url = GetURL(LorvariaHttp.PATH_PURCHASE_ANDROID);
		
		LorvariaWebPurchaseAndroid jsonObject = new LorvariaWebPurchaseAndroid();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.jsonText = jsonText;
		jsonObject.signature = signature;
		jsonObject.purchaseId = purchaseId;

		mOnPurchaseDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< iOSApp Store購入(レシート検証)処理
	public bool RequestPurchaseIOS(RequestPurchaseDelegate requestDelegate, string receipt, string transactionId, long purchaseId = 0) {
		// receipt and transactionId are sent unchanged; purchaseId defaults to 0 when omitted.
		string url = GetURL(LorvariaHttp.PATH_PURCHASE_IOS);
		
		LorvariaWebPurchaseIOS jsonObject = new LorvariaWebPurchaseIOS();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		jsonObject.receipt = receipt;
		jsonObject.transactionId = transactionId;
		jsonObject.purchaseId = purchaseId;
		
		mOnPurchaseDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< 購入履歴取得
	public bool RequestPurchaseHistoryList(RequestPurchaseDelegate requestDelegate) {
		// History list shares mOnPurchaseDone with the purchase calls.
		string url = GetURL(LorvariaHttp.PATH_PURCHASE_HISTORY_LIST);
		
		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnPurchaseDone = requestDelegate;
		return RequestURL(url, jsonObject);
	}
	//!< Eventクラス
	//===================================================================================
    //!< イベント情報一覧取得
    public bool RequestEventList(RequestEventDelegate requestDelegate) {
        // Event list payload with only the common fields filled here.
        string url = GetURL(LorvariaHttp.PATH_EVENT_LIST);
        
        LorvariaWebEventList jsonObject = new LorvariaWebEventList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        
        mOnEventDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< イベント詳細情報取得
    public bool RequestEventDetail(RequestEventDelegate requestDelegate ,long eventId) {
        // Adds the event id and passes the index check first.
        string url = GetURL(LorvariaHttp.PATH_EVENT_DETAIL);
        
        LorvariaWebEventDetail jsonObject = new LorvariaWebEventDetail();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.eventId = eventId;
        
        mOnEventDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< スカウト一覧、ストーリー一覧
    public bool RequestEventRewardList(RequestEventDelegate requestDelegate,
                                        long eventId,
                                        int rewardGroupType,
                                        int index) {
        // eventId, rewardGroupType and index are sent as given.
        string url = GetURL(LorvariaHttp.PATH_EVENT_REWARD_LIST);
        
        LorvariaWebEventRewardList jsonObject = new LorvariaWebEventRewardList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.eventId = eventId;
        jsonObject.rewardGroupType = rewardGroupType;
        jsonObject.index = index;
        
        mOnEventDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }

    //!< ランキング一覧
    public bool RequestEventRankingList(RequestEventDelegate requestDelegate,
                                        long eventId,
                                        int offset,
                                        int count) {
        // offset and count are sent unchecked.
        string url = GetURL(LorvariaHttp.PATH_EVENT_RANKING_LIST);
        
        LorvariaWebEventRankingList jsonObject = new LorvariaWebEventRankingList();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.eventId = eventId;
        jsonObject.offset = offset;
        jsonObject.count = count;
        
        mOnEventDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
    //!< ユーザーのイベント情報取得
    public bool RequestEventUserDetail(RequestEventDelegate requestDelegate,
                                        long eventId,
                                        long userId) {
        // Asks for one user's event data; the reply goes to mOnEventDone.
        string url = GetURL(LorvariaHttp.PATH_EVENT_USER_DETAIL);
        
        LorvariaWebEventUserDetail jsonObject = new LorvariaWebEventUserDetail();
        jsonObject.requestKey = RequestKey;
        jsonObject.masterVersion = MasterVersion;
        jsonObject.sessionKey = SessionKey;
        jsonObject.eventId = eventId;
        jsonObject.userId = userId;
        
        mOnEventDone = requestDelegate;
        return RequestURL(url, jsonObject);
    }
	//!< Debugクラス
	//===================================================================================
    //!< 円を入手
    public bool RequestDebugAddYen(RequestDebugDelegate requestDelegate,int yen) {
        // Yen-only form sends zero for both gem fields; it shares PATH_DEBUG_ADD_YEN with
        // RequestDebugAddMoney.
        string url = GetURL( LorvariaHttp.PATH_DEBUG_ADD_YEN );
        
        LorvariaWebDebugAddMoney jsonObject = new LorvariaWebDebugAddMoney();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.yen = yen;
        jsonObject.chargedGem = 0;
        jsonObject.freeGem = 0;

        mOnDebugDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 円・ジェムを入手
    public bool RequestDebugAddMoney(RequestDebugDelegate requestDelegate, int yen, int chargedGem, int freeGem) {
        // Same path and payload as the yen-only call, with the gem amounts filled.
        string url = GetURL( LorvariaHttp.PATH_DEBUG_ADD_YEN );
        
        LorvariaWebDebugAddMoney jsonObject = new LorvariaWebDebugAddMoney();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.yen = yen;
        jsonObject.chargedGem = chargedGem;
        jsonObject.freeGem = freeGem;

        mOnDebugDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< アイテム入手
    public bool RequestDebugAddItem(RequestDebugDelegate requestDelegate,long itemId, int count) {
        // Debug calls skip the index check and masterVersion.
        string url = GetURL( LorvariaHttp.PATH_DEBUG_ADD_ITEM );
        
        LorvariaWebDebugAddItem jsonObject = new LorvariaWebDebugAddItem();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.itemId = itemId;
        jsonObject.count = count;
        
        mOnDebugDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 称号獲得
    public bool RequestDebugAddTitle(RequestDebugDelegate requestDelegate,long titleId) {
        string url = GetURL( LorvariaHttp.PATH_DEBUG_ADD_TITLE );
        
        LorvariaWebDebugAddTitle jsonObject = new LorvariaWebDebugAddTitle();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.titleId = titleId;
        
        mOnDebugDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< 神入手
    public bool RequestDebugAddGod(RequestDebugDelegate requestDelegate,long godId, int level, int over, bool[] abilityFlag) {
        // abilityFlag is sent as given, with no check on its length.
        string url = GetURL( LorvariaHttp.PATH_DEBUG_ADD_GOD );
        
        LorvariaWebDebugAddGod jsonObject = new LorvariaWebDebugAddGod();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.godId = godId;
        jsonObject.level = level;
        jsonObject.over = over;
        jsonObject.abilityFlag = abilityFlag;
        
        mOnDebugDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
    //!< ログ登録
    public bool RequestDebugLog(RequestDebugDelegate requestDelegate, long userId, string logData) {
        // Debug log sends device details beside the log text and skips the index check.
        string url = GetURL(LorvariaHttp.PATH_DEBUG_LOG);
        
        LorvariaWebDebugLog jsonObject = new LorvariaWebDebugLog();
        jsonObject.requestKey = RequestKey;
        jsonObject.sessionKey = SessionKey;
        jsonObject.logData = logData;
        jsonObject.userId = userId;
		// The UUID is attached only to the RemoveUserId log, which RemoveUserId sends before
		// deleting it.
		if( logData == "RemoveUserId" ){
			jsonObject.uuId = GetUuId();
		}
        // appVer is taken from the Android version constant on every platform.
        jsonObject.appVer = LorvariaHttp.APP_VERSION_ANDROID;
        jsonObject.deviceOs = SystemInfo.operatingSystem;
		jsonObject.deviceName = "deviceName";
		jsonObject.devicePf = "Windows";
		jsonObject.macAddress = DorlatraKey.GetEncryptKey();
		jsonObject.devicePf = "Android";
        jsonObject.deviceName = SystemInfo.deviceModel.ToString();

        mOnDebugDone = requestDelegate;
        return RequestURL_NoCheck(url, jsonObject);
    }
	//!< マスターデータ
	//===================================================================================	
	public bool RequestGetMasterDataIndex(RequestGetMasterDataDelegate requestDelegate) {
		// The empty IndexData name sends the reply down ResponseMaster's last-modified branch
		// instead of the rename branch.
		string url = LorvariaHttp.GetAWSUrl() + LorvariaHttp.PATH_PREFIX_MASTER + "/" + "index.json";
		mIndexData = new IndexData();
		mIndexData.name = string.Empty;
		
		mOnGetMasterDataDone = requestDelegate;
		string jsonString = null;
		return RequestURL_MasterData(url, jsonString, false );
	}
	
	public bool RequestGetMasterData(RequestGetMasterDataDelegate requestDelegate, IndexData indexData) {
		// The file path and the rename name both come from indexData; a non-empty name makes
		// ResponseMaster rename the body's first key before parsing.
		string url = LorvariaHttp.GetAWSUrl() + LorvariaHttp.PATH_PREFIX_MASTER + "/" + indexData.path;
		mIndexData = indexData;
		
		mOnGetMasterDataDone = requestDelegate;
		string jsonString = null;
		// Master files are fetched with encryption on, unlike the index, maintenance and host
		// lookups.
		bool encryption = true;
		return RequestURL_MasterData(url, jsonString, encryption );
	}
	public bool RequestGetMaintenanceMessage(RequestGetMasterDataDelegate requestDelegate){
		// The empty IndexData name means this reply also updates mLastModified.
		string url = LorvariaHttp.GetAWSUrl() + LorvariaHttp.PATH_PREFIX_MASTER + "/" + "sorry.json";
		mIndexData = new IndexData();
		mIndexData.name = string.Empty;
		
		mOnGetMasterDataDone = requestDelegate;
		string jsonString = null;
		return RequestURL_MasterData(url, jsonString, false );
	}
	/// <summary>
	/// Sets a one-shot flag that DorlatraAuthResponse reads and clears, then runs a normal Initialize.
	/// </summary>
	public bool RequestMaintenanceEndCheck(RequestAuthDelegate requestDelegate) {
		mMaintenanceEndCheck = true;
		return RequestInitialize(requestDelegate);
	}
	public bool RequestGetHostUrl(RequestGetMasterDataDelegate requestDelegate) {
		// Example: with hash H, an iPhone build asks for the AWS URL + PATH_PREFIX_CONNECT +
		// "/H_ios.ext", and every other platform for "/H_android.ext".
		string url = LorvariaHttp.GetAWSUrl() + LorvariaHttp.PATH_PREFIX_CONNECT + "/" + LorvariaHttp.APP_VERSION_HASH;
		if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			url += "_ios.ext";
		}
		else {
			url += "_android.ext";
		}
		// The empty name routes the reply to the last-modified branch, so a host lookup also
		// resets mLastModified.
		mIndexData = new IndexData();
		mIndexData.name = string.Empty;

		mOnGetMasterDataDone = requestDelegate;
		// Recorded so ResponseMaster can recognise this reply and install the URLs it carries.
		mMasterUrl = url;
		
		string jsonString = null;
		return RequestURL_MasterData(url, jsonString, false );
	}
	public bool RequestCheckMasterData(RequestHomeDelegate requestDelegate) {
		Debug.Log("RequestCheckMasterData In");
		// Sends the no-session home background request through RequestURL, so the point is the
		// index check: a non-304 index reply reaches mOnHomeDone as Fail with the ZAN00-02 body.
		string url = GetURL( LorvariaHttp.PATH_HOME_BG_NOSESSION );
		LorvariaWebCommon jsonObject = new LorvariaWebCommon();
		jsonObject.requestKey = RequestKey;
		jsonObject.masterVersion = MasterVersion;
		jsonObject.sessionKey = SessionKey;
		
		mOnHomeDone = requestDelegate;
		// A 304 lets the background request go out, and its HomeResponse arrives on mOnHomeDone.
		return RequestURL(url, jsonObject);
	}
	//!< 泰鼓部呼び出しクラス
	//===================================================================================	
	public bool RequestInitialize(RequestAuthDelegate requestDelegate) {
		// Runs through the DorlatraAuth library rather than LorvariaWebRequest, so Update and
		// Response are not involved; the outcome arrives at onCompleteInit.
		string url = LorvariaHttp.GetTaiokoAuthUrl();
		mDorlatraAuth = true;
		mDorlatraApi = eLorvariaManagerDorlatraAPI.Initialize;
		mOnAuthDone = requestDelegate;
		// ParamEncode and ParamDecode are handed to the library as its byte encode and decode
		// hooks.
		DorlatraAuth.Initialize(onCompleteInit, url, ParamEncode,ParamDecode );
		// Returns true without knowing whether the library started the call; failures arrive only
		// through the callback.
		return true;
	}
	public void onCompleteInit(bool isSuccess, string statusCode, long httpResponseCode, string message, string sessionId, string expireDatetime, 
	                           int gameServerResponseCode, string gameServerResponseMessage ) {
		Debug.Log( "onCompleteInit isSuccess:" + isSuccess );
		Debug.Log( "onCompleteInit statusCode:" + statusCode );
		Debug.Log( "onCompleteInit httpResponseCode:" + httpResponseCode );
		Debug.Log( "onCompleteInit message:" + message );
		Debug.Log( "onCompleteInit sessionId received:" + !string.IsNullOrEmpty(sessionId) );
		Debug.Log( "onCompleteInit expireDatetime:" + expireDatetime );
		Debug.Log( "onCompleteInit userId:" + DorlatraAuth.GetUserId() );
		Debug.Log( "onCompleteInit gameServerResponseCode:" + gameServerResponseCode );
		Debug.Log( "onCompleteInit gameServerResponseMessage:" + gameServerResponseMessage );
		// SessionKey takes sessionId whether or not isSuccess is true.
		SessionKey = sessionId;
		// The empty response object serializes to the success body passed on to
		// DorlatraAuthResponse.
		LorvariaWebDorlatraAuthResponse response = new LorvariaWebDorlatraAuthResponse();
		DorlatraAuthResponse(isSuccess, statusCode, httpResponseCode, gameServerResponseCode, gameServerResponseMessage, response);
	}
	public bool RequestPublicUserId(RequestAuthDelegate requestDelegate) {
		// The delegate is stored before the library call so that a completion that arrives at once
		// still finds it.
		mOnAuthDone = requestDelegate;
		mDorlatraAuth = true;
		mDorlatraApi = eLorvariaManagerDorlatraAPI.PublicUserId;
		// Passes the current SessionKey, which Initialize or ExecuteDeviceChange set.
		DorlatraAuth.LoadPublicUserId(onCompleteLoadPublicUserId, SessionKey );
		return true;
	}
	public void onCompleteLoadPublicUserId(bool isSuccess, string statusCode, long httpResponseCode, string message, string publicUserId, int gameServerResponseCode, string gameServerResponseMessage ) {
		Debug.Log( "onCompleteLoadPublicUserId isSuccess:" + isSuccess );
		Debug.Log( "onCompleteLoadPublicUserId statusCode:" + statusCode );
		Debug.Log( "onCompleteLoadPublicUserId message:" + message );
		Debug.Log( "onCompleteLoadPublicUserId publicUserId:" + publicUserId );
		Debug.Log( "onCompleteLoadPublicUserId userId:" + DorlatraAuth.GetUserId() );
		LorvariaWebDorlatraAuthResponse response = new LorvariaWebDorlatraAuthResponse();
		// The only callback that puts data into the success body: publicUserId goes into the JSON
		// that DorlatraAuthResponse parses as AuthResponse.
		response.publicUserId = publicUserId;
		DorlatraAuthResponse(isSuccess, statusCode, httpResponseCode, gameServerResponseCode, gameServerResponseMessage, response);
	}
	public bool RequestUpdateDeviceChangePassword(RequestAuthDelegate requestDelegate, string deviceChangePassword) {
		// Shares mOnAuthDone with every DorlatraAuth call, replacing any delegate one still
		// pending had set.
		mOnAuthDone = requestDelegate;
		mDorlatraAuth = true;
		mDorlatraApi = eLorvariaManagerDorlatraAPI.UpdateDeviceChangePassword;
		// The password is passed with the current session key; the outcome arrives at
		// onCompleteUpdateDeviceChangePassWord.
		DorlatraAuth.UpdateDeviceChangePassWord(onCompleteUpdateDeviceChangePassWord, SessionKey, deviceChangePassword);
		return true;
	}
	public void onCompleteUpdateDeviceChangePassWord(bool isSuccess, string statusCode, long httpResponseCode, string message, int gameServerResponseCode, 
	                                                 string gameServerResponseMessage ) {
		Debug.Log( "onCompleteUpdateDeviceChangePassWord isSuccess:" + isSuccess );
		Debug.Log( "onCompleteUpdateDeviceChangePassWord statusCode:" + statusCode );
		Debug.Log( "onCompleteUpdateDeviceChangePassWord message:" + message );
		LorvariaWebDorlatraAuthResponse response = new LorvariaWebDorlatraAuthResponse();
		DorlatraAuthResponse(isSuccess, statusCode, httpResponseCode, gameServerResponseCode, gameServerResponseMessage, response);
	}
	public bool RequestConfirmDeviceChange(RequestAuthDelegate requestDelegate, string publicUserId, string deviceChangePassword) {
		// Confirm and execute both take the public user id and password and share one error
		// mapping in convertErrorCode.
		mOnAuthDone = requestDelegate;
		mDorlatraAuth = true;
		mDorlatraApi = eLorvariaManagerDorlatraAPI.ConfirmDeviceChange;
		// The outcome arrives at onCompleteConfirmDeviceChange, which passes an empty success body
		// on.
		DorlatraAuth.ConfirmDeviceChange(onCompleteConfirmDeviceChange, SessionKey, publicUserId, deviceChangePassword);
		return true;
	}
	public void  onCompleteConfirmDeviceChange(bool isSuccess, string statusCode, long httpResponseCode, string message, ulong linkingUserId, 
	                                           int gameServerResponseCode, string gameServerResponseMessage ) {
		Debug.Log( "onCompleteConfirmDeviceChange isSuccess:" + isSuccess );
		Debug.Log( "onCompleteConfirmDeviceChange statusCode:" + statusCode );
		Debug.Log( "onCompleteConfirmDeviceChange message:" + message );
		Debug.Log( "onCompleteConfirmDeviceChange linkingUserId:" + linkingUserId );
		LorvariaWebDorlatraAuthResponse response = new LorvariaWebDorlatraAuthResponse();
		DorlatraAuthResponse(isSuccess, statusCode, httpResponseCode, gameServerResponseCode, gameServerResponseMessage, response);
	}
	public bool RequestExecuteDeviceChange(RequestAuthDelegate requestDelegate, string publicUserId, string deviceChangePassword) {
		// Marks the API as ExecuteDeviceChange, so failure codes get the device-change mapping.
		mOnAuthDone = requestDelegate;
		mDorlatraAuth = true;
		mDorlatraApi = eLorvariaManagerDorlatraAPI.ExecuteDeviceChange;
		// On completion the session key is replaced with the one the device change returns.
		DorlatraAuth.ExecuteDeviceChange(onCompleteExecuteDeviceChange, SessionKey, publicUserId, deviceChangePassword);
		return true;
	}
	public void onCompleteExecuteDeviceChange(bool isSuccess, string statusCode, long httpResponseCode, string message, string sessionId, string expireDatetime, 
	                                          int gameServerResponseCode, string gameServerResponseMessage ) {
		Debug.Log( "onCompleteExecuteDeviceChange isSuccess:" + isSuccess );
		Debug.Log( "onCompleteExecuteDeviceChange statusCode:" + statusCode );
		Debug.Log( "onCompleteExecuteDeviceChange message:" + message );
		Debug.Log( "onCompleteExecuteDeviceChange sessionId received:" + !string.IsNullOrEmpty(sessionId) );
		Debug.Log( "onCompleteExecuteDeviceChange userId:" + DorlatraAuth.GetUserId() );
		// As in onCompleteInit, SessionKey takes sessionId whether or not the call succeeded.
		SessionKey = sessionId;
		LorvariaWebDorlatraAuthResponse response = new LorvariaWebDorlatraAuthResponse();
		DorlatraAuthResponse(isSuccess, statusCode, httpResponseCode, gameServerResponseCode, gameServerResponseMessage, response);
	}
	/// <summary>
	/// Common end point for every DorlatraAuth callback. It maps the outcome to a result code, builds
	/// AuthResponse JSON and calls mOnAuthDone. jsonObject is serialized to become the success
	/// body.
	/// </summary>
	public void DorlatraAuthResponse(bool isSuccess, string statusCode, long httpResponseCode, int gameServerResponseCode, 
	                              string gameServerResponseMessage, object jsonObject) {
		// Progress reads 1 from here to the end of this method, including while mOnAuthDone runs.
		mDorlatraProgress = 1.0f;
		// The success body is the serialized response object; the failure branch replaces it with
		// error JSON.
		string action = JsonUtility.ToJson( jsonObject );

		LorvariaWebResultCodeType result = LorvariaWebResultCodeType.Success;
		// Unknown is the default failure; U9008 becomes NetworkError and A0404 becomes Fail,
		// before the game-server check below may override both.
		if( !isSuccess ) {
			result = LorvariaWebResultCodeType.Unknown;
			if( statusCode == "U9008" ) {
				result = LorvariaWebResultCodeType.NetworkError;
			}
			else if ( statusCode == "A0404" ) {
				result = LorvariaWebResultCodeType.Fail;	
			}
			string errorCode = string.Empty;
			// A game-server error message takes priority over the DorlatraAuth status code and always
			// results in Fail.
			if( gameServerResponseCode != 200 && !string.IsNullOrEmpty(gameServerResponseMessage) ) {
				// Example: gameServerResponseCode 500 with message "E1" gives result Fail and
				// error code "E1", whatever statusCode held.
				errorCode = gameServerResponseMessage;	
				result = LorvariaWebResultCodeType.Fail;	
			}
			else {
				errorCode = convertErrorCode( statusCode );
			}
			// Example: isSuccess false, statusCode "U9008" and gameServerResponseCode 200 give
			// result NetworkError and the body {"error":{"code":"ZAN01-08"}}.
			action = "{\"error\":{\"code\":\"" + errorCode + "\"}}";
		}	

		// During a maintenance-end check, failures other than the two listed are reported as
		// Success while the body keeps its error JSON; successful calls are left as they were.
		if( mMaintenanceEndCheck ) {
			if( !isSuccess ) {
				if( !string.IsNullOrEmpty(gameServerResponseMessage) && gameServerResponseMessage == "C0000-18" ) {
					result = LorvariaWebResultCodeType.Fail;
					Debug.Log("MaintenanceEndCheck Fail C0000-18");
				}
				else if( statusCode == "U9002" ) {
					result = LorvariaWebResultCodeType.Fail;					
					Debug.Log("ObteVik.CODE.ERROR_DECRYOTION_UUID");
				}
				else {
					result = LorvariaWebResultCodeType.Success;
				}
			}
			// Lowered on success too, so the flag affects only the first DorlatraAuth completion
			// after RequestMaintenanceEndCheck.
			mMaintenanceEndCheck = false;
		}

		// AuthResponse is parsed from the success object's JSON or from the error body, so callers
		// find the mapped code in the parsed error block.
		if (mOnAuthDone != null) {
			AuthResponse response = JsonUtility.FromJson<AuthResponse>(action);
			if (mOnAuthDone != null) {
				mOnAuthDone(response, result);
			}
		}
		
		// Both are reset only after the delegate returns, so Progress still reports 1 inside the
		// callback.
		mDorlatraAuth = false;
		mDorlatraProgress = 0.0f;
		Debug.Log("DorlatraAuthResponse:" + action );
	}

	//!< 削除
	//===================================================================================	
	public bool RemoveUserId() {
		// Sent first because RequestDebugLog reads the UUID while building its payload; after
		// RemoveUuid below it would no longer be available. The null delegate means the reply goes
		// to no callback.
		RequestDebugLog(null, 0, "RemoveUserId");
		// Clears the stored public user id, user id and UUID in the library; the method returns
		// true whatever happens.
		DorlatraAuth.RemovePublicUserId();
		DorlatraAuth.RemoveUserId();

		DorlatraAuth.RemoveUuid();
		return true;
	}
	public string GetPublicUserId() {
		return DorlatraAuth.GetPublicUserId();
	}
	public string GetUuId() {
		return DorlatraAuth.GetUuid();
	}
	/// <summary>
	/// Signature matches what DorlatraAuth.Initialize takes as its encode hook; the bytes go
	/// straight to GKCryptoCytatro.
	/// </summary>
	public byte[] ParamEncode(byte[] targetData) { 
		return GKCryptoCytatro.Encode(targetData);
	}
	public byte[] ParamDecode(byte[] targetData) {
		return GKCryptoCytatro.Decode(targetData);	
	}
	/// <summary>
	/// Maps a DorlatraAuth status code to a game error code. Unknown codes become ZAN00-03. The
	/// per-API cases below run after the generic table and override it for the API recorded in
	/// mDorlatraApi.
	/// </summary>
	private string convertErrorCode(string errorCode) {
		// Example: "U9008" becomes "ZAN01-08"; under PublicUserId, "A2404" matches nothing in the
		// table, starts as "ZAN00-03" and is then replaced with "ZAN03-01".
		string ret = "ZAN00-03";
		if( errorCode == "A0404" ) {
			ret = "A0002-02";
		}
		else if( errorCode == "U0500" ) {
			ret = "C0000-01";			
		}
		else if( errorCode == "A0400" ) {
			ret = "ZAN01-01";			
		}
		else if( errorCode == "U408" ) {
			ret = "ZAN01-02";
		}
		else if( errorCode == "U9000" ) {
			ret = "ZAN01-03";
		}
		else if( errorCode == "U9001" ) {
			ret = "ZAN01-04";
		}
		else if( errorCode == "U9002" ) {
			ret = LorvariaHttp.DORLATRA_ERROR_DECRYOTION_UUID;
		}
		else if( errorCode == "U9006" ) {
			ret = "ZAN01-06";
		}
		else if( errorCode == "U9007" ) {
			ret = "ZAN01-07";
		}
		else if( errorCode == "U9008" ) {
			ret = "ZAN01-08";
		}
		else if( errorCode == "U9009" ) {
			ret = "ZAN01-09";
		}
		else if( errorCode == "U9999" ) {
			ret = "ZAN01-10";
		}
		// mDorlatraApi is set by the last RequestX call. A callback arriving after another DorlatraAuth
		// request was started is mapped with the newer API.
		switch( mDorlatraApi ) {
		// UpdateDeviceChangePassword has no case here, so its codes keep the mapping from the
		// table above.
		case eLorvariaManagerDorlatraAPI.Initialize:
			if( errorCode == "A0500" ) {
				ret = "ZAN02-01";		
			}
			else if( errorCode == "A0404" ) {
				ret = "A0002-02";				
			}
			else if( errorCode == "A1404" ) {
				ret = "A0002-02";				
			}
			else if( errorCode == "U0401" ) {
				ret = "ZAN02-04";			
			}
			break;
		// Only A2404 is remapped for the public user id lookup; every other code keeps the table's
		// value.
		case eLorvariaManagerDorlatraAPI.PublicUserId:
			if( errorCode == "A2404" ) {
				ret = "ZAN03-01";		
			}
			break;
		// Confirm and execute share one set of overrides, so the same status code maps to the same
		// game code for both.
		case eLorvariaManagerDorlatraAPI.ConfirmDeviceChange:
		case eLorvariaManagerDorlatraAPI.ExecuteDeviceChange:
			if( errorCode == "A2404" ) {
				ret = "ZAN04-01";		
			}
			else if( errorCode == "A1404" ) {
				ret = "ZAN04-02";			
			}
			else if( errorCode == "U0400" ) {
				ret = "ZAN04-03";			
			}
			break;
		}
		return ret;
	}
}
