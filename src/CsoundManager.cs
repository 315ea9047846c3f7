/*
 * A single sound player built on Unity AudioSources. Initialize loads a prefab from Resources,
 * instantiates it and keeps its CsoundManager as Instance. Clips are registered in a dictionary
 * keyed by number. Play looks a number up, drops a request that repeats the same clip name inside
 * a short frame window, and then places the sound in a pool of CsoundObject slots whose size is
 * twice _max. Update and LateUpdate advance each occupied slot. Master and per-layer pause, pitch
 * and volume values are only stored here for callers to read. Awake creates the dictionary and the
 * pool, so it must run before AddResources or Play.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;

/*---------------------------------------------------------------------------------------------
	クラス定義
---------------------------------------------------------------------------------------------*/
public class CsoundManager : MonoBehaviour
{
	// Sound numbers (resNo): each is the number in its name.
	public static class eId { public const int se_game_9 = 9; }
	public enum eCueTypeCri { SE_5_INTERFACE = 5, SE_6_COUNT = 6, }
	public static class eSE { public const int SDL_SE_04 = 4, SDL_SE_05 = 5; }
	/// Resource offset (AddResources offs) of the SE sheet.
	public enum eResSheet { SE = 0, }
	// Play's layerNo (eSoundLayer), priority and checkFrame.
	public enum eVolType { se = (int)eSoundLayer.menuSe, }
	public static class eParam { public const int SeVoice = (int)eSoundLayer.menuVoice; }
	public enum ePlayType { seProc = 0, }
	public enum eStopType { seProc = 5, }
	public static class eCueSheet { public const int system = 5; }

	/// <summary>
	/// Maps resource number to clip. When a number is already taken, AddResources keeps the clip
	/// that was added first.
	/// </summary>
	private Dictionary<int,AudioClip>	_dic;
	/// <summary>
	/// Holds twice _max slots. Slot i is paired with slot i + half (see GetEmptyObjectID).
	/// </summary>
	private CsoundObject[]				_sounds;
	/// <summary>
	/// The shared instance, set only by Initialize.
	/// </summary>
	protected static CsoundManager		_soundMgr = null;

	private bool 			_pause;
	private float			_pitch;
	private float			_volume;

	/// <summary>
	/// Half the pool size: with 8, the pool holds 16 slots.
	/// </summary>
	[SerializeField]
	private int				_max = 8;
	/// <summary>
	/// Number of layers. When this is 0 or less, no layer array is created and all layer getters
	/// return their defaults.
	/// </summary>
	[SerializeField]
	private int				_layerMax = 8;
	/// <summary>
	/// Number of volume factors per layer; GetLayerVolume multiplies them together.
	/// </summary>
	[SerializeField]
	private int				_layerVolumeMax = 4;

	private sLayer[]		_layers;

	/// <summary>
	/// Set by OnApplicationPause. While it is true, Update skips Calc on every slot.
	/// </summary>
	private bool			_pauseStatus;


	struct sLayer
	{
		public bool		pause;
		public float	pitch;
		public float[]	volume;
	};


	/// <summary>
	/// Creates the manager only while Instance is null; later calls keep the first instance. If the
	/// instantiated object is not a GameObject, Instance stays null.
	/// </summary>
	public static void Initialize(string path)
	{
		if(_soundMgr == null){
			GameObject manager = Instantiate(Resources.Load(path)) as GameObject;
			if (manager != null) {
				manager.name = "soundManager";
				_soundMgr = manager.GetComponent<CsoundManager>();
				
			} else {
			}
		}
	}

	/*=============================================================================================
		アクセス関数
	=============================================================================================*/
	public static CsoundManager Instance{
		get{return _soundMgr;}
	}
	public virtual void SetRomPath(string romPath)
	{
	}
	public virtual string GetRomPath()
	{
		return null;
	}
	public virtual void SetDownloadPath(string downloadPath)
	{
	}
	public virtual string GetDownloadPath()
	{
		return null;
	}

