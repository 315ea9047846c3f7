/*
 * Touch contract for UI items: a hitbox, transform, plane and state flags, plus down, hold,
 * release and cancel callbacks and a hit test.
 */
using UnityEngine;

namespace prironor.ui {
public interface ImtUIInteractable
{
	Rect Hitbox {
		get;
	}
	
	Transform Transform {
		get;
	}

	Plane Plane {
		get;
	}

	bool Active {
		get;
	}

	bool Enabled {
		get;
	}

	void OnTouchDown(UITouch touch, Vector3 vecPosRel);

	bool OnTouchHold(UITouch touch, Vector3 vecPosRel);

	void OnTouchRelease();

	bool OnTouchCancel();

	bool HitTest(Vector2 vecRelPos);
}
}
