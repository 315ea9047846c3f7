/*
 * Lists UI event kinds, touch phases with Num as their count, and mask modes numbered up from NONE
 * = 0.
 */
using UnityEngine;

namespace prironor.ui {
public enum eEventType
{
	INPUT,
	PRESS,
	RELEASE,
	CLICK,
	TAP,
	TAPDOWN,
	LONGPRESS,
	OVER,
	OVEROUT,
	CANCEL,
	SELECT_END
}

public enum eTouchPhase
{
	None,
	Began,
	Down,
	Ended,
	
	Num,
}

public enum eMaskMode
{
	NONE				=	0,
	ALPHA				,
	REV_ALPHA			,
	LUMINANCE			,
	REV_LUMINANCE		,
}
}
