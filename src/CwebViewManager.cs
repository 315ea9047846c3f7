/*
 * Shows a web page chosen by a URL id from server master data: type 0 opens in the external
 * browser, other types open in an embedded WebViewObject framed by the viewer GUI. Open resolves
 * the URL, appends a cache-busting query and enters the start state. Run then polls the GUI's
 * pushed button and the Escape key, and calls Close once either yields a button id. Close blanks
 * and hides the view and enters the close state, where the next Run starts any flow chosen by a
 * link and then ends. Page messages arrive through CollBack, which parses "jump=" links.
 */
using UnityEngine;


public class CwebViewManager : CcoverBase {
	private enum eType{
		outward = 0,
		webview,
		end,
	}

	private enum eState{
		non = -1,
		start = 0,
		close,
		end,
	}

	private enum eManagerState{
		non = -1,
		idle = 0,
		end,
	}

	private enum eStateType{
		main = 0,
	}

	private enum eGui{
		viewer = 0,
		num,
	}

	private enum eInput{
		input = 0,
		scroll,
	}

	/// <summary>
	/// Margins in pixels for a 1920-pixel-tall design; SetMargins scales them to the current base
	/// height.
	/// </summary>
	private const float cTOP_SPACE		=  65f;
	private const float cUNDER_SPACE	= 220f;

	private CwebViewManager	_webView;
	private WebViewObject	_webViewObject;
	private bool			_open;
	private string			_url;
	private int				_type;
	private eState			_state;
	private float			_time;
	private bool			_pause;
	private int[]			_values;
	private bool			_close;
	private bool			_relativeFlag;
	private long			_urlId;
	private eFlowList		_flow;
	private CguiWebView		_gui;
	private int				_pushId;

	public	int[] values{
		get{ return _values; }
	}

	public	int pushId{
		get{ return _pushId; }
	}

	// Inheritance methods.
	//===========================================
	protected override void Init(){
		_state		= eState.non;
		_time		= 0.0f;
		_pause		= false;

		_webView			= this.gameObject.GetComponent<CwebViewManager>();
		// The web view sits on its own child object, so it moves and is destroyed with this
		// manager.
		_webViewObject		= new GameObject("webview").AddComponent<WebViewObject>();
		_webViewObject.transform.SetParent(base.gameObject.transform);
	}

	protected override void Term(){
	}

	protected override void Begin(){
		Setting();
	}

	protected override void Run(){
		float	dt;
		
		dt = Ctime.GetUpdate();
		
		if(_pause){
			// Pausing only freezes _time; input and state changes are still processed.
			dt = 0.0f;
		}

		switch(_state){
		case eState.start:
			if(_open){
				CguiAe	guiBase = _stateMgr[0].GetGui((int)eGui.viewer) as CguiAe;
				CmenuCtrl menuCtrl = guiBase.GetMenuCtrl();
				_pushId = menuCtrl.GetPushBtn();
				if(_pushId == -1){
					// With no button pressed, Escape maps the page type to a button id: type 1
					// gives 0, type 2 gives 1, any other nonzero type gives 0, and type 0 gives
					// none.
					if(Input.GetKeyDown(KeyCode.Escape)){
						switch(_type){
						case 0:
							break;
						case 1:
							_pushId = 0;
							break;
						case 2:
							_pushId = 1;
							break;
						default:
							_pushId = 0;
							break;	
						}
					}
				}
				if(_pushId != -1){
					Close();
				}
			}
			break;
		case eState.close:
			// This hands control to the flow a jump link selected, if one was set, before the
			// manager goes idle.
			if(0 != _flow){
				EndProc(_flow, 0.0f, 0.250f, true);
			}
			SetState(eState.end);
			break;
		case eState.end:
			break;
		}
		_time += dt;
	}

	protected override void CalcGui(){}


	// Public methods.
	//===========================================
	public override void Open(){
		SetState(eState.start);

		string url;
		// If no master record exists, only the state and _pushId change and nothing is shown.
		elrinex.entity.UrlMasterData urlMaster = Cserver.GetMasterURL(_urlId);
		_pushId = -1;
		if(urlMaster != null){
			url = urlMaster.path;
			if(urlMaster.relativeFlag){
				url = LorvariaHttp.GetRelativeBaseUrl(urlMaster.relativeType) + url;
			}

			System.DateTime now = System.DateTime.Now;
			// Appends year, month, day, hour, minute and second as unpadded numbers, so the query
			// changes each second and the page is fetched again.
			url = url + "?nocache&" + now.Year + now.Month + now.Day + now.Hour + now.Minute + now.Second;
			_type = urlMaster.type;
			if(0 != _type){
				_gui.SetType(_type);
				_flow = eFlowList.non;
				// The viewer GUI is shown only when not already open, so Maping can load a new
				// page in place.
				if(false == _open){
					_stateMgr[0].SetState(0, false);
				}
				_webViewObject.LoadURL(url);
				_webViewObject.SetVisibility(true);
				_open = true;
			} else {
				Application.OpenURL(url);
			}
		}
	}

