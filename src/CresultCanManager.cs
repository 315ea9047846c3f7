/*
 * Turns four counts of won cans (silver, gold, rainbow, black) into a square grid of towers that
 * are tallest toward the centre. It randomizes each tower's height and its mix of cans, then
 * reveals the cans tower by tower. Awake allocates the count arrays, InitSetCanNum sizes the grid
 * and builds one CtowerInfo per cell, and Initialize then lets Update run. Update reads
 * _towerInfo, so InitSetCanNum must come before Initialize. Each frame every tower advances by the
 * frame delta, which is zero while paused; at most one of three collision sounds plays, and each
 * tower's collision flags are cleared. IsEnd reports when every tower has finished.
 */
using UnityEngine;

public class CresultCanManager : MonoBehaviour {

	/// <summary>
	/// Per-ring budget used by InitSetCanNum: minCount is the cans still to remove, pluCount the
	/// cans still to add, and sameTopNum the cells of the ring not yet visited.
	/// </summary>
	private struct sCanRandCount {
		public int minCount;
		public int pluCount;
		public int sameTopNum;
	}

	[SerializeField]
	private Transform _parentTrs;

	// マルカン
	[SerializeField]
	private GameObject[] _canObj;


	/// <summary>
	/// Indexes _dropCanArray and _canObj, so the inspector array needs six prefabs in this order,
	/// each carrying a CcolliderObj component.
	/// </summary>
	private enum eCan {
		silver,
		gold,
		rainbow,
		black,
		square,		// so
		ellipse,	// el

		num
	}
	/// <summary>
	/// Indexes _getCanArray and holds only the four won kinds; square and ellipse are derived from
	/// silver.
	/// </summary>
	private enum ePartCan {
		silver,
		gold,
		rainbow,
		black,

		num
	}

	// 出現確率
	private const int c_minRate = 250;
	/// <summary>
	/// Per-mille rates: a ring of 8 cells gets (8*250)/1000 = 2 cans to remove and (8*700)/1000 = 5
	/// to add, a net +3.
	/// </summary>
	private const int c_pluRate = 700;

	/// <summary>
	/// Upper bound of the 1 or 2 cans added to one tower before a ring's last cell.
	/// </summary>
	private const int c_oneTowerRandMax = 2;

	// 最大数
	private const int c_maxCanNum = 150;
	/// <summary>
	/// Towers sit one diameter apart; (min-1) radii, which is half the grid's span, centres the
	/// grid on the origin.
	/// </summary>
	private const float c_canDiameter = 1.05f;
	private const float c_canRadius = 0.525f;
	private const float c_initCanY = 8.0f;	// Y座標の初期値

	// 確率
	private const int c_sqCanPer = 10;	// score 0 の確率
	/// <summary>
	/// Percent chances applied to each silver can: 10 become square, 10 become ellipse, and the
	/// other 80 stay silver.
	/// </summary>
	private const int c_elCanPer = 10;	// score 500 の確率

	// 撃ちだされるもの一覧
	private int[] _dropCanArray;
	// 受け取った獲得数一覧
	private int[] _getCanArray;

	// 初期設定を行ったか
	private bool _initialize;
	private bool _pause;

	private Ccrane[] _crane;
	private CtowerInfo[] _towerInfo;

	public void Initialize() {
		if ( !_initialize ) {
			_initialize = true;
		}
	}

	public void SetPause( bool pause ) {
		_pause = pause;
	}

