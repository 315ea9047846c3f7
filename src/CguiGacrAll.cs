/*
 * Gacha result grid of up to 20 icons, with a list child and a row of play buttons. Init clones
 * the icon template entry so child slots 0–19 are icons, 20 is the list and 21 the button list.
 * Begin registers each icon's inner button. SetIconNum sets the shown count and rare flags, and
 * the per-index setters fill each icon. Open lays out, shows or hides the icons and arms the glow
 * effects, and Run replays the glow on rare icons every two seconds.
 */
using System.Collections.Generic;
using UnityEngine;



// ============================================================CLASS
/// <summary>
/// CguiGacrAll.cs
/// </summary>

public class CguiGacrAll : CguiAe
{
// CONST & STRUCT --------------------------------------

    private enum eBtn
    {
        icon = 0,
        num = cICON_MAX,
    }

    // アイコン最大数
    private const int cICON_MAX = 20;

    // アイコンの並び幅
    private const float cOFFSET_ICON = 115.0f;

    // 一列のアイコン数
    private const int cWIDTH = 5;

    private enum eChild
    {
        btnStart = 0,
        icon = btnStart,
        /// <summary>
        /// These values assume the child array holds icon, list and btnlist in that order before
        /// Init expands it, as eOriginChild lists.
        /// </summary>
        btnEnd = cICON_MAX,
        list = cICON_MAX,
        btnlist,
        num,

        btnNum = btnEnd,
    }

    private enum eOriginChild
    {
        icon = 0,
        list,
        btnlist,
        num,
    }


// MEMBER VARIABLE -----------------------------------

    int  _iconNum = 0;  // 表示要アイコン数
    /// <summary>
    /// One flag per shown icon, allocated by SetIconNum.
    /// </summary>
    bool[]  _rareEff = null;  // レアエフェクトオンオフ
    float  _time = 0;  // レアを光らせるタイマー


// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------------


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Init()
    {
        List<CguiObject.sChild>  tmp = new List<CguiObject.sChild>();

        _time = 0;

        // 最初にchildInfoをコピー
        {
            for(int i = 0; i < _childInfo.Length; i++)
            {
                tmp.Add(_childInfo[i]);
            }
        }

        // childInfo改造
        {
            //アイコン分追加
            for(int i = 0; i < (cICON_MAX - 1); i++)
            {
                // Each insertion at index 1 pushes the list and btnlist entries further back, so
                // after 19 inserts they sit at 20 and 21, matching eChild.list and eChild.btnlist.
                tmp.Insert(1, _childInfo[0]);
            }

            // セット直し
            SetChildInfoArray(tmp.ToArray());
        }

        // base.Init runs after the array is replaced, so it works on the expanded child list.
        base.Init();
    }

    /// <summary>
    /// Openの実処理開始直後に呼ばれる
    /// (フェードアウト中は呼ばれないので注意！)
    /// </summary>
    protected override void Begin()
    {
        base.Begin();

        // ボタン番号数
        _menuCtrl.InitSetBtnNum(cICON_MAX);

        // ボタンセット
        {
            int start = 0;
            for( int i = 0; i < cICON_MAX; i++ ) {
                // Child 1 of each icon slot holds the button, and the button index equals the slot
                // index.
                _menuCtrl.SetBtnInfo( i, _childInfo[start+i].gui.GetChildInfo(1).gui.GetButtonCtrl(), i );
            }
        }

        // アイコン設定
        {
            for(int i = 0; i < cICON_MAX; i++)
            {
                CguiCoIcnAll  work = _childInfo[i].gui.GetChildInfo(1).gui as CguiCoIcnAll;
                work.SetBtnUse(true);
                work.GetIconChara().SetBtnUse(false);
                work.GetIconEnemy().SetBtnEnable(false);  // BtnUse()にすると、tapポーズがでなくなるのでEnableにしておく
                work.GetIconGod().SetBtnUse(false);
                work.GetIconItem().SetBtnUse(false);
            }
        }
    }

    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    protected override void Run()
    {
        base.Run();

        {
            float  chgTime = 0f;
            chgTime = Ctime.GetUpdate();

            // The glow plays only on a frame where the timer is exactly 0, which is the first Run
            // after Init and after each reset.
            if( _time == 0 ) {
                for( int i = 0; i < cICON_MAX; i++ ) {
                    // Slots at or beyond _iconNum are skipped; with _iconNum 0 before SetIconNum,
                    // _rareEff is never read while still null.
                    if( i < _iconNum ) {
                        if( _rareEff[i] == true ) {
                            _childInfo[i].gui.GetChildInfo(2).gui.Play( 0, 0 );
                        }
                    }
                }
            }

            _time += chgTime;
            // Wraps at 2 seconds, so rare icons flash again about every 2 s.
            if( _time >= 2.0f ) {  // 2秒で輝かせる間隔
                _time = 0;
            }
        }
    }


