using UnityEngine;

using Sort = Csort.eType;

/*=========================================================================================================

	ソートタイプ表示

=========================================================================================================*/
/// <summary>
/// Sort/filter tab header; the inactive tab is dimmed to half alpha.
/// </summary>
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
	private const float cTypeAlpha = 0.5f;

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
	/// The inactive tab is dimmed; the *_only types dim the tabs the same way as their plain counterparts.
	/// </summary>
	public void SetType(Sort type)
	{
		_type = type;

		CguiSoBtnTab filter = _childInfo[(int)eChild.filter].gui as CguiSoBtnTab;
		CguiSoBtnTab sort = _childInfo[(int)eChild.sort].gui as CguiSoBtnTab;
		switch(_type)
		{
		case Sort.sort:
			sort.SetSelect(true);
			filter.SetSelect(false);
			filter.SetAlpha(cTypeAlpha);
			sort.SetAlpha(1f);
			break;

		case Sort.filter:
			sort.SetSelect(false);
			filter.SetSelect(true);
			sort.SetAlpha(cTypeAlpha);
			filter.SetAlpha(1f);
			break;

		case Sort.sort_only:
		case Sort.filter_only:
			sort.Hide(true);
			sort.GetButtonCtrl().SetBtnEnable(false);
			
			filter.Hide(true);
			filter.GetButtonCtrl().SetBtnEnable(false);

			if(_type == Sort.sort_only){
				filter.SetAlpha(cTypeAlpha);
				sort.SetAlpha(1f);
			}else{
				sort.SetAlpha(cTypeAlpha);
				filter.SetAlpha(1f);
			}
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

	protected override void Run(){
	}
}