	public virtual void AddResources(CsoundResources resources)
	{
		AddResources(resources.GetOffset(), resources.GetAudioClips());
	}
	/// <summary>
	/// Clip i is stored under number offs + i. A null clip leaves its number free, and a number
	/// already in use keeps its existing clip. Example: with offs 100 and clips [a, null, b],
	/// number 100 maps to a and 102 maps to b.
	/// </summary>
	public void AddResources(int offs, AudioClip[] audioClips)
	{
		if(audioClips == null){
			return;
		}

		for(int i=0; i<audioClips.Length; ++i){
			if(audioClips[i] == null)continue;

			int no = i + offs;
			
			if(_dic.ContainsKey(no) == true)continue;
			
			_dic.Add(no, audioClips[i]);
		}
	}
	public virtual void RemoveResources(CsoundResources resources)
	{
		RemoveResources(resources.GetOffset(), resources.GetAudioClips());
	}
	/// <summary>
	/// Frees number offs + i only while it still maps to this same clip, so a clip that another
	/// sheet registered at that number stays.
	/// </summary>
	public void RemoveResources(int offs, AudioClip[] audioClips)
	{
		if (audioClips == null) {
			return;
		}
		if (_dic == null) {
			return;
		}
		for (int i=0; i<audioClips.Length; ++i) {
		
			int no = i + offs;
			if (_dic.ContainsKey(no) == true && _dic[no] == audioClips[i]) {
				_dic.Remove(no);
			}
		}
	}
	public int GetResourceCount()
	{
		return _dic.Count;
	}

	public void SetPause(bool pause)
	{
		_pause = pause;
	}
	public bool GetPause()
	{
		return _pause;
	}

	public void SetPitch(float pitch)
	{
		_pitch = pitch;
	}
	public float GetPitch()
	{
		return _pitch;
	}

	public void SetVolume(float volume)
	{
		_volume = volume;
	}
	public float GetVolume()
	{
		return _volume;
	}

	/*=============================================================================================
		protect関数
	=============================================================================================*/
	protected bool CheckRequest(string audioName, int countMin, int countMax)
	{
		bool ret = false;

		for(int i=0; i<_sounds.Length; ++i){
			if(_sounds[i].IsExist() == false)continue;	
			
			if(
				audioName == _sounds[i].GetAudioName()
			&&	_sounds[i].GetCount() >= countMin
			&&	_sounds[i].GetCount() <  countMax 
			){
				ret = true;
				break;
			}
		}

		return ret;
	}
	/// <summary>
	/// Treats the pool as two halves. A first-half index i counts as free only when both slot i and
	/// slot i + half are empty. With no free pair, it finds the lowest priority value among live
	/// slots. If that value is no higher than the request's priority, it clears the live slot with
	/// that priority and the largest count, then returns that slot's partner. A negative priority
	/// always returns -1.
	/// </summary>
	protected int GetEmptyObjectID(int priority)
	{
		int r=-1;
		if(priority < 0){
			return r;
		}

		int half = _sounds.Length>>1;
		for(int i=0; i<half; ++i){
			if(_sounds[i].IsExist() == false
			&& _sounds[i+half].IsExist() == false
			){
				r = i;
				break;
			}
		}

		if(r == -1){
			int priType = -1;
			for(int i=0; i<_sounds.Length; ++i){
				if(_sounds[i].IsExist() == true){
					// priType ends as the smallest priority value held by any occupied slot.
					if(priType == -1 || _sounds[i].GetPriority() < priType){
						priType = _sounds[i].GetPriority();
					}
				}
			}

			// A request can only displace a sound whose priority value is at or below its own. If
			// every live slot holds a higher value, the result stays -1.
			if(priType != -1 && priType <= priority){
				// count starts at 0 and the comparison is strict, so a slot whose count is still 0
				// is never picked.
				uint count = 0;
				for(int i=0; i<_sounds.Length; ++i){
					if(_sounds[i].IsExist() == true
					&& priType == _sounds[i].GetPriority()
					&& count < _sounds[i].GetCount()
					){
						count = _sounds[i].GetCount();
						r = i;
					}
				}
				if(r != -1){
					// Example: with half 8, evicting slot 3 returns 11, and evicting slot 11
					// returns 3.
					_sounds[r].Clear();
					
					//前半か後半 別IDに設定
					if(r < half){
						r += half;
					}else{
						r -= half;
					}
				}
			}
		}

		return r;
	}
	protected CsoundObject GetSoundObject(int objectID)
	{
		return _sounds[objectID];
	}

