/*
 * Forwards the arrow's type, rate and rotation to its anchor child, which does all the drawing.
 * The arrow itself keeps no state.
 */
using UnityEngine;

public class CguiGaArrow : CguiAe
{
	public enum eType
	{
		reflect = 0,
		penetrate,
	}

	private enum eChild
	{
		anchor = 0,
	}

	public void SetType( eType type )
	{
		// Child 0 must be a CguiGaAnchor. The same lookup is repeated in each setter.
		CguiGaAnchor anchor = _childInfo[(int)eChild.anchor].gui as CguiGaAnchor;

		anchor.SetType( type );
	}

	public void SetRate( float rate )
	{
		CguiGaAnchor anchor = _childInfo[(int)eChild.anchor].gui as CguiGaAnchor;

		anchor.SetRate( rate );
	}

	public void SetRotation( float rotate )
	{
		CguiGaAnchor anchor = _childInfo[(int)eChild.anchor].gui as CguiGaAnchor;

		anchor.SetRotation( rotate );
	}
}
