/*
 * Keeps one shared combo count, clamped to 0..999, and copies each new peak into the game's combo
 * mission counter. It also turns any count into a stepped multiplier, and turns a 1-based level
 * into a bonus combo amount.
 */
using UnityEngine;

//! コンボカウンター
/*!
	コンボ数の管理を行う（static）<BR>
*/
public class CcomboCounter {
	static int		_count;

	static int[]	_burstCombo = new int[] { 10, 25, 50 };

	//! 初期化
	public static void Initialize() {
		_count = 0;
	}

	//! リセット
	public static void Reset() {
		_count = 0;
	}

	//! コンボを加算
	public static void AddCombo( int count ) {
		_count += count;

		if( _count < 0 ) _count = 0;
		if( _count > 999 ) _count = 999;

		// 一時保存
		int c = Cgame.GetMissionCount( eVariable.combo );
		// The counter is only written when the combo is higher, so it keeps the peak even after
		// Reset sets the combo to zero.
		if( c < _count ) Cgame.SetMissionCount( eVariable.combo, _count );
	}

	//! コンボの取得
	/*!
		@return コンボ数
	*/
	public static int GetCombo() {
		return _count;
	}

	//! コンボの効果を取得
	public static float GetComboMulti( int count ) {
		float multi = 1.0f;

		if( count < 10 ) {
			multi = 1.0f;
		}
		else if( count < 50 ) {
			// Integer division makes steps: 35 gives (25/20)=1, so 1.2, and 49 still gives 1.2.
			multi = 1.1f + 0.1f * ( ( count - 10 ) / 20 );
		}
		else if( count < 140 ) {
			multi = 1.3f + 0.1f * ( ( count - 50 ) / 30 );
		}
		else if( count < 300 ) {
			multi = 1.6f + 0.1f * ( ( count - 140 ) / 40 );
		}
		else {
			multi = 2.0f + 0.1f * ( ( count - 300 ) / 50 );
		}

		return multi;
	}

	//! フィーバータイム用のコンボ追加数
	public static int GetBurstCombo( int count ) {
		int ret = 0;
		// count is 1-based, so 2 returns 25, while 0 or anything above 3 returns 0.
		if( count > 0 && count <= _burstCombo.Length ) ret = _burstCombo[ count - 1 ];
		return ret;
	}
}
