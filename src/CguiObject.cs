/*
 * Runs a GUI element's open/idle/close life cycle and drives child elements cloned from templates.
 * Init picks up the controllers on the same GameObject and replaces each child template with an
 * instance, so later calls such as Open, SetPause or SetEventSystem reach the live children. Begin
 * links button state changes to the Wait, Select and Fix overrides. Run advances the state by
 * polling IsOpenEnd and IsCloseEnd, which subclasses override to wait for their animations.
 */
using UnityEngine;
using prironor.ui;

//==============================
// GUIオブジェクト基底クラス
//==============================
/// <summary>
/// Base of every GUI element; its position, scale and life cycle are those of Ctransform. The state goes non → open (Open) → idle (IsOpenEnd) →
/// close (Close) → non (IsCloseEnd). Open, Close, pause, speed, colour, event system and layer
/// enable are passed on to the child elements.
/// </summary>
public class CguiObject : Ctransform
{
	/// <summary>
	/// A child element. Init replaces gui with an instance of it under parent, at local z posZ,
	/// so one template may fill several slots.
	/// </summary>
	[System.Serializable]
	public struct sChild
	{
		public CguiObject	gui;
		public Transform	parent;
		public float		posZ;
	}

	/// <summary>
	/// Before Init each gui is a template, and CreateChild swaps it for its instance. Entries with
	/// a null gui are skipped by every loop here.
	/// </summary>
	[SerializeField] protected sChild[]		_childInfo = new sChild[0];
	[SerializeField] protected CguiMenuCtrl	_menuCtrl;
	[SerializeField] protected CbuttonCtrl	_buttonCtrl;
	[SerializeField] protected CfontCtrl	_fontCtrl;
	[SerializeField] protected Canimator	_animator;

	protected eGuiState			_guiState		= eGuiState.non;
	protected bool				_pause;
	protected float				_animSpeed		= 1.0f;
	protected bool				_layerEnabled	= true;
	protected CmtUIEventSystem	_eventSystem;

	private bool		_hideOnEnd;
	/// <summary>
	/// This stays -1 until the first Play, so IsPlaying with a number of 0 or more is false until
	/// then.
	/// </summary>
	private int			_playNo			= -1;
	private bool		_childCreated;

	//--------------------------------------------------
	// 状態

	public eGuiState GetState()
	{
		return _guiState;
	}

	public virtual void Open( float time = 0.0f )
	{
		// Activating first makes a hidden element visible again. Each child repeats this in its
		// own Open. The base class only forwards time to the children.
		Hide( false );
		_guiState = eGuiState.open;
		ForEachChild( c => c.Open( time ) );
	}

	public virtual void Close()
	{
		_guiState = eGuiState.close;
		CheckState();
	}

	/// <summary>
	/// Starts what the current state needs; closing closes the children. An element that isn't
	/// shown closes at once, as its Run doesn't run.
	/// </summary>
	protected virtual void CheckState()
	{
		if ( _guiState != eGuiState.close ) return;
		ForEachChild( c => c.Close() );
		// This path goes straight to non without Run, so _hideOnEnd is not applied, but the object
		// is already inactive.
		if ( !gameObject.activeInHierarchy ) _guiState = eGuiState.non;
	}

	protected virtual bool IsOpenEnd()
	{
		return true;
	}

	protected virtual bool IsCloseEnd()
	{
		return true;
	}

	// 終了時に非表示にする
	public void SetHideOnEnd( bool hide )
	{
		_hideOnEnd = hide;
	}

	public void Hide( bool hide )
	{
		gameObject.SetActive( !hide );
	}

	//--------------------------------------------------
	// ボタン (CbuttonCtrl の状態変化で呼ばれる)

	public virtual void Wait()
	{
	}

	public virtual void Select()
	{
	}

	public virtual void Fix()
	{
	}

	public virtual bool IsFixEnd()
	{
		return true;
	}

	//--------------------------------------------------
	// アニメ

	public void Play( int playNo = 0, float startTime = 0.0f )
	{
		// Here loop comes from IsLoop (false in the base class) and reverse is false. The base
		// overload passes only playNo to the animator.
		Play( playNo, IsLoop( playNo ), startTime, false );
	}

	public virtual void Play( int playNo, bool loop, float startTime = 0.0f, bool reverse = false )
	{
		_playNo = playNo;
		if ( _animator != null ) _animator.Play( playNo );
	}

	protected virtual bool IsLoop( int playNo )
	{
		return false;
	}

	public virtual void Stop()
	{
	}

	/// <summary>
	/// playNo -1 asks whether anything plays.
	/// </summary>
	public virtual bool IsPlaying( int playNo = -1 )
	{
		if ( _animator == null || !_animator.IsPlaying() ) return false;
		// Example: after Play(2), while the animator plays, IsPlaying() and IsPlaying(2) are true
		// and IsPlaying(1) is false.
		return ( playNo < 0 || playNo == _playNo );
	}

	public int GetPlayNo()
	{
		return _playNo;
	}

	public virtual void SetAnimSpeed( float speed )
	{
		_animSpeed = speed;
		if ( _animator != null ) _animator.SetAnimSpeed( speed );
		ForEachChild( c => c.SetAnimSpeed( speed ) );
	}

