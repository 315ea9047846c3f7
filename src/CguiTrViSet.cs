/*
 * Shows a count as num, slash, max inside one CguiChangeSprite. The slash comes from master text
 * 14, centred, with num anchored right and max anchored left around it.
 */
using UnityEngine;

public class CguiTrViSet : CguiAe
{
	enum eChild{
		trvi,
	};
	enum eFont{
		num,
		slash,
		max,
	};
//-------------------------------------
	public	void	SetValue( int num, int max )
	{
		CguiChangeSprite	beki = _childInfo[(int)eChild.trvi].gui as CguiChangeSprite;
		beki.SetFont((int)eFont.num, num.ToString(), 18.0f, eFontAnchor.mr );
		beki.SetFont((int)eFont.max, max.ToString(), 18.0f, eFontAnchor.ml );
	}
	
	protected	override	void	Begin()
	{
		base.Begin();

		CguiChangeSprite	beki = _childInfo[(int)eChild.trvi].gui as CguiChangeSprite;
		beki.SetFont((int)eFont.slash, Cserver.GetMasterTextText(14),18.0f, eFontAnchor.mc );
	}
}
