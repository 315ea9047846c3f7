/*
 * Runs the home menu flow. On Begin it fills a scrollable list of fifteen rows with master text,
 * sets up the fade and the inputs, and fades in. On each Run frame it reads which row was pressed.
 * Rows 0–7 choose the next flow, row 8 opens the purchase cover, and rows 9–14 open the web view
 * cover with a fixed URL id. Once a next flow is chosen, it calls EndProc, turns off every touch
 * input and moves to the end state. Run relies on _state, _webview and the menu GUI, which Setting
 * prepares when Begin calls it.
 */
using UnityEngine;
using mtext;
using mrequest;
using mcontents.webView;
using mcontents.gilvenCollection;
using mcontents.editCode;
using mcontents.txListView;
using mcontents.logIn;
using mcontents.testMenu;

// メニュー.
public class ChomeMenu : CflowBase
{
    // モーダルCoverが表示される状態.
    private enum eCover
    {
        non = -1,   // なし.

        webview = 0,   // お知らせ(WebView)
        purchase = 1,  // 商品購入表示
    };


    // 入力.
    private enum eInput
    {
        input = 0,   // 全般
        scroll = 1,   // スクロール
    };

    // GUI.
    private enum eGui
    {
        menu = 0,   // メニュー表示
        fade,	    // フェード用

        num,
    };
    
    // 状態.
    private enum eState
    {
        non = -1,

        start = 0,
        purchase,
        end,
    };

    // StateMenuManagerの状態.
    private enum eManagerState
    {
        non = -1,

        idle = 0,
        end,
    };

    // StateMenuManagerの状態.
    private enum eStateType
    {
        main = 0,
    };


    private eState _state;       // 状態.
    private float _time;         // 経過時間.
    private bool _pause;			// ポーズ.
    /// <summary>
    /// Stays eFlowList.non until a press picks a flow. Run then hands it to EndProc and does not
    /// clear it.
    /// </summary>
    private eFlowList _nextFlow;	// 次に動くフロー.
    
    [SerializeField]
    private CbuttonCtrl _scrollPad;


    [SerializeField]
    private prironor.ui.CmtUIEventSystem[] _input;		// タッチイベント

    CwebViewManager _webview;
    
	/// <summary>
	/// One entry per menu row, in the same order as the cases of Run's switch. The two non entries
	/// at indices 12 and 13 have no single text id, so Setting builds each of their labels from two
	/// master texts.
	/// </summary>
	private static eTextList[] c_menuText =
	{
		eTextList.txt_homemenu_title,	//タイトル画面へ↓
		eTextList.txt_homemenu_profile,	//ハンターズプロフィール
		eTextList.txt_homemenu_friend,	//フレンド
		eTextList.txt_homemenu_option,	//オプション
		eTextList.txt_homemenu_item,	//所持アイテム
		eTextList.txt_homemenu_fishdictionary,	//コレクション
		eTextList.txt_homemenu_goddictionary,	//コレクション
		eTextList.txt_homemenu_transfer,		//コードを発行する
		eTextList.txt_homemenu_history,		//購入履歴
		eTextList.txt_homemenu_inquiry,		//お知らせページ
		eTextList.txt_homemenu_help,		//ヘルプページ

		eTextList.txt_homemenu_terms,		//利用規約ページ
		eTextList.non,		//オリジナルスイッチへ
		eTextList.non,		//ルアンクラフトスイッチへ
		eTextList.txt_homemenu_privacy,		//個人情報保護ページ
	};


#region CflowBase

    // 初期化.
    protected override void Init()
    {
        // Registers this object as the home_menu flow; Term detaches it with the same key.
        _flowMgr.AttachFlow( eFlowList.home_menu, this );
        _state = eState.non;
        _time = 0.0f;
        _pause = false;
        _nextFlow = eFlowList.non;
    }

	/// <summary>
	/// 必要サーバーのリクエストを行う
	/// </summary>
	protected override void RequestServer()
	{
		Cserver.ReceiveGetUrl();
	}

