/*
 * Key icon with a number child and an icon child. Animation play and query calls and the key
 * sprite are forwarded to the icon child, and the key count is written to the number child.
 */
using UnityEngine;

public class CguiReChIcnKey : CguiAe
{
	private enum eChild
	{
		num_key  = 0 ,
		icon_key ,
		num,
	}

	private enum eLayer
	{
		icon_key = 0,
		num
	}

	public CguiReChIcnKey()
	{
		
	}

	public void PlayKeyIcon( CguiReChPtIcnKey.eAe ae  )
	{
		_childInfo[ (int)eChild.icon_key].gui.Play((int)ae);
	}

	public bool IsPlayKeyIcon( CguiReChPtIcnKey.eAe ae )
	{
		return _childInfo[ (int)eChild.icon_key].gui.IsPlaying((int)ae);
	}

	public void SetKeyTex(Sprite tex)
	{
		CguiReChPtIcnKey icon = _childInfo[ (int)eChild.icon_key].gui as CguiReChPtIcnKey;

		icon.SetKeyTex( tex);
	}

	public void SetKeyNum(int num)
	{
		CguiNumberBase numBase = _childInfo[(int)eChild.num_key].gui as CguiNumberBase;

		numBase.SetValue(num);
	}

	protected override void Init()
	{
		base.Init();

		CguiNumberBase numBase = _childInfo[(int)eChild.num_key].gui as CguiNumberBase;

		// Init sets the number offset to 23 and left anchoring once, before any SetKeyNum call.
		numBase.InitSetNumberOfs( 23.0f);
		numBase.InitSetAnchor( CguiNumberBase.eAnchor.left);
		
	}
}
