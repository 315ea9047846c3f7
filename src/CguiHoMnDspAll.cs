/*
 * Builds a vertical list that recycles seven button slots over any number of entries, plus
 * CguiHoMnSystem, a fixed bar of six system buttons. Entry texts and badge flags live in
 * _dispInfo; UpdateMenuIdx copies them into the slots for the current offset, and GetPushBtn maps
 * a pressed slot back to an entry. UpdateChildColor fades slots near the edges. Run enables only
 * slots that map to an entry, are opaque enough and are not scrolling. CguiHoMnSystem marks the
 * current flow's button and keeps update badges in step.
 */
using UnityEngine;

/**
 * @brief all画面表示スクロールバー
 */
public class CguiHoMnDspAll : CguiScrollBase {
  /// <summary>
  /// After DuplicateChild the scroll bar is at 0 and the button slots are 1–7; num is 8.
  /// </summary>
  enum eChild {
    scrollBar = 0,
    beginBtn,
    btn = beginBtn + c_btnNum - 1,
    endBtn = beginBtn + c_btnNum,

    //ボタン数

    btnNum = c_btnNum,
    num,
  }

  protected enum eChildOrigin {
    scrollBar = 0,
    btn,

    num
  }

  private enum eUpdateFlg  {
    btn   = (1 << 0),
  }

  //! インフォ情報
  struct sDispInfo {
    public string text;     //! テキスト
    public bool updIcn;     //! アップデートアイコン
    /// <summary>
    /// Set per visible slot by UpdateChildColor and read by Run to enable that slot's button.
    /// </summary>
    public bool alphaEnable;  //! 透過状態と補正のぼたん無効判定
  }

  enum eBtnFlg {
    outside = (1 << 0),   //子が画面外判定にフラグ
    scroll = (1 << 1),    //子がスクロール中判定
    hide   = (1 << 2),    //ステータスで非表示
  }

  /**
   * @brief ボタンのインデックス定義
  */
	public enum eBtnIdx
	{
    title = 0,      //＠タイトル画面へ

		profile,		  //プロフィール

		friend,			  //友達

		option,		    //オプション
    
    item,         //所持アイテム

    fishDictionary, //魚図鑑
    
    godDictionary,  //神様図鑑

    transfer,       //データ引き継ぎ

    history,      //ガチャ履歴
    
    inquiry,      //お問い合わせ
    
    help,         //ヘルプ

    terms,        //利用規約

    specified,    //特売略表示

    fund,         //出資法

    privacy,      //プロイバシーポリシー

		num,
	}

  //ボタン数
  const int c_btnNum = 7;

  //! インフォ情報
  sDispInfo[] _dispInfo;

  int _btnFlg = 0;    //ボタンの押下可能
  int _updateFlg = 0;
  bool _preIsScroll;
  float _enableAlpha = 0.7f;

  public CguiHoMnDspAll() : base()
	{
	}

	//!ボタンの押下状態取得
	public int GetPushBtn() {
		int retBtn = _menuCtrl.GetPushBtn();

		// Slot index plus the first visible entry: with the list at entry 3, slot 2 returns 5. −1
		// (nothing pressed) passes through.
		if( retBtn != -1 ) {
			retBtn = retBtn + GetOfsBtnIdx(Offset);
		}
		return retBtn;
	}

  //! 最大数設定
  public override void InitSetObjectNum(int num)
  {
    base.InitSetObjectNum( num );
    //情報作成
    _dispInfo = new sDispInfo[num];
    for( int i = 0; i < _dispInfo.Length; ++i ) {
      _dispInfo[i] = new sDispInfo();
    }
  }

  /**
   * @breif 表示の設定
   * @param index 設定するインデックスします
   * @param text 表示テキスト
   * @param num 表示数
   */
  public void SetDispInfo( int index, string text, int num ) {
    if( index < 0 || index >= ObjNum ) {
      return ;
    }

    _dispInfo[index].text = text;
    bool isUpdate = false;
    // Any positive count only turns on the update badge; the count itself is not kept.
    if( num > 0 ) {
      isUpdate = true;
    }

    _dispInfo[index].updIcn = isUpdate;
  }

  //! メニューインデックス更新
  protected override void UpdateMenuIdx() 
  {
    int ofsBtnIdx = GetOfsBtnIdx(Offset);

    int i = 0;
    //表示情報更新
    for( ; i < c_btnNum; ++i ) {
      // Slot i shows entry first+i; slots past the last entry are left unchanged and negative
      // entries are skipped.
      int dispMenu = ofsBtnIdx + i;

      if( dispMenu >= ObjNum ) {

        //枚数を越えているので、抜ける
        break;
      }
      if( dispMenu < 0  ) {
        continue;
      }

      CguiHoMnBtnTop gui = _childInfo[(int)eChild.beginBtn + i].gui as CguiHoMnBtnTop;
      if( gui != null ) {
        gui.SetBtnText( _dispInfo[dispMenu].text );
        gui.SetUpdIcn( _dispInfo[dispMenu].updIcn );
      }
    }    
  }

