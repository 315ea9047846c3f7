/*----------------------------------------------------------*/
/*! @file		CguiImAll.cs
	@brief		アイテム取引本文　クラス
	@date		2016/5/17
*/
/*----------------------------------------------------------*/
using UnityEngine;

/// <summary> アイテム取引の本文クラス
/// </summary>
public class CguiImAll : CguiHoMnDspAll 
{
	//	子供GUIのタグ
	enum eChild
	{
		/// <summary>
		/// Tags for the child GUIs of this window.
		/// </summary>
		scrBar = 0,		//	スクロールバー
		btn,			//	Yes？Noボタン
	};
}
