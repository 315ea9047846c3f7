/// <summary>
/// Search screen that reaches its panel through the single CguiFriSearch child on every call. Begin
/// fills the two caption labels from master texts 311 and 312, and SetMyFriendCode and
/// SetSearchCode write the two code labels. GetPushBtn passes on the panel's menu index (idCopy 0,
/// search 1, inputCode 2, or -1), and SetBtnEnableAll switches the panel's menu buttons together.
/// </summary>
public class CguiFriSearchDspAll : CguiAe
{
	//生成子時につかうコンポーネント
	private enum eChild
	{
		search = 0,
		num = 1,
	}
	
	public CguiFriSearchDspAll() { }
	
	protected override void Begin()
	{
		base.Begin();
		CguiFriSearch searchClass = _childInfo[(int)eChild.search].gui as CguiFriSearch;
		CguiFriPtSearch classPtSearch = searchClass.GetSearchClass();
		classPtSearch.SetText(CguiFriPtSearch.eFont.myText,Cserver.GetMasterTextText(311));
		classPtSearch.SetText(CguiFriPtSearch.eFont.searchText,Cserver.GetMasterTextText(312));
	}
	
	public int GetPushBtn()
	{
		CguiFriSearch searchClass = _childInfo[(int)eChild.search].gui as CguiFriSearch;
		CguiFriPtSearch classPtSearch = searchClass.GetSearchClass();
		return classPtSearch.GetPushBtn();
	}
	
	public void SetMyFriendCode(string code)
	{
		CguiFriSearch searchClass = _childInfo[(int)eChild.search].gui as CguiFriSearch;
		CguiFriPtSearch classPtSearch = searchClass.GetSearchClass();
		classPtSearch.SetText(CguiFriPtSearch.eFont.myId,code);
	}

	public void SetSearchCode(string code)
	{
		CguiFriSearch searchClass = _childInfo[(int)eChild.search].gui as CguiFriSearch;
		CguiFriPtSearch classPtSearch = searchClass.GetSearchClass();
		classPtSearch.SetText(CguiFriPtSearch.eFont.searchId,code);
	}
	
	public void SetBtnEnableAll(bool flg)
	{
		CguiFriSearch searchClass = _childInfo[(int)eChild.search].gui as CguiFriSearch;
		CguiFriPtSearch classPtSearch = searchClass.GetSearchClass();
		classPtSearch.GetMenuCtrl().SetBtnEnableAll(flg);
	}
}
