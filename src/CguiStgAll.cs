/*
 * Builds the detail screen for one character: a horizontal scroll of three pages (panel_status,
 * panel_abi, panel_data), with three page-point buttons and left/right arrows, plus a name plate,
 * level, evolution-level label, stat gauges, six element slots and four menu buttons. Init expands
 * the child array to six element slots. Begin wires the buttons into the menu controller. Open
 * resets to page 0 and reapplies stored state. Callers push data through the Set methods, with
 * SetGodData filling most widgets from a CgodParam and master rows read through Cserver. The
 * evolution flags, evolution level and element values are kept in fields, so Open, SetBtnEnableAll
 * and SetElementPos can apply them again later.
 */
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using prironor.ui;

// 招集したキャラの詳細情報
public class CguiStgAll : CguiScrollBase
{
    /// <summary>
    /// Menu button ids. Begin registers the four children from btn_godu to btn_favo as menu buttons
    /// 0 to 3, in eChild order, and gives each the same number as its value.
    /// </summary>
    public enum eBtn : int
    {
        godu = 0,
        godd,
        chara,
        favo
    };
    /// <summary>
    /// Indexes into _childInfo after Init has expanded it: btn_start is 4, element1 is 8, element6
    /// is 13, arrowR 14, panel_status 16, panel_data 18, point0 19 and god 22. btn_num works out to
    /// 8 - 4 = 4 buttons. The literal indexes 8 and 16 used further down equal element1 and
    /// panel_status.
    /// </summary>
    private enum eChild
    {
        name = 0,
        lv,
        evo_lv,
        status_bar,
        btn_start,
        btn_godu = btn_start,
        btn_godd,
        btn_chara,
        btn_favo,
        btn_end,
        element1 = btn_end,
        element2,
        element3,
        element4,
        element5,
        element6,
        arrowR,
        arrowL,
        // ステータスPanel
        panel_status,
        // 保持スキル
        panel_abi,
        // 図鑑
        panel_data,
        // ポイント皿
        point0,
        point1,
        point2,
        // 神絵
        god,
        num,

        btn_num = btn_end - btn_start
    };    
    private enum eTexture
    {
        point_on = 0,
        point_off,
        num
    };
    
    private enum eLayer
    {
        point1 = 0,
        point2,
        point3,
        num
    };

    /// <summary>
    /// Evolution flags stored by SetEvo. UpdateEvo and UpdateEvoSprite choose one of four button
    /// layouts from their combination.
    /// </summary>
    private bool                   _evoFlg;
    private bool                   _degFlg;
    private bool                   _favoView;
    /// <summary>
    /// Picture and id of the evolved form (_evoTex, _evoId) and of the previous form (_beforeTex,
    /// _beforeId), drawn by UpdateEvoSprite.
    /// </summary>
    private Sprite                _evoTex;
    private Sprite                _beforeTex;
    /// <summary>
    /// Set at the end of Open. Until then SetEvo only stores the flags, and Open applies them.
    /// </summary>
    private bool                   _open;
    /// <summary>
    /// Last value passed to SetEvoLv, written again by Open.
    /// </summary>
    private int                    _evoLv;
    private int                    _evoId;
    private int                    _beforeId;
    /// <summary>
    /// When true, hp, def, speed and coop text show a positive bonus as "base(+bonus)". Init sets
    /// it to true.
    /// </summary>
    private bool                   _viewAdd;
    /// <summary>
    /// Element value per slot, six entries (element6 - element1 + 1). SetElementPos shows only the
    /// nonzero ones.
    /// </summary>
    private int[]                  _ele;

    //=========================================================================
	/**
	 * お気に入り表示
	 */
    //=========================================================================
    public void SetFavoView(bool flg)
    {
        // Only stored here. Open and SetBtnEnableAll apply it to the favorite button's enable
        // state, and Open also applies it to its visibility.
        _favoView = flg;
    }
    
    //=========================================================================
	/**
	 * お気に入り
	 */
    //=========================================================================
    public void SetFavoFlag(bool favo)
    {
        // The favorite child must be a CguiCoBtnFavorite, otherwise the cast yields null and the
        // call throws.
        CguiCoBtnFavorite fvo = _childInfo[(int)eChild.btn_favo].gui as CguiCoBtnFavorite;
        fvo.SetFavorite(favo);
    }

