/*
 * Loads an asset bundle file whose bytes are passed through GKCrypto.Decode before Unity builds
 * the bundle from memory. Load stores the file location and, when synchronous, reads, decodes and
 * builds the bundle at once. When asynchronous, Load only creates a memory stream, and
 * LoadCoroutine does the reading. Those reads are chained through ReadBytesCallback, which appends
 * each chunk and sets _ms to null at end of file; the coroutine waits for that before decoding.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class CassetBundleGk : CassetBundle
{
	private long	_size;
	private byte[]	_data;

	private MemoryStream	_ms;


	public CassetBundleGk():base()
	{
	}

	public override void Load(ePath path, string filename, bool async)
	{
		Debug.Log("ロード開始[" + filename + "]" + (async ? "非同期" : "同期"));

		_state		= eAssetState.non;
		_process	= eProcess.load;

		_filename	= filename;
		_url		= Cpath.GetPath(path);
		if (path == ePath.data)
		{
			// For ePath.data the folder is replaced by the app data path plus "/Raw" on iOS, else
			// "!assets", the in-archive asset folder on Android builds.
			_url = Application.dataPath + (Application.platform == RuntimePlatform.IPhonePlayer ? "/Raw" : "!assets");
		}

		if (async == false)
		{
			// 同期ロード.
			float time = StartTime(3);
			// The whole file is read in one call, and _size records its length before decoding
			// replaces _data.
			_data = File.ReadAllBytes(_url + "/" + _filename);
			_size = _data.Length;
			EndTime(3, time);

			// 復号化.
			time  = StartTime(4);
			_data = GKCrypto.Decode(_data);
			EndTime(4, time);

			// データから生成.
			time = StartTime(5);
			_assetBundle = AssetBundle.LoadFromMemory(_data);
			// The decoded buffer is dropped once the bundle has been built from it. A null bundle
			// is reported as failure rather than thrown.
			_data = null;
			EndTime(5, time);

			// 終了.
			if (_assetBundle != null)
			{
				_state = eAssetState.success;
				Debug.Log("ロード完了[" + _url + "/" + _filename + "]");
			}
			else
			{
				_state = eAssetState.failure;
				Debug.Log("ロード失敗[" + _url + "/" + _filename + "]");
			}
		}
		else
		{
			// 非同期ロード.
			_ms	= new MemoryStream();
		}
	}

	/// <summary>
	/// Each completed read appends the bytes just received into the shared _data buffer and starts
	/// the next read into the same buffer. EndRead returning 0 means end of file, so both streams
	/// are closed and _ms is set to null.
	/// </summary>
	private void ReadBytesCallback(System.IAsyncResult ar)
	{
		FileStream stream = (FileStream)ar.AsyncState;
		int num_bytes = stream.EndRead(ar);
		if (num_bytes > 0)
		{
			// byteを書き込む.
			_ms.Write(_data, 0, num_bytes);
			// 次の読み込み処理.
			stream.BeginRead(_data, 0, _data.Length, new System.AsyncCallback(ReadBytesCallback), stream);
		}
		else
		{
			// ストリームを閉じる.
			stream.Close();
			_ms.Close();
			_ms = null;
		}
	}

	/// <summary>
	/// Load must run first with async true, because _ms has to exist for the callback to write
	/// into.
	/// </summary>
	public override IEnumerator LoadCoroutine()
	{
		float time = StartTime(3);
		_state = eAssetState.load;

		// データ読み込み.
		MemoryStream ms = _ms;
		// The stream is held in the local ms because the callback sets _ms to null when done.
		// MemoryStream.ToArray still returns the bytes after Close.
		FileInfo fi = new FileInfo(_url + "/" + _filename); 
		_size = fi.Length;
		_data = new byte[_size];
		FileStream fs = new FileStream(_url + "/" + _filename, FileMode.Open,FileAccess.Read, FileShare.Read, (int)_size, true);
		fs.BeginRead(_data, 0, _data.Length, new System.AsyncCallback(ReadBytesCallback), fs);
		yield return null;
		while(_ms != null)
		{
			yield return null;
		}

		EndTime(3, time);

		// 復号化.
		time = StartTime(4);
		// Decoding uses the bytes accumulated in the memory stream, which hold the whole file.
		_data = GKCrypto.Decode(ms.ToArray());
		EndTime(4, time);

		// データから読み込みを開始.
		time = StartTime(5);
		var request = AssetBundle.LoadFromMemoryAsync(_data);
		yield return request;
		EndTime(5, time);

		// ロードしたバンドルを取得.
		_assetBundle = request.assetBundle;
		_data = null;

		// 終了.
		if (_assetBundle != null)
		{
			_state = eAssetState.success;
			Debug.Log("ロード完了[" + _url + "/" + _filename + "]");
		}
		else
		{
			_state = eAssetState.failure;
			Debug.Log("ロード失敗[" + _url + "/" + _filename + "]");
		}
		yield return null;
	}
}
