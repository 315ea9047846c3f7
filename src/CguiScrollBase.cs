/*
 * Scrolls a pool of child GUI elements over a longer list of logical objects, horizontally or
 * vertically, laid out in lines of m_dispObjColumn objects. InitSetObjectNum allocates per-object
 * size and animated-offset data, and UpdateSetInfo turns that data into m_scrollMax. Each change
 * of Offset goes through SetScrollOfs, which clamps or wraps it, and then into UpdateScroll, which
 * maps the offset to the leading logical index and repositions, shows or hides each child slot.
 * Run, called every frame, turns pad drags into offset changes, starts an eased auto-scroll on
 * release with optional snapping to line starts, syncs the scroll bar and advances per-object
 * offset animations. InitSetObjectNum must run before UpdateSetInfo or Open whenever there are
 * objects.
 */
using UnityEngine;
using mtb;

public class CguiScrollBase : CguiAe {
	/// <summary>
	/// Bit flags combined in m_moveFlg: scroll is set once a drag passes the start threshold,
	/// cancel once a drag goes across the scroll axis with m_outPlayCancel, animScroll while a
	/// SetScrollAnim move is active, and touchLock while pad input is ignored.
	/// </summary>
	private enum eMoveFlg {
		scroll		= 1,
		cancel		= 2,
		animScroll	= 4,
		touchLock	= 8,
	};

	/// <summary>
	/// キャンセル処理状態
	/// </summary>
	private enum eCancelState {
		off,	//!< オフ
		now,	//!< アニメ中開始
		on,		//!< 開始
		end,	//!< 終了し次OFFなら0に
	}

	/// <summary>
	/// スクロールタイプ
	/// </summary>
	public enum eScrollType {
		horizontal,		//!< 横スクロールメニュー
		vertical,		//!< 縦スクロールメニュー
	}

	/// <summary>
	/// スクロールオブジェクト情報
	/// </summary>
	protected struct sScrObjInfo {
		public Vector2 size;
		/// <summary>
		/// offset is the target extra spacing of this object along the scroll axis, and nowOfs is
		/// the value currently in use; Run moves nowOfs toward offset over animTime, counting
		/// elapsed time in timer from animStartOfs.
		/// </summary>
		public Vector2 offset;
		public Vector2 nowOfs;
		public Vector2 animStartOfs;
		public Vector3 animStartPos;
		public float animTime;
		public float timer;
	}

	/// <summary>
	/// １フリックスクロール幅
	/// </summary>
	private static readonly int c_onePowerOfs = 200;

	/// <summary>
	/// スクロールアニメ時間
	/// </summary>
	private static readonly float c_scrPlayTime = 1.0f;

	/// <summary>
	/// ベロ戻りアニメ時間
	/// </summary>
	private static readonly float c_justPlayTime = 1.0f;

	//! スクロールタイプ
	[SerializeField]
	protected eScrollType	m_objScrType = eScrollType.horizontal;
	//! オブジェクト横表示数
	[SerializeField]
	protected int  m_dispObjRow		= 0;
	//! オブジェクト縦表示数
	[SerializeField]
	protected int  m_dispObjColumn;
	//! オブジェクト総数
	[SerializeField] private int  m_objNum;
	//! オブジェクトサイズ
	[SerializeField] protected Vector2 m_objSize;
	//! ボタンの開始設定オフセット値
	[SerializeField] protected int m_startSetBtn = 0;
	//! ドラッグ開始する横方向の幅設定
	[SerializeField] protected int m_scrStartDragOfsX;
	//! ドラッグ開始する縦方向の幅設定
	[SerializeField] protected int m_scrStartDragOfsY;
	//! 外に出たときのキャンセルを有効にするか
	[SerializeField] protected bool m_outPlayCancel;
	//! リピートにするか
	[SerializeField] protected bool m_scrRepeat;
	//! パネルベロ戻り処理の有無
	[SerializeField] protected bool m_justScroll;
	//! 表示領域幅
	[SerializeField] protected Vector2 m_dispSize;
	//! 子要素を重複させ表示させていくか
	[SerializeField] protected bool m_duplicateChild;
	//! 開始スクロール用の子要素のインデックス
	[SerializeField] protected int m_startScrChildIdx;
	//! 終了スクロール用の子要素のインデックス
	[SerializeField] protected int m_endScrChildIdx;

	/// <summary>
	/// Base position that every child slot is laid out from; Init resets it to zero.
	/// </summary>
	protected Vector3 m_initObjPos;
	/// <summary>
	/// Extra length added to m_scrollMax in UpdateSetInfo and removed again per wrap cycle in
	/// GetHeightToIndexInfo.
	/// </summary>
	protected float m_ofsScrEnd;

	//! 座標情報
	protected sScrObjInfo[] _objectInfo;

	// スクロール
	protected CbuttonCtrl	m_pad;
	protected RectTransform m_rectTrs;
	protected CguiScrollBarBase m_scrBar;

