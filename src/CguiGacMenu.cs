/*
 * A horizontally scrolling gacha menu built on CguiScrollBase. Three CguiGacList slots show the
 * previous, current and next gacha around the scroll index, up to ten point markers show and
 * select the position, and one CguiGacBtnList holds the play buttons. Callers size it with
 * SetItemNum, feed resources with SetGachaRes, then poll GetUpdataFlag and the GetPush methods.
 * Run ties this together each frame: it refreshes slot sprites when resources change, moves the
 * markers when the index changes, hides the play buttons while scrolling, and scrolls to a tapped
 * marker.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャメニュー
/// </summary>
public class CguiGacMenu : CguiScrollBase
{
    private const int cITEM_MAX = 3;
    private const int cPOINT_MAX = 10;
    private const float cPOINT_OFFSET = 40f;

	public enum eBtn
	{
		arrowL = 0,
		arrowR,
		num,
	}
	/// <summary>
	/// Child layout after Init expands the array: arrows 0 and 1, list slots 2 to 4, button list 5,
	/// points 6 to 15, 16 in total. btnStart equals arrowL.
	/// </summary>
	private enum eChild
	{
		btnStart = (int)arrowL,
		arrowL = 0,
		arrowR,
		btnEnd,

		list = 2,
		list1 = 3,
		list2 = 4,

		btnlist = (int)list + cITEM_MAX,

		point = (int)btnlist + 1,

		num = (int)point + cPOINT_MAX,

		btnNum = (int)eBtn.num,
	}
	/// <summary>
	/// Child layout as authored, before Init: arrows 0 and 1, one list at 2, button list at 3, one
	/// point at 4.
	/// </summary>
	enum eOriginChild
	{
		btnStart = (int)arrowL,
		arrowL = 0,
		arrowR,
		btnEnd,

		list = 2,

		btnlist = (int)list + 1,

		point = (int)btnlist + 1,

		num = (int)point + 1,

		btnNum = (int)eBtn.num,
	}

	/// <summary>ガチャリスト</summary>
	CguiGacList _mainGui;

	/// <summary>選択されているガチャ</summary>
	int _selectIdx;
	int _gachaNum;
	bool _arrowView;
	bool _updataFlg;

	/// <summary>表示に使用するガチャリソース</summary>
	CgachaRes [] _resTable;

	struct sBox
	{
		public CgachaData.eGachaType type;
		public int nokori;
		public int max;
	}

	sBox [] _boxData;

	bool _prevScroll = false;

	bool _move = false;

	protected override void Init()
	{
		int lp;
		List<CguiObject.sChild> ary = new List<CguiObject.sChild>();

		// The authored array is read here, before SetChildInfoArray replaces it, so eOriginChild
		// indices still apply in both loops below.
		for (lp = 0; lp < _childInfo.Length; lp++)
		{
			ary.Add(_childInfo[lp]);
		}

		//コピーのリスト追加
		for (lp = 0; lp < ( cITEM_MAX - 1 ); lp++)
		{
			// Inserting the list entry twice at index 3 puts list entries at 2, 3 and 4 and pushes
			// the button list to 5, matching eChild.
			ary.Insert((int)eChild.list + 1, _childInfo[(int)eOriginChild.list]);
        }

        //ポイント追加
        for (lp = 0; lp < cPOINT_MAX - 1; lp++)
        {
            // The point entry is inserted nine times after index 6, filling 6 to 15.
            ary.Insert((int)eChild.point + 1, _childInfo[(int)eOriginChild.point]);
        }




        SetChildInfoArray(ary.ToArray());

        // base.Init must see the expanded array, so it runs after SetChildInfoArray.
        base.Init();

        m_dispObjRow = 1;
		m_dispObjColumn = 1;

		m_objSize = new Vector2(580f, 580f);

		// Shifts scroll indexes by one so the center slot, not the left one, holds the selected
		// gacha; GetScrIdx adds this back.
		m_startSetBtn = 1;

		// 開始オブジェクト
		m_startScrChildIdx = (int)eChild.list;
		// 終了オブジェクト
		m_endScrChildIdx = (int)eChild.list2;

		// スクロール範囲外の場合に再生成を行うか
		m_duplicateChild = true;

		// スクロール移動完了余りを最後に移動させるか？
		m_scrRepeat = true;

		// スクロールのフリック演算を停止してボタン位置まで移動させるか
		m_justScroll = true;

		// スクロール移動途中にボタン押すと次の処理に移動する時間（速い<->遅い）
		m_scrPlayTime = 0.25f;
		m_justPlayTime = 0.25f;

        m_onePowerOfs = 50;

    }

    protected override void Begin()
	{
		base.Begin();
		
		_menuCtrl.InitSetBtnNum( (int)eBtn.num );

		// Arrow buttons become menu buttons 0 and 1, matching eBtn.
		int bgn = (int)eChild.btnStart;

		for( int lp = 0 ; lp < (int)eBtn.num ; lp++ )
		{
			_menuCtrl.SetBtnInfo( lp, _childInfo[ bgn + lp ].gui.GetButtonCtrl(), lp );
		}

		// Run compares the selection only once this is set.
		_mainGui = _childInfo [ (int)eChild.list ].gui as CguiGacList;
	}

	public override void Open(float time = 0)
	{
		base.Open(time);
		// Arrow visibility and input follow the value given to SetArrowView before opening.
		_childInfo[(int)eChild.arrowL].gui.Hide(!_arrowView);
		_childInfo[(int)eChild.arrowR].gui.Hide(!_arrowView);
		
		var arrowl = _childInfo [ (int)eChild.arrowL ].gui as CguiCoIcnArrow;
		arrowl.SetBtnUse( _arrowView );
		arrowl.SetBtnEnable( _arrowView );
		arrowl.SetTouchAnim( false );
		
		var arrowr = _childInfo [ (int)eChild.arrowR ].gui as CguiCoIcnArrow;
		arrowr.SetBtnEnable( _arrowView );
		arrowr.SetBtnUse( _arrowView );
		arrowr.SetTouchAnim( false );

        SetPoint();
	}

	/// <summary>
	/// 押されたボタンの情報を取得する
	/// </summary>
	public int GetPushBtn()
	{
		int idx = -1;

		if (idx == -1)
		{
			//ボタンを押しているとき
			idx = _menuCtrl.GetPushBtn ();
		}
		return idx;
	}

	/// <summary>
	/// 選択されたガチャの情報を取得する
	/// </summary>
	public int GetPushTop()
	{
		// list1 is the center slot, which SetGachaData fills with the selected gacha; its only
		// menu button is reset, so 0 means the center reset was pressed.
		int idx = _childInfo[(int)eChild.list1].gui.GetMenuCtrl().GetPushBtn();
		return idx;
	}

    /// <summary>
    /// パイ値のセットアップ
    /// </summary>
    public void SetValue( long val )
	{
	}

	/// <summary>
	/// アイコンのセットアップ
	/// </summary>
	public void SetIconTex(CguiGacPlayBtn.eTexture tex)
	{
		
	}
	/// <summary>
	/// アイコンのセットアップ
	/// </summary>
	public void SetIconTex(Sprite tex)
	{
		
	}
	/// <summary>
	/// 矢印の表示をセット
	/// </summary>
	public void SetArrowView(bool flg)
	{
		_arrowView = flg;
	}
	/// <summary>
	/// ガチャ数をセット
	/// </summary>
	public void SetGachaNum(int num)
	{
		_gachaNum = num;
	}
	/// <summary>
	/// ガチャのリストクラスを取得
	/// </summary>
	public CguiGacList GetListClass(int gachaIdx)
	{
		// gachaIdx here is a slot position 0 to 2 (left, center, right), not a gacha number.
		return _childInfo[(int)eChild.list + gachaIdx].gui as CguiGacList;
	}

    /// <summary>
    /// プッシュされてるポイント
    /// </summary>
    private int GetPushPoint()
	{
		int idx = 0;
		int pushPoint = -1;

		for (idx = 0; idx < cPOINT_MAX; idx++)
		{
			int sIdx = idx + (int)eChild.point;

			// 選択
			if (idx < _gachaNum)
			{
				if (_childInfo[sIdx].gui.GetButtonCtrl().ChangeButtonState(eButtonState.fix))
				{
					// The first pressed point wins; -1 means none was pressed.
					pushPoint = idx;
					break;
				}
			}
		}

		return pushPoint;
	}

    /// <summary>
    /// ポイントのセットアップ
    /// </summary>
    private void SetPoint()
	{
        int lp, child;
        var point = default ( CguiGacPoint );

        // Centers the row on x = 0: with 3 gachas ofs is -40 and the points sit at -40, 0, 40;
        // with 4 they sit at -60, -20, 20, 60.
        float ofs = (float)( _gachaNum - 1 ) / 2 * cPOINT_OFFSET * -1;

        for ( lp = 0 ; lp < cPOINT_MAX ; lp++ )
		{
			child = lp + (int)eChild.point;

			if (lp < _gachaNum )
			{
				_childInfo [ child ].gui.Hide ( false );
				_childInfo [ child ].gui.GetButtonCtrl().SetBtnEnable(true);

				point = _childInfo[child].gui as CguiGacPoint;
				
                var pos = Vector3.zero;
                pos.x = lp * cPOINT_OFFSET + ofs;

                point.SetPosition(pos);

				// Only the point at the current scroll index shows its selected look.
				if ( lp != GetScrIdx() )
				{
					point.SetPoint ( false );
				} else {
					point.SetPoint ( true );
				}
			} else {
				_childInfo[child].gui.Hide ( true );
				_childInfo [ child ].gui.GetButtonCtrl().SetBtnEnable(false);
			}
		}
	}

	protected override void Run()
	{
		base.Run();

		bool chk = IsScroll ();

		//更新
		if ( _update == true )
		{
			// _update is raised by SetGachaRes when a resource changes, so the slot sprites are
			// refreshed once here.
			_update = false;
			//データセットアップ
			SetGachaData(GetScrIdx());
		}
		//メインガチャを変更
		if (_mainGui != null )
		{
			// Markers are redrawn only when the scroll index changes.
			if (_selectIdx != GetScrIdx())
			{
				_selectIdx = GetScrIdx();
				SetPoint();
			}
		}

		//スクロール終了後
		if (_prevScroll != chk)
		{
			_prevScroll = chk;

			if (chk == false)
			{
                _childInfo[(int)eChild.btnlist].gui.Open();

                // The pad was disabled by MoveScroll and comes back once that scroll has stopped.
                if (_move == true)
				{
					m_pad.SetBtnEnable(true);
				}
			}
			else
			{
                _childInfo[(int)eChild.btnlist].gui.Close();
			}
		}
		//ポイントを押されたら
		int push_point = GetPushPoint();
		
		// A tapped point scrolls there only while idle and only when it differs from the current
		// index.
		if (push_point != -1 &&
			IsScroll() == false &&
			GetScrIdx() != push_point )
		{
			SetScrollAnim(GetHeightToIndexInfo(push_point), m_scrPlayTime);
		}
		
	}
	//スクロール位置のセット
	public void SetScrOfs(int idx)
	{
		// Jumps straight to the index without animation, then refreshes the scroll info and slots.
		Offset = GetHeightToIndexInfo(idx);
		UpdateSetInfo();
		UpdateMenuIdx();
	}
    /// <summary>
    /// 表示のインデックスを取得する
    /// </summary>
	public int GetScrIdx()
	{
		int idx = GetOfsBtnIdx(Offset) + m_startSetBtn;

		// e.g. with 4 gachas, a base index of 3 gives 4, which wraps to 0, and -2 gives -1, which
		// wraps to 3; one add or subtract covers a single cycle.
		if (idx < 0) idx += ObjNum;

		if (idx > ObjNum - 1) idx -= ObjNum;
		
		return idx;
	}
	/// <summary>
	/// パッドをセット
	/// </summary>
	public void SetPad(CbuttonCtrl pad)
	{
		SetScrollPad(pad);
	}


    /// <summary>
    /// ガチャ数設定(ここでしか変えられない)
    /// </summary>
    public void SetItemNum(int num)
	{
		// Allocates the resource and box tables with num entries; SetGachaRes, IsGachaRes and
		// SetGachaData index them, so this must run first.
		InitSetObjectNum(num);
		//リソースのテーブル作成
		_resTable = new CgachaRes [ num ];
		_boxData = new sBox[num];
	}
    /// <summary>
    /// 現在選択されているアイテムデータセットアップ >> ガチャ更新呼んで
    /// </summary>
	protected override void UpdateMenuIdx()
	{
		// Raises the flag read by GetUpdataFlag and refreshes the three slots for the new index.
		_updataFlg = true;
		SetGachaData(GetScrIdx());
	}
	/// <summary>
	/// 表示可能のガチャ数をUU
	/// 左から右へ
	/// </summary>
	public int GetViewMax()
	{
		//左右とセンター
		return cITEM_MAX;
	}
	/// <summary>
	/// 更新フラグを取得
	/// </summary>
	public bool GetUpdataFlag()
	{
		// Reading clears the flag, so each scroll change is reported once.
		bool ret = _updataFlg;
		_updataFlg = false;
		return ret;
	}

	/// <summary>
	/// 移動判定(true 左　false 右)
	/// </summary>
	public void MoveScroll(bool left)
	{
		if (left == true)
		{
			SetScrollAnim(GetHeightToIndexInfo(GetScrIdx() - 1), m_scrPlayTime);
		}
		else
		{
			SetScrollAnim(GetHeightToIndexInfo(GetScrIdx() + 1), m_scrPlayTime);
		}

		// Marks a button-driven move and disables the pad until Run sees the scroll stop.
		_move = true;
		m_pad.SetBtnEnable (false);

        CsoundManagerCri.Instance.Play(94, false, 0, 8, 0, 5);
    }
	/// <summary>
	/// ガチャリソースをセット
	/// </summary>
	public void SetGachaRes(int idx , CgachaRes res )
	{
		// A different resource object flags a slot refresh for the next Run; setting the same one
		// again does not.
		if (_resTable[idx] != res)
		{
			_update = true;
		}
		_resTable[idx] = res;
	}
	/// <summary>
	/// 番号にガチャリソースが含まれているか
	/// </summary>
	public bool IsGachaRes(int idx )
	{
		if (_resTable[idx] != null)
		{
			return true;
		}
		return false;
	}

	public void SetGachaBox(int idx , CgachaData.eGachaType type, int nokori, int max )
	{
		sBox data;
		data = new sBox();
		data.type = type;
		data.nokori = nokori;
		data.max = max;
		// Indexes past the table are ignored.
		if (idx < _boxData.Length)
		{
			_boxData[idx] = data;
		}
	}

	private bool _update = false;

	/// <summary>
	/// ガチャか名をセット > idxはガチャ番号
	/// </summary>
	public void SetGachaData(int gachaIdx)
	{
		int lp;
		int idx = gachaIdx;

		//左右とセンター
		for (lp = 0; lp < GetViewMax(); lp++)
		{
			CguiGacList gui;

			int n;
			gui = _childInfo[(int)eChild.list + lp].gui as CguiGacList;
			// Slot lp shows gacha idx - 1 + lp, so slots 0, 1 and 2 get the previous, selected and
			// next gacha.
			n = idx - 1 + lp;
			
			//対象表示用ガチャがある場合
			if( _resTable.Length > 1 )
			{
				//左へ
				if (n < 0)
				{
					n = _resTable.Length - 1;
				}
				else if (n >= _resTable.Length)
				{
					n = 0;
				}
				if (_resTable[n] != null)
				{
					gui.SetItemTex( _resTable[n].sprite[0] );
				}
			}
			else
			{
				// With one resource only the slot whose n is 0 shows it; the others are hidden
				// through a null sprite.
				if (n == 0)
				{
					if (_resTable[n]!=null)
					{
						gui.SetItemTex(_resTable[n].sprite[0]);
					}
				}
				else
				{
					gui.SetItemTex(null);
				}
			}
			
		}

	}
    /// <summary>
    /// アイテムテクスチャ
    /// </summary>
    public void SetItemTex( int gachaIdx , Sprite spr )
	{
		CguiGacList gui;

		gui = _childInfo[(int)eChild.list + gachaIdx ].gui as CguiGacList;

		gui.SetItemTex ( spr );
	}

	//コピーを見るよう
	public void SetItemCopyTextTex( int gachaIdx , Sprite spr )
	{
		CguiGacList gui;
		
		gui = _childInfo[(int)eChild.list + gachaIdx ].gui as CguiGacList;
		
		gui.SetItemCopyTextTex ( spr );
	}
	/// <summary>
	/// ボタン数のセットアップ　なんぼやねん
	/// </summary>
	public void SetupBtnNum(int btnNum)
	{
        CguiGacBtnList gui = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;
        gui.SetupBtnNum(btnNum);
    }
	/// <summary>
	/// ボタンのセットアップ
	/// </summary>
	public void SetupBtnView(CguiGacBtnList.eBtn btn, int playCnt, Cgacha.ePayType type, long id, Sprite icon, long cost, int notice, bool soldout)
    {
        CguiGacBtnList gui = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;

		// The id is narrowed to int for the button list.
		gui.SetupBtnView(btn, playCnt,type,(int)id,icon,cost,notice,soldout);
    }
	/// <summary>
	/// ボタンのアイコン情報をセットアップ
	/// </summary>
	public void SetupBtnIcon(CguiGacBtnList.eBtn btn, Sprite icon)
    {
        CguiGacBtnList gui = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;

        gui.SetupBtnIcon(btn ,icon);
    }
	/// <summary>
	/// ガチャを回がシタ事で変更
	/// </summary>
	public int GetPushPlayBtn()
	{
		CguiGacBtnList gui = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;
		return gui.GetPushBtn();
	}

	/// <summary>
	/// 左ウインドウセットアップ
	/// </summary>
	public void SetLeftWindow(bool view , Cgacha.ePayType type, long id ,int gachaIdx, Sprite icon, string text, int num)
	{
		CguiGacList gui;
		gui = _childInfo [ (int)eChild.list + gachaIdx ].gui as CguiGacList;
		gui.SetLeftWindow ( view , type, id, icon , text , num );
	}
	/// <summary>
	/// 右ウインドウセットアップ
	/// </summary>
	public void SetRightWindow(bool view , Cgacha.ePayType type, long id ,int gachaIdx, Sprite icon, string text, int num)
	{
		CguiGacList gui;
		gui = _childInfo[(int)eChild.list + gachaIdx].gui as CguiGacList;
		gui.SetRightWindow(view, type ,id, icon, text, num);
	}
	//ボタンボックスが閉じているか
	public bool IsBtnClose()
	{
		// True once the button list reports the non state, that is, fully closed.
		return ( _childInfo[ (int)eChild.btnlist ].gui.GetState() == eGuiState.non );
	}

}