  /**
	 * @breif 指定の子のオブジェクト更新
	 * @param childidx 子のインデックス
	 * @param isDisp 表示状態　true　表示
	 */
	protected override void UpdateChildDisp(int childIdx, bool isDisp )
	{
		base.UpdateChildDisp(childIdx, isDisp );

    //クリップを一周すると更新されないから、一時的にオープン指定
    if( isDisp ) {
      CguiAe ae = _childInfo[childIdx].gui as CguiAe;
      if( ae != null ) {
        // Plays the open animation from its last frame, so a recycled slot appears already in its
        // opened pose.
        ae.Play( ae.GetOpenIndex(), false, (ae.GetAe().GetAnimFrame( ae.GetOpenIndex()) - 1), false );
      }
    }
	} 

  /**
   * @breif 複製子コピー
   */
  protected virtual void DuplicateChild()
  {
    int i = 0;

    //表示位置ごとに分割
    CguiObject.sChild[] childInfo = new CguiObject.sChild[(int)eChild.num];
    childInfo[(int)eChild.scrollBar] = _childInfo[(int)eChild.scrollBar];

    for( ; i < c_btnNum; ++i ) {
      childInfo[(int)eChild.beginBtn + i] = _childInfo[(int)eChildOrigin.btn];
    }
    SetChildInfoArray( childInfo );
  }

  //! 子の色計算
  protected override void UpdateChildColor(int childIdx, Vector3 ofsVec) 
  {
    //100未満になる前に透過状態になるため

    float upOfs = ((50.0f + m_initObjPos.y) - 200.0f) / m_objSize.y;
    
    int chidlOfs = childIdx - m_startScrChildIdx;

    //! 下側の端 未満
    int underEnd = m_dispObjColumn * m_dispObjRow;
    //! 上側の端 未満
    int upEnd =  m_dispObjColumn;

    //! 描画開始番号
    int startNo = underEnd + m_startSetBtn;

    // alpha is the slot's y distance from y 240 in 120-unit rows, and upOfs is ((50+240)−200)/120
    // = 0.75. With 5 rows and 1 column, slot 0 gets 1−alpha (y 300 gives 0.5), slot 5 gets
    // 0.5·(alpha+0.75)+0.5, slots 6 on get 0.5·(alpha+0.75), and slots 1–4 keep 1.
    float alpha = (ofsVec.y - m_initObjPos.y) / m_objSize.y;
    float setAlpha = 1.0f;

    if ( chidlOfs < upEnd ) {
      //上側
      setAlpha = 1.0f - alpha;
      _childInfo[chidlOfs + m_startScrChildIdx].gui.SetMasterColor( new Color(1.0f, 1.0f, 1.0f, setAlpha ));
    } else if( startNo + m_dispObjColumn <= chidlOfs ) {
      //下側
      setAlpha = 0.5f * (alpha + upOfs);
      _childInfo[chidlOfs + m_startScrChildIdx].gui.SetMasterColor( new Color(1.0f, 1.0f, 1.0f, setAlpha ));
    } else if( startNo <= chidlOfs ) {
      //中間
      setAlpha = 0.5f * (alpha + upOfs) + 0.5f;
      _childInfo[chidlOfs + m_startScrChildIdx].gui.SetMasterColor( new Color(1.0f, 1.0f, 1.0f, setAlpha ));
    }
    
    if( childIdx <= ObjNum ) {
      // Slots below 0.7 opacity are marked so that Run disables their buttons.
      _dispInfo[chidlOfs].alphaEnable = (setAlpha >= _enableAlpha);
    }
  }

  /*!
		@brief オープン
	*/
	public override void Open( float time = 0.0f ) 
  {
    base.Open( 0.0f );
    _updateFlg |= (int)eUpdateFlg.btn;
	}

	//初期リセット
	protected override void Init() 
 	{
    DuplicateChild();
    
		base.Init();

    m_startSetBtn = 0;
    
    m_initObjPos = new Vector3( 0.0f, 240.0f, 0.0f );
    m_objScrType = eScrollType.vertical;
    // One column of five visible rows, each item 200 by 120, with the first at y 240.
    m_dispObjRow = 5;
    m_dispObjColumn = 1;
    m_objSize = new Vector2( 200.0f, 120.0f );
    m_duplicateChild = true;
    
    m_startScrChildIdx = (int)eChild.beginBtn;
    m_endScrChildIdx = (int)eChild.btn;
    m_scrStartDragOfsX = 10;
    m_scrStartDragOfsY = 10;
    m_onePowerOfs = 50;
    m_scrPlayTime = 0.4f;
	}

  protected override void Begin()
	{
		base.Begin();
    CguiCoMnScrollbar size = _childInfo[(int)eChildOrigin.scrollBar].gui as CguiCoMnScrollbar;
    size.SetSize( 640 );
    SetScrollBar( size.GetScrollBar() );

    _menuCtrl.InitSetBtnNum(c_btnNum);
		for( int i = 0; i < c_btnNum; ++i ) {
			//ボタンの単体ボタンの情報取得
			_menuCtrl.SetBtnInfo(i, _childInfo[(int)eChild.beginBtn + i].gui.GetButtonCtrl(), i);
		}
	}

