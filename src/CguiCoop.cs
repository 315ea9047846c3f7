/*
 * Colours a pair of line sprites by a link-time ratio, and while not paused jitters the second
 * line's transform every frame.
 */
using UnityEngine;

//==============================
// チェインクラス
//==============================
public class CguiCoop : CguiSprite
{
	// スプライト
	public enum eSprite
	{
		line = 0,
		line_add,
	};

	public void SetRate( float rate )
	{
		// チェインカラー決定

		float cr, cg, cb;

		ZDS_TConstant constant = CdataTable.Instance.GetConstant();

		// 連携時間の割合で色変え
		Color c = Color.white;

		// Thresholds: 0.6 and above uses linkColor01, 0.3 up to 0.6 uses linkColor02, and below
		// 0.3 uses linkColor03; for example 0.45 picks linkColor02. Table entries are 0–255
		// channel values scaled to 0–1.
		if ( rate >= 0.6f )
		{
			cr = ( float )constant.linkColor01[0] / 255.0f;
			cg = ( float )constant.linkColor01[1] / 255.0f;
			cb = ( float )constant.linkColor01[2] / 255.0f;
			c = new Color( cr, cg, cb, 1.0f );
		}
		else if ( rate >= 0.3f )
		{
			cr = ( float )constant.linkColor02[0] / 255.0f;
			cg = ( float )constant.linkColor02[1] / 255.0f;
			cb = ( float )constant.linkColor02[2] / 255.0f;
			c = new Color( cr, cg, cb, 1.0f );
		}
		else
		{
			cr = ( float )constant.linkColor03[0] / 255.0f;
			cg = ( float )constant.linkColor03[1] / 255.0f;
			cb = ( float )constant.linkColor03[2] / 255.0f;
			c = new Color( cr, cg, cb, 1.0f );
		}

		_sr[0].color = c;
		_sr[1].color = c;
	}

	protected override void Run()
	{
		if( !_pause )
		{
			Vector3 scale = Vector3.one;
			// A random height up to 1.2 and an offset within ±4 in X and Y make the line flicker.
			scale.y = Random.Range( 0f, 1.2f );
			_transform[1].SetScale( scale );

			Vector3 pos = Vector3.zero;
			pos.x = Random.Range( -4f, 4f );
			pos.y = Random.Range( -4f, 4f );

			_transform[1].SetPosition( pos );
		}


		base.Run();
	}
}
