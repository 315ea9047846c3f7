using UnityEngine;
using prironor.ae;

//==============================
// AEコンポジションで動くGUIクラス
//==============================
/// <summary>
/// A GUI element drawn by an AE composition (_ae). Open plays the animation at the open index
/// and the element is idle once it has played out; Close plays the one at the close index (-1:
/// none, the element closes at once and keeps showing). As a button it plays the button's wait,
/// select and fix animations (eState) while idle.
/// </summary>
public class CguiAe : CguiObject
{
	/// <summary>
	/// Animation and layer numbers that subclasses name: a button's wait (non), select (sp) and
	/// fix animations or state layers in the order of eButtonState, and an intro/wait pair in the
	/// order of an open animation followed by its loop.
	/// </summary>
	public enum eState
	{
		non		= 0,
		sp		= 1,
		fix		= 2,
		intro	= 0,
		wait	= 1,
	}

	/// <summary>
	/// Per animation: whether Play(playNo, startTime) loops it.
	/// </summary>
	[System.Serializable]
	public struct sAnimInfo
	{
		public bool		loop;
	}

	// GUI units per authored pixel (the GUI is laid out 1:1)
	protected const float	KcountNsPerPixelX	= 1.0f;
	protected const float	KcountNsPerPixelY	= 1.0f;

	[SerializeField] protected CmtAEController	_ae;
	[SerializeField] protected int[]			_layerIdx		= new int[0];
	[SerializeField] protected Sprite[]			_changeSprite	= new Sprite[0];
	[SerializeField] protected sAnimInfo[]		_animInfo		= new sAnimInfo[0];
	[SerializeField] private int				_openIndex		= 0;
	[SerializeField] private int				_closeIndex		= -1;

	//--------------------------------------------------

	public CmtAEController GetAe()
	{
		return _ae;
	}

	// 論理レイヤー番号 → AEレイヤー番号 (表にない番号はそのまま)
	protected int ConvLayerIdx( int idx )
	{
		if ( idx >= 0 && idx < _layerIdx.Length ) return _layerIdx[idx];
		return idx;
	}

	public int GetLayerIdx( int idx )
	{
		return ConvLayerIdx( idx );
	}

	public int GetOpenIndex()
	{
		return _openIndex;
	}

	// Open より前に呼ぶ
	public void SetOpenIndex( int idx )
	{
		_openIndex = idx;
	}

	public int GetCloseIndex()
	{
		return _closeIndex;
	}

	//--------------------------------------------------
	// 状態

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		if ( _ae != null ) _ae.SetVisible( true );
		if ( _openIndex >= 0 ) Play( _openIndex, false, time, false );
	}

	protected override void CheckState()
	{
		base.CheckState();
		if ( _guiState == eGuiState.close && _closeIndex >= 0 ) {
			Play( _closeIndex, false, 0.0f, false );
		}
	}

	protected override bool IsOpenEnd()
	{
		return !IsPlaying( _openIndex );
	}

	protected override bool IsCloseEnd()
	{
		return ( _closeIndex < 0 || !IsPlaying( _closeIndex ) );
	}

	//--------------------------------------------------
	// ボタン

	public override void Wait()
	{
		if ( _guiState == eGuiState.idle ) Play( (int)eState.non, true, 0.0f, false );
	}

	public override void Select()
	{
		if ( _guiState == eGuiState.idle ) Play( (int)eState.sp, false, 0.0f, false );
	}

	public override void Fix()
	{
		if ( _guiState == eGuiState.idle ) Play( (int)eState.fix, false, 0.0f, false );
	}

	public override bool IsFixEnd()
	{
		return !IsPlaying( (int)eState.fix );
	}

	// 押せなくする
	public void SetDisable( bool disable )
	{
		if ( _buttonCtrl != null ) _buttonCtrl.SetBtnEnable( !disable );
	}

	//--------------------------------------------------
	// アニメ

	public override void Play( int playNo, bool loop, float startTime = 0.0f, bool reverse = false )
	{
		// Numbers the composition doesn't have are not played.
		if ( _ae == null || playNo < 0 || playNo >= _ae.GetAnimCount() ) return;
		base.Play( playNo, loop, startTime, reverse );
		_ae.Play( playNo, loop, startTime, _animSpeed, reverse );
	}

	protected override bool IsLoop( int playNo )
	{
		return ( playNo >= 0 && playNo < _animInfo.Length && _animInfo[playNo].loop );
	}

	public override void Stop()
	{
		if ( _ae != null ) _ae.Stop();
	}

	public override bool IsPlaying( int playNo = -1 )
	{
		if ( _ae == null || !_ae.IsPlaying() ) return false;
		return ( playNo < 0 || playNo == GetPlayNo() );
	}

	public override void SetAnimSpeed( float speed )
	{
		base.SetAnimSpeed( speed );
		if ( _ae != null ) _ae.SetTimeScale( speed );
	}

	public override void SetPause( bool pause )
	{
		base.SetPause( pause );
		if ( _ae != null ) _ae.Pause( pause );
	}

	public override void SetMasterColor( Color color )
	{
		if ( _ae != null ) _ae.SetMasterColor( color );
		base.SetMasterColor( color );
	}

	public void SetAlpha( float alpha )
	{
		Color color = ( _ae != null ) ? _ae.GetMasterColor() : Color.white;
		color.a = alpha;
		SetMasterColor( color );
	}

	// メニューSE
	protected void PlaySound( int seNo )
	{
		CsoundManagerCri.Instance.Play( seNo, false, 0.0f, (int)eSoundLayer.menuSe );
	}

	//--------------------------------------------------

	protected override void Init()
	{
		if ( _ae == null ) _ae = GetComponent<CmtAEController>();
		base.Init();
	}
}