    //================================
    // Get系
    //================================
    

    public int GetPushNo()
    {
        int no = -1;
        int i;
        for( i = 0; i < cICON_MAX; i++ ) {
            CbuttonCtrl buttonCtrl = _childInfo[i].gui.GetChildInfo(1).gui.GetButtonCtrl();
            // A long press is cleared once read and overrides any index found earlier; a tap is
            // taken only while nothing has been found, so the first tapped icon counts unless a
            // later icon is long-pressed.
            if( buttonCtrl.IsLongPress() == true ) {
                no = i;
                buttonCtrl.Clear();
            }

            if( no == -1 && buttonCtrl.ChangeButtonState( eButtonState.fix ) == true ) {
                no = i;
            }
        }

        // -1 when no icon was pressed.
        return no;
    }


    //================================
    // Set系
    //================================


    public override void Open( float time = 0 )
    {
        base.Open(time);
        // SetIconNum and SetRareEff must have run first, since SetIcon reads _rareEff for each
        // shown slot.
        SetIcon();  // ガチャ回数によって、表示するアイコン数を変えているので、開いたときに設定
    }

    public CguiGacList GetListClass()
    {
        // Slot cICON_MAX holds the list child after Init's expansion.
        return _childInfo[cICON_MAX].gui as CguiGacList;
    }

    //================================
    // アイコン設定系
    //================================

    public void SetIconNum( int num )
    {
        _iconNum = num;

        // A new array each call, so rare flags set earlier are cleared; SetRareEff calls have to
        // come after this.
        _rareEff = new bool[_iconNum];

        SetIconPos();
    }

    void SetIconPos()
    {
        int i;
        Vector3 vec3 = Vector3.zero;
        for( i = 0; i < cICON_MAX; i++ ) {
            if( i < _iconNum ) {
                vec3 = Vector3.zero;
                // Five icons per row, 115 units apart, with rows going downward: slot 7 gets x 230
                // and y -115.
                vec3.x = (i % cWIDTH) * cOFFSET_ICON;
                vec3.y = (int)(i / cWIDTH) * -cOFFSET_ICON;

                _childInfo[i].gui.SetPosition( vec3 );
            }
        }
    }

    void SetIcon()
    {
        Vector3  vec3 = Vector3.zero;

        int i;
        CguiCoIcnAll work;
        for( i = 0; i < cICON_MAX; i++ ) {
            work = _childInfo[i].gui.GetChildInfo(1).gui as CguiCoIcnAll;

            if( i < _iconNum ) {
                work.GetButtonCtrl().SetBtnEnable(true);

                _childInfo[i].gui.Hide(false);  // 表示

                // 座標
                vec3 = Vector3.zero;
                vec3.x = (i % cWIDTH) * cOFFSET_ICON;
                vec3.y = (int)(i / cWIDTH) * -cOFFSET_ICON;
                _childInfo[i].gui.SetPosition( vec3 );

                 // 輝かせるエフェクト
                {
                    // Rare slots keep the glow child visible for Run to replay; the others close
                    // it and hide it.
                    if( _rareEff[i] == false ) {
                        _childInfo[i].gui.GetChildInfo(2).gui.Close();  // 予め初期化しておく
                    }
                    _childInfo[i].gui.GetChildInfo(2).gui.Hide( (_rareEff[i]==false) );
                }
            } else {
                // Unused slots get their button disabled as well as being hidden.
                work.GetButtonCtrl().SetBtnEnable(false);
                _childInfo[i].gui.Hide(true);  // 隠す
            }
        }
    }

    public void SetGodIconData( int idx, CguiCoIcnAll.eIconType type, int level, int rare )
    {
        // Child 1 of an icon slot is its CguiCoIcnAll; idx is expected to be 0–19.
        CguiCoIcnAll work = _childInfo[idx].gui.GetChildInfo(1).gui as CguiCoIcnAll;

        work.SetIconType( type );
        work.SetItemLv( level );
        work.SetItemStarNum( rare, true );
    }