	/// <summary>
	/// Current scroll position along the axis; without repeat it stays within 0..m_scrollMax except
	/// during a SetScrollAnim move.
	/// </summary>
	protected float	m_offset				= 0.0f;
	/// <summary>
	/// Total distance the current auto-scroll travels from m_autoStartScroll; the eased fraction of
	/// it is added each frame.
	/// </summary>
	protected float	m_offsetScroll			= 0.0f;
	private float m_autoStartScroll			= 0f;
	/// <summary>
	/// Full duration of the auto-scroll; m_autoScrTimer counts down from it, and IsAutoScroll is
	/// true while the timer stays above zero.
	/// </summary>
	private float m_autoScrTime				= 0.0f;
	private float m_autoScrTimer			= 0.0f;
	/// <summary>
	/// Scroll bar rate seen on the previous Run, so a change made on the bar itself can be told
	/// apart from one this class made.
	/// </summary>
	private float m_scrBarPreRate;
	//! 移動状態フィールド
	private int	m_moveFlg					= 0;
	/// <summary>
	/// Scrollable length: content length minus display length, truncated to int and never negative.
	/// </summary>
	protected int	m_scrollMax				= 0;
	/// <summary>
	/// Leading logical index from the last UpdateScroll, compared modulo the object count to decide
	/// when child visibility must be refreshed.
	/// </summary>
	protected int	m_leftEndIdx			= 0;
	/// <summary>
	/// Scroll distance per unit of flick speed; a speed of 3 gives 600 with the default.
	/// </summary>
	protected int m_onePowerOfs = c_onePowerOfs;
	//! キャンセルフラグ 0ｵﾌ,1ｱﾆﾒ中,2ｵﾝ,3ﾁｪﾝｼﾞﾁｭｳ
	private int	m_cancelFlg					= 0;
	protected float m_scrPlayTime			 = c_scrPlayTime;
	protected float m_justPlayTime			 = c_justPlayTime;

	/// <summary>
	/// Drag vector from the previous frame; Run subtracts it from the new one to get this frame's
	/// movement.
	/// </summary>
	private Vector3 m_drag;

	//! オブジェクト総数
	public int ObjNum {
		get {
			return m_objNum;
		}
		// Setting reallocates and resets all per-object data through InitSetObjectNum, so any
		// sizes or offsets set before are lost.
		set {
			InitSetObjectNum(value);
		}
	}

	//! スクロール値
	public float Offset {
		get {
			return m_offset;
		}
		// Goes through SetScrollOfs, so assigning even the same value clamps or wraps it and
		// repositions the children.
		set {
			SetScrollOfs(value);
		}
	}

	#region public method
	/// <summary>
	/// 総数を初期設定する。
	/// </summary>
	/// <param name="num">Number.</param>
	public virtual void InitSetObjectNum(int num) {
		// Every object starts with the inspector size m_objSize and zero offsets; m_scrollMax is
		// not updated until UpdateSetInfo runs.
		m_objNum = num;
		_objectInfo = new sScrObjInfo[num];
		for( int i=0; i<num; i++ ) {
			_objectInfo[i] = new sScrObjInfo();
			_objectInfo[i].offset = Vector2.zero;
			_objectInfo[i].nowOfs = Vector2.zero;
			_objectInfo[i].size = new Vector2( m_objSize.x, m_objSize.y );
		}
	}

	/// <summary>
	/// A pad set here is kept by Begin, which only falls back to the object's own button control
	/// when none is set.
	/// </summary>
	public void SetScrollPad( CbuttonCtrl pad ) {
		m_pad = pad;
	}

	public void SetScrollBar( CguiObject scrBar ) {
		// The cast leaves m_scrBar null when the object is not a CguiScrollBarBase, which turns
		// off all scroll bar handling; the thumb size is refreshed at once.
		m_scrBar = scrBar as CguiScrollBarBase;
		UpdateScrollInfo();
	}

	/// <summary>
	/// While locked, Run ignores the pad entirely, but a running auto-scroll and the object offset
	/// animations go on.
	/// </summary>
	public void SetTouchLock( bool isLock ) {
		if( isLock ) {
			m_moveFlg |= (int)eMoveFlg.touchLock;
		} else {
			m_moveFlg &= ~(int)eMoveFlg.touchLock;
		}
	}

	public bool IsDrag( ) {
		// The scroll bit is only set after the drag passes the m_scrStartDragOfsX or
		// m_scrStartDragOfsY threshold and m_scrollMax is above zero.
		return ( ( m_moveFlg & (int)eMoveFlg.scroll ) != 0 );
	}

	public bool IsAutoScroll( ) {
		return ( m_autoScrTimer > 0 );
	}

	public bool IsScroll( ) {
		bool flg = IsDrag();
		if( !flg ) {
			flg = IsAutoScroll();
		}
		return flg;
	}

	public bool IsOffsetAnim( int index ) {
		bool flg = false;
		// Indexes outside 0..m_objNum-1 report no animation instead of throwing.
		if( index < 0 || index >= m_objNum )
			return false;
		if( _objectInfo[index].offset != _objectInfo[index].nowOfs ) {
			flg = true;
		}
		return flg;
	}
	#endregion

	/// <summary>
	/// スクロール値を設定する。
	/// </summary>
	/// <param name="offset">Offset.</param>
	public virtual void SetScrollOfs( float offset ) {
		//--------------------------------------
		// オフセットを最大値までの範囲に収める
		//--------------------------------------
		if( m_scrRepeat ) {
			// With repeat, one full period is the scrollable length plus the display length, and
			// one period is added or removed. Example: m_scrollMax 600, display 400, offset 1050
			// becomes 50 and offset -450 becomes 550.
			float adjust = (m_objScrType == eScrollType.horizontal)? m_dispSize.x : m_dispSize.y;
			if( offset >= m_scrollMax + adjust ) {
				offset -= m_scrollMax + adjust;
			} else if( offset <= -adjust ) {
				offset += m_scrollMax + adjust;
			}
		} else if( ( m_moveFlg & (int)eMoveFlg.animScroll ) == 0 ) {
			if( offset >= m_scrollMax ) {
				offset = m_scrollMax;
			} else if( offset < 0 ) {
				offset = 0;
			}
		}
		m_offset = offset;
		UpdateScroll( m_offset );
	}

	/// <summary>
	/// 指定された場所にスクロールするアニメ設定をする。
	/// </summary>
	/// <param name="goal">Goal.</param>
	/// <param name="animTime">Anim time.</param>
	public void SetScrollAnim( float goal, float animTime ) {
		// Records the current offset as the start and the distance to the goal as the travel; Run
		// then eases through it over animTime. The animScroll flag stays set until a later drag
		// clears it in Run.
		SetAutoScrTime( animTime );
		m_autoScrTimer = animTime;
		m_offsetScroll = goal - Offset;
		m_moveFlg |= (int)eMoveFlg.animScroll;
	}