    //=========================================================================
	/**
	 * オープン
	 */
    //=========================================================================
    public override void Open( float time = 0.0f )
    {
        base.Open( time );

        // Shows or hides godu and godd from the flags stored by SetEvo, because SetEvo skips this
        // step before Open.
        UpdateEvo();

        // Every Open starts on the first page (index 0).
        Offset = GetHeightToIndexInfo( 0 );
		
        UpdateSetInfo();
		
        // On page 0 this selects point0, hides the left arrow and shows the right one.
        UpdatePoint();
        
        // Writes the stored level again, so the label stays hidden when it is 0.
        SetEvoLv(_evoLv);
        
        // The chara button is always disabled here. Favorite is enabled and shown only when
        // SetFavoView(true) was called.
        _childInfo[(int)eChild.btn_chara].gui.GetButtonCtrl().SetBtnEnable(false);
        _childInfo[(int)eChild.btn_favo].gui.GetButtonCtrl().SetBtnEnable(_favoView);
        _childInfo[(int)eChild.btn_favo].gui.Hide(!_favoView);

        _open = true;

        // Restacks the element slots from the values already held in _ele.
        SetElementPos();
    }
    
    //=========================================================================
	/**
	 * イニシャライズ
	 */
    //=========================================================================
    protected override void Init()
    {
        // Copies the array, then inserts five more copies of the element1 entry at index 8, giving
        // six element slots (8 to 13). Every later entry shifts up by five, which is the layout
        // eChild describes. The new array is set before base.Init is called.
        List<sChild> listInfo = new List<sChild>();
        
        // 残りの要素
        for(int i=0; i<_childInfo.Length; ++i)
        {
            listInfo.Add(_childInfo[i]);
        }
        // 属性要素はここに挿入
        for(int i=0; i<(int)eChild.element6 - (int)eChild.element1; ++i)
        {
            listInfo.Insert((int)eChild.element1, _childInfo[(int)eChild.element1]);
        }
        // 再度設定
        SetChildInfoArray(listInfo.ToArray());
        
        base.Init();
        
        // 行列
        m_objScrType = CguiScrollBase.eScrollType.horizontal;
        m_dispObjRow = 1;
        m_dispObjColumn = 1;
        m_objSize = new Vector2(650f, 580f);
        m_startSetBtn = 0;
        
        // 画面内で回す子供指定
        m_startScrChildIdx = (int)eChild.panel_status;
        m_endScrChildIdx = (int)eChild.panel_data;
        // 重複オブジェクト作成
        m_duplicateChild = true;
        // ループさせるかどうか
        m_scrRepeat = false;
        // 位置合わせを行うかどうか
        m_justScroll = true;
        // 一つの動作時間
        m_scrPlayTime = 0.25f;
        // 一つ分スクロールの長さ
        m_onePowerOfs = 50;

        m_justPlayTime = 0.25f;
        
        m_scrStartDragOfsX = 80;
        m_scrStartDragOfsY = 999999;
        
        _viewAdd = true;

        // Six slots, one per element child. A value of zero means SetElementPos hides that slot.
        _ele = new int[(int)eChild.element6 - (int)eChild.element1 + 1];
    }
    
    //=========================================================================
	/**
	 * スタート
	 */
    //=========================================================================
    protected override void Begin()
    {
        base.Begin();

        // Three scroll objects, one per page point (21 - 19 + 1).
        InitSetObjectNum((int)eChild.point2 - (int)eChild.point0 + 1);
        _menuCtrl.InitSetBtnNum((int)eChild.btn_num);
        
        // Maps children 4 to 7 to menu buttons 0 to 3, each tagged with its eBtn value.
        int chNo = (int)eChild.btn_start;
        for(int i=0; i<(int)eChild.btn_num; ++i)
        {
            _menuCtrl.SetBtnInfo( i, _childInfo[chNo + i].gui.GetButtonCtrl(), i);
        }

        CguiCoBtnFavorite fvo = _childInfo[(int)eChild.btn_favo].gui as CguiCoBtnFavorite;
        fvo.SetBtnUse(false);
        
        //====
        CguiChangeSprite cha = _childInfo[(int)eChild.evo_lv].gui as CguiChangeSprite;
        CfontObject num = cha.GetFontObject(0);
        num.SetFontSize( 20.0f );
        num.SetAnchor( eFontAnchor.ml );
        num.SetColor( Color.white );
        num.SetOutline( true );
        num.SetOutlineColor( new Color32(0,34,187,255) );
        num.SetOutlineOffset( new Vector2(2f, 2f) );
        num.SetShadow( true );
        num.SetShadowColor( new Color32(52,149,255,255) );
        num.SetShadowOffset( new Vector2(2f, -3f) );
    }
    
