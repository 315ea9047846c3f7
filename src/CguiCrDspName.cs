/*
 * Shows a character's name as a sprite on its name layer, its level through a number child and its
 * motivation through an icon child. Each setter writes to exactly one of these.
 */
using UnityEngine;

/// <summary>キャラ情報(名前・レベルなど)の表示：CguiCrDspName</summary>
public class CguiCrDspName : CguiAe
{
	//============================================================
	//[CguiCrDspName メンバ定数]

	//子供
	private enum eChild
	{
		motivation = 0,
		level,

		num,
	};

	//--------------------------------------
	//レイヤー
	private enum eLayer
	{
		name = 0,
	};

	//============================================================
	//[CguiCrDspName メンバ変数]

	//============================================================
	//[CguiCrDspName メンバ関数]

	/// コンストラクタ
	public CguiCrDspName(){}

	/// <summary>意欲アイコンの設定</summary>
	public void SetMotivationIcn( CmenuUtility.eMotIcon motIcon )
	{
		CguiCoBtnMotivation	mot = _childInfo[(int)eChild.motivation].gui as CguiCoBtnMotivation;
		mot.SetMotivationIcn( motIcon );
	}

	/// <summary>キャラレベルの設定</summary>
	public void SetCharaLv( int lv )
	{
		CguiNumberBase	level = _childInfo[(int)eChild.level].gui as CguiNumberBase;
		level.SetValue( lv, 0.0f );
	}

	/// <summary>キャラ名の設定</summary>
	public void SetCharaName( Sprite spr )
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.name ), spr );
	}


	//--------------------------------------
	//初期化
	protected override void Init()
	{
		base.Init();

		//数字の左詰を設定
		CguiNumberBase	level = _childInfo[(int)eChild.level].gui as CguiNumberBase;
		// Init sets left anchoring with number offset 30 before any value is shown, so every level
		// starts from the same left edge whatever its digit count.
		level.InitSetNumberOfs( 30.0f );
		level.InitSetAnchor( CguiNumberBase.eAnchor.left );
	}
}
