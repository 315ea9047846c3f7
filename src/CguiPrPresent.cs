/*
 * Facade over the single child at eChild.present. Each method casts that child to CguiPrPtPresent
 * and forwards the call with the same arguments, so callers drive the present list, tabs, page
 * counter and history mode through this object alone. The cast uses as, so if that child has
 * another type every call throws a NullReferenceException.
 */
using UnityEngine;

public class CguiPrPresent :CguiAe
{
	enum eChild
	{
		present = 0,
		num,
	};

	public CguiPrPresent()
	{
	}
	
	public int GetItemPushIdx()
	{
		// Returns the data index of the pushed row, or -1 when no visible row reports button 0 as
		// pushed.
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;

		return present.GetItemPushIdx();
	}
	
	public int GetTabPushIdx()
	{
		// Tab and lower indices come straight from those frames' menu controls, or are -1 when a
		// frame has no menu control.
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		return present.GetTabPushIdx();
	}
	
	public int GetLowerPushIdx()
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		return present.GetLowerPushIdx();
	}
	
	public void SetScrollPad( CbuttonCtrl ctrl )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetScrollPad( ctrl );
	}
			
	public void InitSetItemNum( int num )
	{
		// Must run before the item setters, because it allocates the item array and setters for an
		// index outside that array are ignored. Calling it again discards all stored items and
		// resets the scroll offset.
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.InitSetObjectNum( num );
	}
	
	public void SetItemSprite( int index , long masterId , Sprite icon )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetItemSprite( index , masterId , icon );
	}
	
	public void SetItemSubSprite( int index , Sprite icon )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetSubSprite( index , icon );
	}

	public void SetItemRuiIcon( int index , Sprite[] ruiIcon )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetRuiIcon( index , ruiIcon );
	}

	public void SetHistory( bool history )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;

		present.SetHistory( history );
	}
	
	public void SetItemInfo( int index , 
	                        CguiCoIcnAll.eIconType type , 
	                        int num ,
	                        int lv ,
	                        int starNum ,
	                        string item , 
	                        string name , 
	                        string day , 
	                        string time )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetItemInfo( index , type , num , lv , starNum , item , name , day , time );
	}

	public void SetSelectTab( int idx )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		present.SetSelectTab( idx );
	}

	public void SetUpdateIcon( int idx , bool enable )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetUpdateIcon( idx , enable );
	}

	public void SetPageIdx( int now , int max )
	{
		CguiPrPtPresent present = _childInfo[ (int)eChild.present ].gui as CguiPrPtPresent;
		
		present.SetPageIdx( now , max );
	}
}