	//-------------------------------------------
	// 基本座標情報の更新処理を行うメソッド
	//-------------------------------------------
	public virtual void UpdateSetInfo( ) {
		// Number of lines of objects, each line holding m_dispObjColumn objects.
		int vertNum = 0;
		m_scrollMax = 0;
		if( m_objNum != 0 ) {
			// 表示数が0だった場合は、画像サイズから大きさを決定する。
			if( m_dispSize == Vector2.zero ) {
				if( m_objScrType == eScrollType.vertical ) {
					m_dispSize = new Vector2( m_dispObjColumn * _objectInfo[0].size.x, m_dispObjRow * _objectInfo[0].size.y );
				} else {
					m_dispSize = new Vector2( m_dispObjRow * _objectInfo[0].size.x, m_dispObjColumn * _objectInfo[0].size.y );
				}
			}
			// Rounds up, so 7 objects in lines of 3 give 3 lines; m_dispObjColumn must be positive
			// whenever objects exist.
			vertNum = m_objNum / m_dispObjColumn;
			if( m_objNum % m_dispObjColumn != 0 ) {
				vertNum++;
			}
		}
		// スタート位置オフセット
		if( vertNum > 0 ) {
			// Starts at minus the display length and adds the first object's size plus animated
			// offset of each line. Example: three horizontal lines of width 200 with display 400
			// give 600 - 400 = 200.
			float objLength = ( m_objScrType == eScrollType.horizontal ) ? -m_dispSize.x : -m_dispSize.y;
			for( int i = 0; i < vertNum; i++ ) {
				int btnIdx = i * m_dispObjColumn;
				if( m_objScrType == eScrollType.horizontal ) {
					objLength += ( _objectInfo[btnIdx].size.x + _objectInfo[btnIdx].nowOfs.x );
				} else {
					objLength += ( _objectInfo[btnIdx].size.y + _objectInfo[btnIdx].nowOfs.y );
				}
			}
			objLength += m_ofsScrEnd;
			if( objLength < 0 ) {
				objLength = 0;
			}
			m_scrollMax = (int)objLength;
		}

		// スクロール表示更新
		Offset = Offset;

		// スクロール情報の更新
		UpdateScrollInfo();
		// Forced so every child's visibility is refreshed even when the leading index did not
		// change.
		UpdateScroll( Offset, true );
	}

	/// <summary>
	/// アイテム設定箇所を取得する。
	/// </summary>
	/// <returns>The info gui position.</returns>
	/// <param name="idx">Index.</param>
	public Vector3 GetInfoGuiPos( int idx ) {
		// Computes the position logical index idx would get, with the same math UpdateScroll uses
		// for its slots, so a caller can place something over it.
		if( ObjNum == 0 )
			return Vector3.zero;

		int leftEndIdx = 0; 	// 表示の左端のボタンインデックス
		int btnIdx = 0;
		float ofsWid = 0;

		Vector3 vecWork = m_initObjPos;

		// The leading line start can lie before the offset; ofsWid is the part of that line
		// already scrolled past.
		leftEndIdx = GetOfsBtnIdx( Offset );
		float viewLeftEndPos = GetHeightToIndexInfo( leftEndIdx );

		ofsWid = Offset - viewLeftEndPos;
		if( m_objScrType == eScrollType.horizontal ) {
			vecWork.x -= ofsWid;
		} else {
			vecWork.y += ofsWid;
		}

		Vector3 retVec = vecWork;
		float objLength = 0;
		// Relative to the leading index; it selects which object's size to use and which child
		// slot supplies the z value.
		btnIdx = idx - leftEndIdx;
		float btnLeftEndPos = GetHeightToIndexInfo( idx );
		objLength = btnLeftEndPos - viewLeftEndPos;
		if( m_objScrType == eScrollType.horizontal ) {
			retVec.x += objLength;
		} else {
			retVec.y -= objLength;
		}

		// インフォメーションが現在の表示位置以外にある時
		if( btnIdx < 0 || btnIdx >= m_objNum ) {
			if( btnIdx < 0 ) {
				if( btnIdx % m_objNum == 0 ) {
					btnIdx = 0;
				} else {
					btnIdx = m_objNum + ( btnIdx % m_objNum );
				}
			} else if( btnIdx >= m_objNum ) {
				btnIdx = btnIdx % m_objNum;
			}
		}

		// With m_duplicateChild, objects in one line are placed side by side across the scroll
		// axis by their position within the line; otherwise the slot is shifted back along the
		// scroll axis by one object size per whole line from the leading edge.
		if( m_duplicateChild ) {
			// 表示内重複させている時はこちら
			if( m_objScrType == eScrollType.vertical ) {
				retVec.x += _objectInfo[btnIdx].size.x * ( ( idx - leftEndIdx ) % m_dispObjColumn );
			} else {
				retVec.y -= _objectInfo[btnIdx].size.y * ( ( idx - leftEndIdx ) % m_dispObjColumn );
			}
		} else {
			// 表示は重複させていない時はこちら
			if( m_objScrType == eScrollType.vertical ) {
				retVec.y += _objectInfo[btnIdx].size.y * ( ( idx - leftEndIdx ) / m_dispObjColumn );
			} else {
				retVec.x -= _objectInfo[btnIdx].size.x * ( ( idx - leftEndIdx ) / m_dispObjColumn );
			}
		}

		// z is taken from the matching child slot only when that slot exists; otherwise it stays
		// at m_initObjPos.z.
		if( btnIdx + m_startScrChildIdx < m_endScrChildIdx ) {
			retVec.z = _childInfo[btnIdx + m_startScrChildIdx].gui.GetPosition().z;
		}

		return retVec;
	}

