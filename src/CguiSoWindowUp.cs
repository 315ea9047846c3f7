using UnityEngine;

/// <summary>
/// Sort/filter tab header; the inactive tab is dimmed to half alpha.
/// </summary>
public class CguiSoWindowUp : CguiAe
{
	public enum eBtn{
		sort = 0,
		filter,
		num,
	};
	
	private enum eChild{
		sort = 0,
		filter,
		trough,
		num,
	};
	
	private Csort.eType _type;
	private const float cTypeAlpha = 0.5f;
	
	public CguiSoWindowUp(){
		
	}
	
	/// <summary>
	/// The *_only types dim the tabs the same way as their plain counterparts.
	/// </summary>
	public void SetType(Csort.eType type){
		_type = type;

		CguiChangeSprite filter = _childInfo[(int)eChild.filter].gui as CguiChangeSprite;
		CguiChangeSprite sort = _childInfo[(int)eChild.sort].gui as CguiChangeSprite;
		switch(type){
			case Csort.eType.sort_only:
				filter.SetAlpha(cTypeAlpha);
				sort.SetAlpha(1f);
				break;
			case Csort.eType.sort:
				filter.SetAlpha(cTypeAlpha);
				sort.SetAlpha(1f);
				break;
			case Csort.eType.filter_only:
				sort.SetAlpha(cTypeAlpha);
				filter.SetAlpha(1f);
				break;
			case Csort.eType.filter:
				sort.SetAlpha(cTypeAlpha);
				filter.SetAlpha(1f);
				break;
		}
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
	}
	
	protected override void Init(){
		SetChildPosZ((int)eChild.sort,-10f);
		SetChildPosZ((int)eChild.filter,-10f);
		SetChildPosZ((int)eChild.trough,-0.1f);
		base.Init();
	}
	
	protected override void Begin(){
		base.Begin();
	}
	
	protected override void Run(){
	}
}