	public override void Close(){
		SetState(eState.close);

		_open = false;
		_stateMgr[0].SetState(1, false);

		// Loading a blank page replaces the current one, so it does not stay loaded while hidden.
		_webViewObject.LoadURL("about:blank");
		_webViewObject.SetVisibility(false);
	}

	public override bool IsEnd(){
		// The viewer GUI's draw state, not _state, decides when the manager is finished.
		return false == _stateMgr[0].IsDraw(0);
	}

	public override void SetGuiInput( prironor.ui.CmtUIEventSystem input ){
		_stateMgr[0].SetGuiInput( (int)eGui.viewer, input );
	}

	public static CwebViewManager Initialize(string path){
		return null;
	}

	public void SetUrl(string url, int type = 1, bool relativeFlag = true){
	}

	public void SetUrlId(long urlId){
		_urlId = urlId;
	}

	public bool IsOpen(){
		return _open;
	}


	// Private methods.
	//===========================================
	private void CollBack(string msg){
		// _close starts true, so any message closes the view; Maping clears it only when it
		// reopens the view on a new http URL.
		_close = true;
		if(false == string.IsNullOrEmpty(msg)){
			Maping(msg);
		}

		if(_close){
			Close();
		}
	}

	private void Maping(string str){
		string uri		= str;
		string nomapID	= "jump=";

		if(string.IsNullOrEmpty(str)){
			return;
		}

		// A message with "jump=" and "http" reopens this view on that URL. A "jump=" message
		// without http is read as "jump=<flow name>&n1&n2...". A plain http link goes to the
		// external browser, and anything else only fills _values.
		if(0 <= uri.IndexOf(nomapID)){
			if(0 <= uri.IndexOf("http")){
				_webViewObject.SetVisibility(false);
				SetUrl(uri.Replace(nomapID, string.Empty).ToString());
				Open();
				_close = false;
			} else {
				string[] values;
				Cstring.SplitCodeSetting(out values, uri, "&");

				// Compares the first 58 eFlowList names against the first field; naming the
				// current flow leaves _flow unchanged.
				for(int i=0; i<58; ++i){
					eFlowList enFlow = (eFlowList)i;
					if(string.Equals( nomapID + enFlow.ToString(), values[0] )){
						if(_nowFlow != enFlow){
							_flow = enFlow;
						}
						break;
					}
				}
				if(values.Length > 1){
					_values = new int[values.Length-1];

					for(int i=1; i<values.Length; ++i){
						// A field that fails to parse is stored as 0, because TryParse writes 0 on
						// failure; "jump=gacha&12&x" gives _values {12, 0}.
						if(int.TryParse(values[i], out _values[i-1])){
							continue;
						}
					}
					SetVal(_flow);
				}
			}
		} else if(0 <= uri.IndexOf("http")){
			Application.OpenURL(str);
		} else {
			string[] values;
			Cstring.SplitCodeSetting(out values, uri, "&");

			if(values.Length > 1){
				_values = new int[values.Length-1];

				for(int i=1; i<values.Length; ++i){
					if(int.TryParse(values[i], out _values[i-1])){
						continue;
					}
				}
			}
		}
	}

	public void SetVal(eFlowList flow){
		switch(flow){
		case eFlowList.gacha:
			if(null != _values && 0 < _values.Length){
				Cgacha.SetGachaId(_values[0]);
			}
			break;
		}
	}

	public void SetMargins(){
		// With a base height of 960, for example, the margins become 32 and 110 pixels (32.5
		// truncated, and 110).
		float	topMargin		= cTOP_SPACE*(CmenuStatus.BaseHeight/1920.0f);
		float	underMargin		= cUNDER_SPACE*(CmenuStatus.BaseHeight/1920.0f);
		if((null != _webViewObject) && (_webViewObject is WebViewObject)){
			_webViewObject.SetMargins(0, (int)topMargin, 0, (int)underMargin);
		}
	}

	private void SetState(eState state){
		_state	= state;
		_time	= 0.0f;
	}

	private void Setting(){
		_open	= false;
		_flow	= eFlowList.non;
		_gui	= _stateMgr[0].GetGui((int)eGui.viewer) as CguiWebView;
		// Passes CollBack as the web view's string callback, so page messages reach Maping.
		_webViewObject.Init(CollBack, false, string.Empty, null, null, false);
		SetMargins();
		// The manager starts in the end state, so Run does nothing until Open is called.
		SetState(eState.end);
	}
}
