/// <summary>
/// Row of three tabs (search, appvl, list) whose child indices equal the eTabType values, so the
/// menu index GetPushBtn returns is the tab type. The selected tab, list by default, gets the red
/// frame and has its button disabled; the others get the blue frame and are enabled. InitTab only
/// stores the choice, which Open then draws along with each tab's caption, while ChangeTab stores
/// and redraws at once. SetAppvlNum keeps the appvl count in _offernum, and Open zeroes the list
/// and search badges before restoring that count on the appvl tab.
/// </summary>
public class CguiFriPtTabList : CguiAe
{
	//生成子時につかうコンポーネント
	private enum eChild
	{
		search = 0,
		appvl = 1,
		list = 2,
		num = 3,
	}
	
	public enum eTabType
	{
		search = 0,
		appvl = 1,
		list = 2,
		num = 3,
	}

	private int _offernum = 0;
	
	private eTabType _seletTab = eTabType.list;
	
	public CguiFriPtTabList() { }

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		for(int i = 0;i < (int)eTabType.num;i++)
		{
			SetTabTex((eTabType)i);
		}
		CguiFriBtnTab tabClass = _childInfo[(int)eChild.list].gui as CguiFriBtnTab;
		tabClass.GetTabClass().SetAppvlNum(0);
		tabClass = _childInfo[(int)eChild.search].gui as CguiFriBtnTab;
		tabClass.GetTabClass().SetAppvlNum(0);
		SetAppvlNum(_offernum);
	}

	protected override void Begin()
	{
		base.Begin();
		// ｺﾝﾎﾟｰﾈﾝﾄの設定
		_menuCtrl.InitSetBtnNum((int)eTabType.num);
		for(int i = 0;i < (int)eTabType.num;i++)
		{
			_menuCtrl.SetBtnInfo(i,_childInfo[i].gui.GetButtonCtrl(),i);
		}
	}
	
	private void SetTabTex(eTabType type)
	{
		CguiFriBtnTab btnClass = null;
		//ﾀﾌﾞボタンを変更する
		switch(type)
		{
		case eTabType.list:
			btnClass = _childInfo[(int)eChild.list].gui as CguiFriBtnTab;
			btnClass.GetTabClass().SetTabText(CguiFriTab.eTexture.text_list);
			break;
			
		case eTabType.appvl:
			btnClass = _childInfo[(int)eChild.appvl].gui as CguiFriBtnTab;
			btnClass.GetTabClass().SetTabText(CguiFriTab.eTexture.text_appvl);
			break;
			
		case eTabType.search:
			btnClass = _childInfo[(int)eChild.search].gui as CguiFriBtnTab;
			btnClass.GetTabClass().SetTabText(CguiFriTab.eTexture.text_search);
			break;

		default:
			break;
		}
		
		if(btnClass != null)
		{
			if(_seletTab != type)
			{
				btnClass.GetTabClass().SetTabWin(CguiFriTab.eTexture.waku_blue);
			}
			else
			{
				btnClass.GetTabClass().SetTabWin(CguiFriTab.eTexture.waku_red);
			}
		}

		for(int i = 0;i < (int)eTabType.num;i++)
		{
			eTabType tabBtn = (eTabType)i;
			if(_seletTab == tabBtn)
			{
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
			}
			else
			{
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(true);
			}
		}
	}

	public void InitTab(eTabType type)
	{
		_seletTab = type;
	}

	public eTabType GetTabType()
	{
		return _seletTab;
	}
	
	public void ChangeTab(eTabType type)
	{
		_seletTab = type;
		for(int i = 0;i < (int)eTabType.num;i++)
		{
			CguiFriBtnTab btnClass = null;
			eTabType tabBtn = (eTabType)i;
			switch(tabBtn)
			{
			case eTabType.list:
				btnClass = _childInfo[(int)eChild.list].gui as CguiFriBtnTab;
				break;

			case eTabType.appvl:
				btnClass = _childInfo[(int)eChild.appvl].gui as CguiFriBtnTab;
				break;

			case eTabType.search:
				btnClass = _childInfo[(int)eChild.search].gui as CguiFriBtnTab;
				break;
				
			default:
				break;
			}
			
			if(btnClass != null)
			{
				if(_seletTab != tabBtn)
				{
					btnClass.GetTabClass().SetTabWin(CguiFriTab.eTexture.waku_blue);
				}
				else
				{
					btnClass.GetTabClass().SetTabWin(CguiFriTab.eTexture.waku_red);
				}
			}

			if(_seletTab == tabBtn)
			{
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
			}
			else
			{
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(true);
			}
		}

	}

	public void SetAppvlNum(int num)
	{
		_offernum = num;
		CguiFriBtnTab tabClass = _childInfo[(int)eChild.appvl].gui as CguiFriBtnTab;
		tabClass.GetTabClass().SetAppvlNum(num);
	}
	
	public int GetPushBtn()
	{
		int retFirstBtn = -1;
		
		retFirstBtn = _menuCtrl.GetPushBtn();
		
		return retFirstBtn;
	}
}