    public void SetIconState( int idx, CguiReRewIcnFirst.eType type )
    {
        // Child 0 of the slot is cast to CguiReRewIcnFirst.
        CguiReRewIcnFirst  icon = _childInfo[idx].gui.GetChildInfo(0).gui as CguiReRewIcnFirst;
        icon.SetTexType( type );
    }

    public void SetRareEff( int idx, bool flg )
    {
        _rareEff[idx] = flg;
    }

    public GameObject GetIconPos( int idx )
    {
        return _childInfo[idx].gui.gameObject;
    }

    /// <summary>
    /// ルイイコン用
    /// </summary>
    public void SetIconRui( int idx, params Sprite[] ruiIcon )
    {
        CguiCoIcnAll  icon = _childInfo[idx].gui.GetChildInfo(1).gui as CguiCoIcnAll;
        CguiCoIcnGod  god = icon.GetIconGod();
        god.SetRuiIcon( ruiIcon );
    }

    public void SetIconPresent( int idx, bool flg )
    {
        // The slot itself is a CguiGacrIcon, which keeps its bonus and count state across Open.
        CguiGacrIcon child = _childInfo[idx].gui as CguiGacrIcon;
        child.SetBonus( flg );
    }

    public void SetIconBoxNum( int idx, int num, int max )
    {
        CguiGacrIcon child = _childInfo[idx].gui as CguiGacrIcon;
        child.SetNum( num, max );
    }

    public void SetIconSprite( int idx, CguiCoIcnAll.eIconType type, int id, Sprite tex, Sprite elementt, int num )
    {
        CguiCoIcnAll icon = _childInfo[idx].gui.GetChildInfo(1).gui as CguiCoIcnAll;
        // Item icons use the mat category and show num; god and costume also take the element
        // sprite; charaTrust and charaExp only switch the icon type; any other type falls back to
        // the main icon with id 0 plus num.
        switch( type )
        {
            case CguiCoIcnAll.eIconType.item:{
                CguiCoItemSet item = icon.GetIconItem();
                item.SetItem(tex, id, eItemCategory.mat);
                
                icon.SetItemNum( num );
            } break;

            case CguiCoIcnAll.eIconType.god:{
                // アイコンの設定
                CguiCoIcnGod god = icon.GetIconGod();
                god.SetGod( tex, id, false, false );
                icon.SetElement( elementt );
            } break;

            case CguiCoIcnAll.eIconType.chara:{
                // アイコンの設定
                CguiCoIcnChara chara = icon.GetIconChara();
                chara.SetMainIcon( id, tex );
            } break;

            case CguiCoIcnAll.eIconType.enemy:{
                // アイコンの設定
                CguiCoIcnEnemy chara = icon.GetIconEnemy();
                chara.SetBossIcon( tex );
            } break;

            case CguiCoIcnAll.eIconType.charaTrust:{
                icon.SetIconType(CguiCoIcnAll.eIconType.charaTrust);
            } break;

            case CguiCoIcnAll.eIconType.charaExp:{
                icon.SetIconType(CguiCoIcnAll.eIconType.charaExp);
            } break;

            case CguiCoIcnAll.eIconType.costume:{
                icon.SetIconType(CguiCoIcnAll.eIconType.costume);
                icon.SetMainIcon(tex, id);
                icon.SetElement(elementt);
            } break;

            default:{
                icon.SetMainIcon( tex, 0 );
                icon.SetItemNum( num );
            } break;
        }
    }

    //===============================
    // ガチャ回数ボタンリスト系設定
    //===============================

	public void SetupBtnNum( int btnNum ) {
        CguiGacBtnList child = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;
        child.SetupBtnNum( btnNum );
	}

	public void SetupBtnView( CguiGacBtnList.eBtn btn, int playCnt, Cgacha.ePayType type, long id, Sprite icon, long cost, int notice, bool soldout ) {
        CguiGacBtnList child = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;
        // The id is narrowed from long to int for the button list.
        child.SetupBtnView( btn, playCnt, type, (int)id, icon, cost, notice, soldout );
	}

	public void SetupBtnIcon( CguiGacBtnList.eBtn btn, Sprite icon ) {
        CguiGacBtnList child = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;
        child.SetupBtnIcon( btn, icon );
	}

    public int  GetPushPlayBtn()
    {
        CguiGacBtnList child = _childInfo[(int)eChild.btnlist].gui as CguiGacBtnList;
        return child.GetPushBtn();
    }
}