    // 解放.
    protected override void Term()
    {
        _flowMgr.DetachFlow( eFlowList.home_menu, false );
    }
    
    // 開始.
    protected override void Begin()
    {
        Setting();
    }
    
    // 実行.
    protected override void Run()
    {
        // 更新.
        float fDt = ( float )Ctime.GetUpdate();
        // While paused the frame delta is zero, so _time does not advance.
        if( _pause )
        {
            fDt = 0.0f;
        }

        // メニュー.
        CguiHoMnDspAll cMenu = _stateMgr[ ( int )eStateType.main ].GetGui( ( int )eGui.menu ) as CguiHoMnDspAll;

        // 状態.
        switch( _state )
        {
            // タイトルメニュー.
            case eState.start:
                {
                    switch( cMenu.GetPushBtn() )
                    {
						case 0: _nextFlow = eFlowList.title; break;
						case 1: _nextFlow = eFlowList.player_profile; break;
						case 2: _nextFlow = eFlowList.friends; break;
						case 3: _nextFlow = eFlowList.option; break;
						case 4: _nextFlow = eFlowList.item_menu; break;
						// Rows 5 and 6 both go to the book box flow; the CbookBox type is set
						// first, to enemy or god.
						case 5: CbookBox.SetType(CbookBox.eType.enemy);_nextFlow = eFlowList.book_box;break;
						case 6: CbookBox.SetType(CbookBox.eType.god);_nextFlow = eFlowList.book_box;break;
						case 7: _nextFlow = eFlowList.code_publish; break;
						// Opens the purchase cover in place. No flow is chosen, so the menu stays
						// in start.
						case 8: _coverBase[(int)eCover.purchase].Open(); break;
						case 9:
						// Rows 9–14 act only when the previous web view has ended and
						// Cserver.urlResponse has entries, so presses while a page is open are
						// ignored. Each row passes its own id to SetUrlId before Open.
						if( _webview.IsEnd() )
                        {
							CwebViewManager cView = _coverBase[(int)eCover.webview] as CwebViewManager;
							if( cView != null && Cserver.urlResponse != null && Cserver.urlResponse.Count > 0)
							{
								_webview.SetUrlId(2);
								_webview.Open();
							}
						}
						break;
						case 10:
						if( _webview.IsEnd() )
                        {
							CwebViewManager cView = _coverBase[(int)eCover.webview] as CwebViewManager;
							if( cView != null && Cserver.urlResponse != null && Cserver.urlResponse.Count > 0)
							{
								_webview.SetUrlId(3);
								_webview.Open();
							}
						}
						break;
						case 11:
						if( _webview.IsEnd() )
                        {
							CwebViewManager cView = _coverBase[(int)eCover.webview] as CwebViewManager;
							if( cView != null && Cserver.urlResponse != null && Cserver.urlResponse.Count > 0)
							{
								_webview.SetUrlId(10);
								_webview.Open();
							}
						}
						break;
						case 12:
						if( _webview.IsEnd() )
                        {
							CwebViewManager cView = _coverBase[(int)eCover.webview] as CwebViewManager;
							if( cView != null && Cserver.urlResponse != null && Cserver.urlResponse.Count > 0)
							{
								_webview.SetUrlId(5);
								_webview.Open();
							}
						}
						break;
						case 13:
						if( _webview.IsEnd() )
                        {
							CwebViewManager cView = _coverBase[(int)eCover.webview] as CwebViewManager;
							if( cView != null && Cserver.urlResponse != null && Cserver.urlResponse.Count > 0)
							{
								_webview.SetUrlId(6);
								_webview.Open();
							}
						}
						break;
						case 14:
						if( _webview.IsEnd() )
                        {
							CwebViewManager cView = _coverBase[(int)eCover.webview] as CwebViewManager;
							if( cView != null && Cserver.urlResponse != null && Cserver.urlResponse.Count > 0)
							{
								_webview.SetUrlId(7);
								_webview.Open();
							}
						}
						break;
                        default: break;
                    }

					// Once a flow is set, the state moves to end, where presses are no longer
					// read, so this block runs at most once.
					if( _nextFlow != eFlowList.non )
                    {
						// Touch input is switched off after EndProc so that no further presses
						// land during the transition.
						EndProc(_nextFlow, 0.4f, 0.25f, true);
                        for( int i = 0; i < _input.Length; i++ )
                        {
                            _input[ i ].Enabled = false;
                        }
                        SetState( eState.end );
                    }
                }
                break;

			case eState.purchase:
				if( _coverBase[( int )eCover.purchase].IsEnd() )
				{
                    SetState( eState.start );
				}
				break;

            // 終了.
            case eState.end:
                break;

            default: break;
        }
        _time += fDt;
    }
    
