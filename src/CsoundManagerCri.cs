//! @~English
//! @brief  SE Manager class.
//! @~Japanese
//! @brief SEマネージャクラス
using UnityEngine;
using System.Collections.Generic;

public class CsoundManagerCri : CsoundManager
{
	/// Sound number (resNo): the number in its name.
	public enum cueSheet_eSE { se_touch_1 = 1, }
	// Play's layerNo (eSoundLayer), priority and checkFrame.
	public static class eCategory { public const int voice = (int)eSoundLayer.menuVoice, GODVOICE = (int)eSoundLayer.menuVoice, system = (int)eSoundLayer.menuSe, SHOT = 5; }
	public static class Category { public const int SE_GIMMICK_HIGH = (int)eSoundLayer.skillSe, VOICE_SKILL_HIGH = (int)eSoundLayer.skillVoice; }
	public enum ePlayerNo { music = 0, }
	public enum ePriority { m0 = 5, }
	public enum eCue { GODVOICE_1 = 1, mstr_stop = 5, SE = 5, }
	public enum eSeVoiceBus { SE = 0, }
	public enum eSePlayingTimes { Single = 5, }

	protected Dictionary<int, CsoundResourcesCri.Cres>
						_dicCri;				///< Sound Resources (CRI)

	protected static CsoundManagerCri
						_soundMgrCri				= null;				///< SE Manager

	private string					_romPath			= null;
	private string					_downloadPath		= null;

	private Dictionary<string, int>		_criCueDic		= null;
	
	private Dictionary<string, byte[]>	_criDataDic		= null;
	private Dictionary<string, System.Runtime.InteropServices.GCHandle>
										_criDataHandleDic = null;	

	//! @~Japanese
	//! @brief  生成
	//! @param[in] path				リソースパス
	//! @memo	SE プレハブの生成
	public static void Initialize(string path)
	{
		// Only one sound manager is created; later calls do nothing even if it was a different
		// manager type.
		if(CsoundManager._soundMgr == null)
		{
			GameObject go = Instantiate(Resources.Load(path)) as GameObject;

			if( go != null )
			{
				go.name = "soundManagerCri";
				_soundMgrCri = go.GetComponent<CsoundManagerCri>();
				CsoundManager._soundMgr = _soundMgrCri;
			}
		}
	}

	//! @~Japanese
	//! @brief  シングルトンオブジェクト
	//! @return シングルトンオブジェクト
	public static CsoundManagerCri Instance
	{
		get {return _soundMgrCri;}
	}

	//! @~Japanese
	//! @brief  ROM のパスを設定する
	//! @param[in] romPath	ROM のパス
	public override void SetRomPath(string romPath)
	{
		_romPath = romPath;
	}
	//! @~Japanese
	//! @brief  ROM のパスを取得する
	//! @return ROM のパス
	public override string GetRomPath()
	{
		return _romPath;
	}

	//! @~Japanese
	//! @brief  ダウンロードのパスを設定する
	//! @param[in] downloadPath	ダウンロードのパス
	public override void SetDownloadPath(string downloadPath)
	{
		_downloadPath = downloadPath;
	}
	//! @~Japanese
	//! @brief  ダウンロードのパスを取得する
	//! @return ダウンロードのパス
	public override string GetDownloadPath()
	{
		return _downloadPath;
	}

	//! @~Japanese
	//! @brief	リソースを追加
	//! @param[in] resources		サウンドリソース
	//! @memo	サウンドリソースを追加
	public override void AddResources(CsoundResources resources)
	{
		if( resources != null )
		{
			AddResources(resources.GetOffset(), ((CsoundResourcesCri)resources).res);
		}
	}

	//! @~Japanese
	//! @brief 	リソースキャッシュの追加
	//! @param[in] offs			リソース番号のオフセット
	//! @param[in] resources	リソース
	//! @memo	<begin_info type="CRI internal">
	//!			リソースキャッシュを追加する
	//!			</end_info>
	public void AddResources(int offs, CsoundResourcesCri.Cres[] resources)
	{
		if( resources == null ) { return; }

		for(int loop = 0; loop < resources.Length; ++loop)
		{
			if(resources[loop] == null) { continue; }

			if(resources[loop].criData == null) { continue; }

			int resNo = loop + offs;
			// The first resource registered under a number wins; later duplicates are ignored
			// rather than replacing it.
			if(_dicCri.ContainsKey(resNo)) { continue; }

			_dicCri.Add(resNo, resources[loop]);
		}
	}