	#region protected method
	/// <summary>
	/// オブジェクトのサイズを設定する。
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="size">Size.</param>
	protected void SetObjectSize( int index, Vector2 size ) {
		// Out-of-range or unallocated indexes are ignored; the new size affects m_scrollMax only
		// after the next UpdateSetInfo.
		if( _objectInfo == null || index < 0 || index >= _objectInfo.Length )
			return;
		_objectInfo[index].size = size; 
	}

	/// <summary>
	/// オフセットを変更する。変更アニメ時間を指定する。
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="offset">Offset.</param>
	/// <param name="animTime">Anim time.</param>
	protected void SetObjectOffset( int index, Vector2 offset, float animTime ) {
		if( _objectInfo == null || index < 0 || index >= _objectInfo.Length )
			return;
		// The animation starts from the value in use now, so changing the target mid-animation
		// continues smoothly; Run advances timer and calls UpdateSetInfo every frame while it
		// runs.
		_objectInfo[index].animStartOfs = _objectInfo[index].nowOfs;
		_objectInfo[index].offset = offset;
		_objectInfo[index].animTime = animTime;
		_objectInfo[index].timer = 0;
	}


	/// <summary>
	/// 現在のオフセット値よりボタンのインデックスを割り出し取得する。
	/// </summary>
	/// <returns>The ofs button index.</returns>
	/// <param name="offset">Offset.</param>
	protected virtual int GetOfsBtnIdx( float offset ) {
		// Maps a scroll offset to the first index of the line at the leading edge, minus
		// m_startSetBtn lines; it is the inverse of GetHeightToIndexInfo.
		if( _objectInfo == null || _objectInfo.Length == 0 ) {
			return 0;
		}
		int i;
		int btnIdx		= -1;		// ボタンインデックス
		int cyclic		= 0;		// 周期
		float pos		= 0;

		// One wrap period of the content: display length plus scrollable length.
		float objLength = (m_objScrType == eScrollType.horizontal)? m_dispSize.x + m_scrollMax : m_dispSize.y + m_scrollMax;

		//--------------
		// リピート補正
		//--------------
		if( m_scrRepeat ) {
			// With repeat the offset is shifted by half an object, so the leading line changes
			// when an object is half scrolled past.
			float objHalf = (m_objScrType == eScrollType.horizontal)? m_objSize.x / 2 : m_objSize.y / 2;
			offset += objHalf;
		}

		//-------------------------
		// 周期計算と一周内に補正
		//-------------------------
		if( offset < 0 ) {
			cyclic = (int)( offset / objLength ) - 1;
			offset %= objLength;
			offset += objLength;
		} else if( offset > objLength ) {
			cyclic = (int)( offset / objLength );
			offset %= objLength;
		}

		// Walks line by line adding each line's size plus animated offset until the line
		// containing the offset is found. Example with lines of 200: offset 450 stops at the third
		// line, index 2 * m_dispObjColumn. If no line contains it, btnIdx stays -1.
		for( i = 0; i < _objectInfo.Length; i += m_dispObjColumn ) {
			float addtion = 0f;
			if( m_objScrType == eScrollType.horizontal ) {
				addtion = ( _objectInfo[i].size.x + _objectInfo[i].nowOfs.x );
			} else {
				addtion = ( _objectInfo[i].size.y + _objectInfo[i].nowOfs.y );
			}
			if( addtion + pos > offset ) {
				btnIdx = i;
				break;
			}
			pos += addtion;
		}

		if( cyclic != 0 ) {
			// Each folded period moves the index by a whole object count, so indexes before the
			// start come out negative.
			btnIdx += m_objNum * cyclic;
		}
		return btnIdx - m_startSetBtn * m_dispObjColumn;
	}

	/// <summary>
	/// 指定された開始スクロール値と距離オフセット値より終了スクロール値のインデックスを取得する。
	/// </summary>
	/// <returns>The offset index from end.</returns>
	protected int GetScrollEndBtnIdx( ) {
		// Leading index the running auto-scroll will end on: its start plus its full travel.
		return GetOfsBtnIdx( m_autoStartScroll + m_offsetScroll );
	}

	/// <summary>
	/// インデックス情報の高さを求める。
	/// </summary>
	/// <returns>The height to index info.</returns>
	/// <param name="index">Index.</param>
	protected float GetHeightToIndexInfo( int index ) {
		// Returns the scroll distance from the content start to the line that holds index,
		// including whole wrap periods for indexes outside 0..objNum-1.
		int i;
		int objNum = m_objNum;
		int cyclic = 0;
		float height = 0;
		if( _objectInfo == null || _objectInfo.Length == 0 ) {
			return 0;
		}
		// The row count is used as the wrap count when there are fewer objects than rows.
		if( objNum < m_dispObjRow ) {
			objNum = m_dispObjRow;
		}
		// A negative index is wrapped and moved to the last index of its line. Example: 6 objects
		// in lines of 3, index -2 has remainder -1, rounds to -1, and gives index 5 in cycle -1.
		if( index < 0 ) {
			cyclic = index / objNum;
			if( index % objNum == 0 ) {
				index = 0;
			} else {
				int temp = index % objNum;
				if( m_dispObjColumn > 1 ) {
					temp += 1;
					temp = ( temp / m_dispObjColumn ) * m_dispObjColumn;
					temp -= 1;
				}
				cyclic -= 1;
				index = objNum + temp;
			}
		} else if( index >= objNum ) {
			cyclic = index / objNum;
			index %= objNum;
		}

		// indexが列内のどこかの場合は計算しない
		if( index < m_dispObjColumn ) {
			height = 0f;
		} else {
			// 考慮すべき項目列
			int calc = index - ( m_dispObjColumn - 1 );
			for( i = 0; i < calc; i += m_dispObjColumn ) {
				int j = i;
				// j can pass the real object count when objNum was raised to m_dispObjRow, so it
				// wraps back into the array.
				if( j >= m_objNum ) {
					j = j % m_objNum;
				}
				if( m_objScrType == eScrollType.horizontal ) {
					height += ( _objectInfo[j].size.x + _objectInfo[j].nowOfs.x );
				} else {
					height += ( _objectInfo[j].size.y + _objectInfo[j].nowOfs.y );
				}
			}
		}
		// Each wrap cycle adds one period minus m_ofsScrEnd; a negative cycle subtracts it.
		if( cyclic != 0 ) {
			float length = (m_objScrType == eScrollType.horizontal)? m_dispSize.x + m_scrollMax : m_dispSize.y + m_scrollMax;
			height += ( length - m_ofsScrEnd ) * cyclic;
		}
		return height;
	}