    // 計算.
    protected override void CalcGui()
    {
    }
#endregion

    
    /// <summary>
    /// Every state change restarts _time from zero.
    /// </summary>
    private void SetState( eState state )
    {
        _state = state;
        _time = 0.0f;
    }

    // セット.
    private void Setting()
    {
        SetTelopID( Cserver.eTelopDisplayID.homeMenu );

        // Index 0 is the general touch input and index 1 the scroll input, so _input must hold at
        // least two entries.
        SetInput( _input[ 0 ] );
        SetScrollInput( _input[ 1 ] );

        const float FadeTime = 0.1f;
        {
            CfadeCtrl cFade = _stateMgr[ ( int )eStateType.main ].GetGui( ( int )eGui.fade ) as CfadeCtrl;
            // The fade colour is fully transparent black, with a maximum time of 0.1 s.
            cFade.SetFadeColor( new Color( 0.0f, 0.0f, 0.0f, 0.0f ) );
            cFade.SetMaxTime( FadeTime );
        }

        // メニュー
        {
            CguiHoMnDspAll cMenu = _stateMgr[ ( int )eStateType.main ].GetGui( ( int )eGui.menu ) as CguiHoMnDspAll;
			cMenu.SetScrollPad(_scrollPad);
            _stateMgr[ ( int )eStateType.main ].SetGuiInput( ( int )eGui.menu, _input[ 0 ] );
			_scrollPad.SetEventSystem(_input[ 1 ]);
            // The row count comes from c_menuText before any row is filled, so adding an entry to
            // that array adds a row.
            cMenu.InitSetObjectNum( c_menuText.Length );
            for( int i = 0; i < c_menuText.Length; i++ )
            {
                string str = null;
                if( c_menuText[ i ] == eTextList.non )
                {
                    // Rows 13 and 12 join master text 113 or 114 with master text 115; a non entry
                    // at any other index would get a null label.
                    if( i == 13 )
                    {
                        str = string.Format( "{0}{1}", Cserver.GetMasterTextText( 113 ), Cserver.GetMasterTextText( 115 ) );
                    }
                    else if( i == 12 )
                    {
                        str = string.Format( "{0}{1}", Cserver.GetMasterTextText( 114 ), Cserver.GetMasterTextText( 115 ) );
                    }
                }
                else
                {
                    str = Cserver.GetMasterTextText( ( int )c_menuText[ i ] );
                }
				// Only row 2 shows a notification count, taken from CmenuStatus.OfferNum; every
				// other row gets zero.
				int notification = ( i == 2 ) ? 0 : 0;
				if(i ==2){
					notification = CmenuStatus.OfferNum;
				}
                cMenu.SetDispInfo( i, str, notification );
            }

		}

        // Cached for Run, which checks IsEnd on it before opening a page.
        _webview = _coverBase[( int )eCover.webview] as CwebViewManager;

        _stateMgr[ ( int )eStateType.main ].SetState( ( int )eManagerState.idle, false );

		{
			FadeIn(0.25f);
        }

        // Entering start last means Run reads presses only after the rows, inputs and web view
        // reference are set.
        SetState(eState.start);
    }
}
