/*
 * Sends one HTTP request at a time from Unity and reports the outcome to a single completion
 * delegate. Request resets the shared result and sends either a GET or a POST. The POST body is
 * UTF-8 JSON, optionally encrypted through GKCryptoCytatro. Request then starts an asynchronous
 * response and a thread-pool timeout wait. ResponseCallback records status, cookie, URL and
 * Last-Modified, then starts ReadCallback, which reads the body in 8 KB chunks, decodes it, clears
 * the running flag and invokes the delegate. The running flag, result object, buffer, progress
 * counters and delegate are static, so all instances share them and a request in flight blocks
 * every other.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// WebRequestの非同期処理サンプル
/// </summary>
public class LorvariaWebResult
{
    /// <summary>
    /// Body text after a successful read, or a fixed error text on failure; either is written only
    /// when a delegate is set.
    /// </summary>
    public string mMessage;
    /// <summary>
    /// Raw Set-Cookie header of the last response, stored as received without parsing.
    /// </summary>
    public string mCookie;
    /// <summary>
    /// Holds the requested URL until ResponseCallback replaces it with the response URI, which
    /// reflects any redirect.
    /// </summary>
    public string mUrl;
    public HttpStatusCode mStatusCode;
    /// <summary>
    /// Success after Reset; Fail when the server answered with an error status, whose body is still
    /// read; NetworkError, Timeout or Unknown on the other failure paths.
    /// </summary>
    public LorvariaWebResultCodeType mResultCode;
	/// <summary>
	/// Reset does not clear this, so it keeps the previous response's value until a new response
	/// arrives.
	/// </summary>
	public string mLastModified;		// Last-Modified
}

public class LorvariaWebRequest
{
	/// <summary>
	/// Static, so the last OnDone set on any instance wins; it receives the shared mWebResult
	/// itself, which the next request resets.
	/// </summary>
	static protected FinishedDelegate mOnDone;

    /// <summary>
    /// 終了時に呼び出されるデリゲート
    /// </summary>
    public delegate void FinishedDelegate(LorvariaWebResult result);

    protected string mUrl;
    protected string mParam;
    protected string mPostJsonString;
    /// <summary>
    /// Milliseconds, passed to RegisterWaitForSingleObject; the constructor's 30 * 1000 is 30
    /// seconds.
    /// </summary>
    protected int mTimeout;
    protected int mRetryMax;
    protected int mRetryCount;
    // 処理中フラグ
    protected static bool mRunning;

    protected static long mTotalReadSize;
    /// <summary>
    /// Content-Length of the response, which HttpWebResponse gives as -1 when absent; GetProgress
    /// divides only when it is positive.
    /// </summary>
    protected static long mDownloadSize;
    /// <summary>
    /// 0 after Reset, the read/length ratio while reading, and set to 1 on failure paths that have
    /// a delegate.
    /// </summary>
    protected static float mProgress;
    /// <summary>
    /// Set per call inside Request; it selects the content type, encryption of the body and
    /// decryption of the reply.
    /// </summary>
    protected static bool mEnryption;   // true:暗号化したデータで通信

    protected static LorvariaWebResult mWebResult = new LorvariaWebResult();

    // 受け取ったデータを保存
    private static MemoryStream mRequestData;
    private static byte[] mBufferData;
    private const int BUFFER_SIZE = 1024 * 8;
    
    // 指紋データ
    private static string FINGER_PRINT = "0C2B564FEE7CB4E5E92731E8DCDE9459ADE10361";

    /// <summary>
    /// Reset here clears the shared result, so constructing an instance while a request runs wipes
    /// that request's result fields.
    /// </summary>
    public LorvariaWebRequest()
    {
	    Reset();

		mTimeout = 30 * 1000;
        // The shared running flag is left as it is, so a request in flight still refuses others.
        mEnryption = false;

        // Has to run before Request or ReadCallback can Encode or Decode with encryption on.
        GKCryptoCytatro.Initialize();
    }

    /// <summary>
    /// URL取得・設定
    /// </summary>
    public string Url
    {
        get { return mUrl; }
        set { mUrl = value; }
    }

    /// <summary>
    /// PostJsonString取得
    /// </summary>
    public string PostJsonString
    {
        get { return mPostJsonString; }
        set { mPostJsonString = value; }
    }

    /// <summary>
    /// タイムアウト時間取得・設定
    /// </summary>
    public int Timeout
    {
        get { return mTimeout; }
        set { mTimeout = value; }
    }

    /// <summary>
    /// 終了時に呼び出されるデリゲートを設定
    /// </summary>
    public FinishedDelegate OnDone
    {
        set { mOnDone = value; }
    }

    /// <summary>
    /// ロード中の進捗取得
    /// </summary>
    public float Progess
    {
		get { return mProgress; }
    }

    /// <summary>
    /// リセットｋ
    /// </summary>
	public void Reset()
    {
		// mTimeout, mRunning, mLastModified and the delegate survive a Reset; everything assigned
		// below returns to its default.
		mUrl		= string.Empty;
        mParam      = string.Empty;
        mPostJsonString = string.Empty;

		mWebResult.mMessage		= string.Empty;
		mWebResult.mCookie		= string.Empty;
		mWebResult.mUrl			= string.Empty;
        mWebResult.mResultCode  = LorvariaWebResultCodeType.Success;
		mWebResult.mStatusCode	= HttpStatusCode.OK;

		mDownloadSize	= 0;
		mTotalReadSize	= 0;
		mProgress		= 0.0f;

        mEnryption      = false;
	}

    /// <summary>
    /// 文字列型のデータを追加
    /// </summary>
    public void AddField(string fieldName, string value)
    {
        AddParam(fieldName, value);
    }

    /// <summary>
    /// Int型のデータを追加
    /// </summary>
    public void AddField(string fieldName, int value)
    {
        AddParam(fieldName, "" + value);
    }

    /// <summary>
    /// Int型のデータを追加
    /// </summary>
    public void AddField(string fieldName, long value)
    {
        AddParam(fieldName, "" + value);
    }

    /// <summary>
    /// float型のデータを追加
    /// </summary>
    public void AddField(string fieldName, float value)
    {
        // Concatenation formats with the current culture, so 1.5 may be written as "1,5" on some
        // systems.
        AddParam(fieldName, "" + value);
    }

    /// <summary>
    /// double型のデータを追加
    /// </summary>
    public void AddField(string fieldName, double value)
    {
        AddParam(fieldName, "" + value);
    }

    /// <summary>
    /// Int型配列のデータを追加
    /// </summary>
    public void AddField(string fieldName, int[] value)
    {
        // One pair per element under the same name: {1, 2} for "id" adds "id=1&id=2&"; a null
        // array throws.
        foreach (int num in value)
        {
            AddParam(fieldName, "" + num);
        }
    }

    /// <summary>
    /// Int型配列のデータを追加
    /// </summary>
    public void AddField(string fieldName, long[] value)
    {
        foreach (long num in value)
        {
            AddParam(fieldName, "" + num);
        }
    }

    /// <summary>
    /// 送信文字列を入れる
    /// </summary>
    private void AddParam(string paramName, string value)
    {
        // AddField("a", 5) then AddField("b", "x") gives "a=5&b=x&", trailing ampersand included.
        mParam += string.Format("{0}={1}&", paramName, value);
        Debug.Log("AddField " + paramName + "=" + value);
    }

    /// <summary>
    /// リクエスト送信
    /// </summary>
	public bool Request(string url, string jsonString, bool httpsFlag = false, string lastModified=null, bool enryption = false)
    {
		// A busy instance returns false without calling the delegate.
		if( mRunning == true )
		{
			Debug.Log ("Error LorvariaWebRequest still running!");
			return false;
		}

        // Reset clears mEnryption; the argument's value is applied only inside the try below.
        Reset();
        Debug.Log("Request Url = " + url);
        Debug.Log("Request Enryption = " + mEnryption);

        Url = url;
        mWebResult.mUrl = url;

        PostJsonString = jsonString;

        // Offline, NetworkError is delivered synchronously and true is returned without setting
        // mRunning; without a delegate nothing is reported.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 終了コールバック
            if (mOnDone != null)
            {
                mWebResult.mMessage = "Request Error";
                mWebResult.mResultCode = LorvariaWebResultCodeType.NetworkError;

                mProgress = 1.0f;

                mOnDone(mWebResult);
            }

            return true;
        }

        try
        {
            mRunning = true;

            mEnryption = enryption;

            // The callback is process-wide and this code never clears it, so once set it also
            // applies to later requests.
            if (httpsFlag)
            {
                // https用の証明
                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mUrl);

			// An unparsable date throws FormatException, which the general catch reports as
			// NetworkError.
			if(lastModified != null)
			{
				// If-Modified=Since

				System.DateTime cdt = System.DateTime.Parse(lastModified);

				request.IfModifiedSince = cdt;
			}

            // Null until HttpJson has parsed a Set-Cookie value; only its COOKIE entry is sent.
            System.Collections.Hashtable cookie = util.HttpJson.setCookie();

            if (cookie != null)
            {
                Debug.Log("Header cookie set");
                request.Headers.Set("COOKIE", cookie["COOKIE"].ToString());
            }

            if (!mEnryption)
            {
                request.ContentType = "application/json";
                request.Accept = "application/json";
            }
            else
            {
                request.ContentType = "application/octet-stream";
                request.Accept = "application/octet-stream";
            }

            // A null or empty body makes a GET with zero length; anything else is sent as POST.
            if (string.IsNullOrEmpty(PostJsonString))
            {
                request.Method = "GET";
                request.ContentLength = 0;
            }
            else
            {
                Debug.Log("strJson = " + PostJsonString);

                byte[] sendBytes;

                if (!mEnryption)
                {
                    // UTF-8に変換
                    sendBytes = System.Text.Encoding.UTF8.GetBytes(PostJsonString);
                }
                else
                {
                    // AES暗号化
                    sendBytes = GKCryptoCytatro.Encode(System.Text.Encoding.UTF8.GetBytes(PostJsonString));

                    Debug.Log("GKCryptoCytatro length = " + sendBytes.Length);
                }

                request.Method = "POST";
                // Uses the final byte count, so with encryption on it is the encrypted length, not
                // that of the JSON text.
                request.ContentLength = sendBytes.Length;

                // Connection and upload run synchronously on the caller's thread before the
                // timeout wait exists, so mTimeout does not cover them.
                Stream writerStream = request.GetRequestStream();
                writerStream.Write(sendBytes, 0, sendBytes.Length);
                writerStream.Close();
            }

            IAsyncResult async = request.BeginGetResponse(ResponseCallback, request);

            // If the response handle is not signalled within mTimeout milliseconds,
            // TimeoutCallback runs once with timedOut true.
            ThreadPool.RegisterWaitForSingleObject(
                async.AsyncWaitHandle,
                new WaitOrTimerCallback(TimeoutCallback),
                request,
                mTimeout,
                true
            );
        }
        catch (WebException e)
        {
            // Setup and send failures are reported synchronously, with mRunning cleared and false
            // returned.
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                Debug.Log(ex);
            }

            mRunning = false;

            // 終了コールバック
            if (mOnDone != null)
            {
                mWebResult.mMessage = "Request Error";
                mWebResult.mResultCode = LorvariaWebResultCodeType.NetworkError;

                mProgress = 1.0f;

                mOnDone(mWebResult);
            }

            return false;
        }
        catch (System.Exception e)
        {
            // Catches other errors, such as a malformed URL from WebRequest.Create or a bad date
            // from DateTime.Parse, and handles them like WebException.
            Debug.Log("Request Exception raised!");
            Debug.Log("Source :" + e.Source);
            Debug.Log("Message :" + e.Message);

            mRunning = false;

            // 終了コールバック
            if (mOnDone != null)
            {
                mWebResult.mMessage = "Request Error";
                mWebResult.mResultCode = LorvariaWebResultCodeType.NetworkError;

                mProgress = 1.0f;

                mOnDone(mWebResult);
            }

            return false;
        }
		
        // True means the request was started; its outcome arrives later through the delegate.
        return true;
    }

    /// <summary>
    /// Delivers responseText as Success synchronously without touching the network; mRunning is
    /// never set.
    /// </summary>
    public bool RequestDummy(string url, string jsonString, string responseText)
    {
        if (mRunning == true)
        {
            Debug.Log("Error LorvariaWebRequest still running!");
            return false;
        }

        Reset();
        Debug.Log("Request Url = " + url);

        Url = url;
        mWebResult.mUrl = url;

        PostJsonString = jsonString;
        Debug.Log("strJson = " + PostJsonString);
        Debug.Log("RequestDummy response = " + responseText);
        mWebResult.mMessage = responseText;
        mWebResult.mResultCode = LorvariaWebResultCodeType.Success;

        mProgress = 1.0f;

        if (mOnDone != null)
        {
            mOnDone(mWebResult);
        }

        return true;
    }

    /// <summary>
    /// 通信開始(コールバック)
    /// </summary>
    private static void ResponseCallback(IAsyncResult ar)
    {
        HttpWebResponse response = null;
        try
        {
            HttpWebRequest request = (HttpWebRequest)ar.AsyncState;
            response = (HttpWebResponse)request.EndGetResponse(ar);
        }
        catch (WebException webException)
        {
            for (Exception ex = webException; ex != null; ex = ex.InnerException)
            {
                Debug.Log(ex);
            }

            if (webException.Response != null)
            {
                Debug.Log("webException.Response is Not NULL ");

                // 400番台用
                response = (HttpWebResponse)webException.Response;
                // ReadCallback never resets this code, so the delegate gets Fail with the error
                // response's body in mMessage.
                mWebResult.mResultCode = LorvariaWebResultCodeType.Fail;
            }
            else
            {
                Debug.Log("webException.Response is NULL ");

                // An abort from TimeoutCallback is reported there.
                if (webException.Status == WebExceptionStatus.RequestCanceled)
                {
                    return;
                }

                // This branch handles the case where no response exists at all, such as a
                // connection failure.
                mRunning = false;

                // 終了コールバック
                if (mOnDone != null)
                {
                    mWebResult.mMessage = "Request Error";
                    mWebResult.mResultCode = LorvariaWebResultCodeType.NetworkError;

                    mProgress = 1.0f;

                    mOnDone(mWebResult);
                }

                // Returns on the thread-pool thread after the callback has already reported
                // NetworkError.
                return;
            }
        }

        Debug.Log("ResponseCallback End Catch");

        Stream st = response.GetResponseStream();
        Debug.Log("Status code = " + (int)response.StatusCode);
        Debug.Log(response.Headers);
        mWebResult.mCookie = response.GetResponseHeader("SET-COOKIE");
        mWebResult.mUrl = response.ResponseUri.ToString();
        mWebResult.mStatusCode = response.StatusCode;
        // With -1, progress stays 0 through the whole read.
        mDownloadSize = response.ContentLength;
		mWebResult.mLastModified = response.LastModified.ToString();

        Debug.Log("LastModified = " + mWebResult.mLastModified);
        
        mRequestData = new MemoryStream();
        if (mBufferData == null)
        {
            mBufferData = new byte[BUFFER_SIZE];
        }
        IAsyncResult result = st.BeginRead(mBufferData, 0, mBufferData.Length, ReadCallback, st);
    }

    /// <summary>
    /// 読み込み開始(コールバック)
    /// </summary>
    private static void ReadCallback(IAsyncResult ar)
    {
        try
        {
            Stream st = (Stream)ar.AsyncState;
            int readSize = st.EndRead(ar);
            mTotalReadSize += readSize;

            GetProgress();

            //sizeが0のとき読み込みが終わったことを示す
            if (readSize > 0)
            {
                //bufferに読み込んだ分をmemに書き込む
                mRequestData.Write(mBufferData, 0, readSize);

                // A 20000-byte body with the 8192-byte buffer needs at least three reads, such as
                // 8192, 8192 and 3616, and then a zero-byte read ends the chain.
                IAsyncResult result = st.BeginRead(mBufferData, 0, mBufferData.Length, ReadCallback, st);
            }
            else
            {
                byte[] tmp = mRequestData.ToArray();
                string resultStr;

                if (!mEnryption)
                {
                    resultStr = System.Text.Encoding.UTF8.GetString(tmp);
                }
                else
                {
                    // 復号化
                    resultStr = System.Text.Encoding.UTF8.GetString(GKCryptoCytatro.Decode(tmp));
                }

                Debug.Log(mRequestData.Length + "バイト 読み込み完了");
                Debug.Log(resultStr);

                st.Close();

                Debug.Log("st.Close OK");

                mRequestData.Close();

                Debug.Log("mRequestData.Close OK Progress = " + mProgress);

                // Cleared before the delegate runs, so the delegate can start the next request
                // without being refused.
                mRunning = false;

                // 終了コールバック
                if (mOnDone != null)
                {
                    // mResultCode is left as it is: Success from Reset, or Fail from
                    // ResponseCallback.
                    mWebResult.mMessage = resultStr;

                    Debug.Log("mOnDone Start");

                    mOnDone(mWebResult);
                }

                Debug.Log("mOnDone OK");
            }
        }
        catch (WebException e)
        {
            // Read or decode failures report Unknown, not NetworkError.
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                Debug.Log(ex);
            }

            mRunning = false;

            // 終了コールバック
            if (mOnDone != null)
            {
                mWebResult.mMessage = "ReadCallback Error";
                mWebResult.mResultCode = LorvariaWebResultCodeType.Unknown;

                mProgress = 1.0f;

                mOnDone(mWebResult);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Request Exception raised!");
            Debug.Log("Source :" + e.Source);
            Debug.Log("Message :" + e.Message);

            mRunning = false;

            // 終了コールバック
            if (mOnDone != null)
            {
                mWebResult.mMessage = "ReadCallback Error";
                mWebResult.mResultCode = LorvariaWebResultCodeType.Unknown;

                mProgress = 1.0f;

                mOnDone(mWebResult);
            }
        }
    }

    /// <summary>
    /// タイムアウト時の処理(コールバック)
    /// </summary>
    private static void TimeoutCallback(object state, bool timedOut)
    {
        // timedOut is false when the response arrived in time, and then nothing happens.
        if (timedOut)
        {
            HttpWebRequest request = state as HttpWebRequest;
            if (request != null)
            {
                // Abort makes EndGetResponse throw RequestCanceled with no response, which
                // ResponseCallback skips, so only this method reports.
                request.Abort();
            }

            mRunning = false;

            // 終了コールバック
            if (mOnDone != null)
            {
                mWebResult.mMessage = "Timeout Error";
                mWebResult.mResultCode = LorvariaWebResultCodeType.Timeout;

                mProgress = 1.0f;

                mOnDone(mWebResult);
            }
        }
    }

    /// <summary>
    /// 進捗取得
    /// </summary>
    private static void GetProgress()
    {
        // Skips an unknown or zero length; 4096 bytes read of 16384 gives 0.25.
        if( mDownloadSize > 0 )
        {
            mProgress = (float)mTotalReadSize / (float)mDownloadSize;
        }
    }

    /// <summary>
    /// 証明設定(指紋チェック)
    /// </summary>
    /// <param name="sender">request.BeginGetResponse(ResponseCallback, request);</param>
    /// <param name="certificate">証明書</param>
    /// <param name="chain"></param>
    /// <param name="sslPolicyErrors">SSLポリシーのエラー</param>
    /// <returns>true : 正しい,false : 正しくない</returns>
    public static bool ValidateServerCertificate(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
        System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        Debug.Log("SSL Policy Error: " + sslPolicyErrors.ToString());
        Debug.Log("Cert. Hash: " + certificate.GetCertHashString());

        // A certificate whose SHA-1 hash string equals FINGER_PRINT passes despite policy errors;
        // any other passes only when there are no policy errors.
        if(certificate.GetCertHashString() == FINGER_PRINT)
        {
            Debug.Log("Correct!");
            return true;
        }
        else
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
    
    /// <summary>
    /// デバッグ用データセーブ
    /// </summary>
    public void BinarySave(byte[] data)
    {
        // Overwrites JsonDataLog.data one directory above Application.dataPath on each call.
        string filePath = Application.dataPath + "/../JsonDataLog" + ".data";

        FileStream fs = new FileStream(filePath, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);

        bw.Write(data);
        bw.Flush();
        bw.Close();
    }

}
