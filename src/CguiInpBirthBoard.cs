/*
 * Draws a resizable nine-part frame. The top row sits at y=0 and the board grows downward, with
 * the edge and centre parts stretched to fill Width and Height. Changes to the size take effect on
 * the next SetBoard, which Open calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class CguiInpBirthBoard : CguiAe {
	//------------------------------------
	private enum eLayer {
		lu = 0,
		lc,
		ld,
		cu,
		cc,
		cd,
		ru,
		rc,
		rd,
		num,
	}

	//------------------------------------
	private float _texSize = 16f;
	private float _width = 48f;
	private float _height = 48f;

	//------------------------------------
	public float TexSize {
		get { return _texSize; }
		set { _texSize = value; }
	}
	
	public float Width {
		get { return _width; }
		set { _width = value; }
	}

	public float Height {
		get { return _height; }
		set { _height = value; }
	}

	public override void Open(float time = 0) {
		base.Open(time);
		SetBoard();
	}

	/// <summary>
	/// Example for a 150-by-50 board with 16 texels: the left column sits at x=-(75-24)=-51 and the
	/// right column at +51. The centre width scale is (150-32)/16=7.375. The middle row sits at
	/// y=-(50-48)/2=-1 with height scale (50-32)/16=1.125, and the bottom row sits at y=-2. At
	/// height 234 the bottom row drops to -186.
	/// </summary>
	public void SetBoard() {
		Vector3 wk = Vector3.zero;

		// 位置座標
		wk = Vector3.zero;
		wk.x -= _width/2 - TexSize * 1.5f;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.lu ), wk );

		wk = Vector3.zero;
		wk.x -= _width/2 - TexSize * 1.5f;
		wk.y -= (_height - TexSize * 3.0f)/2;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.lc ), wk );
		wk = Vector3.one; wk.y *= (_height - TexSize*2.0f)/TexSize ;
		_ae.SetLayerScale( ConvLayerIdx( (int) eLayer.lc ), wk );

		wk = Vector3.zero;
		wk.x -= _width/2 - TexSize * 1.5f;
		wk.y -= _height - TexSize * 3.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.ld ), wk );

		wk = Vector3.zero;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.cu ), wk );
		wk = Vector3.one; wk.x *= (_width - TexSize * 2.0f) / TexSize;
		_ae.SetLayerScale( ConvLayerIdx( (int) eLayer.cu ), wk );

		wk = Vector3.zero;
		wk.y -=  (_height - TexSize * 3.0f)/2;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.cc ), wk );
		wk = Vector3.one; wk.x *= (_width - TexSize * 2.0f) / TexSize;
   		wk.y *= (_height - TexSize * 2.0f) / TexSize;
		_ae.SetLayerScale( ConvLayerIdx( (int) eLayer.cc ), wk );

		wk = Vector3.zero;
		wk.y -=  _height - TexSize * 3.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.cd ), wk );
		wk = Vector3.one; wk.x *=  (_width - TexSize * 2.0f) / TexSize;
		_ae.SetLayerScale( ConvLayerIdx( (int) eLayer.cd ), wk );

		wk = Vector3.zero;
		wk.x +=  _width/2 - TexSize * 1.5f;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.ru ), wk );

		wk = Vector3.zero;
		wk.x +=  _width/2 - TexSize * 1.5f;
		wk.y -=  (_height - TexSize * 3.0f)/2;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.rc ), wk );
		wk = Vector3.one; wk.y *= (_height - TexSize*2.0f)/TexSize ;
		_ae.SetLayerScale( ConvLayerIdx( (int) eLayer.rc ), wk );

		wk = Vector3.zero;
		wk.x +=  _width/2 - TexSize * 1.5f;
		wk.y -= _height - TexSize * 3.0f;
		_ae.SetLayerPosition( ConvLayerIdx( (int) eLayer.rd ), wk );
	}
}