	public virtual void SetPause( bool pause )
	{
		_pause = pause;
		if ( _animator != null ) _animator.SetPause( pause );
		if ( _buttonCtrl != null ) _buttonCtrl.SetPause( pause );
		ForEachChild( c => c.SetPause( pause ) );
	}

	public virtual void SetMasterColor( Color color )
	{
		// The base class applies no colour to itself and only forwards it to the children.
		ForEachChild( c => c.SetMasterColor( color ) );
	}

	//--------------------------------------------------
	// 入力

	public virtual void SetEventSystem( CmtUIEventSystem eventSystem )
	{
		_eventSystem = eventSystem;
		if ( _buttonCtrl != null ) _buttonCtrl.SetEventSystem( eventSystem );
		ForEachChild( c => c.SetEventSystem( eventSystem ) );
	}

	// 上のレイヤーが開いている間は押せなくする
	public void SetLayerEnabled( bool enabled )
	{
		_layerEnabled = enabled;
		if ( _buttonCtrl != null ) _buttonCtrl.SetLayerEnable( enabled );
		ForEachChild( c => c.SetLayerEnabled( enabled ) );
	}

	public CguiMenuCtrl GetMenuCtrl()
	{
		return _menuCtrl;
	}

	public CbuttonCtrl GetButtonCtrl()
	{
		return _buttonCtrl;
	}

	//--------------------------------------------------
	// 子

	public sChild GetChildInfo( int idx )
	{
		return _childInfo[idx];
	}

	// Init より前に呼ぶと、Init がこの並びで子を作る
	protected void SetChildInfoArray( sChild[] childInfo )
	{
		_childInfo = childInfo;
	}

	protected void SetChildPosZ( int idx, float posZ )
	{
		_childInfo[idx].posZ = posZ;
		// Before Init only the stored value changes and CreateChild applies it later. After Init
		// the live instance moves at once.
		if ( _childCreated && _childInfo[idx].gui != null ) SetPosZ( _childInfo[idx].gui, posZ );
	}

	private void ForEachChild( System.Action<CguiObject> act )
	{
		for ( int i = 0; i < _childInfo.Length; i++ ) {
			if ( _childInfo[i].gui != null ) act( _childInfo[i].gui );
		}
	}

	private static void SetPosZ( CguiObject gui, float posZ )
	{
		Vector3 pos = gui.GetPosition();
		// The child keeps its x and y, and UpdateTransform pushes the new z out immediately.
		pos.z = posZ;
		gui.SetPosition( pos );
		gui.UpdateTransform();
	}

	private void CreateChild()
	{
		for ( int i = 0; i < _childInfo.Length; i++ ) {
			if ( _childInfo[i].gui == null ) continue;
			CguiObject gui = Instantiate( _childInfo[i].gui );
			// This copies the template name onto the clone in place of Unity's "(Clone)" suffix.
			gui.name = _childInfo[i].gui.name;
			// A null parent falls back to this object. Passing false keeps the template's local
			// position, rotation and scale.
			gui.transform.SetParent( _childInfo[i].parent != null ? _childInfo[i].parent : transform, false );
			SetPosZ( gui, _childInfo[i].posZ );
			// Because the template reference is overwritten, a second CreateChild call would clone
			// the instances.
			_childInfo[i].gui = gui;
		}
		_childCreated = true;
	}

	//--------------------------------------------------
	// 処理

	protected override void Init()
	{
		base.Init();
		// References set in the inspector take priority. GetComponent searches only this
		// GameObject.
		if ( _menuCtrl == null ) _menuCtrl = GetComponent<CguiMenuCtrl>();
		if ( _buttonCtrl == null ) _buttonCtrl = GetComponent<CbuttonCtrl>();
		if ( _fontCtrl == null ) _fontCtrl = GetComponent<CfontCtrl>();
		if ( _animator == null ) _animator = GetComponent<Canimator>();
		// This keeps the child loops from throwing on a null array.
		if ( _childInfo == null ) _childInfo = new sChild[0];
		CreateChild();
	}

	protected override void Begin()
	{
		// ボタンの状態変化でアニメを切り替える
		if ( _buttonCtrl != null ) {
			_buttonCtrl.SetStartAnim( eButtonState.wait, Wait );
			_buttonCtrl.SetStartAnim( eButtonState.select, Select );
			_buttonCtrl.SetStartAnim( eButtonState.fix, Fix );
			// Only the fix state gets an end check, so the button can wait for IsFixEnd before it
			// moves on.
			_buttonCtrl.SetIsEndAnim( eButtonState.fix, IsFixEnd );
		}
	}

	protected override void Run()
	{
		switch ( _guiState ) {
		case eGuiState.open:
			// The base IsOpenEnd returns true, so a plain element reaches idle on the first Run
			// after Open.
			if ( IsOpenEnd() ) _guiState = eGuiState.idle;
			break;
		case eGuiState.close:
			if ( IsCloseEnd() ) {
				_guiState = eGuiState.non;
				// Hiding happens only when Run finishes the close.
				if ( _hideOnEnd ) Hide( true );
			}
			break;
		}
	}
}
