/*
 * Decides which GUI objects are open. Awake clones each GUI that has a table entry, parents the
 * clone under an anchor container and records its layer. SetState copies one state row's draw
 * flags and delays into the per-GUI info. Update then closes GUIs that should be hidden once their
 * layer's close timer reaches their delay, and opens GUIs that should be shown once their layer's
 * open timer reaches it. It also enables only GUIs whose layer is at or above the master layer.
 * The timers are kept per layer, reset by SetState and halted by SetPause.
 */
using UnityEngine;

using prironor.ui;

/*---------------------------------------------------------------------------------------------
	クラス定義
---------------------------------------------------------------------------------------------*/
public class CstateManager : MonoBehaviour
{
	/*=============================================================================================
		構造体
	=============================================================================================*/
	public enum eAnchor
	{
		upper = 0,
		left,
		center,
		right,
		lower,
		fit
	};

	/// The main menu's GUI slots, numbered as CmainMenu.eGui.
	public enum eMainGui
	{
		parameter				= (int)CmainMenu.eGui.parameter,
		menuBtn					= (int)CmainMenu.eGui.menu,
		masterHide				= (int)CmainMenu.eGui.dlgFade,
		container				= (int)CmainMenu.eGui.contain,
		dialogConv				= (int)CmainMenu.eGui.dlgConv,
		dialogConvNetErr		= (int)CmainMenu.eGui.errDlg,
		dialogConvNetErrFade	= (int)CmainMenu.eGui.errFade,
		dialogConvItem			= (int)CmainMenu.eGui.itemDlg,
		tutorialArrowNo			= (int)CmainMenu.eGui.beginArrow,
		dialogConvFisNavi		= (int)CmainMenu.eGui.narumiDlg,
		tutorialTipsAll			= (int)CmainMenu.eGui.tips,
	};

	/// <summary>
	/// Index into a set of anchor containers. Awake maps each eAnchor value onto one of these.
	/// </summary>
	private enum eDir
	{
		upper_left = 0,
		center,
		lower_right,
		fit
	};

	private struct sGuiInfo
	{
		public bool	draw;
		public short layer;
		/// <summary>
		/// Seconds that the GUI's layer timer must reach before this GUI opens or closes.
		/// </summary>
		public float delay;
		/// <summary>
		/// Lets the GUI open even while another GUI is still closing.
		/// </summary>
		public bool  swap;
		/// <summary>
		/// Opens the GUI on the next Update regardless of state or timers, then clears itself.
		/// </summary>
		public bool  force;
		/// <summary>
		/// Counts up toward timeMax; on reaching it, draw flips once (see SetDraw).
		/// </summary>
		public float time;
		public float timeMax;
	};

	[System.Serializable]
	public struct sGuiTable
	{
		/// <summary>
		/// Offset that Start adds to the GUI's position.
		/// </summary>
		public Vector3	position;
		public short	layer;
		public int		inputIndex;
		/// <summary>
		/// An eAnchor value that picks the parent container.
		/// </summary>
		public int		anchor;

		/// <summary>
		/// Matched against sWorldDirInfo.worldNo when world containers exist.
		/// </summary>
		public int		worldNo;
		/// <summary>
		/// Chooses _frontDir over _backDir, but only when no world containers are set.
		/// </summary>
		public bool		front;
	};

	[System.Serializable]
	public struct sStateTable
	{
		/// <summary>
		/// One entry per GUI number, like delay. A null array makes SetState keep the previous
		/// values.
		/// </summary>
		public bool[]		guiDraw;
		public float[]		delay;
		public string		name;
	};

	[System.Serializable]
	public struct sWorldDirInfo
	{
		public int					worldNo;
		/// <summary>
		/// Indexed by eDir.
		/// </summary>
		public GameObject[]			worldDir;
	};
	/*=============================================================================================
		フィールド
	=============================================================================================*/
	private static readonly int cLayerMax = 10;
	
	[SerializeField]
	private CguiObject[]	_gui = null;
	[SerializeField]
	private sWorldDirInfo[] _worldDirInfo = null;
	[SerializeField]
	private GameObject[]	_frontDir = null;
	[SerializeField]
	private GameObject[]	_backDir = null;
	[SerializeField]
	private sStateTable[] 	_stateTable = null;
	[SerializeField]
	private sGuiTable[]		_guiTable = null;

