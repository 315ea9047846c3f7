/*
 * Shows sonar hit effects on a random subset of ten child slots, with slots 0–4 as the left half
 * and 5–9 as the right. SetEffNum picks the slots into _hide, and Open then hides or plays each
 * child. SetEffNum therefore runs after Init, which allocates _hide, and before Open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



// ============================================================CLASS
/// <summary>
/// CguiGaEffSonar.cs
/// </summary>

public class CguiGaEffSonar : CguiAe
{
// CONST & STRUCT --------------------------------------

	private enum eChild
	{
		num = 10,
	}

	const int cHitMax = 4;	// エフェクトの同時表示最大数


// MEMBER VARIABLE -----------------------------------

	bool[]  _hide = null;


// MEMBER FUNCTION -----------------------------------

	// エフェクト数
	public void  SetEffNum( int hitL, int hitR = 0 )
	{
		// Both counts are capped at 4, below the 5 slots in each half, so the draw loops below can
		// always find an unused slot.
		if( hitL > cHitMax ) {
			hitL = cHitMax;
		}

		if( hitR > cHitMax ) {
			hitR = cHitMax;
		}

		// 最初は全エフェクトが隠れた状態
		for( int i = 0; i < (int)eChild.num; i++ ) {
			_hide[i] = true;
		}

		// 左から出す
		int	 count = 0;
		List<int>	list = new List<int>();
		while( count < hitL ) {
			// Integer Range excludes its maximum, so this draws 0 to 4; repeats are redrawn until
			// hitL distinct slots are taken.
			int  rand = UnityEngine.Random.Range( 0, (int)eChild.num / 2 );

			if( !list.Contains(rand) ) {
				_hide[rand] = false;  // 隠れない
				list.Add( rand );
				count++;
			}
		}

		// 右から出す
		count = 0;
		while( count < hitR ) {
			// The right side draws 5 to 9; since the ranges do not overlap, the shared list never
			// blocks a right pick.
			int  rand = UnityEngine.Random.Range( (int)eChild.num / 2, (int)eChild.num );

			if( !list.Contains(rand) ) {
				_hide[rand] = false;  // 隠れない
				list.Add( rand );
				count++;
			}
		}
	}


	// 再生
	public override void  Open( float time = 0 )
	{
		base.Open( time );

		for( int i = 0; i < (int)eChild.num; i++ ) {
			if( _hide[i] ) {
				// 行きなし
				_childInfo[i].gui.Hide( true );
			} else {
				// 行きあり
				_childInfo[i].gui.Hide( false );
				_childInfo[i].gui.Play( 0, 0 );
			}
		}
	}

	protected override void Init()
	{
		base.Init();
		_hide = new bool[(int)eChild.num];
	}
}
