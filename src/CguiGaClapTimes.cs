/*
 * A wall-derived counter whose Wait, Select and Fix do nothing; SetValue passes the count to its
 * number child, and Begin starts it at 0.
 */
using UnityEngine;

public class CguiGaClapTimes : CguiGaWall
{

	private enum eChild
	{
		num = 0,
	}

	//----------------------------------------------

	public override void Wait() {}
	public override void Select() {}
	public override void Fix() {}

	/**
	 * @brief 値の格納
	 */
	public void SetValue( int val )
	{
		CguiGaNumClap clap = _childInfo[(int)eChild.num].gui as CguiGaNumClap;
		clap.SetValue( val );
	}

	//-------------------------------------------------------------------

	protected override void Begin()
	{
		base.Begin();

		SetValue( 0 );	// 初期化
	}
}