	private int				_state;
	private sGuiInfo[] 		_guiInfo;
	private bool[]			_pause;
	private float[]			_openTime;
	private float[]			_closeTime;
	/// <summary>
	/// A GUI whose layer is below this value gets SetLayerEnabled(false) on each Update.
	/// </summary>
	private short			_masterLayer;

	/// <summary>
	/// Becomes true at the end of Awake. GetGui warns when it is called before then.
	/// </summary>
	private bool _initialize;
	/*=============================================================================================
		メソッド
	=============================================================================================*/
	public int guiNum 
	{
		get {
			int gl = 0;
			if(_gui != null) gl = _gui.Length;
			return gl;
		}
	}
	public void SetGuiInput(int guiNo, CmtUIEventSystem input)
	{
		if(_gui != null && guiNo >= 0 && guiNo < _gui.Length)
		{
			_gui[guiNo].SetEventSystem(input);
		}
	}
	public void SetGui(int guiNo, CguiObject gui)
	{
		if(_gui != null && guiNo >= 0 && guiNo < _gui.Length)
		{
			_gui[guiNo] = gui;
		}
	}
	public int GetGuiCount()
	{
		int count = 0;
		if(_gui != null){
			count = _gui.Length;
		}
		return count;
	}
	/// <summary>
	/// Before Awake, the array still holds the unparented originals rather than the clones, which
	/// is why the warning is logged in play mode.
	/// </summary>
	public CguiObject GetGui(int guiNo)
	{
		if(!_initialize && Application.isPlaying)
		{
			Debug.LogWarning("CstateManagerのAwakeが通る前にGUIを取得しようとしています。");
		}
		CguiObject result = null;
		if(_gui != null && guiNo >= 0 && guiNo < _gui.Length)
		{
			result = _gui[guiNo];
		}

		return result;
	}
	/// <summary>
	/// With time 0, the draw flag simply changes. With time &gt; 0, Update flips it back once that
	/// many unpaused seconds have passed. Example: SetDraw(3, true, 2) shows GUI 3 and hides it
	/// about 2 s later. Setting swap lets the GUI open without waiting for closing GUIs, and force
	/// opens it on the next Update.
	/// </summary>
	public void SetDraw(int guiNo, bool drawGui, float time=0.0f, bool force = false)
	{
		if(_guiInfo != null 
		&& guiNo >= 0 
		&& guiNo < _guiInfo.Length)
		{
			_guiInfo[guiNo].draw 	= drawGui;
			_guiInfo[guiNo].swap 	= true;
			_guiInfo[guiNo].force 	= force;
			_guiInfo[guiNo].time	= 0.0f;
			_guiInfo[guiNo].timeMax	= time;
		}
	}
	public bool IsDraw(int guiNo)
	{
		bool result = false;
		if(_guiInfo != null 
		&& guiNo >= 0 
		&& guiNo < _guiInfo.Length)
		{
			result = _guiInfo[guiNo].draw;
		}
		return result;
	}

	public void SetMasterLayer(short masterLayer)
	{
		_masterLayer = masterLayer;
	}

	/// <summary>
	/// Returns the highest layer among GUIs that are opening, idle or closing, or 0 when there are
	/// none.
	/// </summary>
	public short GetMaxLayer()
	{
		short result = 0;
		for(int i=0; i<_gui.Length; ++i){
			if(_gui[i] == null)continue;

	       if(_gui[i].GetState() == eGuiState.open
	       || _gui[i].GetState() == eGuiState.idle
	       || _gui[i].GetState() == eGuiState.close
			){
				if(result < _guiInfo[i].layer){
					result = _guiInfo[i].layer;
				}
			}
		}
		return result;
	}
	
	public void SetParent(int guiNo, GameObject parent)
	{
		if(_gui != null && guiNo >= 0 && guiNo < _gui.Length){
			_gui[guiNo].gameObject.transform.SetParent(parent.transform, false);
		}
	}
	
	/// <summary>
	/// Stops both timers for the layer and pauses each GUI on that layer. Any layer outside 0 to 9
	/// is ignored.
	/// </summary>
	public void SetPause(int layerNo, bool pause)
	{
		if(layerNo<0 || layerNo>=cLayerMax){
			return;
		}
		if(_pause == null){
			return;
		}

		_pause[layerNo] = pause;
		
		for(int i=0; i<_guiInfo.Length; ++i){
			if(_guiInfo[i].layer == layerNo){
				_gui[i].SetPause(pause);
			}
		}
	}

