/*
 * Configures a panel of button children and toggles three layers: SetLaw shows or hides the d_03
 * and d_04 layers together, and SetDetail does the same for the detail layer.
 */
using UnityEngine;

public class CguiPcLaw :CguiCoMnButton
{
	public enum eBtn
	{
		detail = 0,
		end,
		law1,
		law2,
	};

	enum eLayer
	{
		d_03 = 0,
		d_04,
		detail,
	};

	enum eFont
	{
		sikin = 0 ,
		tokutei ,
	};

	public CguiPcLaw()
	{
	}

	public void SetLaw( bool visible )
	{
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d_03 ) , visible );
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.d_04 ) , visible );
	}

	public void SetDetail( bool visible )
	{
		_ae.SetLayerActive( ConvLayerIdx( (int)eLayer.detail ) , visible );
	}

	public bool GetBtnEnable()
	{
		// Each button child sits one slot after its eBtn value in _childInfo, so detail is child
		// 1; Begin uses the same offset.
		return _childInfo[ (int)eBtn.detail+1 ].gui.GetButtonCtrl().Enabled;
	}

	protected override void Begin()
	{
		base.Begin();

		CguiChangeSprite btn0 = _childInfo[ (int)eBtn.detail+1 ].gui as CguiChangeSprite;
		btn0.SetSprite( 0 , 0 );

		CguiChangeSprite btn1 = _childInfo[ (int)eBtn.end+1 ].gui as CguiChangeSprite;
		// Both labels join master text 113 or 114 with master text 115.
		btn1.SetFont( 0 , Cserver.GetMasterTextText( 113 )+Cserver.GetMasterTextText( 115 ) , 16.0f , eFontAnchor.mc );

		CguiChangeSprite btn2 = _childInfo[ (int)eBtn.law1+1 ].gui as CguiChangeSprite;
		btn2.SetFont( 0 , Cserver.GetMasterTextText( 114 )+Cserver.GetMasterTextText( 115 ) , 16.0f , eFontAnchor.mc );
	}
}
