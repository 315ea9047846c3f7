/*
 * CguiGaCutin draws one cut-in: background, character with an optional damage overlay, and a popup
 * whose text uses a chosen variant. CguiGaCutinAll passes text, character and type to every
 * CguiGaCutin child. Its SetType draws one random variant that all children share, and Open plays
 * that variant's animation on each child.
 */
using UnityEngine;

public class CguiGaCutin : CguiAe
{
	private enum eChild
	{
		popup = 0,
		chara,
		bg,
	};

	private enum eCharaLayer
	{
		chara = 0,
		damage,
	};

	private bool	_damage;
	/// <summary>
	/// Variant index passed to the popup and chosen by the owner. Init sets it to -1 so Begin can
	/// tell that SetType was never called.
	/// </summary>
	private int		_rand;

	//-------------------------------------------------------------------

	/**
	 * @brief 文字列の設定
	 */
	public void SetText( string str )
	{
		CguiGaPopup popup = _childInfo[(int)eChild.popup].gui as CguiGaPopup;
		popup.SetText( str, _rand );
	}

	/**
	 * @brief キャラの設定
	 */
	public void SetChara( Sprite chara, Sprite damage )
	{
		CguiChangeSprite charaSp = _childInfo[(int)eChild.chara].gui as CguiChangeSprite;
		charaSp.SetSprite( (int)eCharaLayer.chara, chara );
		charaSp.SetSprite( (int)eCharaLayer.damage, damage );
		// The damage layer follows the flag set by SetType, so SetType must come before SetChara.
		charaSp.SetLayerActive((int)eCharaLayer.damage, _damage );
	}

	/**
	 * @brief 種類の設定
	 */
	public void SetType( CguiGaCutinAll.eType type, int rand )
	{
		_rand = rand;
		CguiChangeSprite bg = _childInfo[(int)eChild.bg].gui as CguiChangeSprite;
		CguiChangeSprite charaSp = _childInfo[(int)eChild.chara].gui as CguiChangeSprite;

		switch ( type )
		{
		// Negative: background layers 0 to 3 get sprites 0, 0, 0, 1, the character gets sprite 0,
		// and the damage overlay is shown. Positive uses 2, 2, 2, 3, character sprite 1 and no
		// overlay.
		case CguiGaCutinAll.eType.nega:
			bg.SetSprite( 0, 0 );
			bg.SetSprite( 1, 0 );
			bg.SetSprite( 2, 0 );
			bg.SetSprite( 3, 1 );

			charaSp.SetSprite( (int)CguiGaCutin.eCharaLayer.chara, 0 );
			_damage = true;
			break;
		case CguiGaCutinAll.eType.posi:
			bg.SetSprite( 0, 2 );
			bg.SetSprite( 1, 2 );
			bg.SetSprite( 2, 2 );
			bg.SetSprite( 3, 3 );

			charaSp.SetSprite( (int)CguiGaCutin.eCharaLayer.chara, 1 );
			_damage = false;
			break;
		}
	}

	protected override void Init()
	{
		base.Init();
		_rand = -1;
	}

	protected override void Begin()
	{
		base.Begin();
		
		// If SetType was never called, the cut-in defaults to the negative look with variant 0.
		if ( _rand < 0 ) {
			SetType( CguiGaCutinAll.eType.nega, 0 );
		}
	}
}

public class CguiGaCutinAll : CguiAe
{

	private enum eChild
	{
		cutin = 0,
	};

	public enum eType
	{
		nega = 0,
		posi,
	};

	/// <summary>
	/// Variant shared by all children. It stays 0 if SetType is never called.
	/// </summary>
	private int	_rand;

	//-------------------------------------------------

	public override void Wait() {}


	public void SetTimeScale( float timescale )
	{
		// Only the first child gets the new speed.
		CguiAe cutinAe = _childInfo[(int)eChild.cutin].gui as CguiAe;
		cutinAe.SetAnimSpeed( timescale );
	}

	/**
	 * @brief 文字列の設定
	 */
	public void SetText( string str )
	{
		for ( int i = 0; i < _childInfo.Length; ++i ) {
			CguiGaCutin cutin = _childInfo[i].gui as CguiGaCutin;
			if ( cutin != null ) {
				cutin.SetText( str );
			}
		}
	}

	/**
	 * @brief キャラの設定
	 */
	public void SetChara( Sprite chara, Sprite damage = null )
	{
		for ( int i = 0; i < _childInfo.Length; ++i ) {
			CguiGaCutin cutin = _childInfo[i].gui as CguiGaCutin;
			if ( cutin != null ) {
				cutin.SetChara( chara, damage );
			}
		}
	}

	/**
	 * @brief 種類の設定
	 */
	public void SetType( eType type )
	{
		// Random.Range on integers excludes the upper bound, so the value is 0 or 1. A child with
		// fewer animations resets it to 0, and later children then keep 0 too.
		_rand = Random.Range( 0, 2 );

		for ( int i = 0; i < _childInfo.Length; ++i ) {
			CguiGaCutin cutin = _childInfo[i].gui as CguiGaCutin;
			if ( cutin != null ) {
				if (_rand >= cutin.GetAe().GetAnimCount()) {
					_rand = 0;
				}
				cutin.SetType( type, _rand );
			}
		}
	}

	//---------------------------

	public override void Open( float time = 0 )
	{
		base.Open( time );
		
		for ( int i = 0; i < _childInfo.Length; ++i ) {
			CguiGaCutin cutin = _childInfo[i].gui as CguiGaCutin;
			if ( cutin != null ) {
				cutin.Play( _rand );
			}
		}
	}
}