	/*=============================================================================================
		再生・停止など
	=============================================================================================*/
	public virtual int Play(int resNo, bool loop=false, float delay=0.0f, int layerNo=0, int priority=0, int checkFrame=5)
	{
		// Returns -1 without playing anything when the number has no clip.
		if(_dic.ContainsKey(resNo) == false)return -1;
		
		return Play(_dic[resNo], loop, delay, layerNo, priority, checkFrame);
	}

	/// <summary>
	/// Returns the chosen slot index as the play ID. It returns -1 when the request is a repeat or
	/// no slot can be taken.
	/// </summary>
	public int Play(AudioClip audioClip, bool loop=false, float delay=0.0f, int layerNo=0, int priority=0, int checkFrame=5)
	{
		// The delay in seconds becomes a frame count. Example: at 60 frames per second, a delay of
		// 0.5 and checkFrame 5 give the window [30, 35).
		int countMin = (int)(delay*Capplication.frameRate);
		int countMax = countMin+checkFrame;

		if(CheckRequest(audioClip.name, countMin, countMax)){
			return -1;
		}

		int playID = GetEmptyObjectID(priority);
		if(playID != -1){
			_sounds[playID].Clear();
			_sounds[playID].SetLayerNo(layerNo);
			_sounds[playID].SetPriority(priority);

			_sounds[playID].SetLoop(loop);
			// The slot's count starts at the delay in frames, which is the same scale that
			// CheckRequest compares against.
			_sounds[playID].SetCount((uint)countMin);
			_sounds[playID].Play(audioClip, delay);
		}

		return playID;
	}

	/// <summary>
	/// True while the slot's source plays or the slot is still occupied. Any out-of-range ID gives
	/// false.
	/// </summary>
	public bool IsPlay(int playID)
	{
		if(_sounds == null || playID<0 || playID >= _sounds.Length){
			return false;
		}
		return (_sounds[playID].IsPlay() || _sounds[playID].IsExist());
	}
	public void Stop(int playID, float time=0.0f)
	{
		if(_sounds == null || playID<0 || playID >= _sounds.Length){
			return;
		}
		_sounds[playID].Stop(time);
	}
	/// <summary>
	/// The per-slot setters act on whatever sound currently holds the slot. Any out-of-range ID is
	/// ignored.
	/// </summary>
	public void SetPause(int playID, bool pause)
	{
		if(_sounds == null || playID<0 || playID >= _sounds.Length){
			return;
		}
		_sounds[playID].SetPause(pause);
	}
	public void SetPitch(int playID, float pitch)
	{
		if(_sounds == null || playID<0 || playID >= _sounds.Length){
			return;
		}
		_sounds[playID].SetPitch(pitch);
	}
	public void SetVolume(int playID, float volume)
	{
		if(_sounds == null || playID<0 || playID >= _sounds.Length){
			return;
		}
		_sounds[playID].SetVolume(volume);
	}

	/*-------------------------------------
		レイヤー
	-------------------------------------*/
	public void StopLayer(int layerNo, float time=0.0f)
	{
		if(_sounds == null){
			return;
		}

		// Checks every slot by its stored layer number, including empty slots.
		for(int i=0; i<_sounds.Length; ++i){
			if(_sounds[i].GetLayerNo() == layerNo){
				Stop(i, time);
			}
		}
	}
	public void StopAll(float time=0.0f)
	{
		if(_sounds == null){
			return;
		}

		for(int i=0; i<_sounds.Length; ++i){
			Stop(i, time);
		}
	}

