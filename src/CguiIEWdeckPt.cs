/*
 * Shows a single deck on a web page by forwarding most deck queries and updates from the
 * CguiDspDeckAll base to one CguiDsDspDeck child. Init configures the base scroller for one
 * horizontal page. Begin styles the close and friend buttons, and SettingBtnInfo registers those
 * two buttons with the menu. UpdateMenuIdx copies the first _deckInfo entry into the child.
 * Several scroll hooks are overridden as empty, so the base class's arrow, point-selection and
 * snap logic does nothing here.
 */
using UnityEngine;

//----=================----
//
//	ゲームページパーツ
//	　ゲーム前のデッキ画像
//
//----=================----
public class CguiIEWdeckPt : CguiDspDeckAll
{

	/// <summary>
	/// Menu slot order: close is registered as slot 0 and friend as slot 1, and num gives the slot
	/// count of 2 passed to InitSetBtnNum.
	/// </summary>
	public enum eIewBtnIdx
	{
		close,
		friend,
		num
	}
	/// <summary>
	/// Indexes into _childInfo, so this order must match the layout's child order; the deck child
	/// is index 3.
	/// </summary>
	enum eIewChild
	{
		close,
		friend,
		change,
		deck
	}
    //== 取得 =================================
    public CguiDsDspDeck GetDeckClass()
    {
		return _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
	}

    public override void SetHideDetail(bool hide)
    {
        // CguiDsDspDeck 内で統合するので無し
    }
    /// <summary>
    /// Updates both the shown name and the stored _deckInfo entry at the selected index, because
    /// UpdateMenuIdx rebuilds the child from _deckInfo.
    /// </summary>
    public override void SetSelectDeckName(string name)
    {
        CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
        deck.SetDeckName(name);

        _deckInfo[GetSelectIdx()].name = name;
    }
	//ボタン押下情報
	public override int GetPushChara()
	{
		// Push and press queries are answered by the deck child, which holds the character and god
		// buttons.
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		return deck.GetPushChara();
	}
	public override int GetPressChara()
	{
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		return deck.GetPressChara();
	}
	public override void ClearPressCharaBtn()
	{
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		deck.ClearPressCharaBtn();

		// m_pad may be null, so it is checked before being cleared together with the child's press
		// state.
		if (m_pad != null)
			m_pad.Clear();	
	}

	//ボタン押下情報
	public override int GetPushGod()
	{
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		return deck.GetPushGod();
	}
	public override int GetPressGod()
	{
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		return deck.GetPressGod();
	}
	public override void ClearPressGodBtn()
	{
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		deck.ClearPressGodBtn();

		if (m_pad != null)
			m_pad.Clear();	
	}

    //== 表示 =================================
    protected override void UpdateDspStatus(int switchCount)
	{
		// The base class's switch count becomes the child's status display index.
		CguiDsDspDeck deck = _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
		deck.SetStatusDspIdx(switchCount);
	}
	
    /// <summary>
    /// Overridden as empty so the base class performs no selection-point update in this view.
    /// </summary>
    protected override void UpdateSelectPoint(bool posUpdate)
    {

    }

    /// <summary>
    /// Empty, matching m_duplicateChild = false set in Init, so no children are duplicated.
    /// </summary>
    protected override void SettingDuplicateChild()
    {
		
	}
    /*--------------------------------------------
		各ボタンにcmnBtnを設定
　　　----------------------------------------------*/
    protected override void SettingBtnInfo()
    {
        if (_menuCtrl != null)
        {
            // 閉じるボタンを要素０番に設定
            _menuCtrl.InitSetBtnNum((int)eIewBtnIdx.num);
			// The third argument passes the eIewChild index as the button id, which is 0 for close
			// and 1 for friend.
			_menuCtrl.SetBtnInfo(0, _childInfo[(int)eIewChild.close].gui.GetButtonCtrl(), (int)eIewChild.close);
			_menuCtrl.SetBtnInfo(1, _childInfo[(int)eIewChild.friend].gui.GetButtonCtrl(), (int)eIewChild.friend);
        }
	}
	protected override bool GetPushChangeBtn()
	{
		// The change child's menu reports -1 when nothing is pushed, so any other value counts as
		// a push.
		return _childInfo[(int)eIewChild.change].gui.GetMenuCtrl().GetPushBtn() != -1;
	}
	protected override int GetPushPoint()
	{
		// Always reports no pushed point, using the same -1 meaning "none" that GetPushBtn uses.
		return -1;
	}
	protected override void ArrowHide(bool hide)
	{

	}
	protected override void CalcCheckJustPos()
	{

	}

