/*
 * Wraps the game server's user registration, authentication, device-change and SNS-linking calls
 * in static methods, and each method reports its result through a callback delegate. Initialize
 * stores the server domain and the HTTP parameter encoder and decoder, then runs Regist. Every
 * request method after that reads the stored domain and reports U9009 without sending anything
 * while the domain is null or empty. Each method checks its preconditions in a fixed order, builds
 * a string-keyed parameter dictionary, posts it with HTTP.Post, and turns the reply body into one
 * callback call through getResponseData or getErrorResponseData. The UUID, the numeric user ID and
 * the public user ID persist through DorlatraSaveData; ExecuteDeviceChange and DeviceChangeSNS
 * overwrite the two IDs and then send a second /user/auth request, so their callbacks end with a
 * fresh session.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

namespace Dorlatra
{
    /// <summary>
    /// Callers use the static members; all fields are static, so the lazily created instance below
    /// holds no state of its own.
    /// </summary>
    public class DorlatraAuth
    {
        /// <summary>
        /// Stays null until Instance is first read; the private constructor means Instance is the
        /// only place in this class that creates one.
        /// </summary>
        private static DorlatraAuth instance = null;

        /// <summary>
        /// Private, so no code outside the class can create further instances.
        /// </summary>
        private DorlatraAuth()
        {
        }

        /// <summary>
        /// インスタンスを返します
        /// </summary>
        private static DorlatraAuth Instance
        {
            get
            {
                // The first read creates the instance, and later reads return that same object.
                if (instance == null)
                {
                    instance = new DorlatraAuth();
                }

                return instance;
            }
        }

        /// <summary>
        /// ゲームサーバーのドメイン
        /// </summary>
        static string _gameServerDomain = null;

        /// <summary>
        /// UUIDを取得
        /// </summary>
        /// <returns>uuid</returns>
        public static string GetUuid()
        {
            // An exception from DorlatraSaveData.GetUuid is rethrown to the caller; Regist, Auth
            // and the re-auth steps of the device-change methods catch it and report U9002
            // instead.
            try
            {
                return DorlatraSaveData.GetUuid();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// UUIDを削除
        /// </summary>
        public static bool RemoveUuid()
        {
            // Passes the store's success flag straight back, with no server call; the user ID and
            // public user ID are left alone and have their own Remove methods.
            return DorlatraSaveData.RemoveUuid();
        }

        /// <summary>
        /// UUIDを保存
        /// </summary>
        /// <param name="uuid">保存するuuid</param>
        static bool SaveUuid(string uuid)
        {
            // Private: only the /user/register reply writes a UUID here, and the boolean it
            // returns decides between success and U9001 in that handler.
            return DorlatraSaveData.SaveUuid(uuid);
        }

        /// <summary>
        /// ユーザーIDを取得
        /// </summary>
        /// <returns>userId</returns>
        public static ulong GetUserId()
        {
            // Read without a try/catch, unlike GetUuid; ConfirmDeviceChange and
            // ExecuteDeviceChange send this value as a decimal string in their userId parameter.
            return DorlatraSaveData.GetUserId();
        }

        /// <summary>
        /// ユーザーIDを削除
        /// </summary>
        public static bool RemoveUserId()
        {
            // Returns the store's flag directly; no server call is made.
            return DorlatraSaveData.RemoveUserId();
        }

        /// <summary>
        /// ユーザーIDを保存
        /// </summary>
        /// <param name="userId">保存するuserId</param>
        static bool SaveUserId(ulong userId)
        {
            // Called after /user/register, after each /user/auth reply in Regist and Auth, and
            // after the two device-change completion replies; a false return turns an otherwise
            // successful reply into U9001.
            return DorlatraSaveData.SaveUserId(userId);
        }

        /// <summary>
        /// 公開ユーザーIDを取得
        /// </summary>
        /// <returns>userId</returns>
        public static string GetPublicUserId()
        {
            try
            {
                // Exceptions from the store are rethrown unchanged to the caller.
                return DorlatraSaveData.GetPublicUserId();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 公開ユーザーIDを削除
        /// </summary>
        public static bool RemovePublicUserId()
        {
            // Returns the store's flag directly; no server call is made.
            return DorlatraSaveData.RemovePublicUserId();
        }

        /// <summary>
        /// 公開ユーザーIDを保存
        /// </summary>
        /// <param name="publicUserId">保存する公開ユーザーID</param>
        static bool SavePublicUserId(string publicUserId)
        {
            // Written after /user/register, after LoadPublicUserId, and after the two
            // device-change completions; in those last two it runs only if SaveUserId succeeded,
            // because || stops at the first failure.
            return DorlatraSaveData.SavePublicUserId(publicUserId);
        }

        /// <summary>
        /// イニシャライズ
        /// </summary>
        public static void Initialize(onCompleteInit callback, string gameServerDomain, HTTP.ParamEncode paramEncode, HTTP.ParamDecode paramDecode)
        {
            // Must run before the other request methods: this is the only place that assigns
            // _gameServerDomain, and each request method answers U9009 while that field is null or
            // empty.
            Debug.Log("DorlatraAuth::InitializeSdk");

            // Stored without checks; an empty value makes the Regist call below report U9009
            // through the callback instead of throwing.
            _gameServerDomain = gameServerDomain;
            // エンコーダの保存
            HTTP.SetEncoder(paramEncode);
            // デコーダの保存
            HTTP.SetDecoder(paramDecode);

            // 初回登録
            Regist(callback);
        }

        /// <summary>
        /// 初回登録
        /// </summary>
        static void Regist(onCompleteInit callback)
        {
            // The checks run in a fixed order, domain first and then network, so a caller with no
            // domain and no network sees U9009, not U9008.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                // Failures found before any request pass 0 as the HTTP code, and the message is
                // the text ObteVik.MESSAGE.GetMessage returns for the local code.
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                return;
            }

            // When Application.internetReachability reports NotReachable, no request is attempted
            // and U9008 is reported.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                return;
            }

            string uuid = string.Empty;
            // If reading the stored UUID throws, the error is reported as U9002 and the method
            // stops, so a failing store never leads to a fresh registration.
            try
            {
                uuid = GetUuid();
            }
            catch (Exception)
            {
                var responseCode = "U9002";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                return;
            }

            // A null or empty UUID selects /user/register; any non-empty value selects /user/auth,
            // so a device takes the register path only until a UUID has been stored.
            if (string.IsNullOrEmpty(uuid))
            {
                //UUIDが無いため新規登録
                Dictionary <string, object > param = new Dictionary<string, object>();
                // The OS type code is sent as its ToString text and the device name as given;
                // these two fields make up the whole register request.
                param.Add("osType", DorlatraDevice.GetOsTypeCode().ToString());
                param.Add("deviceType", DorlatraDevice.GetDeviceName());
                // The URL is the stored domain plus a fixed path; the first lambda handles a
                // success reply and the second an error reply, and each ends in one callback call.
                HTTP.Post(_gameServerDomain +"/user/register" , param,
                       (HTTP.Request www) =>
                       {
                           // A body that does not parse as ResponseData becomes U9000, and the
                           // real HTTP status is still passed on in httpResponseCode.
                           ResponseData responseData = getResponseData(www.text);
                           if(responseData == null)
                           {
                               var responseCode = "U9000";
                               callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                               return;
                           }

                           // The three identifiers are saved in order, and && stops at the first
                           // failure: if SaveUserId fails, the UUID is already stored but the
                           // public user ID is not, and the caller gets U9001 with no session.
                           if (SaveUuid(responseData.userUuid) && SaveUserId(responseData.userId) && SavePublicUserId(responseData.publicUserId))
                           {
                               // On success the server's statusCode and its looked-up message are
                               // passed on together with the new sessionId and expireDatetime.
                               callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), responseData.sessionId, responseData.expireDatetime);
                           }
                           else
                           {
                               var responseCode = "U9001";
                               callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                           }
                           return;
                       },
                        (HTTP.Request www) =>
                        {
                            // Error bodies are tried as ErrorResponseData first; JsonUtility fills
                            // only the fields it finds, so only text it cannot read as
                            // ErrorResponseData ends up in the local-code branch.
                            ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                            if (errorResponseData == null)
                            {
                                string responseCode = string.Empty;
                                // Example: a 408 reply with a body that is not JSON reports U408,
                                // and a 500 reply with an HTML body reports U9000; both keep the
                                // real status in httpResponseCode.
                                if(www.responseCode == 408L)
                                {
                                    responseCode = "U408";
                                }
                                else
                                {
                                    responseCode = "U9000";
                                }
                                callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                                return;
                            }
                            
                            // A parsed error passes on the server's own code and message without a
                            // local lookup, plus the game server's response code and message in
                            // the optional trailing slots.
                            callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, string.Empty, string.Empty, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
                            return;
                        }
                        );
            }
            else
            {
                // UUIDが存在している場合は認証情報取得
                Dictionary<string, object> param = new Dictionary<string, object>();
                try
                {
                    // GetUuid is read again here instead of reusing uuid; a throw at this point is
                    // still reported as U9002.
                    param.Add("userUuid", GetUuid());
                }
                catch (Exception)
                {
                    var responseCode = "U9002";
                    callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                    return;
                }
                HTTP.Post(_gameServerDomain + "/user/auth", param,
                       (HTTP.Request www) =>
                       {
                           // Same parse rule as the register path: a reply that cannot be read as
                           // ResponseData becomes U9000.
                           ResponseData responseData = getResponseData(www.text);
                           if (responseData == null)
                           {
                               var responseCode = "U9000";
                               callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                               return;
                           }

                           // The auth reply refreshes only the stored user ID; the UUID and the
                           // public user ID stay as they were.
                           if (SaveUserId(responseData.userId))
                           {
                               callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), responseData.sessionId, responseData.expireDatetime);
                           }
                           else
                           {
                               var responseCode = "U9001";
                               callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                           }
                           return;
                       },
                               (HTTP.Request www) =>
                               {
                                   // Error mapping is the same as in the register path: U408 for
                                   // an unparsable 408 reply, U9000 for other unparsable replies,
                                   // and the server's own values otherwise.
                                   ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                                   if (errorResponseData == null)
                                   {
                                       string responseCode = string.Empty;
                                       if(www.responseCode == 408L)
                                       {
                                           responseCode = "U408";
                                       }
                                       else
                                       {
                                           responseCode = "U9000";
                                       }
                                       callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                                       return;
                                   }
                                   
                                   callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, string.Empty, string.Empty, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
                                   return;
                               }
                        );
            }
        }


        /// <summary>
        /// 認証情報取得
        /// </summary>
        public static void Auth(onCompleteAuth callback)
        {
            // Uses the same precondition order as Regist, but never registers; whatever GetUuid
            // returns is sent as userUuid.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                return;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                return;
            }

            // UUIDが存在している場合は認証情報取得
            Dictionary<string, object> param = new Dictionary<string, object>();
            try
            {
                param.Add("userUuid", GetUuid());
            }
            catch (Exception)
            {
                // A throwing UUID read is reported as U9002 with HTTP code 0, because nothing was
                // sent.
                var responseCode = "U9002";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                return;
            }
            HTTP.Post(_gameServerDomain + "/user/auth", param,
                   (HTTP.Request www) =>
                   {
                       // Logs only the HTTP status on success; the error handler below logs the
                       // raw body instead.
                       Debug.Log(www.responseCode);

                       ResponseData responseData = getResponseData(www.text);
                       if (responseData == null)
                       {
                           var responseCode = "U9000";
                           callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                           return;
                       }

                       // As in Regist's auth path, success depends on SaveUserId; a false return
                       // reports U9001 even though the server accepted the request.
                       if (SaveUserId(responseData.userId))
                       {
                           callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), responseData.sessionId, responseData.expireDatetime);
                       }
                       else
                       {
                           var responseCode = "U9001";
                           callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                       }
                       return;
                   },
                           (HTTP.Request www) =>
                           {
                               Debug.Log(www.text);
                               // Unparsable error bodies map to U408 or U9000 by HTTP status, as
                               // in Regist.
                               ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                               if (errorResponseData == null)
                               {
                                   string responseCode = string.Empty;
                                   if(www.responseCode == 408L)
                                   {
                                       responseCode = "U408";
                                   }
                                   else
                                   {
                                       responseCode = "U9000";
                                   }
                                   callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                                   return;
                               }

                               callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, string.Empty, string.Empty, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
                               return;
                           }
                        );
        }

        /// <summary>
        /// 公開ユーザーID取得
        /// </summary>
        public static void LoadPublicUserId(onCompleteLoadPublicUserId callback, string sessionId)
        {
            // The sessionId check comes after the domain and network checks, so an empty session
            // with no network reports U9008, not U9006.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, 0);
                return;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, 0);
                return;
            }

            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, 0);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            // Only the session is sent; the publicUserId that is saved and reported comes from the
            // reply.
            param.Add("sessionId", sessionId);
            HTTP.Post(_gameServerDomain + "/devicechange/id", param,
                  (HTTP.Request www) =>
                  {
                      Debug.Log(www.text);

                      ResponseData responseData = getResponseData(www.text);
                      if (responseData == null)
                      {
                          var responseCode = "U9000";
                          callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, 0);
                          return;
                      }

                      // The public user ID from the reply is stored before it is reported; on
                      // success the callback carries it in the publicUserId slot, and on each
                      // failure that slot is an empty string.
                      if (SavePublicUserId(responseData.publicUserId))
                      {
                          callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), responseData.publicUserId, 0);
                      }
                      else
                      {
                          var responseCode = "U9001";
                          callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, 0);
                      }
                      return;
                  },
                          (HTTP.Request www) =>
                          {
                              Debug.Log(www.responseCode);
                              Debug.Log(www.text);
                              ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                              if (errorResponseData == null)
                              {
                                  string responseCode = string.Empty;
                                  if(www.responseCode == 408L)
                                  {
                                      responseCode = "U408";
                                  }
                                  else
                                  {
                                      responseCode = "U9000";
                                  }
                                  callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, 0);
                                  return;
                              }

                              // Here the trailing arguments are the game server's code and
                              // message, and the publicUserId slot is left empty.
                              callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, string.Empty, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
                              return;
                          }
                    );
        }

        /// <summary>
        /// デバイス引き継ぎパスワードの更新
        /// </summary>
        public static void UpdateDeviceChangePassWord(onCompleteUpdateDeviceChangePassWord callback, string sessionId, string password)
        {
            // Four checks in order: domain (U9009), network (U9008), sessionId (U9006), password
            // (U9007); the first one that fails decides the code.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                var responseCode = "U9007";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("sessionId", sessionId);
            // The password is sent as the deviceChangePassword parameter next to the session;
            // nothing is stored locally by this method.
            param.Add("deviceChangePassword", password);
            HTTP.Post(_gameServerDomain + "/devicechange/password", param,
            (HTTP.Request www) =>
            {
                ResponseData responseData = getResponseData(www.text);
                if (responseData == null)
                {
                    var responseCode = "U9000";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                    return;
                }

                // Success reports only the server status and message; the reply's other fields are
                // ignored, and the trailing code and message are 0 and empty.
                callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), 0, string.Empty);
            },
            (HTTP.Request www) =>
            {
                ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                if (errorResponseData == null)
                {
                    string responseCode = string.Empty;
                    if(www.responseCode == 408L)
                    {
                        responseCode = "U408";
                    }
                    else
                    {
                        responseCode = "U9000";
                    }
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                    return;
                }

                // This delegate has no session or ID slot, so the game server's code and message
                // follow the message directly.
                callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
            }
             );
        }

        /// <summary>
        /// デバイス引き継ぎ要求
        /// </summary>
        public static void ConfirmDeviceChange(onCompleteConfirmDeviceChange callback, string sessionId, string publicUserId, string password)
        {
            // In this method U9007 marks an empty publicUserId; the password is not checked and is
            // sent even when empty.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(publicUserId))
            {
                var responseCode = "U9007";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("sessionId", sessionId);
            // The stored numeric user ID of this device goes out as a decimal string with the
            // target public user ID; a stored 12345, for example, is sent as "12345".
            param.Add("userId", GetUserId().ToString());
            param.Add("publicUserId", publicUserId);
            param.Add("deviceChangePassword", password);
            HTTP.Post(_gameServerDomain + "/devicechange/id/link", param,
            (HTTP.Request www) =>
            {
                ResponseData responseData = getResponseData(www.text);
                if (responseData == null)
                {
                    var responseCode = "U9000";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                    return;
                }

                // The userId from the reply reaches the caller as linkingUserId and is not saved;
                // this method leaves the stored IDs unchanged, and ExecuteDeviceChange is the call
                // that overwrites them.
                callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), responseData.userId, 0, string.Empty);
            },
            (HTTP.Request www) =>
            {
                ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                if (errorResponseData == null)
                {
                    string responseCode = string.Empty;
                    if(www.responseCode == 408L)
                    {
                        responseCode = "U408";
                    }
                    else
                    {
                        responseCode = "U9000";
                    }
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                    return;
                }

                // A 0 fills linkingUserId so that the game server's code and message land in their
                // own positional slots.
                callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, 0, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
            }
             );
        }

        /// <summary>
        /// デバイス引き継ぎ完了
        /// </summary>
        public static void ExecuteDeviceChange(onCompleteExecuteDeviceChange callback, string sessionId, string publicUserId, string password)
        {
            // Same checks and parameters as ConfirmDeviceChange but posted to
            // /devicechange/id/complete; on success it saves the returned IDs and then
            // re-authenticates.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(publicUserId))
            {
                var responseCode = "U9007";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("sessionId", sessionId);
            param.Add("userId", GetUserId().ToString());
            param.Add("publicUserId", publicUserId);
            param.Add("deviceChangePassword", password);
            HTTP.Post(_gameServerDomain + "/devicechange/id/complete", param,
            (HTTP.Request www) =>
            {
                ResponseData responseData = getResponseData(www.text);
                if (responseData == null)
                {
                    var responseCode = "U9000";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                // A reply that parses but has userId 0 or an empty publicUserId is rejected with
                // U9999 before anything is saved; userId 0 with a non-empty public ID, for
                // example, still fails and leaves the stored IDs untouched.
                if (responseData.userId == 0 || string.IsNullOrEmpty(responseData.publicUserId))
                {
                    var responseCode = "U9999";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                // ユーザーIDと公開ユーザーIDを入れ替える
                if (!SaveUserId(responseData.userId) || !SavePublicUserId(responseData.publicUserId))
                {
                    // Reached when either save fails; if SaveUserId succeeded and SavePublicUserId
                    // failed, the new user ID is already stored next to the old public user ID.
                    var responseCode = "U9001";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                // The device's UUID is not changed by the completion step, so it is sent to
                // /user/auth to get a new session and expiry, which become this method's result.
                Dictionary<string, object> authParam = new Dictionary<string, object>();
                try
                {
                    authParam.Add("userUuid", GetUuid());
                }
                catch (Exception)
                {
                    var responseCode = "U9002";
                    // This call leaves out the trailing arguments, so the optional game server
                    // code and message take their defaults of 0 and empty; the HTTP code is 0 even
                    // though the first request got a reply.
                    callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty);
                    return;
                }
                // A second request started inside the first reply's handler; the caller's callback
                // fires from this request's handlers, and the IDs saved above stay stored whatever
                // its outcome.
                HTTP.Post(_gameServerDomain + "/user/auth", authParam,
                       (HTTP.Request www1) =>
                       {
                           ResponseData responseData1 = getResponseData(www1.text);
                           if (responseData1 == null)
                           {
                               var responseCode = "U9000";
                               callback(false, responseCode, www1.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                               return;
                           }

                           // The session, expiry and statusCode come from the /user/auth reply,
                           // not from the completion reply; unlike Auth, the user ID in this reply
                           // is not saved again.
                           callback(true, responseData1.statusCode, www1.responseCode, ObteVik.MESSAGE.GetMessage(responseData1.statusCode), responseData1.sessionId, responseData1.expireDatetime);
                       },
                               (HTTP.Request www1) =>
                               {
                                   ErrorResponseData errorResponseData1 = getErrorResponseData(www1.text);
                                   if (errorResponseData1 == null)
                                   {
                                       string responseCode = string.Empty;
                                       if(www1.responseCode == 408L)
                                       {
                                           responseCode = "U408";
                                       }
                                       else
                                       {
                                           responseCode = "U9000";
                                       }
                                       callback(false, responseCode, www1.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                                       return;
                                   }

                                   callback(false, errorResponseData1.code, www1.responseCode, errorResponseData1.message, string.Empty, string.Empty, errorResponseData1.gameServerResponseCode, errorResponseData1.gameServerResponseMessage);
                               }
                        );
            },
            (HTTP.Request www) =>
            {
                // Failure of the completion request itself; nothing has been saved at this point.
                ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                if (errorResponseData == null)
                {
                    string responseCode = string.Empty;
                    if(www.responseCode == 408L)
                    {
                        responseCode = "U408";
                    }
                    else
                    {
                        responseCode = "U9000";
                    }
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, string.Empty, string.Empty, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
            }
             );
        }

        /// <summary>
        /// 紐付け登録
        /// </summary>
        public static void ConnectSNS(onCompleteConnectSNS callback, string sessionId, string snsName, string accountName, string token, bool updateFlag)
        {
            // Only the session is checked; snsName, accountName and token are sent as given, even
            // when null or empty.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("sessionId", sessionId);
            param.Add("snsName", snsName);
            // The account name is sent under the key platformUserId.
            param.Add("platformUserId", accountName);
            param.Add("accessToken", token);
            // The flag is sent as text: true sends "yes" and false sends "no".
            param.Add("update", updateFlag ? "yes" : "no");
            HTTP.Post(_gameServerDomain + "/user/sns/connect", param,
            (HTTP.Request www) =>
            {
                ResponseData responseData = getResponseData(www.text);
                if (responseData == null)
                {
                    var responseCode = "U9000";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                    return;
                }

                // Success reports only the server status; the reply's other fields are ignored and
                // nothing is stored.
                callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), 0, string.Empty);
            },
            (HTTP.Request www) =>
            {
                ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                if (errorResponseData == null)
                {
                    string responseCode = string.Empty;
                    if(www.responseCode == 408L)
                    {
                        responseCode = "U408";
                    }
                    else
                    {
                        responseCode = "U9000";
                    }
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, string.Empty);
                    return;
                }

                callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
            }
             );
        }

        /// <summary>
        /// 紐付いているユーザーの特定
        /// </summary>
        public static void ConfirmDeviceChangeSNS(onCompleteConfirmDeviceChangeSNS callback, string sessionId, string snsName, string accountName, string token)
        {
            // Sends the SNS credentials with the session to /devicechange/sns/link, without a
            // local user ID, and passes the reply's userId back as linkingUserId; nothing is
            // stored.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("sessionId", sessionId);
            param.Add("snsName", snsName);
            param.Add("platformUserId", accountName);
            param.Add("accessToken", token);
            HTTP.Post(_gameServerDomain + "/devicechange/sns/link", param,
            (HTTP.Request www) =>
            {
                ResponseData responseData = getResponseData(www.text);
                if (responseData == null)
                {
                    var responseCode = "U9000";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                    return;
                }

                // On success the userId from the reply is passed as linkingUserId; on each failure
                // that slot is 0.
                callback(true, responseData.statusCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseData.statusCode), responseData.userId, 0, string.Empty);
            },
            (HTTP.Request www) =>
            {
                ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                if (errorResponseData == null)
                {
                    string responseCode = string.Empty;
                    if(www.responseCode == 408L)
                    {
                        responseCode = "U408";
                    }
                    else
                    {
                        responseCode = "U9000";
                    }
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), 0, 0, string.Empty);
                    return;
                }

                callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, 0, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
            }
             );
        }

        /// <summary>
        /// デバイス引き継ぎ完了
        /// </summary>
        public static void DeviceChangeSNS(onCompleteDeviceChangeSNS callback, string sessionId, string snsName, string accountName, string token)
        {
            // Works like ExecuteDeviceChange with SNS credentials in place of the public ID and
            // password: validate the completion reply, save the new user ID and public user ID,
            // then re-authenticate with the same UUID.
            if (string.IsNullOrEmpty(_gameServerDomain))
            {
                var responseCode = "U9009";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var responseCode = "U9008";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(sessionId))
            {
                var responseCode = "U9006";
                callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                return;
            }
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("sessionId", sessionId);
            param.Add("snsName", snsName);
            param.Add("platformUserId", accountName);
            param.Add("accessToken", token);
            HTTP.Post(_gameServerDomain + "/devicechange/sns/complete", param,
            (HTTP.Request www) =>
            {
                ResponseData responseData = getResponseData(www.text);
                if (responseData == null)
                {
                    var responseCode = "U9000";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                // The same U9999 guard as in ExecuteDeviceChange, applied before any save.
                if (responseData.userId == 0 || string.IsNullOrEmpty(responseData.publicUserId))
                {
                    var responseCode = "U9999";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                // ユーザーIDと公開ユーザーIDを入れ替える
                if (!SaveUserId(responseData.userId) || !SavePublicUserId(responseData.publicUserId))
                {
                    // If SaveUserId succeeded and SavePublicUserId failed, the new user ID stays
                    // stored next to the old public user ID.
                    var responseCode = "U9001";
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                Dictionary<string, object> authParam = new Dictionary<string, object>();
                try
                {
                    authParam.Add("userUuid", GetUuid());
                }
                catch (Exception)
                {
                    // Unlike the matching step in ExecuteDeviceChange, this call passes all eight
                    // arguments explicitly.
                    var responseCode = "U9002";
                    callback(false, responseCode, 0, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }
                // The re-auth request runs inside the completion handler, so the stored IDs are
                // already replaced whatever this request returns.
                HTTP.Post(_gameServerDomain + "/user/auth", authParam,
                       (HTTP.Request www1) =>
                       {
                           ResponseData responseData1 = getResponseData(www1.text);
                           if (responseData1 == null)
                           {
                               var responseCode = "U9000";
                               callback(false, responseCode, www1.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                               return;
                           }

                           // Success ends with the session and expiry from the /user/auth reply.
                           callback(true, responseData1.statusCode, www1.responseCode, ObteVik.MESSAGE.GetMessage(responseData1.statusCode), responseData1.sessionId, responseData1.expireDatetime, 0, string.Empty);
                           return;
                       },
                               (HTTP.Request www1) =>
                               {
                                   ErrorResponseData errorResponseData1 = getErrorResponseData(www1.text);
                                   if (errorResponseData1 == null)
                                   {
                                       string responseCode = string.Empty;
                                       if(www1.responseCode == 408L)
                                       {
                                           responseCode = "U408";
                                       }
                                       else
                                       {
                                           responseCode = "U9000";
                                       }
                                       callback(false, responseCode, www1.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                                       return;
                                   }

                                   callback(false, errorResponseData1.code, www1.responseCode, errorResponseData1.message, string.Empty, string.Empty, errorResponseData1.gameServerResponseCode, errorResponseData1.gameServerResponseMessage);
                                   return;
                               }
                        );
            },
            (HTTP.Request www) =>
            {
                // Failure of the completion request itself; the stored IDs are unchanged at this
                // point.
                ErrorResponseData errorResponseData = getErrorResponseData(www.text);
                if (errorResponseData == null)
                {
                    string responseCode = string.Empty;
                    if(www.responseCode == 408L)
                    {
                        responseCode = "U408";
                    }
                    else
                    {
                        responseCode = "U9000";
                    }
                    callback(false, responseCode, www.responseCode, ObteVik.MESSAGE.GetMessage(responseCode), string.Empty, string.Empty, 0, string.Empty);
                    return;
                }

                callback(false, errorResponseData.code, www.responseCode, errorResponseData.message, string.Empty, string.Empty, errorResponseData.gameServerResponseCode, errorResponseData.gameServerResponseMessage);
            }
             );
        }

        /// <summary>
        /// レスポンス取得
        /// </summary>
        static ResponseData getResponseData(String responseText)
        {
            // Any exception from JsonUtility.FromJson, such as on text that is not valid JSON, is
            // caught and turned into null, so callers need only a null check, which they map to
            // U9000.
            try
            {
                ResponseData responseData = JsonUtility.FromJson<ResponseData>(responseText);
                // A null result also comes back as null, so callers cannot tell a parse failure
                // from an empty result.
                if (responseData == null)
                {
                    return null;
                }

                return responseData;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// エラーレスポンス取得
        /// </summary>
        static ErrorResponseData getErrorResponseData(String responseText)
        {
            // Same rule as getResponseData, applied to error bodies: null means the text could not
            // become ErrorResponseData, which sends callers into the U408 or U9000 branch.
            try
            {
                ErrorResponseData responseData = JsonUtility.FromJson<ErrorResponseData >(responseText);
                if (responseData == null)
                {
                    return null;
                }

                return responseData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Each delegate starts with isSuccess, statusCode, httpResponseCode and message, and
        /// httpResponseCode is 0 when a check failed before sending; the optional game server code
        /// and message default to 0 and empty so local failures can leave them out.
        /// </summary>
        public delegate void onCompleteAuth(bool isSuccess, string statusCode, long httpResponseCode, string message, string sessionId, string expireDatetime, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// linkingUserId carries the userId from the link reply and is 0 on each failure.
        /// </summary>
        public delegate void onCompleteConfirmDeviceChange(bool isSuccess, string statusCode, long httpResponseCode, string message, ulong linkingUserId, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        public delegate void onCompleteConfirmDeviceChangeSNS(bool isSuccess, string statusCode, long httpResponseCode, string message, ulong linkingUserId, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// No payload sits between message and the optional game server fields, so error handlers
        /// pass those two directly after message.
        /// </summary>
        public delegate void onCompleteConnectSNS(bool isSuccess, string statusCode, long httpResponseCode, string message, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// sessionId and expireDatetime come from the follow-up /user/auth reply, not from the
        /// completion reply.
        /// </summary>
        public delegate void onCompleteDeviceChangeSNS(bool isSuccess, string statusCode, long httpResponseCode, string message, string sessionId, string expireDatetime, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// Same shape as onCompleteAuth; on success the session comes from the re-auth request that
        /// follows the completion.
        /// </summary>
        public delegate void onCompleteExecuteDeviceChange(bool isSuccess, string statusCode, long httpResponseCode, string message, string sessionId, string expireDatetime, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// Regist calls this for both the register path and the auth path, with the same argument
        /// layout.
        /// </summary>
        public delegate void onCompleteInit(bool isSuccess, string statusCode, long httpResponseCode, string message, string sessionId, string expireDatetime, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// publicUserId is the value LoadPublicUserId has just stored, or empty on failure.
        /// </summary>
        public delegate void onCompleteLoadPublicUserId(bool isSuccess, string statusCode, long httpResponseCode, string message, string publicUserId, int gameServerResponseCode = 0, string gameServerResponseMessage = "");
        /// <summary>
        /// Success carries only the server status and message; there is no payload slot.
        /// </summary>
        public delegate void onCompleteUpdateDeviceChangePassWord(bool isSuccess, string statusCode, long httpResponseCode, string message, int gameServerResponseCode = 0, string gameServerResponseMessage = "");

    }
}
