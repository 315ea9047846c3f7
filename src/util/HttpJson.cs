/*=============================================================
クラス概要：httpのjson通信を扱うスクリプト
=============================================================*/
using UnityEngine;
using System.Collections;
using elrinex.response;
using elrinex.entity;

namespace util
{
	/// <summary>
	/// httpのjson通信を扱う
	/// </summary>
	public class HttpJson :MonoBehaviour{

        /// <summary>
        /// Null until a Set-Cookie value is parsed; LorvariaWebRequest sends cookie["COOKIE"] as the
        /// request header.
        /// </summary>
        private static Hashtable cookie;
		public static string urlCookie;

		/// <summary>
		/// The piece after the first '=' (up to any second '='), or its part after '~' when one is
		/// present; getSessionUrlReWriteString reads it.
		/// </summary>
		public static string sessionId;
        /// <summary>
        /// Set only when the cookie value contains '~': the text before it.
        /// </summary>
        public static string sid;   // ログ送信に使用

        /// <summary>
        /// Changed only by getResponseDataAll, when a response carries a non-empty sessionKey;
        /// getSessionKey returns it.
        /// </summary>
        public static string sessionKey;

        /// <summary>
        /// Table key for the cookie text; LorvariaWebRequest reads cookie["COOKIE"] under the same
        /// name.
        /// </summary>
        private static string key = "COOKIE";

		/// <summary>
		/// セッション情報を取得
		/// </summary>
		/// <returns>The cookie.</returns>
		public static Hashtable setCookie()
		{
			// Returns the stored table itself, not a copy, and null before any cookie has been
			// parsed.
			Hashtable writingCookie =cookie ;
			return writingCookie;
		}

        /// <summary>
        /// セッションキー取得
        /// </summary>
        /// <returns></returns>
        public static string getSessionKey()
        {
            return sessionKey;
        }

		public static string getSessionUrlReWriteString()
		{
			// sessionId "cd" gives ";jsessionid=cd"; before any parse it gives ";jsessionid="
			// alone.
			return ";jsessionid="+sessionId;
		}

		/// <summary>
		/// セッション情報を取得
		/// </summary>
		public static Hashtable getCookie(WWW www)
		{
			// Without a Set-Cookie header the previous cookie table is returned unchanged.
			if(www.responseHeaders.ContainsKey("SET-COOKIE")){
				string setCookie = www.responseHeaders["SET-COOKIE"];
				getSessionId(setCookie);
			}

			return cookie;
		}

        /// <summary>
        /// セッション情報を取得
        /// </summary>
        public static Hashtable getCookieString(string strCookie)
        {
            // An empty string leaves the stored cookie alone; a null string throws.
            if (strCookie.Length > 0)
            {
                getSessionId(strCookie);
            }

            return cookie;
        }

		private static void getSessionId(string val)
		{
			// For "JSESSIONID=ab~cd; Path=/", the first segment holding JSESSIONID becomes val and
			// the table stores "JSESSIONID=ab~cd". The later splits then give sid "ab" and
			// sessionId "cd". If no segment holds JSESSIONID, the whole header string is used.
			string[] arr = val.Split(new char[]{';'});

            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].IndexOf("JSESSIONID") > -1)
                {
                    val = arr[i];
                    break;
                }
            }
			// A new table each time, so only the latest cookie is kept.
			cookie= new Hashtable(); 

			cookie.Add(key,val);
			Debug.Log("★★★cookie="+key+":"+val);

			arr = val.Split(new char[]{'='}); 

			// Only arr[1] is used, so "X=a=b" yields "a"; with no '=', sessionId and sid keep
			// their old values.
			if(arr.Length >= 2) {
				string st = arr[1];
				int pos=st.IndexOf("~");
				if(pos != -1){
					// With several '~' only the first two pieces are used.
					arr = st.Split(new char[]{'~'});
					sid=arr[0];
					sessionId = arr[1];
				}else{
					sessionId=st;
				}
			}
			Debug.Log("★★★urlRewite="+getSessionUrlReWriteString());
		}

        /// <summary>
        /// レスポンスデータを取得
        /// </summary>
        public static T getData<T>(WWW www)
        {
            try
            {
                getCookie(www);

                // The success and updateData checks below only log; resObject is returned whatever
                // success says.
                WWWResponse<T> response = JsonUtility.FromJson<WWWResponse<T>>(www.text);

                if (response.success)
                {
                    if (response.updateData != null)
                    {
                    }
                    else
                    {
                        Debug.Log("updateData is NULL");
                    }
                }
                else
                {
                    if (response.resObject == null)
                    {
                        Debug.Log("Response Error Message:" + response.message);
                    }
                }

                return response.resObject;
            }
            catch (System.Exception e)
            {
                Debug.Log("★Message:" + e.Message);
                Debug.Log("★StackTrace:" + e.StackTrace);
                Debug.Log("★Source:" + e.Source);
                // After a parse or cookie error, the result is whatever a freshly constructed
                // WWWResponse<T> holds in resObject.
                WWWResponse<T> response = new WWWResponse<T>();
                return response.resObject;
            }
        }

		/// <summary>
		/// レスポンスデータを取得
		/// </summary>
		public static WWWResponse<T> getDataAll<T>(WWW www)
		{
            // Same steps as getData, but returns the whole response so callers can read success
            // and message.
            try
            {
                getCookie(www);

                WWWResponse<T> response = JsonUtility.FromJson<WWWResponse<T>>(www.text);

                if (response.success)
                {
                    if (response.updateData != null)
                    {
                    }
                    else
                    {
                        Debug.Log("updateData is NULL");
                    }
                }
                else
                {
                    if(response.resObject == null)
                    {
                        Debug.Log("Response Error Message:" + response.message);
                    }
                }

                return response;
            }
            catch(System.Exception e)
            {
                Debug.Log("★Message:" + e.Message);
                Debug.Log("★StackTrace:" + e.StackTrace);
                Debug.Log("★Source:" + e.Source);
                WWWResponse<T> response = new WWWResponse<T>();
                return response;
            }
		}

        /// <summary>
        /// レスポンスデータを取得(WWW無し)
        /// </summary>
        public static WWWResponse<T> getResponseDataAll<T>(string html)
        {
            try
            {
                // No WWW is involved here, so cookie state is untouched; only sessionKey may
                // change from the JSON.
                WWWResponse<T> response = JsonUtility.FromJson<WWWResponse<T>>(html);

                // レスポンスのsessionKeyを保存
                if (!string.IsNullOrEmpty(response.sessionKey))
                {
                    // Stored before the success check, so a failed response can still update the
                    // key.
                    sessionKey = response.sessionKey;
                }

                if (response.success)
                {
                    if (response.updateData != null)
                    {
                    }
                    else
                    {
                        Debug.Log("updateData is NULL");
                    }
                }
                else
                {
                    if (response.resObject == null)
                    {
                        Debug.Log("Response Error Message:" + response.message);
                    }
                }

                return response;
            }
            catch (System.Exception e)
            {
                Debug.Log("★Message:" + e.Message);
                Debug.Log("★StackTrace:" + e.StackTrace);
                Debug.Log("★Source:" + e.Source);
                WWWResponse<T> response = new WWWResponse<T>();
                return response;
            }
        }
	}
}
