/*
 * Runs a vertical list of ikesu entries drawn by six button children, four rows shown at a time.
 * Callers size the list with InitSetObjectNum and fill entries with the SetIkesuInfo and related
 * setters. UpdateMenuIdx writes the entries for the rows from the scroll offset into the children.
 * Each frame, Run loads boss, rui and element sprites through CloadManager, toggles input while
 * scrolling and saves each row's animation positions back into its entry. A gate sequence runs
 * from SetGateButton and StartGateOffset, which scroll to one entry and move it aside, to
 * EndGateOffset, which reverses both, after which Run restores input.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------------------------
// □ソロプレイ中のいけにえ選択画面
//--------------------------------------------------------------------------------
public class CguiIkMnIkesu : CguiScrollBase
{
	// 行動情報
	private enum eChild
	{
		ikesu,	// いけにえパネル
	};

	/// <summary>
	/// Slots in an entry's loaded asset set: 0 boss, 1 rui, and element j at slot 2 + j.
	/// </summary>
	private enum eLoadSprite
	{
		boss,	
		rui,	
		element = 2
	};

	// 表示用情報
	private struct sIkesu
	{
		public bool isInfo;					// 説明ウィンドウの表示状態
		public bool isNew;					// 新着状態
		public int view;					// シルエット状態
		public bool isCamp;					// キャンペーンか否か
		public int campValue;				// キャンペーン意味(加算率／デクリメントAP消費量)
		public int campaignId;				// キャンペーンのid
		public int mode;					// モード
		public Sprite boss;					// ボス画像
		public int[] element;				// エレメント
		public bool isLock;					// ロック状態
		public string title;				// タイトル
		public sbyte stamp;						// スタンプ状態
		public int ikesuIdx;				// いけにえ番号
		public GameObject gate;				// ゲートボタン情報
		public string[] needIkesu;			// 撃破対象のいけにえ名リスト
		public string name;					// いけにえ名
		public string[] terms;				// 開催期間
		public float playBackPosInfo;		// アニメーション再生位置
		public float playBackPosKey;		// アニメーション再生位置
		public float playBackPosBoss;		// アニメーション再生位置
		public Sprite rui;					// 累計情報スプライト
	};
	
	//---------------------------------
	//! メンバ変数
	//---------------------------------
	private sIkesu[] _ikesuInfo;	// 表示用情報リスト
	private bool _scroll;			// スクロールフラグ
	private bool _back;				// 演出終了フラグ
	/// <summary>
	/// Scroll offset before StartGateOffset, restored by EndGateOffset.
	/// </summary>
	private float _backOfs;			// 演出前のスクロールオフセット
	/// <summary>
	/// -1 while no gate sequence runs; Run sets it back to -1 when a sequence ends.
	/// </summary>
	private int _backIdx;			// ゲート演出で表示する情報インデックス
	private float _backTime;		// 演出にかかる時間
	/// <summary>
	/// Per-child flag set by UpdateChildColor when the child's alpha is at least 0.8; Run enables
	/// only these buttons once scrolling stops.
	/// </summary>
	bool[] _btnAlpha;				// ボタンの有効化情報
	/// <summary>
	/// Added to each entry index when asking CloadManager for assets.
	/// </summary>
	int _ikesuNumOfs;				// ロード用バース
	private float _campTime;

	private const int cIkesuNum = 6;	// 画面内に表示する情報の数
	private const float cGateOfsY = -170.0f;	// ゲート演出時のy方向オフセット
	private const float cAnimTime = 0.2f;		// 演出時間補正

	//---------------------------------
	//! メンバー関数
	//---------------------------------
	//----------------
	// いけにえ情報の表示用スプライトをあたえる
	//----------------
	public void SetBoardSprite(Sprite sp1, Sprite sp2)
	{
		for (int i = 0; i < cIkesuNum; i++)
		{
			CguiIkBtnIkesu ikBtn = _childInfo[i].gui as CguiIkBtnIkesu;
			ikBtn.SetBoardSprite(sp1, sp2);
		}
	}

	///<summary>
	///アンロック情報の更新
	///</summary>
	public void SetLock(bool lockk, int idx)
	{
		// Refreshes at once so the visible row shows the new lock state.
		_ikesuInfo[idx].isLock = lockk;
		UpdateMenuIdx();
	}

	///<summary>
	///いけにえの情報が入っているか
	///</summary>
	public bool IsIkesu()
	{
		return _ikesuInfo != null && _ikesuInfo.Length > 0;
	}

	///<summary>
	///ロードで使うオフセットセット
	///</summary>
	public void SetIkesuNumOfs(int num)
	{
		_ikesuNumOfs = num;
	}

	///<summary>
	///いけにえ画面の更新
	///</summary>
	public void UpdateIkesu(float ofs = 0.0f)
	{
		// UpdateSetInfo runs on both sides of the offset change; each child's color is then
		// recomputed with no motion offset.
		UpdateSetInfo();
		Offset = ofs;
		UpdateMenuIdx();
		UpdateSetInfo();
		
		for (int i = 0; i < cIkesuNum; i++)
		{
			UpdateChildColor(i, Vector3.zero);
		}
	}

	///<summary>
	///押されたボタン（番号）伝達
	///</summary>
	public int GetPushBtn()
	{
		int ret = _menuCtrl.GetPushBtn();
		if (ret != -1)
		{
			ret += GetOfsBtnIdx( Offset );
		}
		return ret;
	}

	/// <summary>
	/// 情報ボタンがおされているかを取得
	/// </summary>
	/// <returns>-1:押されてない 0~:押された番号</returns>
	public int GetInfoBtn()
	{
		int ret = -1;
		for (int i = 0; i < cIkesuNum; i++)
		{
			CguiIkBtnIkesu ikBtn = _childInfo[i].gui as CguiIkBtnIkesu;
			if (ikBtn.GetMenuCtrl().GetPushBtn() != -1)
			{
				// The first child whose info menu reports a press wins. Adding the top row's index
				// gives the entry, and a locked entry returns -1.
				ret = i + GetOfsBtnIdx( Offset );
				if (_ikesuInfo[ret].isLock) // ロックされている場合ボタン入力を無効化
				{
					ret = -1;
				}
				break;
			}
		}
		return ret;
	}

	///<summary>
	///いけにえ情報（いけにえ番号）伝達
	///</summary>
	public int GetIkesuID(int idx)
	{
		return _ikesuInfo[idx].ikesuIdx;
	}

	///<summary>
	///いけにえ情報（大きさ）
	///</summary>
	public int GetSilhouette(int idx)
	{
		return _ikesuInfo[idx].view;
	}

	///<summary>
	///いけにえ情報（ロック状態）
	///</summary>
	public bool IsLock(int idx)
	{
		return _ikesuInfo[idx].isLock;
	}

	public bool LengthCheck(int idx)
	{
		bool ret = false;
		if (_ikesuInfo.Length > idx)
		{
			ret = true;
		}
		return ret;
	}

	///<summary>
	///いけにえ情報（撃破対象）
	///</summary>
	public string[] GetNeedIkesuName(int idx)
	{
		return _ikesuInfo[idx].needIkesu;
	}

	///<summary>
	///いけにえ選択ボタンのゲートボタンを保存してゲート時の演出へむかう
	///</summary>
	public void SetGateButton(int idx, GameObject gate)
	{
		_ikesuInfo[idx].gate = gate;
		// The child is idx minus the top row's index, so idx must be a visible row; e.g. entry 7
		// with entry 5 at the top uses child 2.
		CguiIkBtnIkesu ikBtn = _childInfo[idx - GetOfsBtnIdx(Offset)].gui as CguiIkBtnIkesu;
		_ikesuInfo[idx].gate.transform.SetParent(ikBtn.transform);
		gate.transform.localPosition = new Vector3(0, cGateOfsY, 100);
	}

	///<summary>
	///ゲート時の演出スタート
	///</summary>
	public void StartGateOffset(int idx)
	{
		float wk = GetHeightToIndexInfo(idx);
		// The time grows with the distance from the current offset to the target: a Clerp.Lerp
		// result of 0 gives 0.2 seconds and 1 gives 0.3 seconds.
		_backTime = ((Clerp.Lerp( wk - Offset, 510 ) * 0.5f) + 1.0f) * cAnimTime;
		SetScrollAnim( wk , _backTime );
		Vector2 objOffset = Vector2.zero;
		// The chosen entry is moved 680 units in y over the same time as the scroll.
		objOffset.y = 680;
		SetObjectOffset( idx, objOffset, _backTime );
		_backOfs = Offset;
		_backIdx = idx;
		// Cleared so Run does not end the sequence before EndGateOffset is called.
		_back = false;
	}

	///<summary>
	///ゲート時の演出エンド
	///</summary>
	public void EndGateOffset()
	{
		Vector2 objOffset = Vector2.zero;
		SetObjectOffset( _backIdx, objOffset, _backTime );
		// Both reverse animations reuse the time from StartGateOffset. _back lets Run finish the
		// sequence once the offset animation stops.
		SetScrollAnim( _backOfs, _backTime );
		_back = true;
	}

	//----------------
	//● 影にセットするイベントシステムをあたえる
	//●p_eventSystem : イベントシステム
	//●return ； なし
	//----------------
	public void SetPadEventSystem( prironor.ui.CmtUIEventSystem eventSystem )
	{
		m_pad.SetEventSystem( eventSystem );
		m_pad.SetPowerLength( 400f );
	}

	//----------------
	//● 子供の総数セット
	//●param : num 総数
	//----------------
	public override void InitSetObjectNum( int num )
	{
		base.InitSetObjectNum( num );
		_ikesuInfo = new sIkesu[num];
		SetButtonEnabled( true );
	}

	//----------------
	//● ボタンの有効無効をセットする
	//●p_enabled : 有効か否か
	//----------------
	public void SetScrollEnabled( bool enabled )
	{
		m_pad.SetBtnEnable( enabled );
	}

	///<summary>
	///いけにえ情報を入れる1（状態）
	///</summary>
	public void SetIkesuInfo1(int idx, int ikesuIdx, bool isNew, bool isCamp, bool isLock, int view)
	{
		// Indices outside the list are ignored, as in the other SetIkesu setters and SetTerms.
		if(idx < 0 || idx >= _ikesuInfo.Length) return; // クラッシュするから回避してみた
		_ikesuInfo[idx].isNew = isNew;
		_ikesuInfo[idx].isCamp = isCamp;
		_ikesuInfo[idx].isLock = isLock;
		_ikesuInfo[idx].ikesuIdx = ikesuIdx;
		_ikesuInfo[idx].view = view;
		_ikesuInfo[idx].gate = null;
		_ikesuInfo[idx].isInfo = false;
		// Each entry's key animation starts at a random point from 0 to 90 so rows do not play in
		// step; the boss animation starts at 0.
		_ikesuInfo[idx].playBackPosKey = Random.Range(0.0f, 90.0f);
		_ikesuInfo[idx].playBackPosBoss = 0;
	}

	///<summary>
	///いけにえ情報を入れる2（タイトル、エレメント、スタンプ、いけにえ名）
	///</summary>
	public void SetIkesuInfo2(int idx, string title, int[] element, sbyte stamp, string name)
	{
		if(idx < 0 || idx >= _ikesuInfo.Length) return; // クラッシュするから回避してみた
		_ikesuInfo[idx].title = title;
		_ikesuInfo[idx].element = element;
		_ikesuInfo[idx].stamp = stamp;
 		_ikesuInfo[idx].name = name;
	}

	///<summary>
	///いけにえ情報を入れる3（モード情報）
	///</summary>
	public void SetIkesuMode(int idx, int mode)
	{
		if(idx < 0 || idx >= _ikesuInfo.Length) return; // クラッシュするから回避してみた
		_ikesuInfo[idx].mode = mode;
	}

	///<summary>
	///いけにえ情報を入れる4（開催期間）
	///</summary>
	public void SetTerms(int idx, string[] terms)
	{
		if(idx < 0 || idx >= _ikesuInfo.Length) return; // クラッシュするから回避してみた
		_ikesuInfo[idx].terms = terms;
	}

	///<summary>
	///いけにえ情報を入れる5（撃破対象のいけえ名リスト）
	///</summary>
	public void SetNeedIkesu(int idx, string[] str)
	{
		_ikesuInfo[idx].needIkesu = str;
	}

	//----------------
	// ボスとエレメントのスプライトをセット
	//----------------
	private void SetSprite()
	{
		int i = 0;
		int idx = GetOfsBtnIdx( Offset );
		if (_ikesuInfo == null)
		{
			return;
		}
		for (i = 0; (i < cIkesuNum); i++)
		{
			int obj_idx = idx + i;
			if (obj_idx >= _ikesuInfo.Length)
			{
				break;
			}

			CguiIkBtnIkesu childIkesu = _childInfo[ i ].gui as CguiIkBtnIkesu;
			if (childIkesu != null && obj_idx >= 0)
			{
				// A locked entry only hides its elements and fetches no assets.
				if(_ikesuInfo[obj_idx].isLock)
				{
					childIkesu.SetElementHide();
				}
				else
				{
					Sprite sp = CloadManager.Instance.GetAsset(obj_idx + _ikesuNumOfs, (int)eLoadSprite.boss) as Sprite;
					if (sp != null)
					{
						// The second argument is true for any view other than small.
						childIkesu.SetBossIcon(sp, _ikesuInfo[obj_idx].view != (int)CguiIkBtnIkesu.eBossIcon.small);
					}
					else
					{
						childIkesu.SetBossIcon(null, _ikesuInfo[obj_idx].view != (int)CguiIkBtnIkesu.eBossIcon.small);
					}
					for (int j = 0; j < _ikesuInfo[obj_idx].element.Length; j++)
					{
						// An element value of -1 leaves that slot empty; other values use asset
						// slot 2 + j of this entry.
						if(_ikesuInfo[obj_idx].element[j] != -1)
						{
							Sprite spe =CloadManager.Instance.GetAsset(obj_idx + _ikesuNumOfs, j + (int)eLoadSprite.element) as Sprite;
							childIkesu.SetElement(j, spe);	
						}
						else
						{
							childIkesu.SetElement(j, null);	
						}
					}
					Sprite sr =CloadManager.Instance.GetAsset(obj_idx + _ikesuNumOfs, (int)eLoadSprite.rui) as Sprite;
					childIkesu.SetRuiIcon(sr);
				}
			}
		}
	}
	
	
	///<summary>
	///新着情報の更新
	///</summary>
	public bool SetIkesuNew(int idx, bool isNew, sbyte stamp = -1, bool reset = false)
	{
		// Only an entry that is still new changes unless reset is set; the return value tells
		// whether it changed.
		if (_ikesuInfo[idx].isNew || reset)
		{
			_ikesuInfo[idx].isNew = isNew;
			_ikesuInfo[idx].stamp = stamp;
			return true;
		}
		return false;
	}

	///<summary>
	///ボスの説明画面の表示状態更新
	///</summary>
	public void SetBossInfo(bool isInfo)
	{
		// Acts on the entry of the running gate sequence, so _backIdx must be valid: between
		// StartGateOffset and the end of that sequence in Run.
		_ikesuInfo[_backIdx].isInfo = isInfo;
		_ikesuInfo[_backIdx].playBackPosInfo = 0;
	}

	//----------------
	// ● メニューインデックス更新
	//----------------
	protected override void UpdateMenuIdx()
	{
		int i = 0;
		int idx = GetOfsBtnIdx( Offset );


		for (i = 0; i < cIkesuNum; i++)
		{
			int obj_idx = idx + i;
			if (obj_idx >= _ikesuInfo.Length)
			{
				break;
			}
			CguiIkBtnIkesu childIkesu = _childInfo[ i ].gui as CguiIkBtnIkesu;
			if ( childIkesu != null && obj_idx >= 0 )
			{
				childIkesu.SetBossInfo(_ikesuInfo[obj_idx].isInfo, _ikesuInfo[obj_idx].playBackPosInfo);
				childIkesu.SetNewIcon(_ikesuInfo[obj_idx].isNew, _ikesuInfo[obj_idx].isLock);
				childIkesu.SetTitle(_ikesuInfo[obj_idx].title);
				childIkesu.SetStamp((CguiIkBtnIkesu.eStamp)_ikesuInfo[obj_idx].stamp);
				childIkesu.SetIkesuName(_ikesuInfo[obj_idx].name);
				childIkesu.SetMode(_ikesuInfo[obj_idx].mode);
				childIkesu.SetTerms(_ikesuInfo[obj_idx].terms);
				childIkesu.SetCampaign( -1, 0);

				childIkesu.SetLock(_ikesuInfo[obj_idx].isLock);
				// Re-parents the gate to whichever child now shows the entry, so it follows the
				// entry while the list scrolls.
				if(_ikesuInfo[obj_idx].gate != null)
				{
					_ikesuInfo[obj_idx].gate.transform.SetParent(childIkesu.transform);
					_ikesuInfo[obj_idx].gate.transform.localPosition = new Vector3(0, cGateOfsY, 100);
				}
				// Reads back the info animation position after SetBossInfo so the next refresh
				// resumes from there.
				_ikesuInfo[obj_idx].playBackPosInfo = childIkesu.GetPlayBackPosInfo();
				childIkesu.SetKeyAnim(_ikesuInfo[obj_idx].playBackPosKey);
				childIkesu.SetBossAnim(_ikesuInfo[obj_idx].playBackPosBoss);
				childIkesu.SetRuiIcon(_ikesuInfo[obj_idx].rui);
			}
		}

	}

	//----------------
	// ● ボタンのalpha値更新
	//----------------
	protected override void UpdateChildColor(int childIdx, Vector3 ofsVec)
	{
		int childNum = childIdx - m_startScrChildIdx;
		// Position relative to the first scrolled child picks the fade. The first column fades in
		// from dark and the next child uses 1.5 - vecW. Children from dispObjAllNum +
		// m_startSetBtn on (5 with Init's values) fade out.
		int dispObjAllNum = (m_dispObjColumn * m_dispObjRow);
		int column = m_dispObjColumn;
		int objBackNum = dispObjAllNum + m_startSetBtn;
		// Motion as a fraction of one row: with the row height of 175, ofsVec.y 87.5 gives 0.5, so
		// the second child gets 1 - 0.5 + 0.5 = 1.0.
		float vecW = ofsVec.y / m_objSize.y;

		float color = 1.0f;
		if (childNum < column) //先頭は黒からフェードイン
		{
			color = 0.5f - (Clerp.LerpSub(vecW,1f) * 0.5f);
		}
		else if (childNum == column) //2番目は黒に近い灰からフェードイン
		{
			color = 1.0f - vecW + 0.5f;
		}
 		else if (objBackNum <= childNum) //後ろから2番目から黒にフェードアウト
		{
			color = Clerp.LerpSub(vecW,1f);
		}

		if (_ikesuInfo != null && _ikesuInfo.Length >= 1)
		{
			_childInfo[ childNum + m_startScrChildIdx ].gui.SetMasterColor(new Color(1, 1, 1, color));
		}
		
		// A button counts as usable at alpha 0.8 or more; Run reads this when scrolling stops.
		if(_btnAlpha[childIdx - m_startScrChildIdx] != (color >= 0.8f))
		{
			_btnAlpha[childIdx - m_startScrChildIdx] = color >= 0.8f;
		}
	}

	///<summary>
	///すべてのボタンの有効無効をセットする
	///</summary>
	private void SetButtonEnabled(bool enabled)
	{
		for(int i = 0; i < cIkesuNum; i++)
		{
			CguiIkBtnIkesu ikBtn = _childInfo[i].gui as CguiIkBtnIkesu;
			ikBtn.SetBtnEnable(enabled);
		}
	}

	// 初期化
	protected override void Init()
	{
		_backIdx = -1;
		m_objScrType = eScrollType.vertical;	// 上下表示
		m_dispObjColumn = 1;    				// 表示列数
		m_dispObjRow = 4;       				// 表示行数

		m_startScrChildIdx = (int)eChild.ikesu;	// スクロール対象のGUI情報
		// Six children (0 to 5) scroll while four rows are shown.
		m_endScrChildIdx = (int)eChild.ikesu + 5;

		//==================================================================
		// 設定するid番号（状態を取得したいid）を指定する
		// 該当の部分（ボタン）を押したら、決定ボタンを押したことになる
		// 又、カーソルのハイライト位置もこの位置を目標にする
		// m_objScrTypeがhorizon(横の時)は列、そうでないときは行の情報を加味する
		// idは
		// 0 ～ ( 表示列数 * 表示行数 )のスクロール対象描画領域のid
		// ( 表示列数 * 表示行数 ) ～ スクロールの対象外領域の描画領域
		//==================================================================
		m_duplicateChild = true;    			// 行（列）を重複表示
		m_objSize = new Vector2( 400, 175 );  	// 一個のObjサイズ
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;
		m_startSetBtn = 1;
		m_ofsScrEnd = 30;
		m_onePowerOfs = 100;
		List<CguiObject.sChild> tempList = new List<CguiObject.sChild>();
		// Six flags and a six-entry child list all taken from entry 0 match cIkesuNum; the list is
		// set before base.Init runs.
		_btnAlpha = new bool[6] {true,true,true,true,true,true};
		for (int i = 0; i < 6; i++)
		{
			tempList.Add(_childInfo[0]);
		}
		SetChildInfoArray(tempList.ToArray());
		base.Init();
 	}

	// 初動
	protected override void Begin()
	{
		base.Begin();
		_menuCtrl.InitSetBtnNum( cIkesuNum );
		for( int i = 0 ; i < cIkesuNum ; i++ )
		{
			_menuCtrl.SetBtnInfo( i , _childInfo[ i ].gui.GetButtonCtrl() , i );
		}
	}

	//----------------
	//バトル実行時アップデート
	//----------------
	protected override void Run()
	{
		base.Run();
		if(_ikesuInfo == null || _ikesuInfo.Length == 0)return;
		// Marks the top entry plus the load offset as current in CloadManager before fetching
		// sprites for the visible rows.
		CloadManager.Instance.SetCurrent(GetOfsBtnIdx(Offset) + _ikesuNumOfs);
 		SetSprite();
		bool scroll = IsScroll();
		//---------------------
		// スクロール中の子供のボタンを無効 
		// => ボタンのαを反映
		//---------------------
		if(scroll != _scroll)
		{
			// Runs only when the scroll state changes. Buttons stay disabled while scrolling; when
			// it stops, each child follows its alpha flag, and children at Length + 1 or above are
			// disabled, e.g. children 4 and 5 with 3 entries.
			SetButtonEnabled(!scroll);
			if(!scroll)
			{
				for(int i = 0; i < cIkesuNum; i++)
				{
					CguiIkBtnIkesu ikBtn = _childInfo[i].gui as CguiIkBtnIkesu;
					ikBtn.SetBtnEnable(_btnAlpha[i]);
					if(i >= _ikesuInfo.Length + 1)
					{
						ikBtn.SetBtnEnable(false);
					}
				}
			}
		}
		//---------------------
		// ゲート演出時のスクロールの有効化、終了検知
		//---------------------		
		if(_backIdx != -1)
		{
			// All row buttons and the scroll pad stay disabled while the gate offset animation
			// runs.
			if(IsOffsetAnim(_backIdx))
			{
				SetButtonEnabled(false);
				m_pad.SetBtnEnable(false);
			}
			else
			{
				if(!IsOffsetAnim(_backIdx) && _back)
				{
					// The sequence ends only after EndGateOffset set _back and the reverse
					// animation stopped; the gate is dropped and input follows the alpha flags
					// again.
					_ikesuInfo[_backIdx].gate = null;
					_backIdx = -1;
					m_pad.SetBtnEnable(true);
					SetButtonEnabled(true);
					for(int i = 0; i < cIkesuNum; i++)
					{
						CguiIkBtnIkesu ikBtn = _childInfo[i].gui as CguiIkBtnIkesu;
						ikBtn.SetBtnEnable(_btnAlpha[i]);
					}
				}
			}
		}

		//---------------------
		//現在の子のアニメーションの位置記憶
		//---------------------
		int idx = GetOfsBtnIdx( Offset );
		if(_ikesuInfo != null)
		{
			for (int i = 0; i < cIkesuNum; i++)
			{
				int objIdx = idx + i;
				if (objIdx >= _ikesuInfo.Length)
				{
					break;
				}
				CguiIkBtnIkesu chiledIkesu = _childInfo[i].gui as CguiIkBtnIkesu;
				if (chiledIkesu != null && objIdx >= 0)
				{
					// Saved each frame so UpdateMenuIdx can restore these animations when the
					// entry lands on another child after scrolling.
					_ikesuInfo[objIdx].playBackPosKey = chiledIkesu.GetPlayBackPosKey();
					_ikesuInfo[objIdx].playBackPosBoss = chiledIkesu.GetPlayBackPosBoss();
				}
			}		
		}

		_scroll = scroll;
	}	
}