	/// <summary>
	/// Returns true before InitSetCanNum has built any towers; otherwise only once every tower's
	/// IsEnd holds.
	/// </summary>
	public bool IsEnd() {
		int i;

		bool ret = true;

		if ( null != _towerInfo ) {
			for ( i=0; i<_towerInfo.Length; i++ ) {
				if ( !_towerInfo[i].IsEnd() ) {
					ret = false;
					break;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Copies the won counts and picks the grid size from their sum, capped at c_maxCanNum. It then
	/// walks the grid row by row, gives each cell a height, and draws that many cans from the
	/// counts.
	/// </summary>
	public void InitSetCanNum( int silverNum, int goldNum, int rainbowNum, int blackNum ) {
		_getCanArray[(int)eCan.silver] = silverNum;
		_getCanArray[(int)eCan.gold] = goldNum;
		_getCanArray[(int)eCan.rainbow] = rainbowNum;
		_getCanArray[(int)eCan.black] = blackNum;


		int i, j;

		// 全獲得数
		int dropNum = 0;
		for ( i=0; i<4; i++ ) {
			dropNum += _getCanArray[i];
		}
		if ( dropNum > c_maxCanNum ) {
			dropNum = c_maxCanNum;
		}
		// Grows a stacked pyramid of square layers i*i, (i-2)*(i-2), and so on, plus each layer
		// rim's expected net random extra, until it exceeds dropNum. Example: i=2 gives 4+1=5, i=3
		// gives 9+1+3=13, i=4 gives 16+4+6=26. A dropNum of 20 stops at i=4, so min=3 (a 3x3 grid,
		// max=9 towers) and cube=20-13=7 cans are left to spread.
		int max  = 0;
		int min  = 0;
		int cube = 0;
		int total = 1;
		i = 2;
		while ( true ) {
			int wk1 = 0;
			int wk2 = 0;
			int num = 0;
			// カン数
			for ( j=i; j>0; j-=2 ) {
				num += j * j;
				if ( 1 == j ) {
					wk1 = 1;
				} else {
					// 端のカン数
					wk1 = j * j - (j-2)*(j-2);
				}
				// ランダム振れ幅計算
				wk2 += (wk1*c_pluRate)/1000 - (wk1*c_minRate)/1000;
			}
			num += wk2;	// 振れ幅足す

			if ( dropNum < num ) {
				// オーバー
				min  = i-1;
				max  = min*min;
				cube = dropNum - total;
				break;
			} else {
				total = num;
			}
			i++;
		}

		_towerInfo = new CtowerInfo[max];
		_crane = new Ccrane[max];

		float initPosZ = (min-1) * c_canRadius;
		// Even widths have no single centre cell, so their innermost ring is the central 2x2
		// block; odd widths start from one centre cell.
		bool baseIsEdge = (min%2 == 0); // 中心が塔の上辺の端か

		// 高さは 0 の先
		int   randHeightCount = (baseIsEdge)? ((min/2)-1) : (min/2);
		// One entry per ring around the centre. Example: min=3 gives ring 0 with 1 cell and no
		// budget, and ring 1 with 9-1=8 cells, minCount 2 and pluCount 5. min=4 gives rings of 4
		// and 16-4=12 cells.
		sCanRandCount[] randCountArray = new sCanRandCount[randHeightCount+1];

		for ( i=0; i<randCountArray.Length; i++ ) {
			int num = 0;
			if ( baseIsEdge ) {
				// 片側の高さの数
				num = (i+1)*2;
			} else {
				// 片側の高さの数
				num = (i)*2+1;
			}
			if ( 1 < num ) {
				// 片側の高さの数の２乗-１の全体を計算しています
				num = num*num - (num-2)*(num-2);	// 高さ別の、端を除いた全体
			} else {
				num = 1;
			}

			randCountArray[i] = new sCanRandCount();
			randCountArray[i].pluCount = (num*c_pluRate)/1000;
			randCountArray[i].minCount = (num*c_minRate)/1000;
			randCountArray[i].sameTopNum = num;
		}

		// sw and sh are each axis's distance from the centre ring, and their maximum sr is the
		// cell's ring. For even widths the increment gives both middle indices 0; for example,
		// min=4 maps indices 0,1,2,3 to 1,0,0,1.
		for ( int w=0; w<min; w++ ) {
			// 同じ2乗の計算ようの数
			int sw = randHeightCount-w;
			if ( baseIsEdge && w>randHeightCount ) {
				sw++;
			}
			if ( sw<0 ) {
				sw *= -1;
			}

			for ( int h=0; h<min; h++ ) {
				int idx = w*min+h;	// 2次元配列を 1 次元に変換するための index

				// 2乗で何段目かを調べて取得
				int sh = randHeightCount-h;
				if ( baseIsEdge && h>randHeightCount ) {
					sh++;
				}
				if ( sh<0 ) {
					sh *= -1;
				}

				// 高さで評価
				int sr = (sh>sw? sh :sw);

				// スコア分布
				int val = 1+randHeightCount-sr;
				// val starts at the pyramid height, one more than the number of rings outside this
				// cell. For min=3 the centre starts at 2 and the eight rim cells at 1, which
				// totals the pyramid's 10. The three draws decide whether this cell loses cans,
				// gains cans, or takes some of the cube leftovers.
				int onePerOfTopNum = 0;
				onePerOfTopNum = UnityEngine.Random.Range( 0, randCountArray[sr].sameTopNum );
				int sameTopPer = UnityEngine.Random.Range( 0, randCountArray[sr].sameTopNum );
				int advOrBackNum = UnityEngine.Random.Range( 0, (max-idx) );

				// 上の段の計算で、確率を下げるようにする
				randCountArray[sr].sameTopNum--;
				// On a ring's last cell both draws came from a range of one and are 0, so any
				// positive minCount or pluCount left for the ring is settled there.
				int baseMin = randCountArray[sr].minCount;
				int basePlu = randCountArray[sr].pluCount;
				// Removal fires when sameTopPer is below twice the remaining minCount. Before the
				// last cell it removes a random cut of at least 1, scaled by the remaining budget
				// per remaining cell.
				if ( sameTopPer < baseMin*2 ) {
					int cut = 0;
					if ( 0 == randCountArray[sr].sameTopNum ) {
						cut = randCountArray[sr].minCount;
					} else {
						// 同じ段のそれぞれの角の中から１つ選ぶと、最小数は
						// だいたい減る数の平均は baseMin/randCountArray[sr].sameTopNum になり
						// ここから適当に調整しています
						cut = UnityEngine.Random.Range( 1, Mathf.CeilToInt((float)(randCountArray[sr].minCount / randCountArray[sr].sameTopNum)) );
					}
					randCountArray[sr].minCount -= cut;
					val -= cut;
				}
				// Addition fires when onePerOfTopNum is below 1.3 times the remaining pluCount. It
				// adds 1 or 2 cans capped at the ring's remaining pluCount, or all of that
				// remainder on the ring's last cell.
				if ( onePerOfTopNum*1000 < basePlu*1300 ) {
					// 振れ幅計算
					int plu = 0;
					if ( 0 == randCountArray[sr].sameTopNum ) {
						plu = randCountArray[sr].pluCount;
					} else {
						plu = UnityEngine.Random.Range( 1, c_oneTowerRandMax+1 );
						if ( plu > randCountArray[sr].pluCount ) {
							plu = randCountArray[sr].pluCount;
						}
					}

					randCountArray[sr].pluCount -= plu;
					val += plu;
				}
				// Leftover cans are spread one at a time, with a chance near 1.3*cube over the
				// cells still to visit. On the last cell advOrBackNum is always 0, so any positive
				// cube still remaining all goes there.
				if ( advOrBackNum*1000 < cube*1300 ) {
					if ( (max-idx) == 1 ) {
						val += cube;
						cube = 0;
					} else {
						cube--;
						val++;
					}
				}

				// _dropCanArray is reused for every tower and CtowerInfo copies it, so it is
				// cleared before each fill.
				for ( j=0; j<6; j++ ) {
					_dropCanArray[j] = 0;
				}

				// 1 タワーの実際の中身を詰める
				for ( i=0; i<val; i++ ) {
					// 獲得数計算
					int wk = 0;
					// Each can picks a kind weighted by the counts still unassigned, skipping
					// empty kinds, and is taken from those counts; if all counts are zero, nothing
					// is added.
					for ( j=0; j<4; j++ ) {
						wk += _getCanArray[j];
					}
					int ram = UnityEngine.Random.Range( 0, wk-1 );
					int wkSingle = 0;
					for ( j=0; j<4; j++ ) {
						// 象ったものの確率計算
						wkSingle += _getCanArray[j];
						if ( 0<_getCanArray[j] && ram<wkSingle ) {
							_getCanArray[j]--;
							switch ( j ) {
								case 0:
									{
										// 最大スコア、最低スコア配置率
										int priority = UnityEngine.Random.Range( 0, 100 );
										if ( priority<c_sqCanPer+c_elCanPer ) {
											if ( priority<c_sqCanPer ) {
												// 最大スコア
												_dropCanArray[(int)eCan.square]++;
											} else {
												// 最低スコア
												_dropCanArray[(int)eCan.ellipse]++;
											}
										} else {
											// スコアは乱数に任せる
											_dropCanArray[(int)eCan.silver]++;
										}
									}
									break;
								case 1:
									_dropCanArray[(int)eCan.gold]++;
									break;
								case 2:
									_dropCanArray[(int)eCan.rainbow]++;
									break;
								case 3:
									_dropCanArray[(int)eCan.black]++;
									break;
							}

							break;
						}
					}
				}

				// 1 タワーの情報クラス生成
				Vector3 pos = new Vector3( (float)(c_canDiameter*h - initPosZ), c_initCanY, -(float)(c_canDiameter*w) + initPosZ );
				// h runs along x and w along negative z, centred on the origin; for min=3 both x
				// and z take the values -1.05, 0 and 1.05, at height c_initCanY.
				_towerInfo[idx] = new CtowerInfo( _canObj, _parentTrs, _dropCanArray, pos );
			}
		}
	}

	/// <summary>
	/// Drops its remaining silver, gold and rainbow cans three at a time, once every 0 to 0.1 s of
	/// accumulated time. Each can lands at a random point of a square of side _maxOfs around
	/// _center, at height c_initCanY.
	/// </summary>
	private class Ccrane {
		public enum eCanType {
			silver,
			gold,
			rainbow,

			num,

			non = -1,
		}

		private const float c_minTime = 0.0f;
		private const float c_maxTime = 0.1f;

		public GameObject[] _canObj;

		public int _silverNum;
		public int _goldNum;
		public int _rainbowNum;
		public int _dispNum;

		public float _timer;
		public float _nextDisp;
		public float[] _delay;

		public Vector3 _center;
		public float _interval;
		public float _maxOfs;

		public Ccrane( GameObject silverCan, GameObject goldCan, GameObject rainbowCan, int silverNum, int goldNum, int rainbowNum,
						Vector3 center, float interval, float maxOfs ) {
			_canObj = new GameObject[3];
			_canObj[0] = silverCan;
			_canObj[1] = goldCan;
			_canObj[2] = rainbowCan;

			_silverNum = silverNum;
			_goldNum = goldNum;
			_rainbowNum = rainbowNum;

			_delay = new float[2];
			_delay[0] = c_minTime;
			_delay[1] = c_maxTime;

			_center = center;
			_interval = interval;
			_maxOfs = maxOfs;

			_dispNum = 0;
			_timer = 0.0f;
			_nextDisp = Random.Range( _delay[0], _delay[1] );
		}

		public void Update( float update ) {
			_timer += update;

			if ( _timer > _nextDisp ) {
				Drop( 3 );

				_nextDisp = Random.Range( _delay[0], _delay[1] );
				_timer = 0.0f;
			}
		}

		/// <summary>
		/// Picks each can's kind weighted by the remaining counts and decrements that count,
		/// stopping early once all counts reach zero. Spawned cans have no parent, so localPosition
		/// is their world position.
		/// </summary>
		public void Drop( int dropNum ) {
			for ( int i=0; i<dropNum; i++ ) {
				int wk = _silverNum + _goldNum + _rainbowNum;
				eCanType type = eCanType.non;

				if ( 0 == wk ) {
					break;
				}

				int ram = Random.Range( 0, wk );
				if ( 0 != _silverNum && ram < _silverNum ) {
					type = eCanType.silver;
					_silverNum--;
				}
				else if ( 0 != _goldNum && ram < _silverNum + _goldNum ) {
					type = eCanType.gold;
					_goldNum--;
				} else {
					type = eCanType.rainbow;
					_rainbowNum--;
				}

				
				if ( type != eCanType.non ) {
					GameObject insGo = Instantiate( _canObj[(int)type] ) as GameObject;

					float xofs = Random.Range( 0.0f, _maxOfs );
					float zofs = Random.Range( 0.0f, _maxOfs );

					float harfOfs = _maxOfs/2.0f;

					Vector3 pos = new Vector3( _center.x + xofs - harfOfs, c_initCanY, _center.z + zofs - harfOfs );

					insGo.transform.localPosition = pos;
				}
			}
		}

		public bool IsEnd() {
			int wk = _silverNum + _goldNum + _rainbowNum;

			return (0 == wk);
		}
	}

	/// <summary>
	/// Owns one tower's cans: it creates them all inactive at the tower position, then activates
	/// them one at a time with random gaps.
	/// </summary>
	private class CtowerInfo {
		public enum eCanType {
			silver,
			gold,
			rainbow,

			non = -1,
		}

		/// <summary>
		/// After the last can appears, the tower counts as ended once 0.8 s more has passed.
		/// </summary>
		private const float c_dropTime = 0.8f;
		private const float c_minTime = 0.2f;
		private const float c_maxTime = 0.4f;

		public CcolliderObj[] _can;
		public int[] _getNum;
		public int _dispNum;

		public float _timer;
		public float _nextDisp;
		public float[] _delay;

		public Vector3 _pos;

		/// <summary>
		/// Creation and reveal order of the six kinds. Entries index both canNum and the prefab
		/// array, so canNum needs at least six entries in eCan order.
		/// </summary>
		private static int[] c_searchIdx = new int[] { (int)CresultCanManager.eCan.silver,
														(int)CresultCanManager.eCan.ellipse,
														(int)CresultCanManager.eCan.square,
														(int)CresultCanManager.eCan.gold,
														(int)CresultCanManager.eCan.black,
														(int)CresultCanManager.eCan.rainbow };

		public CtowerInfo( GameObject[] canObj, Transform parent, int[] canNum, Vector3 pos ) {
			int i, j;
			// 獲得数
			int total = 0;
			_getNum = new int[6];
			for ( i=0; i<6; i++ ) {
				_getNum[i] = canNum[i];
				total += canNum[i];
			}

			_delay = new float[2];
			_delay[0] = c_minTime;
			_delay[1] = c_maxTime;

			_pos = pos;

			_can = new CcolliderObj[total];

			// Each pass takes the first kind in c_searchIdx that still has cans, so the cans are
			// grouped by kind in that order: silver, ellipse, square, gold, black, rainbow.
			for ( i=0; i<total; i++ ) {
				for ( j=0; j<6; j++ ) {
					int idx = c_searchIdx[j];
					if ( 0 < _getNum[idx] ) {
						_can[i] = (Instantiate( canObj[idx] ) as GameObject).GetComponent<CcolliderObj>();
						_can[i].transform.SetParent( parent, false );
						_can[i].transform.localPosition = _pos;
						_can[i].gameObject.SetActive( false );

						// 1減算
						_getNum[idx]--;
						break;
					}
				}
			}

			_dispNum = 0;
			_timer = 0.0f;
			// The first can waits 0.2 to 1.6 s and later ones 0.2 to 0.4 s, which staggers towers
			// that all start together.
			_nextDisp = Random.Range( _delay[0], _delay[1]*4.0f );
		}

		public void Update( float update ) {
			_timer += update;

			// At most one can is activated per call. _timer restarts at each activation, so after
			// the last can it keeps counting toward IsEnd.
			if ( _timer > _nextDisp && _dispNum < _can.Length ) {
				_can[_dispNum].gameObject.SetActive( true );
				_dispNum++;

				_nextDisp = Random.Range( _delay[0], _delay[1] );
				_timer = 0.0f;
			}
		}

		public bool IsEnd() {
			return ( _can.Length == _dispNum && c_dropTime < _timer );
		}

		public void FlgDown() {
			if ( null != _can ) {
				for ( int i=0; i<_can.Length; i++ ) {
					_can[i].FlagDown();
				}
			}
		}

		/// <summary>
		/// Returns true if any can reports a collision, ignoring towers that have ended.
		/// </summary>
		public bool IsCollisionEnter() {
			bool ret = false;
			if ( null != _can && !IsEnd() ) {
				for ( int i=0; i<_can.Length; i++ ) {
					if ( _can[i].IsColliderEnter() ) {
						ret = true;
					}
				}
			}

			return ret;
		}
	}

	
	/// <summary>
	/// InitSetCanNum writes into these arrays, so it cannot run before Awake.
	/// </summary>
	private void Awake() {
		_dropCanArray = new int[(int)eCan.num];
		_getCanArray = new int[(int)ePartCan.num];
	}

	// Update is called once per frame
	private void Update() {
		if ( !_initialize ) {
			return;
		}

		int i;

		float update = Ctime.GetUpdate();
		if ( _pause ) {
			update = 0.0f;
		}

		bool flg = false;
		for ( i=0; i<_towerInfo.Length; i++ ) {
			_towerInfo[i].Update( update );

			// flg limits the sound to the first colliding tower in a frame; the sound is one of
			// three entries chosen at random.
			if ( _towerInfo[i].IsCollisionEnter() && !flg ) {
				flg = true;

					switch ( Random.Range( 0, 3 ) ) {
						case 0:CsoundManager.Instance.Play( 118, false, 0.0f, 8, 0, 2 ); break;
						case 1:
							CsoundManager.Instance.Play( 1063, false, 0.0f, 8, 0, 2 ); break;
						case 2:
							CsoundManager.Instance.Play( 1064, false, 0.0f, 8, 0, 2 ); break;
					}
			}

			// Each tower's flags are cleared after its check, whether or not the check fired.
			_towerInfo[i].FlgDown();
		}
	}
}
