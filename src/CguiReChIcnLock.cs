/*
 * Lock icon with wait, open and get animations. SetLockTex sets the body and haps layer sprites.
 */
using UnityEngine;

public class CguiReChIcnLock : CguiAe
{
	public enum eAe
	{
		wait = 0,
		open ,
		get,
		num,
	}

	private enum eLayer
	{
		body = 0,
		haps,
		num,
	}

	public CguiReChIcnLock()
	{
	}

	public void SetLockTex( Sprite body ,Sprite haps)
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.body) , body);
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.haps) , haps);
	}
}
