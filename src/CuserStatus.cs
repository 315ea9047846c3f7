/*
 * Keeps the player's data and derives the current AP, plus the time to the next and to full
 * recovery, from the last server snapshot. SetAp stores that snapshot and the per-AP period.
 * UpdateAp, run by SetAp and Calc, projects forward from the snapshot time. Initialize must run
 * first, since the AP code reads _userData.
 */
using UnityEngine;

//-----------------------------------------------------------------
/// <summary>
/// ユーザステータス.
/// </summary>
public class CuserStatus {

	//-------------------------------------------------------------------------
	// クラス変数.
	//-------------------------------------------------------------------------

	// 自分のマスタデータ
	private static CuserData	_userData;

	// APを1回復するミリ秒
	private static int _apRecMilliSec;

	// 次のApRecまでにかかる時間のズレをミリ秒で保管
	private static int _apRestServer;

	// 今のApの数
	private static int _ap;

	// 次のApRecまでにかかるミリ秒
	private static int _apRest;
	// 全回復するまで秒数
	private static int _allRecSec;
	private static int _allRecRest;

	// サーバにAPを取りに行った時間
	private static System.DateTime _reqServerApTime;


	public static int ApRecMilliSec {
		get {
			return _apRecMilliSec;
		}
	}
	public static int ApRestServer {
		get {
			return _apRestServer;
		}
	}
	public static System.DateTime ReqServerApTime {
		get {
			return _reqServerApTime;
		}
	}
	public static int Ap {
		get {
			return _ap;
		}
	}
	public static int ApRest {
		get {
			return _apRest;
		}
	}
	public static int AllRecRest {
		get {
			return _allRecRest;
		}
	}

	//-------------------------------------------------------------------------
	// クラス関数.
	//-------------------------------------------------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	public static void Initialize() {
		_userData = new CuserData();
	}

	/// <summary>
	/// ユーザデータを取得.
	/// </summary>
	public static CuserData GetUserData() {
		return _userData;
	}

	//-----------------------------------------------------
	/// <summary>
	/// ユーザーAPをセットする
	/// </summary>
	/// <param name="ap">User AP</param>
	/// <param name="nextRecSec">次のAP回復時間</param>
	/// <param name="allRecSec">全回復時間</param>
	public static void SetAp(int ap, int nextRecSec, int allRecSec) {
		_reqServerApTime = System.DateTime.Now;

		// Derives the milliseconds per AP. Example: max 10, ap 7, next 100 s, full 700 s gives
		// (600 / 2) × 1000 = 300000. At ap 9 the period is allRecSec × 1000, and at or above max
		// the old period stays.
		if (ap < _userData.maxAp) {
			if ( _userData.maxAp - ap - 1 == 0 ) {
				_apRecMilliSec = allRecSec * 1000;
			} else {
				_apRecMilliSec = ( (allRecSec - nextRecSec) / ( _userData.maxAp - ap -1 ) ) * 1000;
			}
		}
		// 次の回復までのズレ
		_apRestServer = nextRecSec * 1000;

		_allRecSec = allRecSec;

		UpdateAp();
	}

	/// <summary>
	/// ユーザーAPを取得する補正値をセットする
	/// </summary>
	/// <param name="diff">取得した時間の差分</param>
	public static void DifferenceAp( int diff ) {
		if ( diff != 0 ) {
			 // Example: with a 300000 ms period and diff 2, the snapshot moves 600 s later and the
			 // full-recovery time drops by 600.
			 _reqServerApTime = _reqServerApTime.AddSeconds( ( _apRecMilliSec / 1000 ) * diff );
			_allRecSec -= diff * _apRecMilliSec / 1000;
		}
	}

	public static void Calc() {
		UpdateAp();
	}
	//-----------------------------------------------------

	private static void UpdateAp() {
		int diffSec = 0;
		int recCount = 0;

		if ( _userData.currentAp >= _userData.maxAp ) {
			_ap = _userData.currentAp;
			_apRest = 0;
			_allRecRest = 0;
		} else {
			// A zero period skips the projection, which avoids dividing by zero.
			if ( _apRecMilliSec != 0 ) {
				System.TimeSpan diffTimeSpan = System.DateTime.Now - _reqServerApTime;
				_allRecRest = _allRecSec - (int)diffTimeSpan.TotalSeconds;

				// Offset of the current cycle already elapsed at snapshot time, clamped at 0.
				// Example: period 300000 and next 100 s give 200000; 150 s later diffSec is
				// 350000, so one AP is recovered and _apRest is 300000 − 50000 + 1000 = 251000.
				int apRestServer = _apRecMilliSec - _apRestServer;
				if ( apRestServer < 0 ) {
					apRestServer = 0;
				}
				diffSec = (int)( diffTimeSpan.TotalSeconds * 1000d + apRestServer );
				recCount = diffSec / _apRecMilliSec;
				_apRest = _apRecMilliSec - diffSec % _apRecMilliSec + 1000;

				// The base is _userData.currentAp, not the ap passed to SetAp, and the result is
				// capped at maxAp.
				_ap = _userData.currentAp + recCount;
				if ( _ap >= _userData.maxAp ) {
					_ap = _userData.maxAp;
					_apRest = 0;
					_allRecRest = 0;
				}
			}
		}
	}
}