	//! @~Japanese
	//! @brief	リソースを除外
	//! @param[in] resources		サウンドリソース
	//! @memo	サウンドリソースを除外
	public override void RemoveResources(CsoundResources resources)
	{
		if( resources != null )
		{
			RemoveResources(resources.GetOffset(), ((CsoundResourcesCri)resources).res);
		}
	}

	//! @~Japanese
	//! @brief	リソースキャッシュの除外
	//! @param[in] offs			リソース番号のオフセット
	//! @param[in] resources	リソース
	//! @memo	<begin_info type="CRI internal">
	//!			リソースキャッシュを除外する
	//!			</end_info>
	public void RemoveResources(int offs, CsoundResourcesCri.Cres[] resources)
	{
		if( resources == null ) { return; }

		if( null == _dicCri ) { return; }

		for(int loop = 0; loop < resources.Length; ++loop)
		{
			int resNo = loop + offs;
			// Removes only entries that still refer to the same object, so another set that
			// claimed the same number is left in place.
			if(_dicCri.ContainsKey(resNo) && _dicCri[resNo] == resources[loop])
			{
				_dicCri.Remove(resNo);
			}
		}
	}

	//! @~Japanese
	//! @brief リソースの数を取得
	//! @return リソースの数
	public int GetResourceCriCount()
	{
		// 総数取得.
		return _dicCri.Count;
	}

	//! @~Japanese
	//! @brief	キューシートを追加
	//! @param[in] name		acb名
	//! @param[in] acbData	acbデータ
	//! @param[in] download	ダウンロードデータか
	//! @memo	登録済みなら参照数を加算する
	public void AddCriCue(string name, byte[] acbData, bool download)
	{
		// Cue sheets are reference counted by name; the sheet is loaded only on the first add and
		// the data and path arguments of later calls are ignored.
		if(_criCueDic.ContainsKey(name))
		{
			++(_criCueDic[name]);
		}
		else
		{
			_criCueDic.Add(name, 1);

			string		soundPath;

			if( download)
			{
				soundPath = Instance.GetDownloadPath();
			}
			else
			{
				soundPath = Instance.GetRomPath();
			}

			string		acbPath	= soundPath + "/" + name;
			string		awbPath	= acbPath + ".awb";
			// In-memory data is kept in the dictionary and pinned so its address stays fixed while
			// the audio library reads from it; the handle is freed only when the last reference is
			// removed.
			if(acbData != null && acbData.Length > 0)
			{
				_criDataDic.Add(name, acbData);
				_criDataHandleDic.Add(name, System.Runtime.InteropServices.GCHandle.Alloc(_criDataDic[name], System.Runtime.InteropServices.GCHandleType.Pinned));
				CriAtom.AddCueSheet(name, _criDataDic[name], awbPath, null);
			}
			else
			{
				// With no in-memory data the sheet is loaded from the path, for example
				// "rom/bgm01" becomes "rom/bgm01.acb" with "rom/bgm01.awb".
				CriAtom.AddCueSheet(name, acbPath + ".acb", awbPath, null);
			}
		}
	}

	//! @~Japanese
	//! @brief	指定されたキューを除外
	//! @param[in] name		キューシート名
	//! @memo	指定されたキューシート名を除外
	public void RemoveCriCue(string name)
	{
		if(!string.IsNullOrEmpty(name) && _criCueDic.ContainsKey(name))
		{
			// A count of 2 or more is decremented; at 1 the sheet is unloaded and any pinned data
			// released.
			if(_criCueDic[name] >= 2)
			{
				--(_criCueDic[name]);
			}
			else
			{
				_criCueDic.Remove(name);
				CriAtom.RemoveCueSheet(name);
				if(_criDataHandleDic.ContainsKey(name))
				{
					_criDataHandleDic[name].Free();
					_criDataHandleDic.Remove(name);
					_criDataDic.Remove(name);
				}
			}
		}
	}

