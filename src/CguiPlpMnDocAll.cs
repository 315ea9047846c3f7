/*!
	@file	CguiPlpMnDocAll.cs
	@brief	Prpから使用する場合のMnDocのスクロール部分全体
	@date	2014/8/29
*/

using UnityEngine;

public class CguiPlpMnDocAll : CguiAe
{
	private enum eChild
	{
		/// <summary>
		/// Child 0 is the scrollbar and child 1 is the CguiPlpInDoc scroll view.
		/// </summary>
		scrollbar = 0,
		doc,

		num,
	};

	public CguiPlpMnDocAll()
	{
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
	}

	protected override void Begin()
	{
		base.Begin();

		CguiCoMnScrollbar scrollbar = _childInfo[ (int)eChild.scrollbar ].gui as CguiCoMnScrollbar;
		CguiPlpInDoc doc			= _childInfo[ (int)eChild.doc ].gui as CguiPlpInDoc;
		// The document view's scrolling is linked to the bar held by the scrollbar child, and the
		// scrollbar size is set to 700.
		doc.SetScrollBar( scrollbar.GetScrollBar() );
		scrollbar.SetSize( 700 );
	}

	public CguiPlpMnDoc GetDocClass()
	{
		// This reaches the CguiPlpMnDoc through the inner scroll view.
		CguiPlpInDoc doc = _childInfo[ (int)eChild.doc ].gui as CguiPlpInDoc;
		return doc.GetDocClass();
	}

	public void SetScrPad( CbuttonCtrl pad )
	{
		// The pad is forwarded to CguiPlpInDoc.SetPad, which calls SetScrollPad.
		CguiPlpInDoc doc = _childInfo[ (int)eChild.doc ].gui as CguiPlpInDoc;
		doc.SetPad( pad );
	}
}
