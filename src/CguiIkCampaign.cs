/*
 * Scaling panel for a campaign display. SetLength always resizes layer 1, whatever layer is
 * requested. Begin, Open and Init add nothing beyond their base calls.
 */
using mtTween;
using prironor.ae;

using UnityEngine;

public class CguiIkCampaign : CguiScaling {
	private int[]	_activeType;

	private const int	cCampaignNum = 6; 

	public CguiIkCampaign() {

	}
	
	 protected override void Begin(){
		base.Begin();
	}

	//-------------------------------------------------------------------------
	//
	//! サイズ変更
	//
	//-------------------------------------------------------------------------
	public override void SetLength(eDirection type, float width, int layer = 0) {
		base.SetLength(type, width, 1);
	}

	public void SetCampaign(params int[] type) {

	}

	public override void Open(float time = 0) {
		base.Open(time);
		
		for(int i = 0; i < cCampaignNum; i++) {
		}
	}

	protected override void Init() {
		base.Init();
	}
}
