/// <summary>
/// Wraps a single number child: Begin anchors it right once, and SetAppvlNum passes the count to
/// SetValue with 0 as the second argument.
/// </summary>
public class CguiFriIcnNum : CguiAe
{
	//生成子時につかうコンポーネント
	private enum eChild
	{
		number = 0,
		num = 1,
	}

	public CguiFriIcnNum() { }

	protected override void Begin()
	{
		base.Begin();
		CguiNumberBase numClass = _childInfo[(int)eChild.number].gui as CguiNumberBase;
		numClass.InitSetAnchor(CguiNumberBase.eAnchor.right);
	}

	public void SetAppvlNum(int num)
	{
		CguiNumberBase numClass = _childInfo[(int)eChild.number].gui as CguiNumberBase;
		numClass.SetValue(num,0.0f);
	}
}
