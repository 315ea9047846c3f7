/*
 * Boss button animation whose empty Wait override keeps the base Wait from running.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkBtnBoss : CguiAe {
	public CguiIkBtnBoss() {

	}
	//-------------------------------------------------------------------------
	//
	//! オーバーライド
	//
	//-------------------------------------------------------------------------
	public override void Wait() {

	}
	
	
}
