/*
 * Stretches a three-part sprite (end, middle, end) horizontally or vertically to a requested
 * length. It scales only the middle layer and places the two end layers at the middle's edges.
 * SetLength does all the work, and SetInitPos chooses whether the ends are pulled in by half the
 * middle sprite's size.
 */
using UnityEngine;

/// <summary>
/// 3スプライト下の両端・中央１の、３つのスプライト各個を自在に伸ばす
/// </summary>
public class CguiScaling : CguiAe
{
	//スプライトのレイヤー番号
	private enum eLayer
	{
		l,
		c,
		r,
	}

	//スプライト並べる向き
	public enum eDirection
	{
		horizon,
		vertical
	}

	private enum eAnchor
	{
		left,
		right,
		center
	}


	bool _center;
	eAnchor _anchor;


	// デフォルトコンストラクタ.
	public CguiScaling()
	{
	}

	/// <summary>
	/// 両端の位置を中央スプライトの端に合わせるかどうかの設定
	/// </summary>
	public void SetInitPos(bool center)
	{
		_center = center;
	}

	/// <summary>
	/// 全体の横幅の設定・指定した幅で伸びてる部分を伸ばす
	/// </summary>
	public virtual void SetLength(eDirection type, float width, int layer = 0)
	{
		//３つの長さが指定した長さより短い場合指定した長さに
		float maxsize = 0.0f;

		// Sums every layer from layer to the last, not just three. Width is then raised to that
		// sum, so the result is never shorter than the unscaled sprites.
		for(int i = layer; i < _layerIdx.Length; i++)
		{
			if(type == eDirection.horizon)
			{
				maxsize += _ae.GetLayer(ConvLayerIdx(i)).GetSpriteSize().x;
			}
			else
			{
				maxsize += _ae.GetLayer(ConvLayerIdx(i)).GetSpriteSize().y;
			}
		}

		if(maxsize > width)
		{
			width = maxsize;
		}

		//次にスケールの変更
		Vector3 tmp = Vector3.one;

		// After both ends are subtracted, width holds the middle span. Ends of 10, a middle sprite
		// of 20 and width 100 give a scale of 80 / 20 = 4.
		if(type == eDirection.horizon)
		{
			//左右端のサイズを差し引く
			width -= _ae.GetLayer(ConvLayerIdx(layer)).GetSpriteSize().x;
			width -= _ae.GetLayer(ConvLayerIdx(2 + layer)).GetSpriteSize().x;

			//あまりを真ん中に
			tmp.x = width / _ae.GetLayer(ConvLayerIdx(1 + layer)).GetSpriteSize().x;
		}
		else
		{
			//左右端のサイズを差し引く
			width -= _ae.GetLayer(ConvLayerIdx(layer)).GetSpriteSize().y;
			width -= _ae.GetLayer(ConvLayerIdx(2 + layer)).GetSpriteSize().y;

			//あまりを真ん中に
			tmp.y = width / _ae.GetLayer(ConvLayerIdx(1 + layer)).GetSpriteSize().y;
		}

		//真ん中のスケールを変更
		_ae.SetLayerScale(ConvLayerIdx(1 + layer), tmp);

		//次に位置の変更
		Vector3	pos = Vector3.zero;
		float		offset = 0.0f;
		float		iti = 0.0f;

		//自分がアンカーかどうか
		if( !_center )
		{
			if(type == eDirection.horizon)
			{
				// Without _center, each end moves inward by half the middle sprite's unscaled
				// size. In the example, a span of 80 and offset 10 put the ends at -30 and +30.
				offset = _ae.GetLayer(ConvLayerIdx(1 + layer)).GetSpriteSize().x / 2;
			}
			else
			{
				offset = _ae.GetLayer(ConvLayerIdx(1 + layer)).GetSpriteSize().y / 2;
			}
		}

		if(type == eDirection.horizon)
		{
			// Init sets _anchor to center and no other member assigns it, so iti stays 0 here.
			switch(_anchor)
			{
			case eAnchor.left:
				break;
			case eAnchor.right:
				iti = -(width - _ae.GetLayer(ConvLayerIdx(1 + layer)).GetSpriteSize().x) / 2;
				break;
			case eAnchor.center:
				break;
			}
			//左
			pos.x = -width / 2 + offset + iti;
			_ae.SetLayerPosition(ConvLayerIdx(layer), pos);

			//右
			pos.x = +width / 2 - offset + iti;
			_ae.SetLayerPosition(ConvLayerIdx(2 + layer), pos);

			//真ん中
			pos.x = iti;
			_ae.SetLayerPosition(ConvLayerIdx(1 + layer), pos);
		}
		else
		{
			switch(_anchor)
			{
			case eAnchor.left:
				break;
			case eAnchor.right:
				iti = -(width - _ae.GetLayer(ConvLayerIdx(1 + layer)).GetSpriteSize().y) / 2;
				break;
			case eAnchor.center:
				break;
			}
			//上
			pos.y = +width / 2 - offset + iti;
			// Vertically the first layer goes on top (positive y) and the third below.
			_ae.SetLayerPosition(ConvLayerIdx(layer), pos);

			//下
			pos.y = -width / 2 + offset + iti;
			_ae.SetLayerPosition(ConvLayerIdx(2 + layer), pos);

			//真ん中
			pos.y = iti;
			_ae.SetLayerPosition(ConvLayerIdx(1 + layer), pos);
		}
	}

	//-------------------------------------------------------------
	//
	// 
	//		オーバーライド関数
	// 
	//
	//-------------------------------------------------------------

	// 初期化
	protected override void Init()
	{
		base.Init();

		_anchor = eAnchor.center;
		_center = false;
	}

	// 開始
	protected override void Begin()
	{
		base.Begin();
	}
}