	/**
		@brief 実行
	*/
	protected override void Run() {
		base.Run();

    bool isScroll = IsScroll();

    //スクロール状態の変化
    if( _preIsScroll != isScroll ) {
      if( isScroll ) {
        _btnFlg |= (int)eBtnFlg.scroll;
      } else {
        _btnFlg &= ~(int)eBtnFlg.scroll;
      }

      _updateFlg |= (int)eUpdateFlg.btn;
    }

    if( ( _updateFlg & (int)eUpdateFlg.btn ) != 0 ) {
      _updateFlg &= ~(int)eUpdateFlg.btn;

      for( int i = 0; i < c_btnNum; ++i ) {
        bool   isObj = true;
        bool   btnEnable = true;

        int idx = GetOfsBtnIdx(Offset) + i;
        if( idx < 0 || idx >= ObjNum ) {
          isObj = false;
        }
        if( i < ObjNum ) {
          btnEnable = _dispInfo[i].alphaEnable;
        }

        // A slot is enabled only when no eBtnFlg bit is set and an entry stands behind it, and,
        // for slots below ObjNum, only when it is opaque enough.
        _menuCtrl.SetBtnEnable( i, _btnFlg == 0 && isObj && btnEnable );
      }
    }

		_preIsScroll = isScroll;
	}
}

/// <summary>
/// Six fixed system buttons, where child i is the button for c_types[i].
/// </summary>
public class CguiHoMnSystem : CguiAe {
  enum eChild {
    btn1 = 0,
    beginBtn = 0,
    
    btn2 = 1,
    btn3 = 2,
    btn4 = 3,
    btn5 = 4,
    btn6 = 5,

    endBtn = 6,

    btnNum = 6,
   

    num = 6,
  };

  static CguiHoBtnSystem.eBtnType[] c_types = {
    CguiHoBtnSystem.eBtnType.home,
    CguiHoBtnSystem.eBtnType.fishery,
    CguiHoBtnSystem.eBtnType.scenario,
    CguiHoBtnSystem.eBtnType.training,
    CguiHoBtnSystem.eBtnType.gacha,
    CguiHoBtnSystem.eBtnType.shop,
  };

	public CguiHoMnSystem()
	{
	}

  /**
   * @breif システムメニューのアップデートアイコン表示設定
   */
  public void SetUpdateIcon( int btnNo, bool enable ) 
  {
    if( btnNo < 0 || btnNo >= (int)eChild.btnNum ) {
      return ;
    }

    CguiHoBtnSystem gui = _childInfo[btnNo].gui as CguiHoBtnSystem;
    gui.SetUpdateIcon( enable );
  }

  //! 現在のフロー設定
  public void SetNowFlow( eFlowList nowFlow ) {
    // Flows other than the six listed keep −1, so no button is marked current.
    int flowIdx = -1;

    switch( nowFlow ) {
      case eFlowList.home:
        flowIdx = 0;
        break;

      case eFlowList.ikesu_top:
        flowIdx = 1;
        break;

      case eFlowList.event_select:
        flowIdx = 2;
        break;

      case eFlowList.training_top:
        flowIdx = 3;
        break;

      case eFlowList.gacha:
        flowIdx = 4;
        break;

      case eFlowList.shop:
        flowIdx = 5;
        break;
    }

    for( int i = 0; i < (int)eChild.btnNum; ++i ) {
      //現在のフローがここではないかチェック
      CguiHoBtnSystem mn = _childInfo[i].gui as CguiHoBtnSystem;
      if( i == flowIdx ) {
        mn.SetNowFlow( true );
      } else {
        mn.SetNowFlow( false );
      }
    }
  }

  protected override void Begin()
  {
    base.Begin();

    _menuCtrl.InitSetBtnNum( (int)eChild.btnNum );

    int i = 0;
    for( ; i < (int)eChild.btnNum; ++i ) {
      CguiHoBtnSystem gui = _childInfo[i].gui as CguiHoBtnSystem;
      _menuCtrl.SetBtnInfo( i, gui.GetButtonCtrl(), i );

      //ボタンの種類設定
      gui.SetBtnType( c_types[i] );
    }
  }

  protected override void Run()
  {
    base.Run();

    int i = 0;
    float animTm = -1.0f;

    // Takes the badge animation position from the first button whose badge is visible and playing.
    // It then passes that position to SetUpdIcnStartPos on that button and every later one,
    // keeping the badges in step.
    for( ; i < (int)eChild.btnNum; ++i ) {
      CguiHoBtnSystem gui = _childInfo[i].gui as CguiHoBtnSystem;
      if( animTm < 0.0f ) {
        //アニメ位置取得
        animTm = gui.GetUpdIcnAnimPos();
      }

      //アニメ位置一致
      if( animTm >= 0.0f ) {
        gui.SetUpdIcnStartPos( animTm );
      }
    }
  }
}
