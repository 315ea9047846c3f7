using UnityEngine;

/// <summary>
/// スプライトの子を管理する親
/// </summary>
public class CguiParent : CguiAe
{
	//-------------------------------------------------------------
	//
	// 
	//		コンストラクタ/デストラクタ
	// 
	//
	//-------------------------------------------------------------

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public CguiParent()
	{
	}

	/// <summary>
	/// 管理している子を返す
	/// </summary>
	public CguiObject GetChild(int idx)
	{
		// Out-of-range indexes return null rather than throwing.
		if (_childInfo.Length <= idx || idx < 0) return null;

		return _childInfo[idx].gui;
	}
}
