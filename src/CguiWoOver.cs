/*
 * Controls a row of CguiWoBtnTab tabs held as this object's children. It highlights one selected
 * tab and toggles per-tab update icons. It can remove a tab by disabling it and hiding its layer
 * while sliding later tabs inward, and it can put every tab back at its base position.
 */
using UnityEngine;

public class CguiWoOver : CguiCoMnButton
{
	private enum eLayer
	{
		category = 0,
		btn,
	}
	
	private enum eWorkLayer
	{
		tab_begin = 0,
		tab1 = 0,
		tab2,
		tab3,
		tab4,
	}
	
	private enum eSprite
	{
		tab1 = 0,
		tab2,
		tab3,
		tab4,
		select,
		wait,
	}
	
	private const float cBtnTime = 0.3f;
	
	private const int cTabNum = 4;
	
	private const float cOfsX = 130f;
	
	public void SetTabSelect( int idx )
	{
		for( int i = 0; i < _childInfo.Length; i++ )
		{
			CguiWoBtnTab a = (CguiWoBtnTab)( _childInfo[i].gui );
			if( idx == i )
			{
				a.SetTabEnable(true);
			}
			else
			{
				a.SetTabEnable(false);
			}
		}
	}

	public void SetTabUpdateIcn( int idx, bool enable )
	{
		CguiWoBtnTab a = (CguiWoBtnTab)( _childInfo[idx].gui );
		a.SetTabUpdateIcn(enable);
	}

	public void SetDisableIdx( int idx )
	{
		_childInfo[idx].gui.GetButtonCtrl().SetBtnEnable( false );
		_ae.SetLayerActive( ConvLayerIdx(idx), false );

		// 無効になったidx以後のものを内側にずらす
		for(int i = 0; i < cTabNum; ++i)
		{
			if(idx < i)
			{
				Vector3 pos = _childInfo[i].gui.GetPosition();
				pos.x -= cOfsX;
				_childInfo[i].gui.SetPositionXY(pos);
			}
		}
	}

	public void ResetPos()
	{
		for(int i=0; i<cTabNum; ++i)
		{
			_childInfo[i].gui.SetPositionXY(Vector3.zero);
		}
	}

	protected override void Begin()
	{
		base.Begin();
		
		int i;
		for( i = 0; i < _childInfo.Length; i++ )
		{
			CguiWoBtnTab a = (CguiWoBtnTab)( _childInfo[i].gui );
			a.SetTab(i);
		}
	}
}
