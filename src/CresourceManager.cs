/*
 * Loads assets by file ID from the data table's file list, either from a locally cached asset
 * bundle or through the file manager. An asset bundle is downloaded first when it is missing or
 * older than the table's version. Load registers a reference-counted request in _fileDic and
 * records it on a layer. Update then moves each request through download, assetBundle or file
 * until it reaches success or failure, and any failure whose table error value is zero cancels
 * everything. Download queues bundle prefetches in a separate dictionary. _ver holds cached bundle
 * versions and must be loaded, via Init, before Load or Download.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.dataTable;

public class CresourceManager : MonoBehaviour
{
	private enum eState
	{
		non = -1,
		download,
		assetBundle,
		file,
		success,
		failure,
	}

	/// <summary>
	/// Per-file request record. wait is a sub-step counter inside the current state: 0 means the
	/// request has not been issued yet, 1 means it has been issued, and 2 means the bundle's asset
	/// is being loaded. count is the reference count. error is copied from the table, and zero
	/// there marks a failure as blocking.
	/// </summary>
	private class CfileInfo
	{
		public int fileID;
		public eState state;
		public byte wait;
		public bool async;
		public bool verCheck;
		public Cfile file;
		public CassetBundle assetBundle;

		public Object asset;

		public int count;
		public int error;
	}

	/// <summary>
	/// Singleton set by Initialize and cleared in OnDestroy.
	/// </summary>
	static private CresourceManager _resourceManager;

	private CfileManager _fileMgr;
	private CassetBundleManager _assetBundleMgr;

    /// <summary>
    /// Requests made through Load, keyed by file ID; _fileDownloadDic holds only Download
    /// prefetches, which never yield an asset.
    /// </summary>
    private Dictionary<int, CfileInfo> _fileDic;
	private Dictionary<int, CfileInfo> _fileDownloadDic;

	/// <summary>
	/// Three lists of file IDs. _layerNo is moved by Push and Pop, and it must stay below cLayerMax
	/// because it indexes _layer directly.
	/// </summary>
	const int cLayerMax = 3;
	private int _layerNo;
	private List<int>[] _layer;

	[SerializeField]
	private bool _dispLoadLog;
	[SerializeField]
	private bool _dispTimeLog;
	public bool dispTimeLog
	{
		get{ return _dispTimeLog; }
		set{ _dispTimeLog = value; }
	}

	static private readonly string cVersionFileName = "AssetBundleVer.ssav";	/// 保存名
	/// <summary>
	/// Maps a file ID to the version of its cached bundle, compared against the table version to
	/// decide whether to download again.
	/// </summary>
	private Dictionary<int, int> _ver;	/// バージョン

	bool _streaming;	/// デバッグ用

	static public void Initialize(string path)
	{
		// Only the first call acts. Unity runs Awake during Instantiate, so the managers and
		// dictionaries exist before Init loads the versions.
		if(_resourceManager == null)
		{
			GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
			if(obj != null)
			{
				obj.name = "resourceManager";
				_resourceManager = obj.GetComponent<CresourceManager>();
				_resourceManager.Init();
			}
		}
	}
	static public CresourceManager Instance
	{
		get{ return _resourceManager; }
	}

	public void LoadVersionData()  
	{
		if(CsaveData.ExistData(ePath.cache,cVersionFileName))
		{
			_ver = CsaveData.LoadData(ePath.cache,cVersionFileName) as Dictionary<int,int>;
		}
		// A missing file, or data that is not a Dictionary<int,int>, leaves an empty map, so every
		// cached bundle is then treated as outdated.
		if(_ver == null)
		{
			_ver = new Dictionary<int, int>();
		}

	}
	
	public void SaveVersionData() 
	{
		if(_ver != null)
		{
			CsaveData.SaveData(ePath.cache,cVersionFileName,_ver);
		}

	}

	public int Download(eDownload downloadNo)
	{
		int i;
		int n = 0;
		List<ZDS_TFileList> list = CdataTable.Instance.GetFileList();
		// Bundles are skipped when they are not bundles or when their downloadNo exceeds the
		// requested level. A cached file counts only if its recorded version is at least the
		// table's. The return value is the number queued; for example, five eligible bundles with
		// two up to date returns 3, which callers can pass as max to GetDownloadProgress.
		for(i = list.Count - 1; i >=0 ; i--)
		{
			if(list[i].assetbundle == 0)
			{
				continue;
			}

			if(list[i].downloadNo > (int)downloadNo)
			{
				continue;
			}

			int fileNo = list[i].fileID;

			string path = Cpath.GetPath(ePath.cache) + "/" + list[i].filename.ToLower() + ".unity3d";
			bool download = System.IO.File.Exists(path);
			if(download)
			{
				if(!_ver.ContainsKey(fileNo) || _ver[fileNo] < list[i].ver)
				{
					download = false;
				}
			}

			if(!download)
			{
				CfileInfo file = new CfileInfo();
				file.fileID = fileNo;
				file.count = 1;
				file.async = true;
				file.verCheck = true;
				file.asset = null;
				file.state = eState.download;

				// Overwriting an existing entry lets Download run repeatedly without a
				// duplicate-key exception.
				if(_fileDownloadDic.ContainsKey(fileNo))
				{
					_fileDownloadDic[fileNo] = file;
				}
				else
				{
					_fileDownloadDic.Add(fileNo,file);
				}

				_fileDownloadDic[fileNo].assetBundle = 
					_assetBundleMgr.Download(Cserver.URL
					                         , list[i].filename.ToLower() + ".unity3d");

				n++;
			}
		}
		return n;
	}

	public float GetDownloadProgress(int max)
	{
		// Computed as 1 - n/max, where n is the asset bundle manager's count; for example, max 4
		// and count 1 gives 0.75.
		int n = _assetBundleMgr.GetCount();
		return 1.0f - (float)n / (float)max;
	}

	public bool IsEndDownload()
	{
		return _assetBundleMgr.IsEnd();
	}

	public void CancelDownload()
	{
		_assetBundleMgr.Cancel();
	}

	public bool IsCancelDownload()
	{
		return _assetBundleMgr.IsCancel();
	}

	public int Push()
	{
		// Returns the new layer number, which the caller later hands back to Pop.
		_layerNo++;

		return _layerNo;

	}

	public void Pop(int layerNo)
	{
		// A number that is not the current top is ignored, so only the most recent Push can be
		// popped.
		if(_layerNo != layerNo)
		{
			return;
		}

		_layerNo--;
	}

	public void UnloadLayer(int layerNo)
	{
		// Unload is called with remove false, so it does not search the current layer; the whole
		// list is cleared afterwards instead. An ID listed twice is unloaded twice, balancing two
		// Load calls.
		for(int i = _layer[layerNo].Count - 1; i >= 0; i--)
		{
			Unload(_layer[layerNo][i],false);
		}

		_layer[layerNo].Clear();
	}

	public bool streaming
	{
		get{ return _streaming; }
		set{ _streaming = value; }
	}

	private void RequestStreamingData(Object asset)
	{
		// Enabled by default in Awake; sound IDs of 0 are skipped.
		if(_streaming == false)
		{
			return;
		}

		int i;
		GameObject obj = asset as GameObject;
		if(obj != null)
		{
			CsoundResourcesCri res = obj.GetComponent<CsoundResourcesCri>();
			if(res != null)
			{
				for(i = 0; i < res.res.Length; i++)
				{
					if(res.res[i].soundID != 0)
					{
						CstreamingManager.Instance.Request(res.res[i].soundID);
					}
				}
			}
		}

	}

	private void RequestMovieData(Object asset)
	{
		int i;
		GameObject obj = asset as GameObject;
		if(obj != null)
		{
			CmovieRes res = obj.GetComponent<CmovieRes>();
			if(res != null)
			{
				for(i = 0; i < res.res.Length; i++)
				{
					if(res.res[i].movieID != 0)
					{
						CmovieDownloader.Instance.Request(res.res[i].movieID);
					}
				}
			}
		}

	}

	private void Load(int fileID, ref CfileInfo file)
	{
		// Decides the starting state for a request. An ID missing from the table leaves the state
		// unchanged. A bundle goes straight to assetBundle only when it is cached and current,
		// otherwise to download. A non-bundle loads synchronously here when async is false, and
		// otherwise waits for Update in the file state.
		ZDS_TFileList list = CdataTable.Instance.GetFileList(fileID);
		if(list == null)
		{
			return;
		}

		file.error = list.error;
			
		if(list.assetbundle != 0)
		{
			string path = Cpath.GetPath(ePath.cache) + "/" + list.filename.ToLower() + ".unity3d";
			bool download = System.IO.File.Exists(path);
			bool found = _ver.ContainsKey(fileID);

			if(download)
			{
				// verCheck false forces a fresh download even when the cached version is current.
				if(!found || _ver[fileID] < list.ver || file.verCheck == false)
				{
					download = false;
				}
			}
		
			if(download == false)
			{
				file.state = eState.download;
				file.wait = 0;
			}
			else
			{
				file.state = eState.assetBundle;
				file.wait = 0;
			}
		}
		else
		{
			if(file.async == false)
			{
				ZDS_TPathList path = CdataTable.Instance.GetPathList(list.pathID);
				string str = path.path + list.filename;
				file.file = _fileMgr.Load(str,(eFileType)list.fileType,false);
				if(file.file.GetState() == eFileState.success)
				{
					file.asset = file.file.asset;

					RequestStreamingData(file.asset);
					RequestMovieData(file.asset);

						file.state = eState.success;
						file.wait = 0;
				}
				else if(file.file.GetState() == eFileState.failure)
				{
					file.state = eState.failure;
					file.wait = 0;
				}
			}
			else
			{
				file.state = eState.file;
				file.wait = 0;
			}

		}

	}

	public void Load(int fileID, bool async = true, bool verCheck = true, int layerNo = -1)
	{
		// A repeat ID only raises the count; the async and verCheck values from the first request
		// are kept.
		if(_fileDic.ContainsKey(fileID))
		{
			_fileDic[fileID].count++;
		}
		else
		{
			CfileInfo file = new CfileInfo();
			file.fileID = fileID;
			file.count = 1;
			file.async = async;
			file.verCheck = verCheck;
			file.asset = null;
			file.state = eState.non;

			Load(fileID,ref file);

			_fileDic.Add(fileID,file);
		}

		// -1 selects the current layer. Every call appends, duplicates included, so UnloadLayer
		// releases one reference per Load.
		int layer = _layerNo;
		if(layerNo != -1)
		{
			layer = layerNo;
		}
		_layer[layer].Add(fileID);

	}

	public void Cancel(int fileID)
	{
		if(_fileDic.ContainsKey(fileID))
		{
			CfileInfo file = _fileDic[fileID];
			// Only unfinished requests are stopped. The state becomes non, which IsEnd counts as
			// ended, while the entry and its count stay in place for Retry.
			if(file.state != eState.success && file.state != eState.failure)
			{
				if(file.file != null)
				{
					_fileMgr.Cancel(file.file);
				}
				if(file.assetBundle != null)
				{
					_assetBundleMgr.Cancel(file.assetBundle);
				}

				file.state = eState.non;
			}
		}
	}

	public bool IsCancel(int fileID)
	{
		bool ret = false;
		if(_fileDic.ContainsKey(fileID))
		{
			CfileInfo file = _fileDic[fileID];
			if(file.file != null && _fileMgr.IsCancel(file.file) == true)
			{
				ret = true;
			}
			if(file.assetBundle != null && _assetBundleMgr.IsCancel(file.assetBundle) == true)
			{
				ret = true;
			}
		}
		return ret;
	}

	public void CancelAll()
	{
		// Unlike Cancel, this also resets unfinished prefetch entries in _fileDownloadDic.
		_fileMgr.Cancel();
		_assetBundleMgr.Cancel();

		foreach(int fileID in _fileDic.Keys)
		{
			CfileInfo file = _fileDic[fileID];
			if(file.state != eState.success && file.state != eState.failure)
			{
				file.state = eState.non;
			}
		}
		foreach(int fileID in _fileDownloadDic.Keys)
		{
			CfileInfo file = _fileDownloadDic[fileID];
			if(file.state != eState.success && file.state != eState.failure)
			{
				file.state = eState.non;
			}
		}
	}

	public bool IsCancel()
	{
		return _fileMgr.IsCancel() || _assetBundleMgr.IsCancel();
	}

	public void Unload(int fileID, bool remove = true)
	{
		if(_fileDic.ContainsKey(fileID))
		{
			CfileInfo file = _fileDic[fileID];
			// When the count reaches zero, pending work is cancelled, the bundle is unloaded and
			// the entry is removed. With remove set, only the last matching ID in the current
			// layer is dropped, so an ID registered on another layer through layerNo stays listed
			// there.
			file.count--;
			if(file.count == 0)
			{
				if(file.file != null)
				{
					_fileMgr.Cancel(file.file);
				}
				if(file.assetBundle != null)
				{
					_assetBundleMgr.Cancel(file.assetBundle);

					file.assetBundle.Unload(true);
				}

				file.asset = null;

				_fileDic.Remove(fileID);
			}

			if(remove)
			{
				for(int i = _layer[_layerNo].Count - 1; i >= 0; i--)
				{
					if(_layer[_layerNo][i] == fileID)
					{
						_layer[_layerNo].RemoveAt(i);
						break;
					}
				}
			}
		}
	}

	public void Retry()
	{
		// Every request not in success, including cancelled (non) ones, is sent through the
		// private Load again to choose a fresh starting state, after any already loaded bundle is
		// unloaded.
		foreach(int fileID in _fileDic.Keys)
		{
			CfileInfo file = _fileDic[fileID];
			if(file.state != eState.success)
			{
				if(file.assetBundle != null && file.assetBundle.GetState() == eAssetState.success)
				{
					file.assetBundle.Unload(true);
				}

				Load(fileID,ref file);
			}
		}
	}

	//library用
	public Cfile LoadAtPath(string path, eFileType type, bool async)
	{
		return _fileMgr.Load(path,type,async);
	}

	public void UnloadAtPath(Cfile file)
	{
	}

	public Object GetAsset(int fileID)
	{
		// Null for unknown IDs and until the request reaches success.
		Object asset = null;

		if(_fileDic.ContainsKey(fileID))
		{
			asset = _fileDic[fileID].asset;
		}
		return asset;
	}

	public bool IsSuccess(int fileID)
	{
		bool ret = false;
		if(_fileDic.ContainsKey(fileID))
		{
			CfileInfo file = _fileDic[fileID];
			if(file.state == eState.success)
			{
				ret = true;
			}
		}
		return ret;
	}

	public bool IsEnd(int fileID, bool error = false)
	{
		// Unknown IDs return false. non and success count as ended. A failure with a nonzero table
		// error also ends; with error 0 it returns the error argument, so IsEnd(id) keeps waiting
		// on blocking failures, which IsError reports instead.
		bool ret = false;
		if(_fileDic.ContainsKey(fileID))
		{
			CfileInfo file = _fileDic[fileID];
			if(file.state == eState.non)
			{
				ret = true;
			}
			else if(file.state == eState.success)
			{
				ret = true;
			}
			else if(file.state == eState.failure)
			{
				if(file.error == 0)
				{
					ret = error;
				}
				else
				{
					ret = true;
				}
			}
		}
		return ret;
	}

	public bool IsEnd(bool error = false)
	{
		// True when _fileDic is empty.
		bool ret = true;
		foreach(int fileID in _fileDic.Keys)
		{
			if(!IsEnd(fileID,error) )
			{
				ret = false;
				break;
			}
		}

		return ret;
	}

	public bool IsError(int fileID)
	{
		bool ret = false;
		if(_fileDic.ContainsKey(fileID))
		{
			CfileInfo file = _fileDic[fileID];
			if(file.state == eState.failure && file.error == 0)
			{
				ret = true;
			}
		}
		return ret;
	}

	public bool IsError()
	{
		bool ret = false;
		foreach(int fileID in _fileDic.Keys)
		{
			if(IsError(fileID))
			{
				ret = true;
				break;
			}
		}

		return ret;
	}

	private void DispLoadFileLog()
	{
	}

	private void DispTimeLog()
	{
	}

	public void DispLog()
	{
	}

	public void Init()
	{
		LoadVersionData();
	}

	void Awake()
	{
		// The object persists across scene loads; CfileManager and CassetBundleManager must be
		// components on the same GameObject.
		DontDestroyOnLoad(this.gameObject);
		_fileMgr = this.gameObject.GetComponent<CfileManager>();
		_assetBundleMgr = this.gameObject.GetComponent<CassetBundleManager>();
		_fileDic = new Dictionary<int, CfileInfo>();
		_fileDownloadDic = new Dictionary<int, CfileInfo>();
		_streaming = true;
		_layer = new List<int>[cLayerMax];
		for(int i = 0; i < _layer.Length; i++)
		{
			_layer[i] = new List<int>();
		}
	}

	void Update()
	{
		bool error = false;
		// Advances each request by at most one sub-step per frame; the table row is looked up
		// fresh each time for names and versions.
		foreach(int fileID in _fileDic.Keys)
		{
			ZDS_TFileList list = CdataTable.Instance.GetFileList(fileID);
			CfileInfo file = _fileDic[fileID];
			switch(file.state)
			{
			case eState.download:
				// Once the download succeeds, the bundle is released and the table version is
				// recorded, so the next check sees it as current and loads it from the cache.
				if(file.wait == 0)
				{
					file.assetBundle = _assetBundleMgr.Download(Cserver.URL, list.filename.ToLower() + ".unity3d");
					file.wait = 1;
				}
				else if(file.assetBundle.GetState() == eAssetState.success)
				{
					file.state = eState.assetBundle;
					file.wait = 0;
					file.assetBundle.Unload(false);
					if(_ver.ContainsKey(fileID))
					{
						if(_ver[fileID] < list.ver)
						{
							_ver[fileID] = list.ver;
						}
					}
					else
					{
						_ver.Add(fileID,list.ver);
					}
				}
				else if(file.assetBundle.GetState() == eAssetState.failure)
				{
					file.state = eState.failure;
					file.wait = 0;
				}
				break;
			case eState.assetBundle:
				// Step 0 opens the bundle from the cache, step 1 requests the asset named
				// filename.ext, and step 2 takes the loaded asset.
				if(file.wait == 0)
				{
					file.assetBundle = _assetBundleMgr.Load(ePath.cache, list.filename.ToLower() + ".unity3d", file.async);
					file.wait = 1;
				}
				else if(file.wait == 1)
				{
					if(file.assetBundle.GetState() == eAssetState.success)
					{
						_assetBundleMgr.LoadAsset(file.assetBundle,list.filename + "." + list.ext,file.async);
						file.wait = 2;
					}
					else if(file.assetBundle.GetState() == eAssetState.failure)
					{
						file.state = eState.failure;
						file.wait = 0;
					}
				}
				else if(file.assetBundle.GetState() == eAssetState.success)
				{
					file.asset = file.assetBundle.asset;
					// Sprite file types arrive as textures and are wrapped in a Sprite covering
					// the whole texture, with a centred pivot and 1 pixel per unit. The mesh is
					// FullRect when the table's fullRect is nonzero, and Tight otherwise.
					if(list.fileType == (int)eFileType.sprite)
					{
						Texture2D texture = file.asset as Texture2D;
						if(texture != null)
						{
                            SpriteMeshType meshType = SpriteMeshType.Tight;
                            if (list.fullRect != 0)
                            {
                                meshType = SpriteMeshType.FullRect;
                            }
                            file.asset = Sprite.Create(texture,
							                           new Rect(0,0,texture.width,texture.height),
							                           new Vector2(0.5f,0.5f),1.0f,0,
                                                       meshType);
						}
						else
						{
							Debug.LogWarning("テクスチャでないものが設定されています[" + list.filename + "]");
						}
					}

					// The bundle is released with false after the asset reference has been taken,
					// keeping that asset available.
					file.assetBundle.Unload(false);

					RequestStreamingData(file.asset);
					RequestMovieData(file.asset);

					file.state = eState.success;
					file.wait = 0;
				}
				else if(file.assetBundle.GetState() == eAssetState.failure)
				{
					file.state = eState.failure;
					file.wait = 0;
				}
				break;
			case eState.file:
				if(file.wait == 0)
				{
					ZDS_TPathList path = CdataTable.Instance.GetPathList(list.pathID);
					string str = path.path + list.filename;
					file.file = _fileMgr.Load(str,(eFileType)list.fileType,file.async);
					file.wait = 1;
				}
				else if(file.file.GetState() == eFileState.success)
				{
					file.asset = file.file.asset;

					RequestStreamingData(file.asset);
					RequestMovieData(file.asset);

					file.state = eState.success;
					file.wait = 0;
				}
				else if(file.file.GetState() == eFileState.failure)
				{
					file.state = eState.failure;
					file.wait = 0;
				}
				break;
			default:
				break;
			}
			
			// The first blocking failure stops this frame's pass, leaving the remaining entries
			// unadvanced, and triggers CancelAll below.
			if(file.state == eState.failure && file.error == 0)
			{
				error = true;
				break;
			}
		}

		foreach(int fileID in _fileDownloadDic.Keys)
		{
			CfileInfo file = _fileDownloadDic[fileID];
			eState state = file.state;
			switch(state)
			{
			// Prefetch entries only wait on the bundle started in Download; success records the
			// version just like the main download path.
			case eState.download:	//ここから始まる
				if(file.assetBundle.GetState() == eAssetState.success)
				{
					file.state = eState.success;
					file.wait = 0;
					file.assetBundle.Unload(false);

					ZDS_TFileList list = CdataTable.Instance.GetFileList(fileID);
					if(_ver.ContainsKey(fileID))
					{
						if(_ver[fileID] < list.ver)
						{
							_ver[fileID] = list.ver;
						}
					}
					else
					{
						_ver.Add(fileID,list.ver);
					}
				}
				else if(file.assetBundle.GetState() == eAssetState.failure)
                {
					file.state = eState.failure;
					file.wait = 0;
				}
				break;
			}
		}

		if(error)
		{
			CancelAll();
		}

		// Both log flags are one-shot and are reset as soon as they are handled.
		if(_dispLoadLog)
		{	
			_dispLoadLog = false;

			DispLoadFileLog();
		}

		if(_dispTimeLog)
		{	
			_dispTimeLog = false;

			DispTimeLog();
		}
	}

	void OnDestroy()
	{
		// Clearing the singleton lets a later Initialize create a new instance.
		_resourceManager = null;
	}
}
