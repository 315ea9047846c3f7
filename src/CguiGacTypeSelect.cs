/*
 * Builds a column of up to three gacha-type buttons (main, costume, special) from availability
 * flags. SetFlag stores the flags, and SetBtn packs the available types into the first slots and
 * hides the rest. SetUpdate, SetBtnEnable and GetPushConvert walk the flags in the same main, cos,
 * spe order, so a slot index means the same type in all of them. Open disables every button, and
 * Run re-enables only the packed ones once no child is still playing its in-animation, so nothing
 * can be pressed mid-transition.
 */
using UnityEngine;
using CommCheck;
using CommLogic;
using CommData;

////////////////////////////////////////////////////////////////////////////////
// ガチャタイプ選択.
////////////////////////////////////////////////////////////////////////////////
public class CguiGacTypeSelect : CguiAe
{
	//============================================================================
	// private eunm.
	//============================================================================
	private enum eChild
	{
		btn_start,			// ボタン .
		/// <summary>
		/// main aliases btn_start, so the three types take slots 0, 1 and 2, and btn_num is 3.
		/// </summary>
		main = btn_start,	//		ガチャ
		cos,				//		ガチャ
		spe,				//		ガチャ
		btn_end,
		
		num = btn_end,
		btn_num = btn_end,	// ボタンの個数.
	}
	
	//============================================================================
	// 定数.
	//============================================================================
	private const float cOFFSET = 235.0f;	// ボタンのオフセット値.
	
	//============================================================================
	// private 変数.
	//============================================================================
	private bool _main;		// メインガシャがあるかないか.
	private bool _cos;		// コスチュームガチャがあるかないか.
	private bool _spe;		// スペシャルガシャがあるかないか.
	/// <summary>
	/// Open sets this flag and Run clears it once the buttons are enabled, so the enabling happens
	/// once per opening.
	/// </summary>
	private bool _openInit;	// 開き終わっているか.
	//============================================================================
	// オーバーライド関数.
	//============================================================================
	//============================================================
	/*!
	 * @brief	開く.
	 * @param	time	開くまでの時間.
	 * @return	void	
	*///============================================================
	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		
		// 表示するボタンの数を設定して、位置を揃える.
		SetBtn();
			