	/// <summary>
	/// メニューインデックス更新処理
	/// </summary>
	protected virtual void UpdateMenuIdx( ) {
	}

	/// <summary>
	/// Hook run once when a press first becomes a drag or a cancel; empty here.
	/// </summary>
	protected virtual void CalcStartMove( ) {
	}

	/// <summary>
	/// スクロール情報を更新する
	/// </summary>
	protected virtual void UpdateScrollInfo( ) {
		// The thumb size is the visible share of the whole content. Example: display 400 and
		// m_scrollMax 200 give 400 / 600, about 0.67; with nothing to scroll it fills the bar.
		if( m_scrBar != null ) {
			if( m_scrollMax > 0 ) {
				float length = m_objScrType == eScrollType.horizontal ? m_dispSize.x : m_dispSize.y;
				m_scrBar.SetBrockSizeRate( length / ( m_scrollMax + length ) );
			} else {
				m_scrBar.SetBrockSizeRate( 1.0f );
			}
		}
	}

	/// <summary>
	/// オフセット値を更新する。
	/// </summary>
	protected virtual void UpdateScroll( float offset, bool forcin = false ) {
		// Places each child slot from m_startScrChildIdx to m_endScrChildIdx; slot i shows logical
		// index leftEndIdx + i.
		bool	UpdataMenuIndex	= false;
		int		i;
		int		leftEndIdx		= 0; 	// 表示の左端のボタンインデックス
		int		btnIdx			= 0;
		float	ofsWid			= 0;

		Vector3 vecWork = m_initObjPos;

		leftEndIdx = GetOfsBtnIdx( offset );
		float viewLeftEndPos = GetHeightToIndexInfo( leftEndIdx );

		// Amount the leading line is scrolled past; every slot is shifted back by it.
		ofsWid = offset - viewLeftEndPos;
		if( m_objScrType == eScrollType.horizontal ) {
			vecWork.x -= ofsWid;
		} else {
			vecWork.y += ofsWid;
		}

		for( i = 0; i <= ( m_endScrChildIdx - m_startScrChildIdx ); i++ ) {
			Vector3 posWork = vecWork;
			float objLength = 0;
			btnIdx = leftEndIdx + i;
			// Visibility is only refreshed when the leading index changes modulo the object count,
			// or when forced.
			if( IsDifferentMenuIdx( m_leftEndIdx, leftEndIdx ) || forcin ) {
				UpdataMenuIndex = true;
				// Without repeat, or with nothing to scroll, slots past either end of the list are
				// hidden and not positioned.
				if( !m_scrRepeat || m_scrollMax <= 0 ) {
					if( btnIdx < 0 || btnIdx >= m_objNum ) {
						UpdateChildDisp( i + m_startScrChildIdx, false );
						continue;
					}
				}
				UpdateChildDisp( i + m_startScrChildIdx, true );
			}
			if( m_objNum == 0 ) {
				continue;
			}
			// Distance from the leading line to this slot's line along the scroll axis.
			float btnLeftEndPos = GetHeightToIndexInfo( btnIdx );
			objLength = btnLeftEndPos - viewLeftEndPos;
			if( m_objScrType == eScrollType.horizontal ) {
				posWork.x += objLength;
			} else {
				posWork.y -= objLength;
			}
			// インフォメーションが現在の表示位置以外にある時
			if( btnIdx < 0 || btnIdx >= m_objNum ) {
				if( btnIdx < 0 ) {
					if( btnIdx % m_objNum == 0 ) {
						btnIdx = 0;
					} else {
						btnIdx = m_objNum + ( btnIdx % m_objNum );
					}
				} else if( btnIdx >= m_objNum ) {
					btnIdx = btnIdx % m_objNum;
				}
			}

			if( m_duplicateChild ) {
				// 表示内重複させている時はこちら
				if( m_objScrType == eScrollType.vertical ) {
					posWork.x += _objectInfo[btnIdx].size.x * ( i % m_dispObjColumn );
				} else {
					posWork.y -= _objectInfo[btnIdx].size.y * ( i % m_dispObjColumn );
				}
			} else {
				// 表示は重複させていない時はこちら
				if( m_objScrType == eScrollType.vertical ) {
					posWork.y += _objectInfo[btnIdx].size.y * ( i / m_dispObjColumn );
				} else {
					posWork.x -= _objectInfo[btnIdx].size.x * ( i / m_dispObjColumn );
				}
			}

			// Only x and y change; the child's own z is kept.
			posWork.z = _childInfo[i + m_startScrChildIdx].gui.GetPosition().z;
			_childInfo[i + m_startScrChildIdx].gui.SetPosition( posWork );
			_childInfo[i + m_startScrChildIdx].gui.UpdateTransform();

			// Offset of m_startSetBtn objects on both axes, removed from the position given to the
			// colour hook.
			Vector3 baseOffset = new Vector3( m_objSize.x * m_startSetBtn, m_objSize.y * m_startSetBtn, 0 );

			// 子要素の色変更が必要な場合
			UpdateChildColor( i + m_startScrChildIdx, vecWork - baseOffset );
		}
		m_leftEndIdx = leftEndIdx;

		// UpdateMenuIdx only runs when visibility was refreshed, so it follows changes of the
		// leading index.
		if( m_objNum > 0 && UpdataMenuIndex ) {
			UpdateMenuIdx();
		}

		if( m_scrBar != null ) {
			if( m_scrollMax > 0 ) {
				// The rate is offset divided by the scrollable length; during repeat or a
				// SetScrollAnim move it can lie outside 0..1.
				m_scrBar.SetScrollRate( offset / m_scrollMax );
				m_scrBar.SetEnabled( true );
			} else {
				m_scrBar.SetEnabled( false );
			}
		}
	}

