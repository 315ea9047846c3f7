/*
 * Shows one gem icon. SetIcon passes the icon layer, the sprite and the gem id, narrowed from long
 * to int, to CmenuUtility.SettingTexOffsetGemBig, together with two arguments of 1f.
 */
using UnityEngine;
using Galvitia;

public class CguiStgGem : CguiAe
{
	//-------------------------------------------------------------
	//	Layer
	//-------------------------------------------------------------
	private enum eLayer{
		// Main
		icon,
		num,
	}

	public	CguiStgGem()
	{
	}	

	public override void Open( float time=0.0f)	
	{
		base.Open( time);
	}	

	protected override void Init()
	{
		base.Init();
	}

	protected override void Begin()
	{
		base.Begin();
	}

	public void SetIcon( Sprite icon, long gemId)
	{
		CmenuUtility.SettingTexOffsetGemBig( _ae.GetLayer( ConvLayerIdx( (int)eLayer.icon )), icon, (int)gemId, 1f, 1f );
	}
}
