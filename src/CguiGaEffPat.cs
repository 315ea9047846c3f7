/*
 * Each Open also plays sound 40 through the CRI sound manager.
 */
using UnityEngine;

public class CguiGaEffPat : CguiAe {
	public override void Open( float time = 0 ) {
		base.Open( time );
		
		CsoundManagerCri.Instance.Play( 40, false, 0f, 0, 1, 5 );
	}
}