	/// <summary>
	/// Child slots are hidden rather than destroyed so they can be reused when the leading index
	/// changes.
	/// </summary>
	protected virtual void UpdateChildDisp( int childIdx, bool isDisp ) {
		_childInfo[childIdx].gui.Hide( !isDisp );
	}

	/// <summary>
	/// Hook for recolouring a slot; it receives the leading-edge position minus the m_startSetBtn
	/// offset, the same for every slot in one call. Empty here.
	/// </summary>
	protected virtual void UpdateChildColor( int childIdx, Vector3 ofsVec ) {
	}

	/// <summary>
	/// 値が違うかどうかの判定をする。
	/// </summary>
	/// <returns><c>true</c>, if menu index was idifferented, <c>false</c> otherwise.</returns>
	/// <param name="temp01">Temp01.</param>
	/// <param name="temp02">Temp02.</param>
	protected bool IsDifferentMenuIdx( int temp01, int temp02 ) {
		// Compares two indexes modulo the object count. Example: with 5 objects, -1 wraps to 4, so
		// -1 and 4 count as equal; with 0 objects the raw values are compared.
		if( ObjNum == 0 ) {
			return ( temp01 != temp02 );
		}
		if( temp01 < 0 || temp01 >= m_objNum ) {
			if( temp01 < 0 ) {
				if( temp01 % m_objNum == 0 ) {
					temp01 = 0;
				} else {
					temp01 = m_objNum + ( temp01 % m_objNum );
				}
			} else if( temp01 >= m_objNum ) {
				temp01 = temp01 % m_objNum;
			}
		}
		if( temp02 < 0 || temp02 >= m_objNum ) {
			if( temp02 < 0 ) {
				if( temp02 % m_objNum == 0 ) {
					temp02 = 0;
				} else {
					temp02 = m_objNum + ( temp02 % m_objNum );
				}
			} else if( temp02 >= m_objNum ) {
				temp02 = temp02 % m_objNum;
			}
		}
		return ( temp01 != temp02 );
	}

	/// <summary>
	/// オフセット変化アニメーションの計算
	/// </summary>
	/// <param name="index">情報インデックス.</param>
	protected virtual void CalcOfsAnim( int index ) {
		// Scales the start-to-goal difference by a factor from Clerp.LerpSub of elapsed and total
		// time, the same call that eases the auto-scroll.
		float timeScale = Clerp.LerpSub( _objectInfo[index].timer, _objectInfo[index].animTime );
		Vector2 baseOfs = _objectInfo[index].animStartOfs;
		Vector2 goalOfs = _objectInfo[index].offset;
		Vector2 ofsDif = goalOfs - baseOfs;
		ofsDif.x *= timeScale;
		ofsDif.y *= timeScale;
		_objectInfo[index].nowOfs = _objectInfo[index].animStartOfs + ofsDif;
	}

	/// <summary>
	/// オートスクロール時間を設定する
	/// </summary>
	protected void	SetAutoScrTime( float time ) {
		// Captures the current offset as the start of the next auto-scroll; callers set
		// m_autoScrTimer themselves afterwards.
		m_autoScrTime = time;
		m_autoStartScroll = Offset;
		// A zero or negative time cancels any auto-scroll: timer and travel are cleared, so
		// IsAutoScroll becomes false.
		if( m_autoScrTime <= 0.0f ) {
			m_autoScrTime		= 0.0f;
			m_autoScrTimer		= 0.0f;
			m_offsetScroll	= 0;
		}
	}

	/// <summary>
	/// ベロの戻し処理が必要かの判定を行う。
	/// </summary>
	/// <returns><c>true</c>, if just was needed, <c>false</c> otherwise.</returns>
	protected bool IsNeedJust( ) {
		bool flg = false;
		// Snapping is only checked when no auto-scroll is running; it is needed when the offset is
		// more than 2 units from the start of the line found by GetOfsBtnIdx plus m_startSetBtn.
		if( m_justScroll && m_autoScrTimer == 0 ) {
			int setBtnIdx = GetOfsBtnIdx( Offset ) + m_startSetBtn;
			float justEndPos = GetHeightToIndexInfo( setBtnIdx );
			float difPos = justEndPos - Offset;
			if( difPos < -2f || difPos > 2f ) {
				flg = true;
			}
		}
		return flg;
	}
	#endregion

	#region CguiObject
	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="time">Time.</param>
	public override void Open( float time = 0 ) {
		// UpdateSetInfo runs first so m_scrollMax and the child positions are valid before the
		// base class opens, and the forced update afterwards refreshes visibility again.
		UpdateSetInfo();
		base.Open( time );
		UpdateScroll( Offset, true );
	}
	#endregion CguiObject

	/// <summary>
	/// イベントシステムを設定する。
	/// </summary>
	/// <param name="eventSystem">Event system.</param>
	public override void SetEventSystem( prironor.ui.CmtUIEventSystem eventSystem ) {
		base.SetEventSystem( eventSystem );

		if( m_pad != null ) {
			// The pad gets the same event system, so drags on it are received.
			m_pad.SetEventSystem( eventSystem );
		}
	}