	/// <summary>
	/// Zeroes every timer so that the row's delays count from this call. The row needs an entry for
	/// each GUI index.
	/// </summary>
	public void SetState(int state, bool swap = false)
	{
		_state = state;
		
		for(int i=0; i<_openTime.Length; ++i){
			_openTime[i] = 0;
		}
		for(int i=0; i<_closeTime.Length; ++i){
			_closeTime[i] = 0;
		}

		if(
			_stateTable != null 
		&&	_stateTable.Length>0
		&& 	_guiInfo != null
		){
			for(int i=0; i<_guiInfo.Length; ++i){
				if(_stateTable[_state].guiDraw != null){
					_guiInfo[i].draw  = _stateTable[_state].guiDraw[i];
				}
				if(_stateTable[_state].delay != null){
					_guiInfo[i].delay = _stateTable[_state].delay[i];
				}
				
				_guiInfo[i].swap     = swap;
				_guiInfo[i].force    = false;
			}
		}
	}


	/*=============================================================================================
		MonoBehaviour 関数
	=============================================================================================*/
	void Awake()
	{
		if(_gui != null && _gui.Length > 0)
		{
			_guiInfo = new sGuiInfo[_gui.Length];
			for(int i=0; i<_guiInfo.Length; ++i){
				_guiInfo[i].draw  = false;
				_guiInfo[i].layer = 0;
			}

			if(_guiTable != null && _guiTable.Length > 0)
			{
				// Index i is used for both arrays, so the table must not be longer than _gui.
				for(int i=0; i<_guiTable.Length; ++i){
					int anchor = 0;
					// The clone keeps the original's name, so name-based path searches such as
					// CstateEvent's still match it.
					GameObject go = (GameObject)Instantiate(_gui[i].gameObject);
					go.name = _gui[i].gameObject.name;
					
					// Example: right and lower both map to lower_right (2). Any unknown value
					// stays 0, which is upper_left.
					switch(_guiTable[i].anchor){
					case (int)eAnchor.upper:
					case (int)eAnchor.left:
						anchor = (int)eDir.upper_left;
						break;
					case (int)eAnchor.center:
						anchor = (int)eDir.center;
						break;
					case (int)eAnchor.right:
					case (int)eAnchor.lower:
						anchor = (int)eDir.lower_right;
						break;
					case (int)eAnchor.fit:
						anchor = (int)eDir.fit;
						break;
					default:
						break;
					}
					
					// When world containers exist, front is ignored. A GUI with no matching
					// worldNo stays unparented.
					if(_worldDirInfo != null && _worldDirInfo.Length > 0)
					{
						for(int j=0; j<_worldDirInfo.Length; j++)
						{
							if(_worldDirInfo[j].worldNo == _guiTable[i].worldNo)
							{
								go.transform.SetParent(_worldDirInfo[j].worldDir[anchor].transform, false);
								break;
							}
						}
					}
					else
					{
						if(_guiTable[i].front == false){
							go.transform.SetParent(_backDir[anchor].transform, false);
						}else{
							go.transform.SetParent(_frontDir[anchor].transform, false);
						}
					}
					
					// From here on, the array refers to the clone rather than the original.
					_gui[i] = go.GetComponent<CguiObject>();
					_guiInfo[i].layer = _guiTable[i].layer;
				}
			}
		}
		
		_pause = new bool[cLayerMax];
		for(int i=0; i<_pause.Length; ++i){
			_pause[i] = false;
		}

		_openTime = new float[cLayerMax];
		for(int i=0; i<_openTime.Length; ++i){
			_openTime[i] = 0;
		}

		_closeTime = new float[cLayerMax];
		for(int i=0;i<_closeTime.Length; ++i){
			_closeTime[i] = 0;
		}

		_masterLayer = 0;

		_initialize = true;
	}

	void OnDestroy()
	{
	}
	
	/// <summary>
	/// Runs after every Awake, so the offset is added to the clone's position under its new parent.
	/// </summary>
	void Start()
	{
		if(_gui != null && _guiTable != null){
			for(int i=0; i<_gui.Length && i<_guiTable.Length; ++i){
				if(_gui[i] != null){
					var pos = _gui[i].GetPosition();
					_gui[i].SetPosition(pos + _guiTable[i].position);
				}
			}
		}
	}

