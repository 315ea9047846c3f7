using UnityEngine;

using Sort = Csort.eType;

/*=========================================================================================================

	ソートタイプ表示

=========================================================================================================*/
public class CguiSoWindowUp : CguiAe
{
	private enum eChild {
		sort, filter,
		num
	}

	public enum eBtn {
		sort, filter
	}

	public enum eType {
		non		= -1,
		sort	, filter
	}

	private Sort _type;

	public CguiSoWindowUp()
	{
	}

	/// <summary>
	/// Reapplies the stored type after base.Open, so the tab selection and visibility match _type
	/// each time the window opens.
	/// </summary>
	public override void Open( float time=0.0f )
	{
		base.Open( time );
		SetType( _type );
	}

	protected override void Init()
	{
		// Sets the tab depths before base.Init runs. The filter tab sits further back than the
		// sort tab.
		SetChildPosZ((int)eChild.sort, -111f);
		SetChildPosZ((int)eChild.filter, -121f);

		base.Init();
	}

	/// <summary>
	/// sort and filter select one tab and deselect the other. sort_only and filter_only hide both
	/// tabs and disable their buttons. Any other value leaves the tabs unchanged.
	/// </summary>
	public void SetType(Sort type)
	{
		_type = type;

		switch(_type)
		{
		case Sort.sort:
			CguiSoBtnTab tab = _childInfo[(int)eChild.sort].gui as CguiSoBtnTab;

			tab.SetSelect(true);

			tab = _childInfo[(int)eChild.filter].gui as CguiSoBtnTab;

			tab.SetSelect(false);
			break;

		case Sort.filter:
			tab = _childInfo[(int)eChild.sort].gui as CguiSoBtnTab;

			tab.SetSelect(false);

			tab = _childInfo[(int)eChild.filter].gui as CguiSoBtnTab;

			tab.SetSelect(true);
			break;

		case Sort.sort_only:
		case Sort.filter_only:
			CguiSoBtnTab sort = _childInfo[(int)eChild.sort].gui as CguiSoBtnTab;
			
			sort.Hide(true);
			sort.GetButtonCtrl().SetBtnEnable(false);
			
			CguiSoBtnTab filter = _childInfo[(int)eChild.filter].gui as CguiSoBtnTab;
			
			filter.Hide(true);
			filter.GetButtonCtrl().SetBtnEnable(false);

			break;
		}
	}

	protected override void Begin()
	{
		base.Begin();

		// Registers one menu button per child, and each button index equals its child index.
		_menuCtrl.InitSetBtnNum((int)eChild.num);
		for(int i = 0; i < (int)eChild.num; ++i)
		{
			_menuCtrl.SetBtnInfo(i, _childInfo[i].gui.GetButtonCtrl(), i);
		}

		CguiSoBtnTab tab = _childInfo[(int)eChild.sort].gui as CguiSoBtnTab;

		tab.SetTexture(CguiSoBtnTab.eLayer.text, CguiSoBtnTab.eTexture.sort);
		
		tab = _childInfo[(int)eChild.filter].gui as CguiSoBtnTab;
		
		tab.SetTexture(CguiSoBtnTab.eLayer.text, CguiSoBtnTab.eTexture.filter);
	}

}
