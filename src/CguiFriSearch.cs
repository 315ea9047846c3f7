/// <summary>
/// Holds one child and hands it out as the search panel via GetSearchClass.
/// </summary>
public class CguiFriSearch : CguiAe
{
	//生成子時につかうコンポーネント
	private enum eChild
	{
		search = 0,
		num = 1,
	}
	
	public CguiFriSearch() { }
	
	public CguiFriPtSearch GetSearchClass()
	{
		return _childInfo[(int)eChild.search].gui as CguiFriPtSearch;
	}
}