	void Update()
	{
		if(_guiInfo == null) return;
		
		int i;
		bool allClose = true;
		
		// First pass: hides GUIs that are open or idle but should not be drawn, once their layer's
		// close timer reaches their delay.
		for(i=0; i<_guiInfo.Length; ++i){
			if(_gui[i] == null)continue;
			
			if(_guiInfo[i].draw == false){
				if(_gui[i].GetState() == eGuiState.open
				|| _gui[i].GetState() == eGuiState.idle
				){
					// The layer indexes the per-layer arrays, so each layer must be below
					// cLayerMax (10).
					if(_closeTime[_guiInfo[i].layer] >= _guiInfo[i].delay){
						_gui[i].Close();
					}
				}
			}
		}
		
		// allClose becomes false while any GUI is still in its close state.
		for(i=0; i<_gui.Length; ++i){
			if(_gui[i] == null)continue;
			
			if(_gui[i].GetState() == eGuiState.close){
				allClose = false;
				break;
			}
		}
		
		for(i=0; i<_guiInfo.Length; ++i){
			if(_gui[i] == null)continue;
			
			// Since && binds before ||, force alone opens the GUI, whatever its draw flag, state
			// or timer. Otherwise a GUI that should be drawn and is closing or not shown opens
			// once its layer's open timer reaches its delay. This also requires either that no GUI
			// is mid-close or that swap is set.
			if(_guiInfo[i].draw == true
			&& (_gui[i].GetState() == eGuiState.close || _gui[i].GetState() == eGuiState.non)
			&& ((_guiInfo[i].swap == true ||  allClose == true) && _openTime[_guiInfo[i].layer] >= _guiInfo[i].delay)
			|| _guiInfo[i].force == true
			){
				_guiInfo[i].force = false;
				_gui[i].Open(0);
			}
		}
		
		for(i=0; i<_gui.Length; ++i){
			if(_gui[i] == null)continue;
			
			_gui[i].SetLayerEnabled(_guiInfo[i].layer >= _masterLayer);
		}
		
		float dt = Ctime.GetUpdate();
		for(i=0; i<_closeTime.Length; ++i){
			if(_pause[i] == false){
				_closeTime[i] += dt;
			}
		}
		// Open timers advance only on frames when no GUI is closing, so open delays measure time
		// since the closes finished.
		if(allClose == true){
			for(i=0; i<_openTime.Length; ++i){
				if(_pause[i] == false){
					_openTime[i] += dt;
				}
			}
		}

		for(i=0; i<_guiInfo.Length; ++i){
			// A timeMax of 0 means no timed flip is pending.
			if(_gui[i] == null || _guiInfo[i].timeMax == 0.0f)continue;
			if(_pause[(int)_guiInfo[i].layer] == true)continue;
			
			_guiInfo[i].time += dt;
			if(_guiInfo[i].time >= _guiInfo[i].timeMax){
				// Flips the draw flag once, then disarms the timer.
				_guiInfo[i].draw = !_guiInfo[i].draw;
				_guiInfo[i].time = 0.0f;
				_guiInfo[i].timeMax = 0.0f;
			}
		}
	}

	/// <summary>
	/// Awake reads these arrays, so setting them after Awake does not clone or re-parent any GUI.
	/// </summary>
	public void SetWorldDir(sWorldDirInfo[] dirInfo)
	{
		_worldDirInfo = dirInfo;
	}
	public void SetFrontDirArray(GameObject[] dirObj){
		_frontDir = dirObj;
	}
	public void SetBackDirArray(GameObject[] dirObj){
		_backDir = dirObj;
	}
	public void SetGuiArray(CguiObject[] gui){
		_gui = gui;
	}
	public void SetStateTableArray(sStateTable[] stateTable){
		_stateTable = stateTable;
	}
	public void SetGuiTableArray(sGuiTable[] guiTable){
		_guiTable = guiTable;
	}

	public int GetStateTableCount(){
		if(_stateTable == null){
			return 0;
		}
		return _stateTable.Length;
	}

	/// <summary>
	/// Returns a default struct, with null arrays, for an out-of-range index.
	/// </summary>
	public sStateTable GetStateTableArray(int infoNo){
		if (infoNo < 0 || _stateTable == null || infoNo >= _stateTable.Length) {
				return new sStateTable();
		}
		return _stateTable[infoNo];
	}

	public sGuiTable GetGuiTableArray(int infoNo){
		if (infoNo < 0 || _guiTable == null || infoNo >= _guiTable.Length) {
				return new sGuiTable();
		}
		return _guiTable[infoNo];
	}
}