    //=========================================================================
	/**
	 * ランニング
	 */
    //=========================================================================
    protected override void Run()
    {
        base.Run();
        
        // Checks the page points every frame and starts a page scroll when one is pressed.
        TouchPoint();
    }
    
    
    
    
    
    
    
    
    //=========================================================================
	/**
	 * ビュー制御
	 */
    //=========================================================================
    public void SetBtnEnableAll(bool enable)
    {
        // Enabling every menu button also turns on godu, godd, chara and favorite. The lines after
        // it put those back to what the evolution flags and _favoView require.
        GetMenuCtrl().SetBtnEnableAll(enable);
        UpdateEvo();

        _childInfo[(int)eChild.btn_favo].gui.GetButtonCtrl().SetBtnEnable(_favoView); 
        _childInfo[(int)eChild.btn_chara].gui.GetButtonCtrl().SetBtnEnable(false);
    }
    
    
    
    
    public void SetElementIcon( int idx, Sprite icon)
    {
        // Index 8 is element1, so idx 0 to 5 reach element1 to element6. Unlike SetElementVal,
        // this does not touch _ele.
        CguiStgElement ele = _childInfo[8 + idx].gui as CguiStgElement;
        ele.SetIcon(icon);
    }
    public void SetElementVal( int idx, int val )
    {
        CguiStgElement ele = _childInfo[8 + idx].gui as CguiStgElement;
        ele.SetVal(val);
        
        // Stored so the next SetElementPos places or hides this slot. This method does not restack
        // the slots itself.
        _ele[idx]  = val;
    }
    
    private void SetEvoLv( int lv )
    {
        // Example: lv 0 writes "0" but hides the label, while lv 3 shows "3".
        _evoLv = lv;
        
        CguiChangeSprite evo = _childInfo[(int)eChild.evo_lv].gui as CguiChangeSprite;
        evo.SetText(0, _evoLv.ToString());
        if(_evoLv != 0)
        {
            evo.Hide(false);
        }
        else
        {
            evo.Hide(true);
        }
    }
    public void SetFavo(bool fav)
    {
        CguiCoBtnFavorite bf = _childInfo[(int)eChild.btn_favo].gui as CguiCoBtnFavorite;
        bf.SetFavorite(fav);
    }
    
    /// <summary>
    /// Stores the evolved form and redraws at once. The picture goes on godd whenever _evoFlg is
    /// set.
    /// </summary>
    public void SetEvoIcon( Sprite icon, int evoId)
    {
        _evoTex = icon;
        _evoId = evoId;
        UpdateEvoSprite();
    }
    