    protected override void UpdateMenuIdx()
    {
        // Returns early when the deck list is missing or empty, because the code below reads entry
        // 0.
        if (_deckInfo == null || _deckInfo.Length == 0)
            return;
        int i;
        // Only the first deck is shown, because tempIdx stays 0 throughout.
        int tempIdx = 0; ;
        CguiDsDspDeck deck= _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
        deck.SetDeckName(_deckInfo[tempIdx].name);
        deck.SetDeckMain(_deckInfo[tempIdx].main);
        deck.GetAtkClass().SetDeckInfo(_deckInfo[tempIdx].hp, _deckInfo[tempIdx].virtue);
        // Fills four slots, so each charaInfo, godInfo and attackInfo array must hold at least
        // four entries or the indexing throws IndexOutOfRangeException.
        for (i = 0; i < 4; ++i)
        {
            deck.SetCombiEff(i, _deckInfo[tempIdx].charaInfo[i].combiEffect);
            deck.SetCharaInfo(i, _deckInfo[tempIdx].charaInfo[i].id, _deckInfo[tempIdx].charaInfo[i].lv, _deckInfo[tempIdx].charaInfo[i].tex, _deckInfo[tempIdx].charaInfo[i].element);
			deck.SetGodInfo(i, _deckInfo[tempIdx].godInfo[i].lv, _deckInfo[tempIdx].godInfo[i].rare, _deckInfo[tempIdx].godInfo[i].tex, _deckInfo[tempIdx].godInfo[i].element, _deckInfo[tempIdx].godInfo[i].id);
			deck.GetAtkClass().SetAttackInfo(i, _deckInfo[tempIdx].attackInfo[i].mainAtk,
				_deckInfo[tempIdx].attackInfo[i].subAtk,
				_deckInfo[tempIdx].attackInfo[i].mainHit,
				_deckInfo[tempIdx].attackInfo[i].subHit);
			deck.GetAtkClass().SetVirtueInfo(i, _deckInfo[tempIdx].attackInfo[i].speed, _deckInfo[tempIdx].attackInfo[i].virtue, _deckInfo[tempIdx].attackInfo[i].reflect);
			deck.GetAtkClass().SetSkillInfo(i, _deckInfo[tempIdx].attackInfo[i].skillName);
			deck.GetAtkClass().SetAtkMainIcon(i, _deckInfo[tempIdx].attackInfo[i].mainAtkIcon);
			deck.GetAtkClass().SetAtkSubIcon(i, _deckInfo[tempIdx].attackInfo[i].subAtkIcon);
			deck.SetRuiIcon(i, _deckInfo[tempIdx].godInfo[i].rui);
		}

    }

    protected override void Init()
    {
        base.Init();
		//ページ設定
		m_objScrType 	= eScrollType.horizontal;	//スクロールタイプ
		// With one column and one row, the scroller builds a single page object.
		m_dispObjColumn = 1;						//内部で作製するオブジェクト数
		m_dispObjRow 	= 1;						//同じく
		m_startSetBtn 	= 0;	//ボタンのスタートポイント
		m_objSize 		= new Vector2(0.0f,0.0f);	//ボタンゲージサイズ
		m_scrRepeat 	= false;					//ループするか
		m_duplicateChild= false;					//子供を複製するか不明のもの multiならtrue
		m_justScroll	= true;						//自動的にスクロールさせていくか falseなら自動での移動オフ
		m_startScrChildIdx	= 0;					//生成する子供のうち何番目から生成するのか
		m_endScrChildIdx	= -1;					//生成する子供のうち何番目に生成を終えるのか 終了がない場合は-1
		m_scrPlayTime	= 0.25f;					//スクロールにかかる時間
		m_justPlayTime	= 0.25f;					//justスクロールにかかる時間
		m_onePowerOfs	= 31;						//パワー１の時に動く距離(0.75*41) 
		m_scrStartDragOfsX = 10;					//横幅がこの値より以上なければスクロール始まらない
		m_scrStartDragOfsY = 10;					//縦幅がこの値より以上なければスクロール始まらない

    }
	protected override	void	Begin()
	{
		base.Begin();

		{
			CguiDsDspDeck deck= _childInfo[(int)eIewChild.deck].gui as CguiDsDspDeck;
			deck.SetFavoHideFlow(true);
			
		}

		// The as-casts assume the close and friend children are CguiGaBtnDlg; any other type gives
		// null, and the next call throws a NullReferenceException.
		CguiGaBtnDlg dlg = _childInfo[(int)eIewChild.close].gui as CguiGaBtnDlg;
		dlg.SetTextureMoji(CguiGaBtnDlg.eTexture.close);
		dlg.SetTextureButton(CguiGaBtnDlg.eTexture.pink);

		dlg = _childInfo[(int)eIewChild.friend].gui as CguiGaBtnDlg;
		dlg.SetTextureMoji(CguiGaBtnDlg.eTexture.friendd);
		dlg.SetTextureButton(CguiGaBtnDlg.eTexture.blue);
	}
}