		// Every slot starts disabled, including the packed ones; Run turns the packed ones on
		// after the open animations finish.
		for( int i = 0; i < (int)eChild.btn_num; ++ i ){
			// ボタンの有効無効.
			_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
		}
		_openInit = true;
	}
	//============================================================
	/*! 閉じる.すべてのボタンを無効化する.
	 * @param	
	 * @return	void	
	*///============================================================
	public override void Close()
	{
		base.Close();
		
		// 一旦すべてのボタンを切る
		for( int i = 0; i < (int)eChild.btn_num; ++ i ){
			// ボタンの有効無効.
			_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
		}
	}
	
	//============================================================
	/*! 開き終わったらボタンを有効化する.
	 * @param	
	 * @return	void	
	*///============================================================
	protected override void Run()
	{
//override用してるので必ず書いておく
		base.Run();
		
		// 一応開き終わったらボタンを押せるように（全ボタン開かれてるはずだからこれでよし）
		if( _openInit == true && IsPlayOpen() == false ){
			// ボタンの有効無効.
			SetBtnEnable();
			// Clearing the flag stops Run from calling SetBtnEnable every frame, which would undo
			// the disabling done by Close.
			_openInit = false;
		}
	}
	//============================================================================
	// List系関数.
	//============================================================================
	// 初期設定.
	//============================================================================
	protected override void Begin()
	{
		base.Begin();
		// ボタン管理.
		_menuCtrl.InitSetBtnNum( (int)eChild.btn_num );
		for( int i = 0; i < (int)eChild.btn_num; ++ i ){
			_menuCtrl.SetBtnInfo( i, _childInfo[i].gui.GetButtonCtrl(), i );
		}
	}
	
	//============================================================================
	// 汎用.
	//============================================================================
	//============================================================
	/*!
	 * @brief	フラグのセットを行う.
	 * @param	main	メインガシャがあるかないか.
	 * @param	cos		コスチュームガチャがあるかないか.
	 * @param	spe		スペシャルガシャがあるかないか.
	 * @return	void	
	*///============================================================
	public void SetFlag( bool main, bool cos, bool spe )
	{
		_main = main;
		_cos = cos;
		_spe = spe;
		// Repacking here lets the textures follow a flag change even while the widget is already
		// open.
		SetBtn();
	}
	//============================================================
	/*! 個別の更新のセットをする.
	 * @param	main	メインガシャが更新あるかないか.
	 * @param	cos		コスチュームガチャが更新あるかないか.
	 * @param	spe		スペシャルガシャが更新あるかないか.
	 * @return	void	
	*///============================================================
	public void SetUpdate( bool main, bool cos, bool spe )
	{
		// Walks the enabled types in the packing order of SetBtn, setting each button's update mark.
		CguiGacTypeSelectBtn btnGui;
		int idx = 0;
		if( _main == true ){
			// Each slot holds its CguiGacTypeSelectBtn as child 0. The flags tested here are the
			// ones SetFlag stored, not the update arguments.
			btnGui = _childInfo[idx].gui.GetChildInfo( 0 ).gui as CguiGacTypeSelectBtn;
			btnGui.SetUpdate( main );
			++ idx;
		}
		if( _cos == true ){
			btnGui = _childInfo[idx].gui.GetChildInfo( 0 ).gui as CguiGacTypeSelectBtn;
			btnGui.SetUpdate( cos );
			++ idx;
		}
		if( _spe == true ){
			btnGui = _childInfo[idx].gui.GetChildInfo( 0 ).gui as CguiGacTypeSelectBtn;
			btnGui.SetUpdate( spe );
		}
	}
	//============================================================
	/*!　
	 * @brief	どれか確定しているか.
	 * @param	
	 * @return	bool	true = 確定している.
	*///============================================================
	public bool IsFix()
	{
		bool b = false;
		for( int i = 0; i < (int)eChild.btn_num; ++ i ){
			// Each slot child is cast to CguiGacTypeSelectBtnCtrl, and the search ends at the
			// first one playing its fix animation.
			CguiGacTypeSelectBtnCtrl gui = _childInfo[i].gui as CguiGacTypeSelectBtnCtrl;
			if( gui.IsFix() == true ){
				b = true;
				break;
			}
		}
		return b;
	}
	//============================================================
	/*! どれか開いているか.
	 * @param	
	 * @return	bool	true = 開いている.
	*///============================================================
	public bool IsPlayOpen()
	{
		bool b = false;
		for( int i = 0; i < (int)eChild.btn_num; ++ i ){
			// Returns true while any slot still plays its in-animation; Run waits for this to
			// become false before enabling buttons.
			CguiGacTypeSelectBtnCtrl gui = _childInfo[i].gui as CguiGacTypeSelectBtnCtrl;
			if( gui.IsOpen() == true ){
				b = true;
				break;
			}
		}
		return b;
	}
	//============================================================
	/*!
	 * @brief	ボタンの数とセットのテクスチャをセットする.
	 * @param	
	 * @return	void	
	*///============================================================
	public void SetBtn()
	{
		int num;
		int idx = 0;
		CguiGacTypeSelectBtn btnGui;
		// Packing example: with _main false and _cos and _spe true, slot 0 gets the costume
		// texture, slot 1 the special texture, and slot 2 is hidden.
		if( _main == true ){
			btnGui = _childInfo[idx].gui.GetChildInfo( 0 ).gui as CguiGacTypeSelectBtn;
			btnGui.SetTexture( CguiGacTypeSelectBtn.eTexture.main );
			
			++ idx;
		}
		if( _cos == true ){
			btnGui = _childInfo[idx].gui.GetChildInfo( 0 ).gui as CguiGacTypeSelectBtn;
			btnGui.SetTexture( CguiGacTypeSelectBtn.eTexture.cos );
			
			++ idx;
		}
		if( _spe == true ){
			btnGui = _childInfo[idx].gui.GetChildInfo( 0 ).gui as CguiGacTypeSelectBtn;
			btnGui.SetTexture( CguiGacTypeSelectBtn.eTexture.spe );
			
			++ idx;
		}
		
		// num is the count of packed slots, and it centers the column below.
		num = idx;
		// 他
		for( ; idx < (int)eChild.btn_num; ++ idx ){
			_childInfo[idx].gui.Hide(true);
		}
		
		// 場所を設定
		Vector3 ofs = new Vector3( 0.0f, -(cOFFSET*(1.0f-((num-1)*0.5f))), 0.0f );
		// The offset is -(235 × (1 − (num−1) × 0.5)). One button gives -235, two give -117.5,
		// three give 0, and none gives -352.5. The same value is passed to every slot.
		for( idx = 0; idx < (int)eChild.btn_num; ++ idx ){
			_childInfo[idx].gui.SetPositionXY( ofs );
		}
	}
	//==========================================================
	/*! ボタンの有効無効をセットする.
		* @param	
		* @retrun	void
		*///==========================================================
	public void SetBtnEnable()
	{
		// Mirrors SetBtn's packing: the first n slots are enabled, where n is the number of true
		// flags, and the remaining slots are disabled.
		int idx = 0;
		if( _main == true ){
			// ボタンの有効無効.
			_childInfo[idx].gui.GetButtonCtrl().SetBtnEnable(true);
			
			++ idx;
		}
		if( _cos == true ){
			// ボタンの有効無効.
			_childInfo[idx].gui.GetButtonCtrl().SetBtnEnable(true);
			
			++ idx;
		}
		if( _spe == true ){
			// ボタンの有効無効.
			_childInfo[idx].gui.GetButtonCtrl().SetBtnEnable(true);
			
			++ idx;
		}
		
		// 他
		for( ; idx < (int)eChild.btn_num; ++ idx ){
			// ボタンの有効無効.
			_childInfo[idx].gui.GetButtonCtrl().SetBtnEnable(false);
		}
	}
	// ボタンの押された値により中身の値を変換する.
	//============================================================
	/*! 押されたボタンのインデックスをゲートタイプに変換する.
	 * @param	push	押されたボタンのインデックス.
	 * @return	CgachaData.eGateType	ゲートタイプ.
	*///============================================================
	public CgachaData.eGateType GetPushConvert( int push )
	{
		// Reverses the packing. With _main false and _cos and _spe true, push 0 returns costume
		// and push 1 returns special; push 2, or any other unmatched index, returns non.
		int idx = 0;
		if( _main == true ){
			if( push == idx ){
				return CgachaData.eGateType.main;
			}
			++ idx;
		}
		if( _cos == true ){
			if( push == idx ){
				return CgachaData.eGateType.costume;
			}
			++ idx;
		}
		if( _spe == true ){
			if( push == idx ){
				return CgachaData.eGateType.special;
			}
			++ idx;
		}
		return CgachaData.eGateType.non;
	}
}
