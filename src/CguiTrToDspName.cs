/*
 * Forwards name, reading, star count, element and frame sprites and the red flag to its single
 * CguiTrToPtDspName child in slot 0; the element or frame sprite can also be updated alone.
 */
using UnityEngine;

public class CguiTrToDspName : CguiAe
{
	public	void	SetGodInfo( string name, string furigana, int star, Sprite element, Sprite frame, bool red)
	{
		CguiTrToPtDspName	part = _childInfo[0].gui as CguiTrToPtDspName;
		part.SetGodInfo( name, furigana, star, element, frame, red );

	}

	public	void	SetElementSpr( Sprite element )
	{
		CguiTrToPtDspName	part = _childInfo[0].gui as CguiTrToPtDspName;
		part.SetElementSpr( element );
	}

	public	void	SetFrameSpr( Sprite frame )
	{
		CguiTrToPtDspName	part = _childInfo[0].gui as CguiTrToPtDspName;
		part.SetFrameSpr( frame );
	}
	
	enum eChild{
		godName,
		num,
	};
}
