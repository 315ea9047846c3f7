/// <summary>
/// Holds one child and hands it out as the tab list via GetTablistClass.
/// </summary>
public class CguiFriTabList : CguiAe
{
	//生成子時につかうコンポーネント
	private enum eChild
	{
		tablist = 0,
		num = 1,
	}
	
	public CguiFriTabList() { }
	
	public CguiFriPtTabList GetTablistClass()
	{
		return _childInfo[(int)eChild.tablist].gui as CguiFriPtTabList;
	}
}
