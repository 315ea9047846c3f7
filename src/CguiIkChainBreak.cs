/*
 * Effect object that plays one chain-break animation and is placed in rows 103 units apart.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkChainBreak : CguiObject {
	//-------------
	// 初期値のみ	
	//-------------
	private static readonly string[] cInitAnim = {
		"ikesu_ef_chainbreak01",	// ef
	};

	private const float		cOfsY = 103;
	

	public void SetPos(int ofs, bool move) {
		// y is 9 + 103 × ofs, raised by 17.1 when move is set. For example, ofs 2 gives 215, or
		// 232.1 with move.
		Vector3 pos = new Vector3(-4, 9 + cOfsY * ofs);
		if(move) {
			pos.y += 17.1f;
		}
		SetPositionXY(pos);
	}

	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	protected override void Init() {
		base.Init();
		_animator.InitAnimation(cInitAnim);
	}
}
