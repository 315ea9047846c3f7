/*
 * Upper frame holding three tab buttons. SetSelectIdx highlights one tab, SetUpdateIcon toggles
 * the update icon on one tab, and SetPresent picks the title sprite: present when true, rireki
 * otherwise.
 */
using UnityEngine;

public class CguiPrFrmUpper :CguiMenuBase
{
	public enum eBtnIdx
	{
		money = 0,
		item,
		other,
		num,
	};

	enum eChild
	{
		beginTab = 0,
		money = 0,
		item,
		other,
		endTab,
		tabNum = endTab-beginTab,
		num = endTab,
	};

	enum eLayer
	{
		title = 0,
	};

	enum eSprite
	{
		present = 0,
		rireki,
	};

	int _selectIdx;

	public CguiPrFrmUpper()
	{
	}

	public void SetPresent( bool present )
	{
		Sprite layerSprite = _changeSprite[ (int)eSprite.rireki ];
		if( present )
		{
			layerSprite = _changeSprite[ (int)eSprite.present ];  
		}
		
		// レイヤータイトル
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.title ) ,
		                    layerSprite );  
		
	}

	public void SetSelectIdx( int idx )
	{
		// Repeat calls with the same index do nothing; Init seeds -1 so that the first call, even
		// with 0, is applied.
		if( _selectIdx == idx )
		{
			return;
		}

		_selectIdx = idx;
		for( int i=(int)eChild.beginTab ; i<(int)eChild.endTab ; ++i )
		{
			CguiPrBtnTab child = _childInfo[ i ].gui as CguiPrBtnTab;
			if( child==null )
			{
				continue;
			}


			// The tab whose child index equals idx is selected and every other tab is cleared, so
			// an idx outside 0 to 2, such as -1, clears all three.
			bool select = false;
			if( i==(int)eChild.money+_selectIdx )
			{
				select = true;
			}
			child.SetSelect( select );
		}
	}

	public void SetUpdateIcon( int idx , bool enable )
	{
		// Indices outside 0 to 2 are ignored; inside that range the index is used as the child
		// index directly, because money is child 0.
		if( (idx<0) || ((int)eBtnIdx.num<=idx) )
		{
			return;
		}

		CguiPrBtnTab tab = _childInfo[ idx ].gui as CguiPrBtnTab;
		tab.SetUpdateIcon( enable );
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
	}

	protected override void Init()
	{
		base.Init();

		_selectIdx = -1;
	}

	protected override void Begin()
	{
		base.Begin();

		CguiPrBtnTab btn0 = _childInfo[ (int)eChild.money ].gui as CguiPrBtnTab;
		btn0.SetTabType( CguiPrBtnTab.eTabType.money );

		CguiPrBtnTab btn1 = _childInfo[ (int)eChild.item ].gui as CguiPrBtnTab;
		btn1.SetTabType( CguiPrBtnTab.eTabType.item );

		CguiPrBtnTab btn2 = _childInfo[ (int)eChild.other ].gui as CguiPrBtnTab;
		btn2.SetTabType( CguiPrBtnTab.eTabType.other );
	}
}
