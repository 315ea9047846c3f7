/*!
	@file	CguiPlpInDoc.cs
	@brief	Prpから使用する場合のMnDocをスクロール表示するための処理
	@date	2014/8/29
*/

using UnityEngine;

/// <summary>
/// A vertical scroll view that holds one document child, CguiPlpMnDoc.
/// </summary>
public class CguiPlpInDoc : CguiScrollBase
{
	//! 子GUI.
	private enum eChild
	{
		doc = 0,

		num,
	};	

	public CguiPlpInDoc()
	{
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
	}

	protected override void Init()
	{
		base.Init();

		m_objScrType		= eScrollType.vertical;

		m_dispObjRow		= 1;
		m_dispObjColumn		= 1;

		// The content is moved down by 120, and the visible height below uses the same 120: 864 -
		// 120 = 744.
		SetOffsetXY( new Vector3( 0, -120, 0 ) );

		m_objSize			= new Vector2( 542, 964 );

		m_onePowerOfs		= 50;

		m_dispSize			= new Vector2( 542, 864-120 );	//ドキュメントの領域と同じ

		m_scrStartDragOfsX	= 20;
		m_scrStartDragOfsY	= 20;
	}

	protected override void Begin()
	{
		base.Begin();
		// Exactly one scroll object is set, and UpdateSetInfo then applies the sizes set in Init.
		InitSetObjectNum( 1 );
		UpdateSetInfo();
	}

	public CguiPlpMnDoc GetDocClass()
	{
		return _childInfo[ (int)eChild.doc ].gui as CguiPlpMnDoc;
	}

	/// <summary>
	/// The pad is passed straight on to SetScrollPad.
	/// </summary>
	public void SetPad( CbuttonCtrl pad )
	{
		SetScrollPad( pad );
	}
}
