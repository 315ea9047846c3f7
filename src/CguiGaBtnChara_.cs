/*
 * Drives a character button: face and damage sprites, element and extension icons, a player-number
 * badge, an MP number and an energy gauge. Two looping effects show only while their gauge is
 * full. The setters store each rate and its draw flag. SetVectorAnimPos and SetBunAnimPos then
 * show or hide the effects from those stored values, and Open hides whatever the stored state does
 * not allow. Run times the damage face and turns it back to normal after about half a second of
 * scaled, unpaused time.
 */
using UnityEngine;
using prironor.ae;

public class CguiGaBtnChara_ : CguiAe
{
	public enum eLayer
	{
		face = 0,
		damage,
		element,	// 属性
		god,		// 拡張
		popupDummy,	// Popup 用一時表示レイヤー
		multiDummy,	// Multi 用一時表示レイヤー
		playerNum,
		num,
	};

	private enum eChild
	{
		vector = 0,
		gaugeBun,
		charBun,
		sp_num,
		num,
	};

	public enum eTex
	{
		leader = 0,
		friend = 1,

		p_begin = 2,
		p1 = 2,
		p2 = 3,
		p3 = 4,
		p4 = 5,
	};

	private const float c_gaSubOfs = 75f;

	//--------------------------------------------------------------------

	private int		_charaID;
	/// <summary>
	/// Seconds of scaled time the damage face has been shown; Run advances it while _isDamage is
	/// set.
	/// </summary>
	private float	_damageTime;
	private	bool	_friend;
	/// <summary>
	/// Last rate given to SetMpRate, stored before clamping, so 1.3 still counts as full. Init sets
	/// it to -1 so the first real call is never skipped.
	/// </summary>
	private float	_gaRate;
	/// <summary>
	/// Last rate given to SetEnergyRate, stored before clamping. Init sets it to -1 as well.
	/// </summary>
	private float	_bunRate;
	private bool	_isDamage;
	private bool	_drawBun;
	private bool	_drawVector;

	public int CharaID
	{
		get{ return _charaID; }
	}

	public bool IsDown()
	{
		return _buttonCtrl.ChangeButtonState( eButtonState.fix );
	}

	public bool IsFlick()
	{
		return _buttonCtrl.ChangeButtonState( eButtonState.flick );
	}

	public CmtAELayer GetTalkLayer()
	{
		return _ae.GetLayer( ConvLayerIdx( (int)eLayer.popupDummy ) );
	}

	//--------------------------------------------------------------------

