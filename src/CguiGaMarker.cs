/*
 * Sprite marker with its pivot at the bottom edge, which opens tilted by a random angle between
 * -45 and 45 degrees.
 */
using UnityEngine;

public class CguiGaMarker : CguiChangeSprite
{
    public enum eSprite {
        a,
        b,
        c,
    }
    public override void Open(float time = 0f) {
        base.Open(time);
		float z = Random.Range(-45f, 45f);
        SetRotationZ(z);
    }
    protected override void Init ()
    {
        base.Init();
        SetPivot(new Vector3(0f, -0.5f, 0f), false);
    }
	protected override void Begin ()
    {
        base.Begin();
		// Applies the pivot set in Init.
		UpdateTransform();
	}
}
