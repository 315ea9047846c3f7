/*
 * A thin wrapper around the scrollbar in child 0: it sizes the bar and exposes it.
 */
using _TIT02;

public class CguiCoMnScrollbar : CguiAe
{
	public void SetSize(int length)
	{
		CguiScrollBarBase cguiScrollBarBase = _childInfo[0].gui as CguiScrollBarBase;
		// Sets the scroll type to false before the size is applied.
		cguiScrollBarBase.SetScrollType(false);
		cguiScrollBarBase.SetScrollBarSize(length);
	}

	public CguiScrollBarBase GetScrollBar()
	{
		return _childInfo[0].gui as CguiScrollBarBase;
	}
}
