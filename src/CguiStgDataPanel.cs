/*
 * Vertical scrolling list that shows a description line by line, with a number label and a scroll
 * bar. SetText splits the text into non-empty lines, sizes the scroll to the line count, resets to
 * the top and fills twelve reused text children. UpdateMenuIdx refills those children from the
 * current first line. Open and PosReset return to the top.
 */
using UnityEngine;
using elrinex.entity;
using prironor.ui;
using System.Collections.Generic;

// キャラクター説明箇所
public class CguiStgDataPanel : CguiScrollBase
{
    
    
    private enum eChild
    {
        scrollbar = 0,
        text,
        end
    };
    
    public enum eFont
    {
        No = 0,
        num
    };
    
    
    /// <summary>
    /// Count of text children after Init. Ten rows (cLIST_ITEM_MAX - 2) are set as the displayed
    /// row count.
    /// </summary>
    private const int cLIST_ITEM_MAX = 12;
    
    /// <summary>
    /// Lines of the current text, or null when the text was null or empty.
    /// </summary>
    private string[]  _textList   = null;
    
    
    public void SetNo(int No)
    {
        CfontObject nameFo = _fontCtrl.GetFontObject( (int)eFont.No );
        nameFo.SetText( No.ToString() );
    }
    
    public void SetText(string text)
    {
        // Cleared first so a null or empty text leaves no old lines. The object count then becomes
        // 0.
        _textList = null;
        if(!string.IsNullOrEmpty(text))
        {
            Cstring.SplitCodeNewLine(out _textList, text, System.StringSplitOptions.RemoveEmptyEntries ); 
        }
        if(_textList != null)
        {
            InitSetObjectNum(_textList.Length);
        }
        else
        {
            InitSetObjectNum(0);
        }
        
        // Every new text starts scrolled to the top.
        Offset = GetHeightToIndexInfo( 0 );
        
        UpdateSetInfo();
        UpdateScrollInfo();
        UpdateText();
        
    }
    
    
    
    public override void Open(float time = 0.0f)
    {
        base.Open( time );

        Offset = GetHeightToIndexInfo( 0 );
        
        UpdateSetInfo();
        UpdateScrollInfo();
        UpdateText();
        
    }

    protected override void Init()
    {


        List<sChild> listInfo = new List<sChild>();
        // The depth is set on the text entry before it is copied into eleven more slots at index
        // 2, so every text child, indexes 1 to 12, carries it.
        _childInfo[(int)eChild.text].posZ = -12f;
        // 残りの要素
        for(int i=0; i<_childInfo.Length; ++i)
        {
            listInfo.Add(_childInfo[i]);
        }
        // 変更要素をここに挿入
        for(int i=0; i<cLIST_ITEM_MAX -1; ++i)
        {
            listInfo.Insert((int)eChild.end, _childInfo[(int)eChild.text]);
        }
        // 再度設定
        SetChildInfoArray(listInfo.ToArray());
        
        base.Init();
        
        
        // 行列
        m_objScrType = CguiScrollBase.eScrollType.vertical;
        m_initObjPos = new Vector3(0f, 0f, 0f);
        m_dispObjRow = cLIST_ITEM_MAX -2;
        m_dispObjColumn = 1;
        m_objSize = new Vector2(100f, 31f);
        
        // 画面内で回す子供指定
        m_startScrChildIdx = (int)eChild.text ;
        // The scrolled children are 1 to 12, all twelve text slots.
        m_endScrChildIdx = (int)eChild.text + (cLIST_ITEM_MAX -1);
        // 重複オブジェクト作成
        m_duplicateChild = true;
        
        m_scrStartDragOfsX = 20;
        m_scrStartDragOfsY = 20;
        m_onePowerOfs = 50;
        
        
    }
    
    
    protected override void UpdateMenuIdx()
	{
        UpdateText();
	}
    
    public int GetScrIdx()
    {
        return GetOfsBtnIdx( Offset );
    }
    
    public void PosReset()
    {
        Offset = GetHeightToIndexInfo( 0 );
        UpdateSetInfo();
    }
    
    protected override void Begin()
    {
        base.Begin();
        
        //====
        CguiScrollBarBase scr = _childInfo[(int)eChild.scrollbar ].gui as CguiScrollBarBase;
		SetScrollBar(scr);
        scr.SetScrollType(false);
        scr.SetScrollBarSize(260);
        
        // Drags on this panel's own button control drive the scroll.
        SetScrollPad(this.GetButtonCtrl());


        int i;
        CfontObject font;
        float txtSize = 18f;
        float subSize = 16f;
        Color32 tcol = new Color32( 255,255,255, 255 );
        Color32 ccol = new Color32(  0, 34,187,255 );
        Color32 scol = new Color32( 28, 28, 28,255 );
        Color32 col2 = new Color32( 255,255,255,255 );
        Vector2 col = new Vector2( 2.0f, 2.0f );

        // Header fonts use size 18 with a blue outline. The line fonts below use 16 with a dark
        // outline.
        for( i=0; i<_fontCtrl.GetFontCount(); ++i )
        {
            
            //
            font = _fontCtrl.GetFontObject( i );
            font.SetAnchor( eFontAnchor.ml );
            font.SetOutline( true );
            font.SetFontSize( txtSize );
            font.SetColor( tcol );
            font.SetOutlineColor( ccol );
            font.SetOutlineOffset( col );
            //
        }
        for( i=0; i<cLIST_ITEM_MAX; ++i )
        {
            CguiChangeSprite cs = _childInfo[(int)eChild.text+i].gui as CguiChangeSprite;
            
            font = cs.GetFontObject( 0 );
            font.SetAnchor( eFontAnchor.ml );
            font.SetOutline( true );
            font.SetFontSize( subSize );
            font.SetColor( col2 );
            font.SetOutlineColor( scol );
            font.SetOutlineOffset( col );
        }       
    }
    
    
    
    
    public void UpdateText()
    {
        int i=0;
        
        //------
        for( i=0; i<cLIST_ITEM_MAX; ++i )
        {
            int num = i + GetScrIdx();
            if(_textList != null && num < _textList.Length)
            {
                CguiChangeSprite cs = _childInfo[(int)eChild.text+i].gui as CguiChangeSprite;
                
                cs.Open();
                cs.SetFont(0, _textList[num], 16f, eFontAnchor.ml );
            }
        }
    }
}
