/*
 * Shows one of the serialized sprites, chosen by eSprite index, on the first sprite renderer.
 */
using UnityEngine;

public class CguiReItem : CguiSprite
{
	public enum eSprite
	{
		hatena = 0,
		amulet = 1,
	}

	[SerializeField]
	private Sprite[] _sprite;

	public void SetSprite(eSprite sp)
	{
		_sr[0].sprite = _sprite [(int)sp];
	}
}
