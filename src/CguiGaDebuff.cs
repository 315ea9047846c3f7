/*
 * Holds ten debuff slots, each bound to the layer with the same index, and lays the layers out on
 * a circle. Setters only change the slot array and raise _update. Run then applies the array to
 * the layers once, and Open applies it straight away.
 */
using UnityEngine;
using prironor.ui;

public class CguiGaDebuff : CguiAe
{

	protected const int cDebuffNum = 10;
	/// <summary>
	/// Radius of the circle the ten debuff icons are placed on.
	/// </summary>
	private const float cRadius = 56.320004f;

	private enum eTexture
	{
		debuff = 0,
	};

	private enum eSprite
	{
		debuff = 0,
		max = 9,
		num = 10,
	};

	protected struct sDebuff
	{
		public Sprite sp;
	};

	protected sDebuff[]	_debuffs;

	private bool _update;

	//-------------------------------------------------------

	/**
	 * @brief デバフのセット
	 */
	public void SetDebuff( int idx, Sprite sp )
	{
		// Indices outside 0 to 9 are ignored, which keeps them inside the ten-slot array.
		if ( idx > 9 || idx < 0 ) {
			return;
		}

		_debuffs[idx].sp = sp;

		_update = true;
	}

	public void ClearDebuff()
	{
		for ( int i = 0; i < cDebuffNum; ++i ) {
				_debuffs[i].sp = null;
		}

		_update = true;
	}	

	public int GetPushDebuffID()
	{
		int ret = -1;
		
		return ret;
	}

	//*******************************************************************
	//
	//	以下オーバーライドメソッド
	//
	//-------------------------------------------------------------------

	protected virtual void UpdateDebuff()
	{
		for ( int i = 0; i < cDebuffNum; ++i ) {
			// An empty slot hides its layer; a filled slot shows it with the stored sprite.
			if ( _debuffs[i].sp == null ) {
				_ae.SetLayerActive( ConvLayerIdx( i ), false );
			} else {
				_ae.SetLayerActive( ConvLayerIdx( i ), true );
				_ae.SetLayerSprite( ConvLayerIdx( i ), _debuffs[i].sp );
			}
		}
	}

	/**
	 * @brief 座標の初期設定
	 */
	protected virtual void InitSetPos()
	{
		for ( int i = 0; i < cDebuffNum; ++i ) {
			// Angles start at 180 degrees and step by 30. Slot 0 sits at (-56.32, 0), slot 3 at
			// 270 degrees (0, -56.32), and slot 9 at 450 degrees, which is (0, 56.32).
			float deg = (180f+i*30f)*Mathf.Deg2Rad;

			float x = cRadius * Mathf.Cos( deg );
			float y = cRadius * Mathf.Sin( deg );
			_ae.SetLayerPosition( ConvLayerIdx( i ), new Vector3( x, y ) );
		}
	}

	//------------------------------------------------
	public override void Open( float time = 0 )
	{
		base.Open( time );

		UpdateDebuff();
	}

	/**
	 * @brief EventSystemのセット
	 */
	public override void SetEventSystem( CmtUIEventSystem eventSystem )
	{
		base.SetEventSystem( eventSystem );
	}

	protected override void Init()
	{
		base.Init();

		_debuffs = new sDebuff[cDebuffNum];
		for ( int i = 0; i < cDebuffNum; ++i ) {
			_debuffs[i].sp = null;
		}
		_update = false;
	}

	protected override void Begin()
	{
		base.Begin();

		InitSetPos();
	}

	protected override void Run()
	{
		base.Run();

		if ( _update ) {
			UpdateDebuff();
			_update = false;
		}
	}
}