	/**
	 * @brief スプライトをセット(God 用)
	 */
	public void SetSpriteGod( Sprite sp )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.god), sp );
	}

	/**
	 * @brief スプライトをセット
	 */
	public void SetSpriteChara( Sprite face, Sprite damage )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.face), face );
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.damage), damage );
	}

	/**
	 * @brief 協力者か
	 */
	public void SetFriend( bool friend, eTex tex )
	{
	}

	/**
	 * @brief 属性の設定
	 */
	public void SetElement( int element )
	{
	}

	/**
	 * @brief 属性の設定
	 */
	public void SetElement( Sprite sp )
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.element), sp );
	}

	public void SetCan( int can )
	{
		// 表示してません
	}

	/// <summary>
	/// A damage face shows the damage layer and starts the Run timer. Any other face hides the
	/// layer, but it does not clear _isDamage.
	/// </summary>
	public void SetFace( eFace face )
	{
		bool dispDamage = false;

		switch ( face )
		{
		case eFace.normal:
			break;
		case eFace.damage:
			dispDamage = true;
			_isDamage = true;
			break;
		default:
			break;
		}

		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.damage), dispDamage );
	}
	
	// -1～0～1
	public void SetMpRate( float rate, int val, bool draw )
	{
		// The draw flag is stored before the equality check, so a call with an unchanged rate
		// still updates whether the effect may play.
		_drawVector = draw;
		if ( rate == _gaRate ) {
			return;
		}
		_gaRate = rate;

		if ( rate >= 1f ) {
			rate = 1f;
		} else {
		}

		float width = 0f;
		Vector3 pos = Vector3.zero;
		width = c_gaSubOfs;
		width = width * rate - width;
		pos.x = width;
		// The number child shows val only when the rate changed, because an unchanged rate returns
		// early above.
		CguiNumberBase num = _childInfo[(int)eChild.sp_num].gui as CguiNumberBase;
		num.SetValue( val, 0f );
	}

	public void SetEnergyRate( float rate, bool draw )
	{
		_drawBun = draw;
		if ( _bunRate == rate ) {
			return;
		}
		_bunRate = rate;

		// The rate is clamped to 0..1 and becomes the y scale of the gauge child's first layer.
		// For example, 0.25 draws a quarter-height bar and 1.7 a full one.
		if ( rate >= 1f ) {
			rate = 1f;
		} else {
		}
		Vector3 scale = Vector3.one;
		CguiAe ae = _childInfo[(int)eChild.gaugeBun].gui as CguiAe;
		if ( rate < 0f ) {
			rate = 0f;
		}
		scale.y *= rate;
		ae.GetAe().SetLayerScale( ae.GetLayerIdx(0), scale );
	}

	public void SetPlayerNum( int num )
	{
		// Valid values are 0 to 3. They select _changeSprite[2 + num], the same indices as eTex.p1
		// to eTex.p4 (2 to 5). Any other value hides the badge.
		if ( num < 0 || num > 3 ) {
			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.playerNum), false );
			return;
		}

		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.playerNum), true );

		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.playerNum), _changeSprite[2 + num] );
	}

	public void SetVectorAnimPos( float time )
	{
		// The effect plays only when the stored MP rate is at least 1 and drawing was allowed. The
		// time argument is passed on to Play.
		if ( _gaRate >= 1f ) {
			if ( !_drawVector ) {
				_childInfo[(int)eChild.vector].gui.Hide( true );
			} else {
				_childInfo[(int)eChild.vector].gui.Hide( false );
				_childInfo[(int)eChild.vector].gui.Play( 0, true, time, false );
			}
		} else {
			_childInfo[(int)eChild.vector].gui.Hide( true );
		}
	}

	public void SetBunAnimPos( float time )
	{
		// Same rule as SetVectorAnimPos, applied to the first child of the charBun child and using
		// the energy rate.
		if ( _bunRate >= 1f ) {
			if ( !_drawBun ) {
				_childInfo[(int)eChild.charBun].gui.GetChildInfo(0).gui.Hide( true );
			} else {
				_childInfo[(int)eChild.charBun].gui.GetChildInfo(0).gui.Hide( false );
				_childInfo[(int)eChild.charBun].gui.GetChildInfo(0).gui.Play( 0, true, time, false );
			}
		} else {
			_childInfo[(int)eChild.charBun].gui.GetChildInfo(0).gui.Hide( true );
		}
	}

	public float GetVecAnimPos()
	{
		CguiAe vectorAe = _childInfo[(int)eChild.vector].gui as CguiAe;
		return vectorAe.GetAe().PlaybackPos;
	}

	public bool IsVecAnim()
	{
		return _childInfo[(int)eChild.vector].gui.gameObject.activeInHierarchy && _childInfo[(int)eChild.vector].gui.IsPlaying(-1);
	}

	public float GetBunAnimPos()
	{
		CguiAe charAe = _childInfo[(int)eChild.charBun].gui as CguiAe;
		CguiAe plsEff = charAe.GetChildInfo(0).gui as CguiAe;
		return plsEff.GetAe().PlaybackPos;
	}
	
	public bool IsBunAnim()
	{
		CguiAe plsEff = _childInfo[(int)eChild.charBun].gui.GetChildInfo(0).gui as CguiAe;
		return _childInfo[(int)eChild.charBun].gui.gameObject.activeInHierarchy && plsEff.GetAe().Visible;
	}

	/**
	 * @brief マテリアルをセットします
	 */
	public void SetMaterial( Material[] mat )
	{

		// Layers whose object name contains "mas" are skipped. A layer whose material is an
		// instance of mat[2] (Unity adds " (Instance)" to the name) gets mat[1]; every other layer
		// gets mat[0]. The array needs at least three entries.
		for ( int i = 0; i < _ae.GetLayerCount(); ++i ) {
			var layer = _ae.GetLayer(i);
			var spriteRenderer = layer.GetObject().GetComponent<SpriteRenderer>();
			string objectName = layer.GetObject().name;
			if ( objectName.IndexOf( "mas" ) >= 0 ) {
				continue;
			}

			if ( spriteRenderer != null ) {
				if ( spriteRenderer.material.name == mat[2].name + " (Instance)" ) {
					spriteRenderer.material = mat[1];
				} else {
					spriteRenderer.material = mat[0];
				}
			}
		}
	}


	//*******************************************************************
	//
	//	以下オーバーライドメソッド
	//
	//-------------------------------------------------------------------

	private void UpdateActive(){
		// Runs after base.Open so an opened button never shows an effect or damage face that its
		// stored state does not allow.
		if ( _bunRate < 1f ) {
			_childInfo[(int)eChild.charBun].gui.GetChildInfo(0).gui.Hide( true );
		}
		if ( _gaRate < 1f ) {
			_childInfo[(int)eChild.vector].gui.Hide( true );
		}
		if ( !_isDamage ) {
			_ae.SetLayerActive( ConvLayerIdx((int)eLayer.damage), false );
		}
	}

	public override void Open( float time )
	{
		base.Open( time );

		UpdateActive();
	}

	protected override void Init()
	{
		base.Init();

		_isDamage = false;
		_charaID = -1;
		_gaRate = -1f;
		_bunRate = -1f;

		// The player-number badge starts hidden until SetPlayerNum is given 0 to 3.
		_ae.SetLayerActive( ConvLayerIdx((int)eLayer.playerNum), false );
	}

	protected override void Begin()
	{
		base.Begin();

		CguiNumberBase num = _childInfo[(int)eChild.sp_num].gui as CguiNumberBase;
		num.InitSetNumberOfs( 28 );
		num.InitSetAnchor( CguiNumberBase.eAnchor.left );

		// The popup and multi dummy layers are given z values of -30 and -10.
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.popupDummy ), new Vector3( 0f, 0f, -30f ) );
		_ae.SetLayerPosition( ConvLayerIdx( (int)eLayer.multiDummy ), new Vector3( 0f, 0f, -10f ) );
	}

	protected override void Run()
	{
		base.Run();

		float time = Ctime.GetUpdate() * _animSpeed;

		if ( _pause ) {
			time = 0f;
		}

		// ダメージ処理
		if ( _isDamage ) {
			// The timer grows by the scaled frame time and stays at 0 while paused. The check
			// comes before the add, so the face resets on the first frame after 0.5 is passed.
			if ( _damageTime > 0.5f ) {
				_isDamage = false;
				_damageTime = 0f;
				SetFace( eFace.normal );
			} else {
				_damageTime += time;
			}
		}
	}
}
