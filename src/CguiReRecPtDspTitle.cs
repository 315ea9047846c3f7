/// <summary>
/// Draws the result title from three parts. There is a backing sprite chosen by success, three text
/// fields (gate number, ikesu name, stage name), and title layers switched by scene state.
/// SetStageInfo stores the texts and applies them through FontSetting, which Begin also calls after
/// styling the fonts. SetSceneState calls UpdateTitle only when the state actually changes. Init
/// sets the state to non, so the first real state always counts, and Open refreshes the title
/// again. Run reopens a sparkle child every c_kiraSec seconds.
/// </summary>
public class CguiReRecPtDspTitle: CguiAe
{
	//子供アクセス用
	private enum eChild
	{
		kira = 0,
		num,
	}
	//レイヤー用
	private enum eLayerIdx
	{
		/// <summary>
		/// Several names share values. success and beginTitle are layer 0, and endTitle, titleNum
		/// and sitaji are all 3. So the title loops cover layers 0 to 2, and the backing sprite
		/// sits on layer 3.
		/// </summary>
		beginTitle = 0,
		success = 0,
		mission = 1,
		reward = 2,
		endTitle = 3,
		titleNum = 3,
		
		sitaji = 3,
		num,
	}
	//スプライト用
	private enum eSprite
	{
		success = 0,
		failure,
		num,
	}
	//フォント用
	private enum eFontIdx
	{
		ikesuNo = 0,
		gateNo,
		stageName,
		num,
	}
	//シーンの状態
	public enum eSceneState
	{
		non = -1,

		record = 0,
		reward,
		mission,
		chara,
	}
	/// <summary>
	/// Seconds between sparkle openings in Run.
	/// </summary>
	private const float c_kiraSec = 5.0f;

	private eSceneState	_state;
	private int				_gateNo;
	private string			_stageName;
	private string			_ikesuNoName;
	private float			_timer;		//キラキラを表示する時間

	public CguiReRecPtDspTitle()
	{
	}
	//シーンの状態を変更する
	public void SetSceneState( eSceneState state )
	{
		if ( _state != state )
		{
			_state = state;
			UpdateTitle();
		}
	}
	
	public void SetStageInfo( int ikesuNo, int gateNo, string name,string ikesuNoName , bool success )
	{
		_gateNo = gateNo;
		_stageName = name;
		_ikesuNoName = ikesuNoName;
		
		// The success sprite is the default, and the failure sprite replaces it when success is
		// false. The chosen sprite goes on the backing layer.
		UnityEngine.Sprite setSprite = _changeSprite[(int)eSprite.success];
		if(!success)
		{
			setSprite = _changeSprite[(int)eSprite.failure];
		}
		
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayerIdx.sitaji), setSprite );
		FontSetting();
	}
	
	//ステートをもとにタイトルを更新する
	private void UpdateTitle()
	{
		//ステートによって表示レイヤーを切り替える
		int keepLayer = -1;
		// Record and any other unlisted state leave keepLayer at -1. Reward keeps layer 2, mission
		// keeps layer 1, and chara keeps layer 0 through the success alias.
		switch ( _state )
		{
		case eSceneState.record:		break;
		case eSceneState.reward:		keepLayer = (int)eLayerIdx.reward;		break;
		case eSceneState.mission:		keepLayer = (int)eLayerIdx.mission;	break;
		case eSceneState.chara:		keepLayer = (int)eLayerIdx.success;	break;
		default:						break;
		}


		// Font objects 0 to 2 are shown only when no layer is kept, which is the record state. For
		// reward, mission and chara they are hidden.
		for ( int i = 0; i < (int)eLayerIdx.titleNum; i++ )
		{
			bool visible = ( keepLayer == -1 ) ? true : false;
			CfontObject fontObject = _fontCtrl.GetFontObject( i );
			if ( fontObject != null ) {fontObject.Hide( !visible ); };
		}
		//見えるレイヤを決まっているレイヤー（ステートによって決まる）以外非表示にする
		for ( int i = 0; i < (int)eLayerIdx.titleNum; i++ )
		{
			int layerId = i;

			bool visible = false;
			if ( layerId == keepLayer )
			{
				visible = true;
			}
			// With keepLayer at -1 every title layer is turned off; otherwise only the kept layer
			// stays active. For example, mission activates layer 1 and turns off layers 0 and 2.
			_ae.SetLayerActive( ConvLayerIdx(layerId), visible );
		}

		// Resetting the timer makes the next sparkle come c_kiraSec after any state change.
		_timer = 0.0f;
	}

	private void FontSetting()
	{
		CfontObject font_obj = _fontCtrl.GetFontObject( (int)eFontIdx.gateNo );
		// The gate number follows a master text prefix and is padded to two digits, so 7 shows as
		// 07.
		if ( font_obj != null ) {	font_obj.SetText( Cserver.GetMasterTextText(365) + _gateNo.ToString( "D2" ) ); };

		font_obj = _fontCtrl.GetFontObject( (int)eFontIdx.ikesuNo );
		if ( font_obj != null ) {	font_obj.SetText( _ikesuNoName ); };
		font_obj = _fontCtrl.GetFontObject( (int)eFontIdx.stageName );
		if ( font_obj != null ) {	font_obj.SetText( _stageName ); };

	}


	//開始
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		UpdateTitle();
	}
	//初期化	
	//ステート処理
	protected override void Init()
	{
		base.Init();
		_state = eSceneState.non;
	}
	//開始
	protected override void Begin()
	{
		base.Begin();
		//フォントのカラー色をつける
		//outline色
		UnityEngine.Color	outlineColor = new UnityEngine.Color( 0.52156862745098f, 0.403921568627451f, 0.0f ,1.0f );
		// Begin styles all three font objects without null checks, so they must exist. The stage
		// name keeps its default anchor.
		CfontObject font_obj = _fontCtrl.GetFontObject( (int)eFontIdx.gateNo );
		font_obj.SetAnchor(eFontAnchor.ml);
		font_obj.SetFontSize(24);
		font_obj.SetOutline(true);
		font_obj.SetOutlineColor(outlineColor);
		
		font_obj = _fontCtrl.GetFontObject( (int)eFontIdx.ikesuNo );
		font_obj.SetAnchor(eFontAnchor.ml);
		font_obj.SetFontSize(24);
		font_obj.SetOutline(true);
		font_obj.SetOutlineColor(outlineColor);
		
		font_obj = _fontCtrl.GetFontObject( (int)eFontIdx.stageName );
		
		font_obj.SetFontSize(24);
		font_obj.SetOutline(true);
		font_obj.SetOutlineColor(outlineColor);
		
		
		FontSetting();
	}
	//毎フレーム更新
	//キラキラを表示するタイミング
	protected	override	void Run()
	{
		base.Run();
		// Elapsed time scaled by animation speed; it is zero while paused.
		float framePerSec = Ctime.GetUpdate() * _animSpeed;
		if (_pause == true)
		{
			framePerSec = 0.0f;
		}
		// The check runs before adding time, and subtracting rather than zeroing keeps the
		// leftover. For example, 5.02 becomes 0.02.
		if ( _timer > c_kiraSec )
		{
			_timer -= c_kiraSec;
			_childInfo[ (int)eChild.kira ].gui.Open();
		}

		_timer += framePerSec;
	}
}
