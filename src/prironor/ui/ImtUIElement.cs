/*
 * Declares the read-write color, scale and position every UI element must expose.
 */
using UnityEngine;

namespace prironor.ui {
public interface ImtUIElement
{
	// color.
	Color Color {
		get;
		set;
	}

	// scale.
	Vector3 Scale {
		get;
		set;
	}

	// pos.
	Vector3 Position {
		get;
		set;
	}
}
}
