/*
 * Sends area, friend, stamina, costume, scenario, title, god composition, orb, gift, shop, login,
 * character favorite, gacha and player message requests through _mWebManager, with at most one
 * request in flight at a time. Each method acts only while _isEnd is true. It builds an anonymous
 * callback, clears _isEnd, records the request kind in _prevReq and its arguments in
 * _prevReqParam, then passes the callback and arguments to the web manager. On reply, the callback
 * first hands the result code and response.error to SetResult. Only for an OK code does it apply
 * the returned changes through the Update helpers and store the response in a shared static field
 * such as _friendResponse or _godResponse.
 */
using elrinex.entity;
using elrinex.response;
using UnityEngine;

public partial class Cserver : MonoBehaviour
{
    /// <summary>
	/// エリアリザルト送信処理
	/// </summary>
	/// <param name="res">エリアリザルト情報</param>
	public static void ReceiveAreaResult(LorvariaWebAreaResult res)
    {
        // The log tag is fixed text and does not include res, so the log shows that an area result
        // was attempted but not what it carried.
        Debug.Log("RequestAreaResult");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // The callback is a closure built fresh for each call and is not run here;
            // _mWebManager invokes it when the server answers. Until then _isEnd stays false, and
            // every request method in this class logs an error and returns instead of sending.
            LorvariaWebManager.RequestAreaDelegate request = delegate (AreaResponse response, LorvariaWebResultCodeType resultCode)
            {                
                // SetResult gets every result code, including failures, before any local data is
                // touched. The OK branches below are therefore the only place where a reply
                // changes client state.
                SetResult(resultCode, response.error);
                // Within the OK branch, the merge helpers run in a fixed order: user status first,
                // then gods, students, items, gifts, orbs, costumes and titles.
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // 通信終了後の処理
                    if (response.updateData != null)
                    {
                        // The boolean argument is false only for the student data in this block,
                        // while the other seven helpers receive true. Keep each pairing as it is
                        // when adding or reordering calls.
                        UpdateUserData(response.updateData.updateUserStatusData);
                        UpdateGodData(response.updateData.addGodData, true);
                        UpdateCharaData(response.updateData.updateStudentData, false);
                        UpdateItemData(response.updateData.addItemData, true);
                        UpdateGiftData(response.updateData.addGiftData, true);
                        UpdateOrbData(response.updateData.addOrbData, true);
                        UpdateCostumeData(response.updateData.addCostumeData, true);
                        UpdateTitleData(response.updateData.addTitleData, true);
                    }

                    // This call sits outside the updateData null check. An OK reply with no
                    // updateData still refreshes the enemy parameters.
                    UpdateEnemyParam(response.updateEnemyData);
                }
                // The response is stored only after all local updates have run, so anything
                // reading _areaResponse sees data that is already applied. On a non-OK code the
                // field keeps whatever an earlier successful area request left there.
                if (resultCode == LorvariaWebResultCodeType.OK) _areaResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.areaResult;
            // res is boxed into a one-element array in the same position it is passed to
            // _mWebManager below. A reader of _prevReqParam has to know the argument order for
            // each _prevReq kind.
            _prevReqParam = new object[] { res };

            // サーバに通信要求
            _mWebManager.RequestAreaResult(request, res);
        }
        else
        {
            // In the busy case nothing is sent, no callback is created, and _prevReq and
            // _prevReqParam still describe the request that is in flight. The caller gets no
            // return value or exception, so it cannot tell that the call was dropped.
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// This method shares the area delegate type and the _areaResponse field with
    /// ReceiveAreaResult. After either one succeeds, the field holds that reply, and _prevReq tells
    /// which of the two was sent.
    /// </summary>
    public static void SendAreaContinue(long userPlayId)
    {
        // Same guard as the other methods: only one request may be outstanding.
        Debug.Log("RequestAreaContinue");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // Unlike the area result callback, this one reads updateUserStatusData directly from
            // the response rather than from an updateData wrapper.
            LorvariaWebManager.RequestAreaDelegate request = delegate (AreaResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // 通信終了後の処理
                    UpdateUserData(response.updateUserStatusData);
                    // The continue count is replaced with the server's value rather than
                    // incremented on the client. A reply of 2 sets _continueCount to 2 whatever it
                    // held before.
                    _continueCount = response.continueCount;
                }
                // Written only on OK, so a failed continue leaves the previous area response in
                // place.
                if (resultCode == LorvariaWebResultCodeType.OK) _areaResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.areaContinue;
            _prevReqParam = new object[] { userPlayId };

            // サーバに通信要求
            _mWebManager.RequestAreaContinue(request, userPlayId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// フレンド一覧送信処理
    /// </summary>
    public static void ReceiveFriendList()
    {
        // A parameterless request: the server reply is the only input.
        Debug.Log("RequestFriendList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // This is the simplest callback shape in the class. It reports the result and, on OK,
            // stores the response without changing any local data.
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // _friendResponse is shared by all seven friend requests in this class. After any
                // of them succeeds it holds that reply, and the previous friend reply is lost.
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.frinedList;
            // With no arguments, the stored parameter array is null rather than empty. Code that
            // reads _prevReqParam for this kind has to handle null.
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestFriendList(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// Same flow as ReceiveFriendList, but it is recorded as friendOfferList and calls a different
    /// web manager method. Both write their reply to _friendResponse.
    /// </summary>
    public static void ReceiveFriendOfferList()
    {
        // The log tag here is the method name itself, while most other methods log a
        // Request-prefixed tag.
        Debug.Log("ReceiveFriendOfferList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // No local state changes on success; callers read the offer list from _friendResponse.
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.friendOfferList;
            // No arguments, so null is recorded, as for the friend list.
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestFriendOfferList(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// フレンド申請送信処理
    /// </summary>
    /// <param name="userID">ユーザーID</param>
    public static void SendFriendOffer(long userID)
    {
        // Sending an offer can also change the user's status, which the OK branch applies.
        Debug.Log("RequestFriendOffer");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // In the three friend callbacks that update user data, the response is stored
                // before UpdateUserData runs, which is the reverse of the area callbacks. Code
                // polling _friendResponse can see the reply before user status has been refreshed.
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // Runs only on OK and after SetResult has been called.
                    UpdateUserData(response.updateUserStatusData);
                }
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.friendOffer;
            // userID is recorded as a boxed long at index 0.
            _prevReqParam = new object[] { userID };

            // サーバに通信要求
            _mWebManager.RequestFriendOffer(request, userID);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// フレンド受諾送信処理
    /// </summary>
    /// <param name="userID">ユーザーID</param>
    /// <param name="acceptFlag">受諾フラグ</param>
    public static void SendFriendAccept(long userID, bool acceptFlag)
    {
        // Both accepting and declining go through this one request; acceptFlag carries the choice.
        Debug.Log("RequestFriendAccept");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Same store-then-update order as SendFriendOffer.
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    UpdateUserData(response.updateUserStatusData);
                }
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.friendAccept;
            // Index 0 holds userID and index 1 holds acceptFlag, matching the call order below.
            _prevReqParam = new object[] { userID, acceptFlag };

            // サーバに通信要求
            _mWebManager.RequestFriendAccept(request, userID, acceptFlag);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// フレンド削除送信処理
    /// </summary>
    /// <param name="userID">ユーザーID</param>
    public static void SendFriendDelete(long userID)
    {
        // Deleting a friend also returns user status, which is merged on OK.
        Debug.Log("RequestFriendDelete");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Stored before UpdateUserData, as in the other friend callbacks that refresh user
                // status.
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    UpdateUserData(response.updateUserStatusData);
                }
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.friendDelete;
            // One boxed long, the user ID.
            _prevReqParam = new object[] { userID };

            // サーバに通信要求
            _mWebManager.RequestFriendDelete(request, userID);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// フレンド検索送信処理
    /// </summary>
    /// <param name="friendCode">フレンドコード</param>
    public static void ReceiveFriendSearch(string friendCode)
    {
        // The lookup key is a string code rather than a numeric ID.
        Debug.Log("RequestFriendSearch");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                // A search that fails leaves _friendResponse holding the reply of whichever friend
                // request last succeeded. Check the result reported through SetResult before
                // reading the field.
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.FriendSearch;
            // The string is stored as a reference. Strings are immutable in C#, so the recorded
            // value cannot change afterwards.
            _prevReqParam = new object[] { friendCode };

            // サーバに通信要求
            _mWebManager.RequestFriendSearch(request, friendCode);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
	/// フレンドお気に入り送信処理
	/// </summary>
    /// <param name="userID">ユーザーID</param>
    /// <param name="favo">お気に入りフラグ</param>
    public static void SendFriendFavorite(long userID, bool favo)
    {
        // Toggles the favourite flag for one friend; the reply is not merged into local user data.
        Debug.Log("RequestFriendFavorite");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestFriendDelegate request = delegate (FriendResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Only the shared friend response is updated. Any favourite state shown on screen
                // has to be read from it.
                if (resultCode == LorvariaWebResultCodeType.OK) _friendResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.friendFavorite;
            // Index 0 holds userID and index 1 holds favo.
            _prevReqParam = new object[] { userID, favo };

            // サーバに通信要求
            _mWebManager.RequestFriendFavorite(request, userID, favo);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// プレイヤースタミナ取得送信処理
    /// </summary>
    public static void RequestGetPlayerStamina()
    {
        // Fetches stamina only; nothing is sent but the request itself.
        Debug.Log("RequestGetPlayerStamina");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestPlayerDelegate request = delegate (PlayerResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // The user data object is fetched fresh inside the callback, so the values
                    // below go to whatever object GetUserData returns at reply time.
                    CuserData userdata = CuserStatus.GetUserData();
                    // Four fields are copied one by one from staminaData, with AP renamed to Ap on
                    // the client side.
                    userdata.currentAp = response.staminaData.currentAP;
                    userdata.maxAp = response.staminaData.maxAP;
                    userdata.allRecoverApSec = response.staminaData.allRecoverAPSec;
                    userdata.nextRecoverApSec = response.staminaData.nextRecoverAPSec;
                    // SetAp takes the current AP, then next recovery seconds, then full recovery
                    // seconds. That is not the order of the assignments above, so keep the
                    // argument order when editing.
                    CuserStatus.SetAp( userdata.currentAp, userdata.nextRecoverApSec, userdata.allRecoverApSec );
                }
                // Stored after the stamina values are applied, and only on OK.
                if (resultCode == LorvariaWebResultCodeType.OK) _playerResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.getPlayerStamina;
            // No arguments, so null is recorded.
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestGetPlayerStamina(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// コスチューム変更送信処理
    /// </summary>
    public static void RequestSetCostume(long userStudentId, long userCostumeId)
    {
        // Changes which costume a student wears; both IDs refer to user-owned records.
        Debug.Log("RequestSetCostume");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestCostumeDelegate request = delegate (CostumeResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Only the student box is refreshed. Costume ownership is not touched by this
                // reply, unlike RequestGiftCostume.
                if (resultCode == LorvariaWebResultCodeType.OK) UpdateCharaBoxParam(response.updateStudentData);
                if (resultCode == LorvariaWebResultCodeType.OK) _costumeResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.setCostume;
            // Index 0 holds userStudentId and index 1 holds userCostumeId.
            _prevReqParam = new object[] { userStudentId, userCostumeId };

            // サーバに通信要求
            _mWebManager.RequestSetCostume(request, userStudentId, userCostumeId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// シナリオ一覧送信処理
    /// </summary>
    public static void RequestScenarioList(int type, long studentId)
    {
        // type and studentId are both sent to the server, but only studentId is used again when
        // the reply arrives.
        Debug.Log("RequestScenarioList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // The callback captures studentId from the enclosing call, so the reply is tied to the
            // student that was asked about even though the response carries it separately.
            LorvariaWebManager.RequestScenarioDelegate request = delegate (ScenarioResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK){
                    // Scenario data is merged first and the load history is marked second. Both
                    // happen only on OK.
                    UpdateScenarioData(response.data, true);
                    // Uses the captured studentId, not a value from the response.
                    CscenarioParam.SetLoadHist( studentId );
                }
                // _scenarioResponse is shared with RequestScenarioRead.
                if (resultCode == LorvariaWebResultCodeType.OK) _scenarioResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.scenarioList;
            // Index 0 holds type and index 1 holds studentId.
            _prevReqParam = new object[] { type, studentId };

            // サーバに通信要求
            _mWebManager.RequestScenarioList(request, type, studentId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// シナリオ読書送信処理
    /// </summary>
    public static void RequestScenarioRead(long userScenarioDetailId, int state, long[] userScenarioSelectId, int[] selectNo)
    {
        // Reports reading progress for one scenario detail; the two arrays carry the selections
        // made while reading.
        Debug.Log("RequestScenarioRead");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestScenarioDelegate request = delegate (ScenarioResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Both conditions are needed. An OK reply without updateData skips all eight
                // merges but still stores the response below.
                if(resultCode == LorvariaWebResultCodeType.OK && response.updateData != null){
                    // Same eight merges and flags as the area result callback.
                    UpdateUserData(response.updateData.updateUserStatusData);
                    UpdateGodData(response.updateData.addGodData, true);
                    UpdateCharaData(response.updateData.updateStudentData, false);
                    UpdateItemData(response.updateData.addItemData, true);
                    UpdateGiftData(response.updateData.addGiftData, true);
                    UpdateOrbData(response.updateData.addOrbData, true);
                    UpdateCostumeData(response.updateData.addCostumeData, true);
                    UpdateTitleData(response.updateData.addTitleData, true);
                }
                // Stored whether or not updateData was present, as long as the code was OK.
                if (resultCode == LorvariaWebResultCodeType.OK) _scenarioResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.scenarioRead;
            // The two arrays are stored by reference, because C# arrays are reference types. If
            // the caller changes them after this call, the recorded parameters change too.
            _prevReqParam = new object[] { userScenarioDetailId, state, userScenarioSelectId, selectNo };

            // サーバに通信要求
            _mWebManager.RequestScenarioRead(request, userScenarioDetailId, state, userScenarioSelectId, selectNo);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// ギフトコスチューム送信処理
    /// </summary>
    public static void RequestGiftCostume(long userStudentId, long userCostumeId, long userGiftId, int userGiftQuantity)
    {
        // Uses a gift on a student for a costume, so three kinds of data change together.
        Debug.Log("RequestGiftCostume");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestCostumeDelegate request = delegate (CostumeResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // Student, costume and gift data are refreshed from three separate fields of
                    // the reply, in that order.
                    UpdateCharaBoxParam(response.updateStudentData);
                    UpdateCostumeParam(response.updateCostumeData);
                    UpdateGiftParam(response.updateGiftData);
                }
                // Shares _costumeResponse with RequestSetCostume.
                if (resultCode == LorvariaWebResultCodeType.OK) _costumeResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.giftCostume;
            // Four arguments in call order: student, costume, gift and gift quantity.
            _prevReqParam = new object[] { userStudentId, userCostumeId, userGiftId, userGiftQuantity };

            // サーバに通信要求
            _mWebManager.RequestGiftCostume(request, userStudentId, userCostumeId, userGiftId, userGiftQuantity);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// 称号一覧送信処理
    /// </summary>
    public static void RequestTitleList()
    {
        // Rebuilds the title table from the server's full list rather than merging into it.
        Debug.Log("RequestTitleList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestTitleDelegate request = delegate (TitleResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // The table is cleared before the loop, so it ends up holding only what
                    // titleData lists.
                    CbaseParam<TitleData>.Clear();
                    foreach (TitleData research_elem in response.titleData) {
                        // Assuming Clear empties the table, IsParam is true only for a titleId
                        // that appeared earlier in this same response. With entries (5, haveType
                        // 0) then (5, haveType 1), the first object is kept and its haveType
                        // becomes 1.
                        if (CbaseParam<TitleData>.IsParam(research_elem.titleId))
                        {
                            TitleData data = CbaseParam<TitleData>.GetParam(research_elem.titleId);
                            data.haveType = research_elem.haveType;
                        }
                        else
                        {
                            // New IDs store the response element itself as the table entry.
                            CbaseParam<TitleData>.AddParam(research_elem.titleId, research_elem);
                        }
                    }
                }
                // Stored after the table rebuild, so readers of _titleResponse see a table that
                // already matches it.
                if (resultCode == LorvariaWebResultCodeType.OK) _titleResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.titleList;
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestTitleList(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// 称号変更送信処理
    /// </summary>
    public static void RequestSetTitle(long titleId)
    {
        // Sets the player's displayed title; the result arrives as a user status change.
        Debug.Log("RequestSetTitle");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestTitleDelegate request = delegate (TitleResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Each single-line if guards only its own statement, so the status update and the
                // store each test the code separately.
                if (resultCode == LorvariaWebResultCodeType.OK) UpdateUserData( response.updateUserStatusData );
                if (resultCode == LorvariaWebResultCodeType.OK) _titleResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.setTitle;
            // One boxed long, the title ID.
            _prevReqParam = new object[] { titleId };

            // サーバに通信要求
            _mWebManager.RequestSetTitle(request, titleId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }


    /// <summary>
    /// 礼霊合成－強化送信処理
    /// </summary>
    public static void RequestGodCompStrengthen(long targetUserGodId, long[] materialItemId, int[] materialItemQuantity)
    {
        // Spends material items to strengthen one god. The two arrays pair up by index, item ID
        // with quantity.
        Debug.Log("RequestGodCompStrengthen");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // The five god composition methods share this callback body: god box, then user
            // status, then items with false.
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // The god box is updated first from updateGodData, before user status and
                    // items.
                    UpdateGodBoxParam(response.updateGodData);
                    UpdateUserData(response.updateUserStatusData);
                    // Items here pass false, while RequestGodSetOrb passes true for the same
                    // helper. Keep each flag with its method.
                    UpdateItemData(response.updateItemData, false);
                }
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godCompStrengthen;
            // The arrays are stored by reference, as in RequestScenarioRead.
            _prevReqParam = new object[] { targetUserGodId, materialItemId, materialItemQuantity };

            // サーバに通信要求
            _mWebManager.RequestGodCompStrengthen(request, targetUserGodId, materialItemId, materialItemQuantity);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// 礼霊合成－限界突破送信処理
    /// </summary>
    public static void RequestGodCompOver(long targetUserGodId, int materialNo, int elementNo)
    {
        // Takes a material number and an element number rather than item lists.
        Debug.Log("RequestGodCompOver");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                // SetResult runs before any god data changes.
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    UpdateGodBoxParam(response.updateGodData);
                    UpdateUserData(response.updateUserStatusData);
                    UpdateItemData(response.updateItemData, false);
                }
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godCompOver;
            // Three values in call order: god ID, material number, element number.
            _prevReqParam = new object[] { targetUserGodId, materialNo, elementNo };

            // サーバに通信要求
            _mWebManager.RequestGodCompOver(request, targetUserGodId, materialNo, elementNo);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// 礼霊合成－進化送信処理
    /// </summary>
    public static void RequestGodCompEvolve(long targetUserGodId)
    {
        // Needs only the target god ID.
        Debug.Log("RequestGodCompEvolve");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // Same three updates as the other god composition callbacks.
                    UpdateGodBoxParam(response.updateGodData);
                    UpdateUserData(response.updateUserStatusData);
                    UpdateItemData(response.updateItemData, false);
                }
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godCompEvolve;
            // One boxed long.
            _prevReqParam = new object[] { targetUserGodId };

            // サーバに通信要求
            _mWebManager.RequestGodCompEvolve(request, targetUserGodId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// 礼霊合成－能力解放送信処理
    /// </summary>
    public static void RequestGodCompAbility(long targetUserGodId, long abilityId)
    {
        // Unlocks one ability, identified by abilityId, on the target god.
        Debug.Log("RequestGodCompAbility");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // Same update order: god box, user status, items.
                    UpdateGodBoxParam(response.updateGodData);
                    UpdateUserData(response.updateUserStatusData);
                    UpdateItemData(response.updateItemData, false);
                }
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godCompAbility;
            // Index 0 holds the god ID and index 1 holds the ability ID.
            _prevReqParam = new object[] { targetUserGodId, abilityId };

            // サーバに通信要求
            _mWebManager.RequestGodCompAbility(request, targetUserGodId, abilityId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// 礼霊合成－徳ポイント加算送信処理
    /// </summary>
    public static void RequestGodCompVirtue(long targetUserGodId, int upCount)
    {
        // upCount is the count sent to the server for this god.
        Debug.Log("RequestGodCompVirtue");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // Same update order as the other god composition methods.
                    UpdateGodBoxParam(response.updateGodData);
                    UpdateUserData(response.updateUserStatusData);
                    UpdateItemData(response.updateItemData, false);
                }
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godCompVirtue;
            // Index 0 holds the god ID and index 1 holds upCount.
            _prevReqParam = new object[] { targetUserGodId, upCount };

            // サーバに通信要求
            _mWebManager.RequestGodCompVirtue(request, targetUserGodId, upCount);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// お店商品一覧送信処理
    /// </summary>
    public static void RequestShopList()
    {
        // Fetches the shop listing without changing local data.
        Debug.Log("RequestShopList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestShopDelegate request = delegate (ShopResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // _shopResponse is shared with RequestShopBuy.
                if (resultCode == LorvariaWebResultCodeType.OK) _shopResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.shopList;
            // No arguments, so null is recorded.
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestShopList(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
	/// お店商品購入送信処理
	/// </summary>
    public static void RequestShopBuy(long shopId, int buyCount)
    {
        Debug.Log("RequestShopList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestShopDelegate request = delegate (ShopResponse response, LorvariaWebResultCodeType resultCode)
            {
                // SetResult runs before the purchase results are merged.
                SetResult(resultCode, response.error);
                // Purchase rewards arrive in updateData and go through the same eight merges as
                // area results and scenario reads.
                if (resultCode == LorvariaWebResultCodeType.OK && response.updateData != null){
                    UpdateUserData(response.updateData.updateUserStatusData);
                    UpdateGodData(response.updateData.addGodData, true);
                    UpdateCharaData(response.updateData.updateStudentData, false);
                    UpdateItemData(response.updateData.addItemData, true);
                    UpdateGiftData(response.updateData.addGiftData, true);
                    UpdateOrbData(response.updateData.addOrbData, true);
                    UpdateCostumeData(response.updateData.addCostumeData, true);
                    UpdateTitleData(response.updateData.addTitleData, true);
                }
                // Stored on OK even if updateData was null.
                if (resultCode == LorvariaWebResultCodeType.OK) _shopResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.shopBuy;
            // Index 0 holds shopId and index 1 holds buyCount.
            _prevReqParam = new object[] { shopId, buyCount };

            // サーバに通信要求
            _mWebManager.RequestShopBuy(request, shopId, buyCount);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// ログイン送信処理
    /// </summary>
    public static void RequestNewSession()
    {
        // Starts a session from the stored login data rather than from parameters.
        Debug.Log("RequestNewSession");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // On success only the auth response is stored; no user data is merged here.
            LorvariaWebManager.RequestAuthDelegate request = delegate (AuthResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK) _authResponse = response;
            };

            // ログイン情報を取得
            CloginData loginData = CloginState.GetLoginData();

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.newSession;
            // Null is recorded here, so the login ID and password are not kept in _prevReqParam.
            // They are read straight from loginData for the call below.
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestNewSession(request, loginData.LoginID, loginData.Password);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// キャラ持ちフラグ更新送信処理
    /// </summary>
    public static void RequestSetCharaFavorite(long userStudentId, bool favoriteFlag)
    {
        // _prevReq records this as charaFavorite, while the web manager method called is
        // RequestSetStudentFavorite.
        Debug.Log("RequestSetCharaFavorite");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestStudentDelegate request = delegate (StudentResponse response, LorvariaWebResultCodeType resultCode)
            {
                // SetResult runs first, as in every callback here.
                SetResult(resultCode, response.error);
                // Student data is merged with false, the same flag the merge blocks use for
                // students.
                if (resultCode == LorvariaWebResultCodeType.OK) UpdateCharaData(response.updateStudentData, false);
                // _studentResponse is shared with RequestGiftList.
                if (resultCode == LorvariaWebResultCodeType.OK) _studentResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.charaFavorite;
            // Index 0 holds userStudentId and index 1 holds favoriteFlag.
            _prevReqParam = new object[] { userStudentId, favoriteFlag };

            // サーバに通信要求
            _mWebManager.RequestSetStudentFavorite(request, userStudentId, favoriteFlag);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// ガチャ－ガチャ一覧送信処理
    /// </summary>
    public static void RequestGachaList(bool discountFlag)
    {
        // discountFlag is forwarded to the server and recorded; the callback does not use it.
        Debug.Log("RequestGachaList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGachaDelegate request = delegate (GachaResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // _gachaResponse is shared by the list, buy and detail requests.
                if (resultCode == LorvariaWebResultCodeType.OK) _gachaResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.gachaList;
            // One boxed bool.
            _prevReqParam = new object[] { discountFlag };

            // サーバに通信要求
            _mWebManager.RequestGachaList(request, discountFlag);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// ガチャ－ガチャ購入送信処理
    /// </summary>
    public static void RequestGachaBuy(long gachaId, long itemPriceId, int buyCount, int buyType, bool severalXFlag)
    {
        // Five arguments describe the purchase; all are sent as given and recorded in the same
        // order.
        Debug.Log("RequestGachaBuy");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGachaDelegate request = delegate (GachaResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Pulled items arrive in updateData and are merged the same way as shop purchases.
                // An OK reply without updateData merges nothing.
                if (resultCode == LorvariaWebResultCodeType.OK && response.updateData != null){
                    UpdateUserData(response.updateData.updateUserStatusData);
                    UpdateGodData(response.updateData.addGodData, true);
                    UpdateCharaData(response.updateData.updateStudentData, false);
                    UpdateItemData(response.updateData.addItemData, true);
                    UpdateGiftData(response.updateData.addGiftData, true);
                    UpdateOrbData(response.updateData.addOrbData, true);
                    UpdateCostumeData(response.updateData.addCostumeData, true);
                    UpdateTitleData(response.updateData.addTitleData, true);
                }
                // Stored after the merges. A later list or detail request will overwrite it.
                if (resultCode == LorvariaWebResultCodeType.OK) _gachaResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.gachaBuy;
            // Five entries in call order: gachaId, itemPriceId, buyCount, buyType, severalXFlag.
            _prevReqParam = new object[] { gachaId, itemPriceId, buyCount, buyType, severalXFlag };

            // サーバに通信要求
            _mWebManager.RequestGachaBuy(request, gachaId, itemPriceId, buyCount, buyType, severalXFlag);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// ガチャ－ガチャ詳細送信処理
    /// </summary>
    public static void RequestGachaDetail(long gachaId)
    {
        // Fetches details for one gacha; nothing local changes.
        Debug.Log("RequestGachaDetail");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGachaDelegate request = delegate (GachaResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Overwrites any list or buy reply held in _gachaResponse.
                if (resultCode == LorvariaWebResultCodeType.OK) _gachaResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.gachaDatail;
            // One boxed long, the gacha ID.
            _prevReqParam = new object[] { gachaId };

            // サーバに通信要求
            _mWebManager.RequestGachaDetail(request, gachaId);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// 所持し一覧送信処理
    /// </summary>
    public static void RequestGodOrbList()
    {
        // Replaces the local orb box with the server's list.
        Debug.Log("RequestGodOrbList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            // Uses the god delegate and _godResponse, so this reply shares a field with the god
            // composition methods.
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // The box is cleared before orbData is merged. Reversing the two calls would
                    // clear the orbs that were just added.
                    CorbBox.Instance.Clear();
                    UpdateOrbData(response.orbData, true);
                }
                // Only on OK, so a failure leaves both the orb box and _godResponse untouched.
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godOrbList;
            // No arguments, so null is recorded.
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestGodOrbList(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
    /// <summary>
    /// 所持し設置送信処理
    /// </summary>
    public static void RequestGodSetOrb(long userGodId, long[] userOrbId, int[] slotNo)
    {
        // userOrbId and slotNo pair up by index: the orb at position i goes into slot slotNo[i].
        Debug.Log("RequestGodSetOrb");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestGodDelegate request = delegate (GodResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // Unlike RequestGodOrbList, the orb box is not cleared first, so orbData is merged
                // into the existing box.
                if (resultCode == LorvariaWebResultCodeType.OK) {
                    UpdateOrbData(response.orbData, true);
                    UpdateGodBoxParam(response.updateGodData);
                    // Items pass true here, while the god composition callbacks pass false.
                    UpdateItemData(response.updateItemData, true);
                    UpdateUserData(response.updateUserStatusData);
                }
                // Shares _godResponse with the orb list and god composition requests.
                if (resultCode == LorvariaWebResultCodeType.OK) _godResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.godSetOrb;
            // Both arrays are stored by reference.
            _prevReqParam = new object[] { userGodId, userOrbId, slotNo };

            // サーバに通信要求
            _mWebManager.RequestGodSetOrb(request, userGodId, userOrbId, slotNo);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// ギフト一覧送信処理
    /// </summary>
    public static void RequestGiftList()
    {
        // Uses the student delegate, so the reply lands in _studentResponse.
        Debug.Log("RequestGiftList");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestStudentDelegate request = delegate (StudentResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                if (resultCode == LorvariaWebResultCodeType.OK)
                {
                    // The gift box is cleared before merging, the same pattern as the orb list.
                    CgiftBox.Instance.Clear();
                    // giftData comes straight from the response, not from an updateData wrapper.
                    UpdateGiftData(response.giftData, true);
                }
                // Overwrites any favourite-flag reply held in _studentResponse.
                if (resultCode == LorvariaWebResultCodeType.OK) _studentResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.giftList;
            _prevReqParam = null;

            // サーバに通信要求
            _mWebManager.RequestGiftList(request);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }

    /// <summary>
    /// プレイヤーメッセージ設定送信処理
    /// </summary>
    public static void RequestSetPlayerMessage(string message)
    {
        // The message text is sent as given.
        Debug.Log("RequestSetPlayerMessage");

        // リクエスト変数にデリゲート型として関数を格納
        if (_isEnd)
        {
            LorvariaWebManager.RequestPlayerDelegate request = delegate (PlayerResponse response, LorvariaWebResultCodeType resultCode)
            {
                SetResult(resultCode, response.error);
                // This if has no braces, so it guards only the UpdateUserData call on the next
                // line.
                if (resultCode == LorvariaWebResultCodeType.OK)
                    UpdateUserData(response.updateUserStatusData);
                // The store is guarded by its own check, so it also runs only on OK.
                if (resultCode == LorvariaWebResultCodeType.OK) _playerResponse = response;
            };

            // 通信終了フラグをオフ
            _isEnd = false;

            // 前回リクエスト情報を格納
            _prevReq = eRequestType.setPlayerMessage;
            // One string, stored by reference.
            _prevReqParam = new object[] { message };

            // サーバに通信要求
            _mWebManager.RequestSetPlayerMessage(request, message);
        }
        else
        {
            Debug.LogError("通信中のためリクエストをキャンセルしました");
        }
    }
}
