/*
 * Sets the effect layer's sprite and tilts the effect by -9 degrees for good results or 9 for bad
 * ones.
 */
using UnityEngine;

public class CguiGaBitEffect : CguiAe
{
	private enum eLayer
	{
		effect = 0,
	}

	private float _rot;

	public void SetSprite( Sprite sp, bool good )
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.effect ), sp );
		// Only the angle is stored here; it is applied on the next Open.
		if ( good ) {
			_rot = -9f;
		} else {
			_rot = 9f;
		}
	}

	//-----------------------------------------------------------

	public override void Open( float time = 0 )
	{
		base.Open( time );
		SetRotationZ( _rot );
	}
}