    /// <summary>
    /// Stores the previous form. It goes on godu when both flags are set, or on godd when only
    /// _degFlg is set.
    /// </summary>
    public void SetBeforeIcon( Sprite icon, int beforeId)
    {
        _beforeTex = icon;
        _beforeId = beforeId;
        UpdateEvoSprite();
    }
    
    
    public void SetEvo( bool evoflg, bool degFlag )
    {
        _evoFlg = evoflg;
        _degFlg = degFlag;
        // Before Open the flags are only stored, because Open calls UpdateEvo itself.
        if(_open)
        {
            UpdateEvo();
        }
    }
    /// <summary>
    /// Four layouts. With both flags, godu and godd are shown, enabled and their child animation
    /// played, with sprite variants (1,0) and (1,1). With only _evoFlg, godu is hidden and godd
    /// shows (1,1). With only _degFlg, godd shows (1,0). With neither, both are hidden and
    /// disabled.
    /// </summary>
    public void UpdateEvo()
    {
        CguiChangeSprite ce;
        if(_evoFlg == true && _degFlg == true)
        {
            ce = _childInfo[(int)eChild.btn_godu].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godu].gui.Hide( false );
            _childInfo[(int)eChild.btn_godu].gui.GetChildInfo(0).gui.Play();
            _childInfo[(int)eChild.btn_godu].gui.GetButtonCtrl().SetBtnEnable(true);
            ce.SetSprite(1, 0);
            
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godd].gui.Hide( false );
            _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui.Play();
            _childInfo[(int)eChild.btn_godd].gui.GetButtonCtrl().SetBtnEnable(true);
            ce.SetSprite(1, 1);
            
        }
        else if( _evoFlg == true)
        {
            ce = _childInfo[(int)eChild.btn_godu].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godu].gui.Hide( true );
            _childInfo[(int)eChild.btn_godu].gui.GetButtonCtrl().SetBtnEnable(false);
            
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godd].gui.Hide( false );
            _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui.Play();
            _childInfo[(int)eChild.btn_godd].gui.GetButtonCtrl().SetBtnEnable(true);
            ce.SetSprite(1, 1);
        }
        else if( _degFlg == true)
        {
            ce = _childInfo[(int)eChild.btn_godu].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godu].gui.Hide( true );
            _childInfo[(int)eChild.btn_godu].gui.GetButtonCtrl().SetBtnEnable(false);
            
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godd].gui.Hide( false );
            _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui.Play();
            _childInfo[(int)eChild.btn_godd].gui.GetButtonCtrl().SetBtnEnable(true);
            ce.SetSprite(1, 0);
        }
        else
        {
            ce = _childInfo[(int)eChild.btn_godu].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godu].gui.Hide( true );
            _childInfo[(int)eChild.btn_godu].gui.GetButtonCtrl().SetBtnEnable(false);
            
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            _childInfo[(int)eChild.btn_godd].gui.Hide( true );
            _childInfo[(int)eChild.btn_godd].gui.GetButtonCtrl().SetBtnEnable(false);
        }
        
        // Puts the matching form pictures on the visible buttons. With both flags false, no
        // picture changes.
        UpdateEvoSprite();
    }
    
    
    /// <summary>
    /// Both flags put the previous form on godu and the evolved form on godd. A single flag puts
    /// the evolved form (_evoFlg) or the previous form (_degFlg) on godd. All pictures are drawn at
    /// scale 1.4.
    /// </summary>
    public void UpdateEvoSprite()
    {
        CguiChangeSprite ce;
        if(_evoFlg == true && _degFlg == true)
        {
            ce = _childInfo[(int)eChild.btn_godu].gui.GetChildInfo(0).gui as CguiChangeSprite;
            CmenuUtility.SettingTexOffsetGod(ce.GetLayer(0), _beforeTex, _beforeId, 1.4f, 1.4f);
            
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            CmenuUtility.SettingTexOffsetGod(ce.GetLayer(0), _evoTex, _evoId, 1.4f, 1.4f);
            
        }
        else if( _evoFlg == true)
        {
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            CmenuUtility.SettingTexOffsetGod(ce.GetLayer(0), _evoTex, _evoId, 1.4f, 1.4f);
        }
        else if( _degFlg == true)
        {
            ce = _childInfo[(int)eChild.btn_godd].gui.GetChildInfo(0).gui as CguiChangeSprite;
            CmenuUtility.SettingTexOffsetGod(ce.GetLayer(0), _beforeTex, _beforeId, 1.4f, 1.4f);
        }
    }
    
    /// <summary>
    /// Reads the menu controller of panel_status (index 16). A long-press result of 0 becomes -1,
    /// and the push result then decides: a push of 0 returns 0, and any other push returns -1. A
    /// long-press result other than 0 or -1 is returned unchanged. Examples: long press 2 returns
    /// 2; long press 0 with push 0 returns 0; long press -1 with push 3 returns -1.
    /// </summary>
    public int GetStatusPush()
    {
        int ret;
        ret = _childInfo[16].gui.GetMenuCtrl().GetLongPressBtn();
        if(ret == 0)
        {
            ret = -1;
        }
        if(ret == -1)
        {
            ret = _childInfo[16].gui.GetMenuCtrl().GetPushBtn();
            if( ret != 0 )
            {
                ret = -1;
            }
        }
        
        return ret;
    }
    
    public int GetMainShotPress()
    {
        // Long-press result of the status_bar's own menu controller, passed through unchanged.
        return _childInfo[(int)eChild.status_bar].gui.GetMenuCtrl().GetLongPressBtn();
    }
    
    public void SetVioceUse(bool flg)
    {
        CguiStgStatusPanel abi = _childInfo[(int)eChild.panel_status].gui as CguiStgStatusPanel;
        abi.SetVoiceUse(flg);
    }
    public void SetCharaIcon(Sprite icon, int charaId)
    {
        // The chara button's first child shows the icon at scale 1.4, the same as the godu and
        // godd pictures.
        CguiChangeSprite ce = _childInfo[(int)eChild.btn_chara].gui.GetChildInfo(0).gui as CguiChangeSprite;
        CmenuUtility.SettingTexOffsetChara(ce.GetLayer(0), icon, charaId, 1.4f, 1.4f);
    }
    
    
    public void SetGodNameBoard(Sprite board)
    {
        CguiStgName nam = _childInfo[(int)eChild.name ].gui as CguiStgName;
        nam.SetBoard(board);
    }
    
    
    /// <summary>
    /// Fills the name, level, gauges, both info panels and the element slots from param and from
    /// the master rows its ids select. Each lookup result is dereferenced directly, so every id
    /// must resolve to a row.
    /// </summary>
    public void SetGodData( CgodParam param )
    {
        int cnt;
        string str = string.Empty;

        CguiStgName nam = _childInfo[(int)eChild.name ].gui as CguiStgName;
        CguiStgDataPanel cdp = _childInfo[(int)eChild.panel_data ].gui as CguiStgDataPanel;
        CguiStgStatusPanel cap = _childInfo[(int)eChild.panel_status ].gui as CguiStgStatusPanel;
        
        GodMasterData master = param.masterData;
        RarityMasterData rare = Cserver.GetMasterRarity( param.godRarityID );
        AttackMasterData atk = Cserver.GetMasterAttack( param.strID );
        AttackMasterData cop = Cserver.GetMasterAttack( param.coopStrID );
        GodTypeMasterData godType = Cserver.GetMasterGodType( master.type );
        SkillMasterData skill = Cserver.GetMasterSkill( param.skillID );

        // The length of this list decides how many element slots the final loop fills.
        List<ElementMasterData> ele = Cserver.GetMasterElementSimple(false);
        
        nam.SetText(CguiStgName.eFont.name, master.name );
        nam.SetText(CguiStgName.eFont.kana, master.kana );
        nam.SetRare( rare.starNum );
        
        // The star display turns red when the master row has a previous form (nonzero
        // evolBeforeId).
        if(master.evolBeforeId != 0)
        {
            nam.SetRareRed(true);
        }
        else
        {
            nam.SetRareRed(false);
        }
        
        // A form that can still evolve shows the rarity's evolPossibleLevel. Otherwise SetEvoLv(0)
        // hides the label.
        if(master.evolAfterId != 0)
        {
            SetEvoLv(rare.evolPossibleLevel);
        }
        else
        {
            SetEvoLv(0);
        }
        

        CguiStgLv lv = _childInfo[(int)eChild.lv].gui as CguiStgLv;
        // param.over indexes levelMax, so it must lie from 0 to levelMax.Length - 1. That last
        // index is passed as the fourth argument.
        lv.SetData(param.lv, rare.levelMax[param.over], param.over, (rare.levelMax.Length-1));

        
        CguiStgGaugeSet bar = _childInfo[(int)eChild.status_bar].gui as CguiStgGaugeSet;
        
        int hp = param.addAbilityHp;
        int hp2 = param.godHp;
        
        int def = param.addAbilityDef;
        int def2 = param.godDef;
        
        float speed = param.addAbilitySpeed;
        float speed2 = param.godSpeed;

        // Only a fifth of the attack bonus is shown, truncated: 37 gives 7.4, then 7.
        int strAdd = (int)( param.addAbilityStr * 0.2f );
        int str2 = param.godStr;
        int coop = param.addAbilityCoopStr;
        int coop2 = param.godCoopStr;
        
        // With a positive bonus and _viewAdd set, the text is "base(+bonus)": hp2 1200 and hp 50
        // give "1200(+50)". The gauge uses only the base value.
        if( hp > 0 && _viewAdd == true )
        {
            str = hp2+"(+"+hp+")";
        }
        else
        {
            str = hp2.ToString();
        }
        bar.SetText( CguiStgGaugeSet.eFont.hp, str );
        // Each gauge is filled from the base value against the fixed maximum passed as the third
        // argument.
        bar.SetGauge( CguiStgGaugeSet.eGauge.hp, hp2, 18750 );
        
        
        if( def > 0 && _viewAdd == true )
        {
            str = def2+"(+"+def+")";
        }
        else
        {
            str = def2.ToString();
        }
        bar.SetText( CguiStgGaugeSet.eFont.def, str );
        bar.SetGauge( CguiStgGaugeSet.eGauge.def, def2, 187 );
        
        
        if( speed > 0 && _viewAdd == true )
        {
            str = speed2+"(+"+speed+")";
        }
        else
        {
            str = speed2.ToString();
        }
        bar.SetText( CguiStgGaugeSet.eFont.speed, str );
        bar.SetGauge( CguiStgGaugeSet.eGauge.speed, speed2, 5760f );
        
        // The attack bonus is appended whenever it is positive, regardless of _viewAdd. The text
        // joins the base value, master text 177 and the hit count, then adds "(+7)" when strAdd is
        // 7.
        if( strAdd > 0 )
        {
            str = str2 + Cserver.GetMasterTextText(177) + atk.hitNum + "(+"+strAdd + ")";
        }
        else
        {
            str = str2 + Cserver.GetMasterTextText(177) + atk.hitNum;
        }
        bar.SetText( CguiStgGaugeSet.eFont.strName, atk.name );
        bar.SetText( CguiStgGaugeSet.eFont.str, str );
        // The attack gauge uses power over all hits: str2 120 with 3 hits gives 360, measured
        // against 7500.
        bar.SetGauge( CguiStgGaugeSet.eGauge.str, str2 * atk.hitNum, 7500 );
        

        cap.SetMoveType(master.moveType);
        
        
        cap.SetText( CguiStgStatusPanel.eFont.No, master.dictionaryNo.ToString() );
        cdp.SetNo( master.dictionaryNo );
        cdp.SetText( master.description );
        cap.SetText( CguiStgStatusPanel.eFont.type, godType.name );
        cap.SetText( CguiStgStatusPanel.eFont.virtue, param.virtue.ToString() );
        
        // Coop attack text follows the same pattern, but here, as with hp, def and speed, the
        // bonus also needs _viewAdd.
        if( coop > 0 && _viewAdd == true )
        {
            str = coop2.ToString() + Cserver.GetMasterTextText(177) + cop.hitNum + "(+"+coop + ")";
        }
        else
        {
            str = coop2.ToString() + Cserver.GetMasterTextText(177) + cop.hitNum;
        }
        cap.SetText( CguiStgStatusPanel.eFont.coopStr, str );
        cap.SetText( CguiStgStatusPanel.eFont.coopStrName, cop.name );
        
        cap.SetText( CguiStgStatusPanel.eFont.skillName, skill.name );
        cap.SetText( CguiStgStatusPanel.eFont.skillTurn, skill.turnNum.ToString() );
        // The skill description is split into non-empty lines and only the first two are shown:
        // three lines show the first two, one line clears the second summary, and no description
        // clears both.
        string[] skillStr = null;
        if(!string.IsNullOrEmpty(skill.description))
        {
            Cstring.SplitCodeNewLine(out skillStr, skill.description
                                                      , System.StringSplitOptions.RemoveEmptyEntries ); 
        }
        if(skillStr != null && skillStr.Length > 0)
        {
            cap.SetText( CguiStgStatusPanel.eFont.skillSumarry1, skillStr[0] );
            if(skillStr.Length > 1)
            {
                cap.SetText( CguiStgStatusPanel.eFont.skillSumarry2, skillStr[1] );
            }
            else
            {
                cap.SetText( CguiStgStatusPanel.eFont.skillSumarry2, string.Empty );
            }
        }
        else
        {
                cap.SetText( CguiStgStatusPanel.eFont.skillSumarry1, string.Empty );
                cap.SetText( CguiStgStatusPanel.eFont.skillSumarry2, string.Empty );
        }
        

        cap.SetGemNum( param.gemSlot );
        
        
        // Works on a copy, so whatever AddElementValue writes into the array does not reach
        // param.element. The values after that call are what the slots show.
        int[] ints = new int[param.element.Length];
        for(cnt = 0; cnt < ints.Length; ++cnt)
        {
            ints[cnt] = param.element[cnt];
        }
        
        CabilityManager.AddElementValue( ints, param.abilityID, false);

        // Slot cnt is child 8 + cnt. ele.Count must not exceed six or the length of param.element.
        for(cnt = 0; cnt < ele.Count; ++cnt)
        {
            CguiStgElement em = _childInfo[(8+cnt)].gui as CguiStgElement;
            em.SetVal(ints[cnt]);
            _ele[cnt]  = ints[cnt];
        }
        
        // Restacks the slots now that _ele holds the new values.
        SetElementPos();
    }
    
    /// <summary>
    /// Each flag switches the up colour of one stat text. hp, def, speed and str live on the gauge
    /// set, and coopStr on the status panel.
    /// </summary>
    public void SetGodUpData( bool hp, bool def, bool speed, bool str, bool coopStr)
    {
        CguiStgGaugeSet bar = _childInfo[(int)eChild.status_bar].gui as CguiStgGaugeSet;
        bar.SetUpColor( CguiStgGaugeSet.eFont.hp, hp );
        bar.SetUpColor( CguiStgGaugeSet.eFont.def, def );
        bar.SetUpColor( CguiStgGaugeSet.eFont.speed, speed );
        bar.SetUpColor( CguiStgGaugeSet.eFont.str, str );
        
        CguiStgStatusPanel capa = _childInfo[(int)eChild.panel_status ].gui as CguiStgStatusPanel;
        capa.SetUpColor( CguiStgStatusPanel.eFont.coopStr, coopStr );
    }
    
    
    
    
    public void SetStrIcon(Sprite icon)
    {
        CguiStgGaugeSet bar = _childInfo[(int)eChild.status_bar].gui as CguiStgGaugeSet;
        bar.SetShotIcon(icon);
    }
    
    public void SetCoopStrIcon(Sprite icon)
    {
        CguiStgStatusPanel capa = _childInfo[(int)eChild.panel_status ].gui as CguiStgStatusPanel;
        capa.SetShotIcon(icon);
    }
    
    public void SetValidIcon(int idx, Sprite icon)
    {
        CguiStgStatusPanel capa = _childInfo[(int)eChild.panel_status ].gui as CguiStgStatusPanel;
        capa.SetValidIcon(idx, icon);
    }
    
    public void SetGodIcon(Sprite icon)
    {
        CguiStgStatusPanel capa = _childInfo[(int)eChild.panel_status ].gui as CguiStgStatusPanel;
        capa.SetGodIcon(icon);
    }

    public void SetGemIcon(int idx, Sprite icon, long gemId)
    {
        CguiStgStatusPanel capa = _childInfo[(int)eChild.panel_status ].gui as CguiStgStatusPanel;
        capa.SetGemIcon(idx, icon, gemId);
    }

    public CguiStgAbilityPanel GetAbiPanelClass()
    {
        return _childInfo[(int)eChild.panel_abi ].gui as CguiStgAbilityPanel;
    }
    
    
    
    //=========================================================================
	/**
	 * コントロール
	 */
    //=========================================================================
	protected override void UpdateMenuIdx()
	{
        // UpdateScroll calls this when the start page changes, so the points and arrows follow the
        // scroll.
        UpdatePoint();
	}
    
    public int GetScrIdx()
    {
        // Page index for the current Offset, 0 to 2 on this three-page screen.
        return GetOfsBtnIdx( Offset );
    }
    
    /// <summary>
    /// Any of the three points that reaches the fix state selects its page, and if several do, the
    /// highest index wins. A scroll starts only when none is running, so a point pressed during a
    /// scroll does nothing.
    /// </summary>
    private void TouchPoint()
    {
        int i=0;
        int push = -1;
        for( i = 0; i<3; ++i )
        {
            if( _childInfo[(int)eChild.point0+i].gui.GetButtonCtrl().ChangeButtonState(eButtonState.fix) )
            {
                push = i;
            }
        }
        if( push != -1 )
        {
            if( IsScroll() == false )
            {
                SetScrollAnim( GetHeightToIndexInfo( push ), m_scrPlayTime );
            }
        }
    }
    /// <summary>
    /// Selects the point of the current page and hides the arrow with no page beyond it: page 0
    /// hides left, page 2 hides right, page 1 shows both. Each shown arrow is opened again with
    /// time 0.
    /// </summary>
    private void UpdatePoint()
    {
        int i;
        for( i = 0; i<3; ++i )
        {
            CguiCoIcnSelectPoint csp = _childInfo[(int)eChild.point0+i].gui as CguiCoIcnSelectPoint;
            
            if(i != GetScrIdx())
            {
                csp.SetSelect( false );
            }
            else
            {
                csp.SetSelect( true );
            }
        }

        switch( GetScrIdx() )
        {
        case 0:
            _childInfo[(int)eChild.arrowL].gui.Hide(true);
            _childInfo[(int)eChild.arrowR].gui.Hide(false);
            _childInfo[(int)eChild.arrowR].gui.Open(0f);
            break;
        case 2:
            _childInfo[(int)eChild.arrowL].gui.Hide(false);
            _childInfo[(int)eChild.arrowR].gui.Hide(true);
            _childInfo[(int)eChild.arrowL].gui.Open(0f);
            break;
        default:
            _childInfo[(int)eChild.arrowL].gui.Hide(false);
            _childInfo[(int)eChild.arrowR].gui.Hide(false);
            _childInfo[(int)eChild.arrowL].gui.Open(0f);
            _childInfo[(int)eChild.arrowR].gui.Open(0f);
            break;
            
        }
        
    }
    
    
    //=========================================================================
	/**
	 * 描画
	 */
    //=========================================================================
    protected override void UpdateScroll( float offset, bool forcin = false )
    {
        // Places the three page children for a scroll offset. checkNo is the page at the offset.
        // Child idxNo goes to the initial x minus offset, plus the distance from page checkNo to
        // page checkNo + idxNo.
        bool updateFlg = false;
        int idxNo;
        int checkNo = 0;
        int updNo = 0;
        float ofs = 0f;

        Vector3 objPos = m_initObjPos;
        
        //startになる番号
        checkNo = GetOfsBtnIdx(offset);
        float previewOfs = GetHeightToIndexInfo(checkNo);
        
        ofs = offset;

        
        if(m_objScrType == eScrollType.horizontal)
        {
            objPos.x -= ofs;

        }
        else
        {
            objPos.y += ofs;
            
        } 
        
        for( idxNo = 0;
              idxNo <= (m_endScrChildIdx - m_startScrChildIdx);
              ++idxNo)
        {
            Vector3 pos = objPos;
            float tmpOfs = 0f;
            
            updNo = checkNo + idxNo;
            if( IsDifferentMenuIdx(m_leftEndIdx, checkNo) || forcin)
            {
                updateFlg = true;
            }
            
            float hei = GetHeightToIndexInfo(updNo);

            tmpOfs = hei - previewOfs;
  
            if(m_objScrType == eScrollType.horizontal)
            {
                pos.x += tmpOfs;

            }
            else
            {
                pos.y -= tmpOfs;

            } 

            // The page number is wrapped into 0 to 2 only to index _objectInfo, since the position
            // above already used the unwrapped number. C# % keeps the sign, so -1 gives 3 + (-1) =
            // 2, -3 gives 0 and 4 gives 1.
            if( (updNo < 0) || (updNo >= 3))
            {
                if( updNo < 0 )
                {
                    if(updNo % 3 == 0)
                    {
                        updNo = 0;
                    }
                    else
                    {
                        updNo = 3 + (updNo%3);
                    }
                }
                else if( updNo >= 3)
                {
                    updNo %= 3;
                }
            }
            
            // With the single column set in Init, idxNo % m_dispObjColumn is 0, so this adds
            // nothing here.
            if(m_duplicateChild == true)
            {
                if(m_objScrType == eScrollType.vertical)
                {
                    pos.x += (_objectInfo[updNo].size.x * (idxNo%m_dispObjColumn));
                }
                else
                {
                    pos.y -= (_objectInfo[updNo].size.y * (idxNo%m_dispObjColumn));
                }
            }
            
            // Keeps each child's own depth, so only x and y follow the scroll.
            pos.z = _childInfo[idxNo + m_startScrChildIdx].gui.GetPosition().z;

            _childInfo[idxNo + m_startScrChildIdx].gui.SetPosition( pos );
            _childInfo[idxNo + m_startScrChildIdx].gui.UpdateTransform();
            
            // m_startSetBtn is 0 after Init, so diff is zero and UpdateChildColor receives objPos.
            Vector3 diff = new Vector3( (m_objSize.x * m_startSetBtn), ( m_objSize.y * m_startSetBtn), 0.0f );
            
            UpdateChildColor(idxNo + m_startScrChildIdx, (objPos - diff));
        
        }
        // Remembered so the next call can tell whether the start page changed.
        m_leftEndIdx = checkNo;
        
        if(updateFlg == true)
        {
            UpdateMenuIdx();
        }
        
        // バー
        if(m_scrBar != null)
        {
            // The bar shows offset as a fraction of m_scrollMax and is disabled when there is
            // nothing to scroll.
            if(m_scrollMax > 0)
            {
                m_scrBar.SetScrollRate( offset/m_scrollMax);
                m_scrBar.SetEnabled(true);
            }
            else
            {
                m_scrBar.SetEnabled(false);
            }
        }
    }

    
    public void SetDataScrEventSystem(CmtUIEventSystem input)
    {
        CguiStgDataPanel cdp = _childInfo[(int)eChild.panel_data ].gui as CguiStgDataPanel;
        // Begin in the data panel uses that panel's own button control as its scroll pad, so this
        // event system feeds its drags.
        cdp.GetButtonCtrl().SetEventSystem(input);
    }

    public void SetGodPic(Sprite tex)
    {
        CguiCoGodPic god = _childInfo[(int)eChild.god].gui as CguiCoGodPic;
        god.SetSprite(tex);
    }
    
    public CguiObject GetGodObj()
    {
        return _childInfo[(int)eChild.god].gui;
    }


    /// <summary>
    /// Stacks the visible element slots top-down in slot order, 58 units apart, with the last
    /// visible slot at y 0. Example: values [3,0,5,1,0,0] count three, so element1 goes to y 116,
    /// element3 to 58 and element4 to 0. element2, element5 and element6 are hidden.
    /// </summary>
    private void SetElementPos()
    {
        int cnt = 0;
        float y = 58f;
        
        if(_ele != null)
        {
            for(int i=0; i<_ele.Length; ++i)
            {
                if(_ele[i] != 0)
                {
                    cnt++;
                }
            }

            for(int i=0; i<_ele.Length; ++i)
            {
                if(_ele[i] != 0)
                {
                    _childInfo[i+(int)eChild.element1].gui.SetPositionXY( new Vector3(0.0f, (cnt-1)*y, 1.0f) );
                    
                    cnt--;
                }
                _childInfo[i+(int)eChild.element1].gui.Hide(_ele[i] == 0);
            }
        }
    }
}