	public void SetLayerPause(int layerNo, bool pause)
	{
		if(_layers == null || layerNo<0 || layerNo >= _layers.Length){
			return;
		}
		_layers[layerNo].pause = pause;
	}
	public bool GetLayerPause(int layerNo)
	{
		if(_layers == null || layerNo<0 || layerNo >= _layers.Length){
			return false;
		}
		return _layers[layerNo].pause;
	}
	public void SetLayerPitch(int layerNo, float pitch)
	{
		if(_layers == null || layerNo<0 || layerNo >= _layers.Length){
			return;
		}
		_layers[layerNo].pitch = pitch;
	}
	public float GetLayerPitch(int layerNo)
	{
		if(_layers == null || layerNo<0 || layerNo >= _layers.Length){
			return 1.0f;
		}
		return _layers[layerNo].pitch;
	}
	/// <summary>
	/// Sets one of the layer's volume factors. An out-of-range layer or factor index is ignored.
	/// </summary>
	public void SetLayerVolume(int layerNo, int volumeNo, float volume)
	{
		if(
			_layers == null
		||	layerNo<0 || layerNo >= _layers.Length
		||	volumeNo<0 || volumeNo >= _layers[layerNo].volume.Length
		){
			return;
		}
		_layers[layerNo].volume[volumeNo] = volume;
	}
	/// <summary>
	/// Returns the product of the layer's factors. Example: factors {1, 0.5, 0.8, 1} give 0.4. An
	/// invalid layer gives 1.
	/// </summary>
	public float GetLayerVolume(int layerNo)
	{
		if(_layers == null || layerNo<0 || layerNo >= _layers.Length){
			return 1.0f;
		}

		float result = 1.0f;
		for(int i=0; i<_layers[layerNo].volume.Length; ++i){
			result *= _layers[layerNo].volume[i];
		}
		
		return result;
	}

	/*=============================================================================================
		override 関数
	=============================================================================================*/
	protected virtual CsoundObject CreateSoundObject()
	{
		// Each slot gets its own AudioSource on this GameObject. A subclass can override this to
		// supply a different CsoundObject.
		CsoundObject s = new CsoundObject();
		s.Init(gameObject.AddComponent<AudioSource>());
		return s;
	}

	/*=============================================================================================
		MonoBehaviour関数
	=============================================================================================*/
	protected virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);

		_dic = new Dictionary<int,AudioClip>();

		// The pool is doubled so that GetEmptyObjectID has a first half and a second half to pair.
		_sounds = new CsoundObject[_max<<1];
		for(int i=0; i<_sounds.Length; ++i){
			_sounds[i] = CreateSoundObject();
		}

		_pause	= false;
		_pitch	= 1.0f;
		_volume	= 1.0f;

		// Every layer starts unpaused, with pitch 1 and every volume factor at 1.
		if(_layerMax > 0){
			_layers = new sLayer[_layerMax];
			
			for(int i=0; i<_layerMax; ++i){
				_layers[i].pause = false;
				_layers[i].pitch = 1.0f;
				
				_layers[i].volume = new float[_layerVolumeMax];
				for(int j=0; j<_layers[i].volume.Length; ++j){
					_layers[i].volume[j] = 1.0f;
				}
			}
		}
	}

	/// <summary>
	/// After this, the per-slot and layer-stop methods that test _sounds for null simply return.
	/// </summary>
	protected virtual void OnDestroy()
	{
		_dic		= null;
		_sounds		= null;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		_pauseStatus = pauseStatus;
	}

	/// <summary>
	/// Calc runs only for occupied slots and only while the application is not paused. LateUpdate
	/// below calls LateCalc even during an application pause.
	/// </summary>
	void Update()
	{
		for(int i=0; i<_sounds.Length; ++i){
			if(_sounds[i].IsExist() && !_pauseStatus){
				_sounds[i].Calc();
			}
		}
	}

	void LateUpdate()
	{
		for(int i=0; i<_sounds.Length; ++i){
			if(_sounds[i].IsExist()){
				_sounds[i].LateCalc();
			}
		}
	}

}