	#region CguiAe
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init( ) {
		//### フィールドの初期化 ###
		base.Init();

		m_offset			= 0;
		m_autoScrTimer			= 0.0f;
		m_scrBarPreRate		= 0;
		m_moveFlg			= 0;
		m_scrollMax			= 0;
		// -1 makes the first UpdateScroll compare against a fresh value, so a refresh happens
		// unless the leading index wraps to the last object.
		m_leftEndIdx		= -1;
		m_drag				= Vector3.zero;
		m_startScrChildIdx	= 0;
		// Every child becomes a scroll slot, replacing any inspector values of m_startScrChildIdx
		// and m_endScrChildIdx.
		m_endScrChildIdx	= _childInfo.Length - 1;
		m_initObjPos		= Vector3.zero;
	}

	/// <summary>
	/// 実行最初の更新
	/// </summary>
	protected override void Begin( ) {
		base.Begin();
		if( m_pad == null ) {
			// Falls back to this object's own button control only when no pad was set through
			// SetScrollPad.
			m_pad = _buttonCtrl;
		}
		m_rectTrs = GetComponent<RectTransform>();
	}
	/// <summary>
	/// アップデート
	/// </summary>
	protected override void Run( ) {
		base.Run();

		float		offsetWk;		// オフセットワーク
		bool		updateInfo		= false;		// 更新情報フラグ
		bool		updateMenuInfo	= false;		// 更新情報フラグ
		bool		isScrBarCtrl	= false;

		int			speed			= 0;			// スクロール量
		float		cntWk			= 0;			// カウントワーク
		int			i;

		// Frame time, used for the auto-scroll countdown and the object offset animations.
		float		gettime			= Ctime.GetUpdate();
		float		pow				= 0;

		// Both start from the current offset; calcOfs collects this frame's changes and oldOffset
		// detects whether anything moved.
		float		oldOffset		= m_offset;
		float		calcOfs			= m_offset;

		Vector3		dragBuff		= m_drag;;

		if( m_scrBar != null ) {
			// While the scroll bar is being touched, pad input is skipped so the two do not fight.
			if( m_scrBar.GetButtonCtrl().GetButtonState() != eButtonState.none ) {
				isScrBarCtrl = true;
			}
		}

		if( m_pad != null && ( m_moveFlg & (int)eMoveFlg.touchLock ) == 0 && !isScrBarCtrl ) {
			m_pad.SetLayerEnable( _layerEnabled );
			// 押し方向取得
			if( m_pad.GetButtonState() == eButtonState.select ) {
				m_drag = m_pad.GetVecDrag();;
				// 移動開始
				if( m_moveFlg == 0 ) {
					// オートスクロール時間をリセットする
					SetAutoScrTime( 0 );

					// The horizontal threshold is checked first. A drag across the scroll axis
					// with m_outPlayCancel only sets cancel; otherwise the whole drag so far is
					// applied at once, and only when there is something to scroll.
					if( m_drag.x > m_scrStartDragOfsX || m_drag.x < -m_scrStartDragOfsX ) {
						// 移動を開始する場所の設定
						if( m_objScrType == eScrollType.vertical && m_outPlayCancel ) {
							m_moveFlg |= (int)eMoveFlg.cancel;
						} else {
							if( m_scrollMax > 0 ) {
								if( m_objScrType == eScrollType.horizontal ) {
									calcOfs -= m_drag.x;
								} else {
									calcOfs += m_drag.y;
								}
								m_moveFlg |= (int)eMoveFlg.scroll;
							}
						}
					} else if( m_drag.y > m_scrStartDragOfsY || m_drag.y < -m_scrStartDragOfsY ) {
						// 移動を開始する場所の設定
						if( m_objScrType == eScrollType.horizontal && m_outPlayCancel ) {
							m_moveFlg |= (int)eMoveFlg.cancel;
						} else {
							if( m_scrollMax > 0 ) {
								if( m_objScrType == eScrollType.horizontal ) {
									calcOfs -= m_drag.x;
								} else {
									calcOfs += m_drag.y;
								}
								m_moveFlg |= (int)eMoveFlg.scroll;
							}
						}
					}

					if( m_moveFlg != 0 ) {
						// 開始の動きを設定する
						CalcStartMove();
					}
				} else {
					// オフセットを移動する
					m_moveFlg &= ~(int)eMoveFlg.animScroll;
					if( ( m_moveFlg & (int)eMoveFlg.scroll ) != 0 ) {
						if( m_objScrType == eScrollType.horizontal ) {
							calcOfs += -m_drag.x +dragBuff.x;
						} else {
							calcOfs += m_drag.y -dragBuff.y;
						}
					}
				}
			} else {
				// Release: when a drag was running, or the offset sits between line starts, an
				// auto-scroll is started.
				m_moveFlg &= ~(int)eMoveFlg.cancel;
				if( ( m_moveFlg & (int)eMoveFlg.scroll ) != 0 || IsNeedJust() ) {
					if( !m_scrRepeat ) {
						if( calcOfs > m_scrollMax ) {
							calcOfs = m_scrollMax;
						} else if( calcOfs < 0 ) {
							calcOfs = 0;
						}
					}

					// Only a direction component of at least 0.5 on the scroll axis gives speed,
					// truncated from 10 times the pad power. Example: power 0.35 gives 3 and a
					// travel of 600 with the default step.
					if( m_objScrType == eScrollType.horizontal ) {
						offsetWk = m_pad.GetDir().x;
						if( offsetWk <= -0.5f || offsetWk >= 0.5f ) {
							speed = (int)( 10f * m_pad.GetPow() );
							if( offsetWk > 0 ) {
								speed *= -1;
							}
						}
					} else {
						offsetWk = m_pad.GetDir().y;
						if( offsetWk <= -0.5f || offsetWk >= 0.5f ) {
							speed = (int)( 10f * m_pad.GetPow() );
							if( offsetWk < 0 ) {
								speed *= -1;
							}
						}
					}
					float scrTime = m_scrPlayTime;
					// With no flick the auto-scroll only settles, using the snap duration.
					if( speed == 0 ) {
						scrTime = m_justPlayTime;
					}
					// スクロールアニメ時間を設定する。
					SetAutoScrTime( scrTime );
					m_autoScrTimer = scrTime;
					m_offsetScroll = speed * m_onePowerOfs;

					// オフセットスクロール量を調整する
					if( m_justScroll ) {
						float adjustWid = 0f;
						int	setBtnIdx = GetOfsBtnIdx( Offset + m_offsetScroll ) + m_startSetBtn;
						float justEndPos = GetHeightToIndexInfo( setBtnIdx );
						adjustWid = justEndPos - Offset;
						float justChargePos = 0;
						if( m_offsetScroll < 0 ) {
							justChargePos = GetHeightToIndexInfo( setBtnIdx - 1 );
						} else {
							justChargePos = GetHeightToIndexInfo( setBtnIdx + 1 );
						}
						float chargeDif = justChargePos - justEndPos;
						if( m_offsetScroll < 0 ) {
							if( ( justEndPos + chargeDif / 2 ) > ( Offset + m_offsetScroll ) ) {
								adjustWid = justChargePos - Offset;
							}
						} else {
							if( ( justEndPos + chargeDif / 2 ) < ( Offset + m_offsetScroll ) ) {
								adjustWid = justChargePos - Offset;
							}
						}
						m_offsetScroll = adjustWid;
					}

					// When snapping leaves no distance, the auto-scroll is cancelled instead of
					// running for nothing.
					if( m_offsetScroll == 0 ) {
						// オートスクロール時間をリセットする
						SetAutoScrTime( 0 );
					}
					m_moveFlg &= ~(int)eMoveFlg.scroll;
				}
				m_drag = Vector3.zero;
			}
		}

		/////////////////////////////
		//--- ｵｰﾄｽｸﾛｰﾙの処理を行う ---
		/////////////////////////////
		if( m_autoScrTimer > 0 ) {
			float autoScroll = 0f;
			pow = 0;
			// The target is the start plus the eased share of the travel, plus any offset change
			// already made this frame.
			m_autoScrTimer -= gettime;

			cntWk = m_autoScrTime - m_autoScrTimer;
			pow = Clerp.LerpSub( cntWk, m_autoScrTime );
			autoScroll = m_autoStartScroll + ( pow * m_offsetScroll ) + ( calcOfs - Offset );
			if( !m_scrRepeat ) {
				// Without repeat or a SetScrollAnim move, reaching either end clamps the offset
				// and stops the auto-scroll.
				if( ( m_moveFlg & (int)eMoveFlg.animScroll ) == 0 ) {
					if( autoScroll > m_scrollMax ) {
						autoScroll = m_scrollMax;
						SetAutoScrTime( 0 );
					} else if( autoScroll < 0 ) {
						autoScroll = 0;
						SetAutoScrTime( 0 );
					}
				}
			}

			calcOfs = autoScroll;
		}

		if( oldOffset != calcOfs ) {
			updateInfo = true;
		}

		if( m_scrBar != null ) {
			// The scroll bar position is only taken when nothing else moved the offset this frame
			// and the bar rate changed since the previous frame.
			if( !updateInfo ) {
				if( m_scrBar.GetScrollRate() != m_scrBarPreRate ) {
					calcOfs = m_scrBar.GetScrollRate() * m_scrollMax;
					updateInfo = true;
				}
			}
			m_scrBarPreRate = m_scrBar.GetScrollRate();
		}

		if( _objectInfo != null ) {
			//-------------------------------
			// オフセットアニメの処理を行う
			//-------------------------------
			for( i = 0; i < _objectInfo.Length; i++ ) {
				// Every object whose offset is still animating moves toward its target; once its
				// time runs out it is set exactly to the target.
				if( _objectInfo[i].offset != _objectInfo[i].nowOfs ) {
					updateMenuInfo = true;

					_objectInfo[i].timer += gettime;
					if( _objectInfo[i].timer > _objectInfo[i].animTime ) {
						_objectInfo[i].nowOfs = _objectInfo[i].offset;
						_objectInfo[i].timer = _objectInfo[i].animTime;
					} else {
						// オフセットアニメの計算を行う
						CalcOfsAnim( i );
					}
				}
			}
		}

		//------------------------------------
		// 延べ情報更新が必要な場合は更新処理
		//------------------------------------
		if( updateInfo || updateMenuInfo ) {
			// Animated offsets change line lengths, so m_scrollMax is recomputed before the offset
			// is applied.
			if( updateMenuInfo ) {
				UpdateSetInfo();
			}
			Offset = calcOfs;
		}

		//----------------------------
		// キャンセルフラグのチェック
		//----------------------------
		if( ( m_moveFlg & (int)eMoveFlg.cancel ) != 0 ) {
			if( m_cancelFlg == (int)eCancelState.now ) {
				// 最初だけ
				m_cancelFlg = (int)eCancelState.on;
			}
			// 次も
			else if( m_cancelFlg != (int)eCancelState.on ) {
				m_cancelFlg = (int)eCancelState.now;
			}
		} else {
			if( m_cancelFlg == (int)eCancelState.end ) {
				m_cancelFlg = (int)eCancelState.off;
			}
			// 抜けたあとに呼ばれるやつ
			else if( m_cancelFlg != (int)eCancelState.off ) {
				m_cancelFlg = (int)eCancelState.end;
			}
		}
	}
	#endregion CguiAe
}
