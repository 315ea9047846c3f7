/*
 * Lists button states; NONE sits last, after DISABLED.
 */
using UnityEngine;

namespace prironor.ui {
public enum eUIButtonState
{
	NORMAL,
	OVER,
	DOWN,
	SELECT,
	DISABLED,
	NONE,
}
}
