/*
 * Lists toggle states, interactable states, and UI element kinds with NUM as the count.
 */
using UnityEngine;

namespace prironor.ui {
public enum eUIToggleState
{
	ON,
	OFF
}

public enum eUIInteractableState
{
	NORMAL,
	OVER,
	DOWN,
	DISABLED
}

public enum eUIElementType
{
	SPRITE = 0,
	BUTTON,
	TOGGLE,
	PAD,
	PANEL,
	TEXT,
	NUM
}
}
