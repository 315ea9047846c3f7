/// <summary>
/// Shows a motivation icon in two child sprites. Both get the same eMotIcon value as the sprite
/// index, and both use layer 0: the first through its child index and the second through
/// eMotLayer.icon.
/// </summary>
public class CguiCoBtnMotivation : CguiAe
{
	private enum eChild
	{
		motivation01 = 0,
		motivation02,
		num
	}

	private enum eMotLayer
	{
		icon = 0,
	}

	public CguiCoBtnMotivation()
	{
	}

	//-------------------------------------------------------
	//! やる気
	//-------------------------------------------------------
	public void	SetMotivationIcn( CmenuUtility.eMotIcon motIcon )
	{
		CguiChangeSprite icon = _childInfo[(int)eChild.motivation01].gui as CguiChangeSprite;
		icon.SetSprite( (int)eChild.motivation01, (int)motIcon );

		icon = _childInfo[(int)eChild.motivation02].gui as CguiChangeSprite;
		icon.SetSprite( (int)eMotLayer.icon, (int)motIcon );
	}
}
