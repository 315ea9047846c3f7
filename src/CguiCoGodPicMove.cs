/*
 * Shows a sprite on a base layer and an add layer, and sizes its RectTransform for where it is
 * displayed. SetDispPlace only updates the rect when the place actually changes. other gives 300 ×
 * 400 with a centred pivot, and offering gives 300 × 200 with a bottom pivot. Init caches the
 * RectTransform and sets the place to other. Begin sets the wait, select and fix start animations
 * to null.
 */
using UnityEngine;

public class CguiCoGodPicMove : CguiAe {

	private enum eLayer
	{
		tex = 0,
		tex_add,

		num
	}

	public enum eDispPlace
	{
		other = 0,
		offering,
	}

	RectTransform _rect;
	eDispPlace _place;

	public CguiCoGodPicMove() {}

	public void SetSprite(Sprite spr)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.tex), spr);
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.tex_add), spr);
	}

	public void SetDispPlace(eDispPlace place)
	{
		if (_place != place)
		{
			_place = place;
			RectUpdate();
		}
	}

	void RectUpdate()
	{
		if (_rect != null)
		{
			Vector2 size = new Vector2(300f, 400f);
			Vector2 pivot = new Vector2(0.5f, 0.5f);

			switch (_place)
			{
				case eDispPlace.other:
					size = new Vector2(300f, 400f);
					pivot = new Vector2(0.5f, 0.5f);
					break;

				case eDispPlace.offering:
					size = new Vector2(300f, 200f);
					pivot = new Vector2(0.5f, 0.0f);
					break;
			}

			_rect.sizeDelta = size;
			_rect.pivot = pivot;
		}
	}

	protected override void Init()
	{
		base.Init();

		_rect = GetComponent<RectTransform>();
		_place = eDispPlace.other;
	}
	protected override void Begin()
	{
		base.Begin();

		if ( _buttonCtrl != null){
			_buttonCtrl.SetStartAnim(eButtonState.wait, null);
			_buttonCtrl.SetStartAnim(eButtonState.select, null);
			_buttonCtrl.SetStartAnim(eButtonState.fix, null);
		}
	}
}
