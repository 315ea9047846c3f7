/*
 * Battle top bar holding the pause button, a rare-turn counter, the timer, wave counters and gold
 * and silver counts, each a child reached by its eChild index. Begin registers the pause button
 * with the menu controller and sets up the coin counters. The Set calls then push values into the
 * matching child. The rare-turn child is hidden on every Open and shown or closed only through
 * VisibleRareTurn, which uses _open to avoid repeating either step.
 */
using UnityEngine;



// ============================================================CLASS
/// <summary>
/// CguiGaFrameTop.cs
/// </summary>

public class CguiGaFrameTop : CguiAe
{
// CONST & STRUCT --------------------------------------

	public enum eButton
	{
		pause = 0,
	}


	private enum eChild
	{
		pause = 0,
		rare_turn,
		time,

		wave_now,
		wave_max,

		kan1,
		kan2,
	}


	private enum eLayer
	{
		targetNum = 0,
		nokori,
		hiki,
	}




// MEMBER VARIABLE -----------------------------------

	bool  _open;

	bool _target;









// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------

	public void SetRareTurn( int val ) {
		CguiGaRareTurn rareTurn = _childInfo[(int)eChild.rare_turn].gui as CguiGaRareTurn;
		rareTurn.SetValue( val );
	}

	public void VisibleRareTurn( bool visible ) {
		CguiGaRareTurn rareTurn = _childInfo[(int)eChild.rare_turn].gui as CguiGaRareTurn;
		// Opens only on a change from hidden to visible and closes only on visible to hidden;
		// repeated calls with the same value do nothing.
		if( !_open && visible )
		{
			rareTurn.Hide( !visible );
			rareTurn.Open(0);
			_open = true;
		} else if( _open && !visible )
		{
			rareTurn.Close();
			_open = false;
		}
	}

	// ボスHPゲージ使用時
	public CguiGaGauBossHp  GetBossHpGui()
	{
		// Always null here, so callers have to handle a missing boss gauge.
		return null;
	}

	// 敵の数
	public void  SetTargetNum( int num )
	{
	}

	// 敵の残りの数のアニメ再生規制
	public void  SetActiveTargetNum( bool active )
	{
	}


	// 敵の最大HP
	public void  SetMaxHp( int hp )
	{
	}

	// 敵の現在HP
	public void  SetNowHp( int hp )
	{
	}

	// 敵全体の残りのHP割合
	public void SetHpRate( float rate )
	{
	}





	// 残り時間
	public void  SetTime( int time )
	{
		CguiGaTimer  timer = _childInfo[(int)eChild.time].gui as CguiGaTimer;
		timer.SetTime( time, true );
	}




	// 銀貨
	public void  SetSilverCount( int count )
	{
		// kan2 holds silver and kan1 holds gold.
		CguiNumberBase  silver = _childInfo[(int)eChild.kan2].gui as CguiNumberBase;
		silver.SetValue( count );
	}

	// 金貨
	public void  SetGoldCount( int count )
	{
		CguiNumberBase  gold = _childInfo[(int)eChild.kan1].gui as CguiNumberBase;
		gold.SetValue( count );
	}


	// wave
	public void SetWaveNow(int count)
	{
		CguiNumberBase wave = _childInfo[(int)eChild.wave_now].gui as CguiNumberBase;
		wave.SetValue(count);

	}
	public void SetWaveMax(int count)
	{
		CguiNumberBase wave = _childInfo[(int)eChild.wave_max].gui as CguiNumberBase;
		wave.SetValue(count);

	}

	public override void Open( float time = 0 )
	{
	    base.Open( time );
        // Hidden on each open; VisibleRareTurn reveals it.
        _childInfo[(int)eChild.rare_turn].gui.Hide(true);
	}





	protected override void Init()
	{
		base.Init();
		_open = false;
	}


	protected override void Begin()	// Initの次に呼ばれる
	{
		base.Begin();

		// One button slot, at index 0, reported as eButton.pause.
		_menuCtrl.InitSetBtnNum( 1 );  // ボタンの要素数を設定(プログラム用)
        CbuttonCtrl     buttonCtrl = _childInfo[(int)eChild.pause].gui.GetButtonCtrl();
		_menuCtrl.SetBtnInfo(0, buttonCtrl, (int)eButton.pause );

        CguiNumberBase silver = _childInfo[(int)eChild.kan2].gui as CguiNumberBase;
		// Both coin counters use 21-unit digit spacing, are left-anchored and start at 0.
		silver.InitSetNumberOfs( 21.0f );
		silver.InitSetAnchor( CguiNumberBase.eAnchor.left );
		silver.SetValue(0);


		CguiNumberBase gold = _childInfo[(int)eChild.kan1].gui as CguiNumberBase;
		gold.InitSetNumberOfs( 21.0f );
		gold.InitSetAnchor( CguiNumberBase.eAnchor.left );
		gold.SetValue(0);


		SetTargetNum( 0 );
		SetMaxHp( 0 );
		SetNowHp( 0 );
		SetTime( 0 );
	}
}
