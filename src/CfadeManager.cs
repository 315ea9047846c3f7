/*
 * Runs one screen fade at a time through the CstateManager on the same GameObject, reached through
 * a static Instance set in Awake. FadeOut picks GUI 0 or 1, sets its duration, draws it and places
 * it in depth by fade type. A later FadeIn sets the duration again and stops drawing that GUI.
 * _fade.guiNo of -1 means no fade GUI is held, and then the queries return false. Update drops the
 * held GUI once it is back in the non state after a fade-in.
 */
using UnityEngine;

public class CfadeManager : MonoBehaviour
{
	private struct sFade
	{
		public	int			guiNo;
		public	int			type;
		public	bool		fadein;
	}

	/// <summary>
	/// The last instance to run Awake is the one Instance returns; before any Awake it is null.
	/// </summary>
	private static	CfadeManager	_fadeMgr	= null;

	public static CfadeManager Instance
	{
		get { return _fadeMgr; }
	}

	private CstateManager		_stateMgr	= null;
	private sFade				_fade;
	private bool				_sideBlack;

	//--------------------------------------------------
	// パブリック.

	void Awake()
	{
		_fadeMgr = this;

		_stateMgr	= GetComponent<CstateManager>();

		_fade		= new sFade();
		_fade.guiNo	= -1;

		_sideBlack	= false;
	}

	void Update()
	{
		if ( _fade.guiNo != -1 )
		{
			if ( _fade.fadein )
			{
				CguiObject gui	= _stateMgr.GetGui( _fade.guiNo );
				if ( gui.GetState() == eGuiState.non )
				{
					//カーテンを閉じ切った後にfadeoutしていないので無効化.
					_fade.guiNo	= -1;
				}
			}
		}
	}

	public void FadeIn( float fadeTime = 0.25f )
	{
		// Without a prior FadeOut there is no GUI to fade in, so the call does nothing.
		if ( _fade.guiNo != -1 )
		{
			_fade.fadein = true;

			CfadeCtrl fadeCtrl	= _stateMgr.GetGui(_fade.guiNo) as CfadeCtrl;
			if ( fadeCtrl != null )
			{
				fadeCtrl.SetMaxTime( fadeTime );
			}

			//コントロールが前のレイヤーになるため再度描画して調整.
			_stateMgr.SetDraw( _fade.guiNo, false );
		}
	}

	public void FadeOut( int guiNo, int fadeType, float fadeTime = 0.25f )
	{
		//すでに利用していたら解除
		if ( ( _fade.guiNo != -1 ) && ( _fade.guiNo != guiNo ) )
		{
			_stateMgr.SetDraw( _fade.guiNo, false );
		}

		// Only GUI numbers 0 and 1 are accepted; any other number returns without changing _fade.
		if ( ( guiNo < 0 ) || ( guiNo >= 2 ) )
		{
			return;
		}

		_fade.fadein	= false;
		_fade.guiNo		= guiNo;
		_fade.type		= fadeType;

		CfadeCtrl fadeCtrl	= _stateMgr.GetGui(guiNo) as CfadeCtrl;
		if ( fadeCtrl != null )
		{
			fadeCtrl.SetMaxTime( fadeTime );
		}

		_stateMgr.SetDraw( guiNo, true );

		UpdateZPos();
	}

	public bool IsFadeIn()
	{
		bool ret	= false;
		if ( _fade.guiNo != -1 )
		{
			CguiObject gui	= _stateMgr.GetGui( _fade.guiNo );
			// A held GUI in the close state counts as fading in, and one in the open state counts
			// as fading out.
			ret = ( gui.GetState() == eGuiState.close );
		}
		return ret;
	}

	public bool IsFadeOut()
	{
		bool ret	= false;
		if ( _fade.guiNo != -1 )
		{
			CguiObject gui	= _stateMgr.GetGui( _fade.guiNo );
			ret = ( gui.GetState() == eGuiState.open );
		}
		return ret;
	}

	public short GetMaxLayer()
	{
		return _stateMgr.GetMaxLayer();
	}

	public void SetSideBlack( bool enable )
	{
		// The GUI is placed again at once so its depth follows the new side-black setting.
		_sideBlack	= enable;
		UpdateZPos();
	}

	void UpdateZPos()
	{
		if ( _fade.guiNo == -1 )
		{
			return;
		}

		CguiObject gui	= _stateMgr.GetGui( _fade.guiNo );
		Vector3 pos		= Vector3.zero;
		// Type 0 puts the GUI at z -955, or at -2955 when side black is on. Type 1 puts it at
		// -490, and any other type leaves it at the origin.
		switch ( _fade.type )
		{
		case 0:
			//hud以下、top以上
			pos		= new Vector3( 0, 0, -955 );
			if ( _sideBlack )
			{
				pos.z -= 2000.0f;
			}
			break;
		case 1:
			//hud以下、bg以上
			pos		= new Vector3( 0, 0, -490 );
			break;
		}
		gui.SetPosition( pos );
	}
}
