/*
 * Builds a dialog frame from corner, edge and centre layers stretched around a target size. It
 * places the title and title-texture layers above the top edge and the button layer below the
 * bottom edge. SetSize clamps the size to the minimum the sprites allow, then lays out the frame;
 * Open lays it out again. SetLayout stores into the array created in Init, so it must run after
 * Init.
 */
using UnityEngine;

public class CguiCoDlgFrame : CguiAe {

	private enum eLayer
	{
		ul = 0,
		ur,
		uc,

		ml,
		mr,

		ll,
		lr,
		lc,

		mc,

		num,
	}

	private enum ePos
	{
		btn = 0,
		title,
		text,
		texture
	}

	/// <summary>
	/// Target frame size. Init sets it to 600 × 345, and SetSize may enlarge it.
	/// </summary>
	private Vector2 _size;

	/// <summary>
	/// Layers placed relative to the frame, indexed by ePos. Null slots are skipped by Layout.
	/// </summary>
	private prironor.ae.CmtAELayer[] _layer;

	const float cBtnOfs = 45f;
	const float cTitleOfs = 35f;


	public CguiCoDlgFrame() 
	{ }

	/// <summary>
	/// The minimum width is two upper-left corner widths plus the top-centre width. The minimum
	/// height is the heights of the top, middle and bottom centre pieces. For example, corners 50
	/// wide with a 20-wide top centre give a minimum width of 120.
	/// </summary>
	public void SetSize(float x, float y)
	{
		_size.x = x;
		_size.y = y;

		if ( x < (_ae.GetLayer(ConvLayerIdx((int)eLayer.ul)).GetSpriteSize().x*2f + _ae.GetLayer(ConvLayerIdx((int)eLayer.uc)).GetSpriteSize().x)) {
			_size.x = _ae.GetLayer(ConvLayerIdx((int)eLayer.ul)).GetSpriteSize().x*2f + _ae.GetLayer(ConvLayerIdx((int)eLayer.uc)).GetSpriteSize().x;
		}

		if ( y < (_ae.GetLayer(ConvLayerIdx((int)eLayer.uc)).GetSpriteSize().y + _ae.GetLayer(ConvLayerIdx((int)eLayer.mc)).GetSpriteSize().y +  _ae.GetLayer(ConvLayerIdx((int)eLayer.lc)).GetSpriteSize().y)) {
			_size.y = _ae.GetLayer(ConvLayerIdx((int)eLayer.uc)).GetSpriteSize().y + _ae.GetLayer(ConvLayerIdx((int)eLayer.mc)).GetSpriteSize().y +  _ae.GetLayer(ConvLayerIdx((int)eLayer.lc)).GetSpriteSize().y;
		}

		UpdateFrame();
	}

	public void SetLayout(prironor.ae.CmtAELayer btn, prironor.ae.CmtAELayer title, prironor.ae.CmtAELayer text, prironor.ae.CmtAELayer tex)
	{
		_layer[(int)ePos.btn] = btn; 
		_layer[(int)ePos.title] = title; 
		_layer[(int)ePos.text] = text;
		_layer[(int)ePos.texture] = tex;
	}


	private void UpdateFrame()
	{
		Layout();
	}

	/// <summary>
	/// x and y are the inner span between the corners. The top and bottom centres stretch to x, the
	/// sides stretch to y, and the corners sit at ±x/2, ±y/2. For example, 600 × 345 with 50-wide
	/// corners and 40-tall edges gives x = 500 and y = 265. That puts the title at 132.5 + 35 =
	/// 167.5 and the buttons at −132.5 − 45 = −177.5.
	/// </summary>
	private void Layout()
	{
		float x = _size.x;
		x -= _ae.GetLayer(ConvLayerIdx((int)eLayer.ul)).GetSpriteSize().x;
		x -= _ae.GetLayer(ConvLayerIdx((int)eLayer.ur)).GetSpriteSize().x;

		float y = _size.y;
		y -= _ae.GetLayer(ConvLayerIdx((int)eLayer.uc)).GetSpriteSize().y;
		y -= _ae.GetLayer(ConvLayerIdx((int)eLayer.lc)).GetSpriteSize().y;

		float y_2 = y / 2.0f;
		float x_2 = x / 2.0f;

		Vector3 scale = Vector3.one;

		scale.x = x/_ae.GetLayer(ConvLayerIdx((int)eLayer.uc)).GetSpriteSize().x;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.uc), scale);
		scale.x = x/_ae.GetLayer(ConvLayerIdx((int)eLayer.lc)).GetSpriteSize().x;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.lc), scale);
		
		// Widens the centre fill by 1.8 corner widths so that it reaches under the side pieces.
		x += _ae.GetLayer(ConvLayerIdx((int)eLayer.ul)).GetSpriteSize().x*1.8f;

		scale.x = x/_ae.GetLayer(ConvLayerIdx((int)eLayer.mc)).GetSpriteSize().x;
		scale.y = y/_ae.GetLayer(ConvLayerIdx((int)eLayer.mc)).GetSpriteSize().y;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.mc), scale);

		scale.x = 1.0f;
		scale.y = y/_ae.GetLayer(ConvLayerIdx((int)eLayer.ml)).GetSpriteSize().y;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.ml), scale);

		Vector3 pos = Vector3.zero;
		scale = Vector3.one;

		pos.x = -x_2;
		pos.y = y_2;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.ul), pos);

		pos.x = 0.0f;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.uc), pos);

		pos.x = x_2;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.ur), pos);
		// The right corner and the right edge reuse the left-side sprites mirrored by x = −1. The
		// mirror is still set when the right edge is scaled below.
		scale.x = -1.0f;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.ur), scale);



		pos.x = -x_2;
		pos.y = 0.0f;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.ml), pos);

		pos.x = x_2;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.mr), pos);

		scale.y = y/_ae.GetLayer(ConvLayerIdx((int)eLayer.ml)).GetSpriteSize().y;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.mr), scale);



		pos.x = -x_2;
		pos.y = -y_2;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.ll), pos);
		
		pos.x = 0.0f;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.lc), pos);
		
		pos.x = x_2;
		_ae.SetLayerPosition(ConvLayerIdx((int)eLayer.lr), pos);
		// The lower-right corner stays mirrored, with its height scale reset to 1.
		scale.x = -1.0f;
		scale.y = 1.0f;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.lr), scale);

		if (_layer[(int)ePos.title] != null)
		{
			Vector3 titlePos = Vector3.zero;
			titlePos.y = y_2;
			titlePos.y += cTitleOfs;

			_layer[(int)ePos.title].SetPosition(titlePos);

			if (_layer[(int)ePos.texture] != null)
			{
				_layer[(int)ePos.texture].SetPosition(titlePos);
			}
		}

		if (_layer[(int)ePos.btn] != null)
		{
			Vector3 btnPos = Vector3.zero;
			btnPos.y = -y_2;
			btnPos.y -= cBtnOfs;

			_layer[(int)ePos.btn].SetPosition(btnPos);
		}
	}

	public override void Open(float time = 0)
	{
		base.Open(time);
		UpdateFrame();
	}

	/// <summary>
	/// Creates one slot for each ePos value.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		_layer = new prironor.ae.CmtAELayer[(int)ePos.texture+1];
		_size = new Vector2(600f, 345f);
	}

}
