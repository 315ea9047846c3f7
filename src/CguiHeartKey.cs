/*
 * Key icon with a count: Init sets the number child's digit offset to 18 and anchors it left.
 * SetValue passes a value and time through to that child, and SetKeyTex swaps the key layer's
 * sprite.
 */
using UnityEngine;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Rendering.Masking;


/// <summary>
/// ハートキー
/// </summary>
public class CguiHeartKey : CguiAe {
	private enum eLayer{
		key,
		num
	}


	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		base.Init();
		
		CguiNumberBase		sce_num	= _childInfo[0].gui as CguiNumberBase;
		sce_num.InitSetNumberOfs(18f);
		sce_num.InitSetAnchor(CguiNumberBase.eAnchor.left);
	}
	
	
	/// <summary>
	/// 数値の更新
	/// </summary>
	public void SetValue(int val, float time)
	{
		CguiNumberBase num = _childInfo[0].gui as CguiNumberBase;
		num.SetValue(val, time);

	}
	

	public void SetKeyTex(Sprite key)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.key), key);
	}
}