	//! @~Japanese
	//! @brief	リソースキャッシュから再生
	//! @param[in] resNo		リソース番号
	//! @param[in] loop			true:ループON/false:ループOFF
	//! @param[in] delay		再生するまでの遅延時間（秒）
	//! @param[in] layerNo		レイヤー番号
	//! @param[in] priority		プライオリティ
	//! @param[in] checkFrame	重複チェックするフレーム数
	//! @return	再生を開始したSEObjのindex番号、再生開始に失敗していたら-1
	public override int Play(int resNo, bool loop = false, float delay = 0.0f, int layerNo = 0, int priority = 0, int checkFrame = 5)
	{
		if(!_dicCri.ContainsKey(resNo)) { return -1; }

		return Play(_dicCri[resNo], loop, delay, layerNo, priority, checkFrame);
	}

	//! @~Japanese
	//! @brief	リソースキャッシュから再生
	//! @param[in] sr			CsoundResourcesCri.Cres
	//! @param[in] loop			true:ループON/false:ループOFF
	//! @return	再生を開始したSEObjのindex番号、再生開始に失敗していたら-1
	public int Play(CsoundResourcesCri.Cres sr, bool loop = false, float delay = 0.0f, int layerNo = 0, int priority = 0, int checkFrame = 5)
	{
		if(sr == null) { return -1; }

		if(sr.criData == null) { return -1; }

		int soundObjNo = -1;

		// Criを先に参照する.
		soundObjNo = Play(sr.soundID, sr.criData, loop, delay, layerNo, priority, checkFrame);
		
		return soundObjNo;
	}

	//! @~Japanese
	//! @brief	音楽情報データから再生
	//! @param[in] soundID		サウンドタイプ（0より大きければダウンロードデータ）
	//! @param[in] criData		音楽情報データ
	//! @param[in] loop			ループ
	//! @param[in] delay		再生するまでの遅延時間（秒）
	//! @param[in] layerNo		レイヤー番号
	//! @param[in] priority		プライオリティ
	//! @param[in] checkFrame	重複チェックするフレーム数
	//! @return	再生を開始したSEObjのindex番号、再生開始に失敗していたら-1
	//! @memo	<begin_info type="CRI internal">
	//!			空いているSEObjに音楽情報データをセットして再生を開始する。
	//!			</end_info>
	public int Play(int soundID, TextAsset criData, bool loop, float delay, int layerNo, int priority = 0, int checkFrame = 5)
	{
		// Converts the delay in seconds to frames, for example 0.5 s at 60 frames per second gives
		// 30.
		int playFrame = (int)(delay * Capplication.frameRate);

		// Refuses a request for the same sheet name within checkFrame frames of the planned start,
		// returning -1.
		if(CheckRequest(criData.name, playFrame, playFrame + checkFrame))
		{
			return -1;
		}

		int soundObjNo = GetEmptyObjectID(priority);

		if(soundObjNo != -1)
		{
			var obj = GetSoundObject(soundObjNo) as CsoundObjectCri;

			// Clear stops the reused player and drops its previous cue sheet reference before the
			// new one is added.
			obj.Clear();

			obj.SetLayerNo(layerNo);
			obj.SetPriority(priority);
			obj.SetLoop(loop);
			obj.SetCount((uint)playFrame);

			// A sound ID above zero selects the download path, otherwise the ROM path.
			obj.PlayCri(criData.name, criData.bytes, (soundID > 0), delay);
		}

		return soundObjNo;
	}


	//! @~Japanese
	//! @brief  オブジェクト用に override
	//! @return オブジェクト
	protected override CsoundObject CreateSoundObject()
	{
		var soundObj = new CsoundObjectCri();
		// Each player gets its own audio source component on the manager's game object.
		soundObj.InitCri(this.gameObject.AddComponent<CriAtomSource>());
		return soundObj;
	}

	//! @~Japanese
	//! @brief  Awake
	protected override void	Awake()
	{
		base.Awake();

		// The audio library is initialised before any dictionary is created or any sheet added.
		CcriApi.Initialize();
		_dicCri				= new Dictionary<int, CsoundResourcesCri.Cres>();

		_criCueDic			= new Dictionary<string, int>();
		_criDataDic			= new Dictionary<string, byte[]>();
		_criDataHandleDic	= new Dictionary<string, System.Runtime.InteropServices.GCHandle>();
	}

	//! @~Japanese
	//! @brief  OnDestroy
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Shuts down the audio library; any handles still pinned at this point are not freed here.
		CcriApi.Dispose();

		_criDataHandleDic	= null;
		_criDataDic			= null;
		_criCueDic			= null;	
	}
}
