/*
 * An arrow icon whose tap input and touch motions can each be switched off. _btnFlg collects
 * reasons to block input, and the button controller is enabled only while no bit is set. Init sets
 * btnUse, so taps stay blocked until SetBtnUse(true) clears it. Open reapplies the combined state
 * after the base open.
 */
using UnityEngine;

public class CguiCoIcnArrow : CguiAe
{
    // ボタンフラグ.
    private enum eBtnFlg
    {
        scroll	= 1 << 0,	// スクロール.
        btnUse	= 1 << 1,	// ボタンを使うか.
    }

    /// <summary>
    /// Bit set of eBtnFlg values; any set bit disables the button, e.g. scroll alone (1), btnUse
    /// alone (2) or both (3).
    /// </summary>
    private int	_btnFlg;
    private bool _touchAnim = true; // タッチ時にアニメさせるか
    /// <summary>
    /// 矢印をタップできるかどうかの設定を行います
    /// </summary>
    public void SetBtnUse(bool use) {
		if(use == true){
			_btnFlg &= ~((int)eBtnFlg.btnUse);
		}else{
			_btnFlg |= (int)eBtnFlg.btnUse;
		}
		_buttonCtrl.SetBtnEnable(_btnFlg == 0);
	}
    /// <summary>
    /// ボタンタップの有効/無効を設定します
    /// </summary>
    public void SetBtnEnable(bool enable) {
		if(enable == true){
			_btnFlg &= ~((int)eBtnFlg.scroll);
		}
		else{
			_btnFlg |= (int)eBtnFlg.scroll;
			// Clear is called only on the disabling path, before input is switched off.
			_buttonCtrl.Clear();
		}
		_buttonCtrl.SetBtnEnable(_btnFlg==0);
        
	}
    /// <summary>
    /// 矢印タップ時のアニメの有無を設定します
    /// </summary>
    public void SetTouchAnim(bool flg){
        _touchAnim = flg;
    }
	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void Open(float time=0.0f){
		// 基底クラス.
		base.Open(0.0f);

		_buttonCtrl.SetBtnEnable(_btnFlg == 0);
	}

    /// <summary>
    /// 初期化.
    /// </summary>
    protected override void Init(){
		// 基底クラス.
		base.Init ();

		_btnFlg |= (int)eBtnFlg.btnUse;
	}

	/// <summary>
	/// Wait時の再生指示.
	/// </summary>
	public override void Wait(){
        // Wait plays the select motion, the same as Select, and only while touch animation is on.
        if (_touchAnim) {
            Play((int)eMotion.select);
        }
	}

	/// <summary>
	/// Select時の再生指示.
	/// </summary>
	public override void Select(){
        if (_touchAnim) {
            Play((int)eMotion.select);
        }
	}

	/// <summary>
	/// 選択決定時の再生指示.
	/// </summary>
	public override void Fix(){
        if (_touchAnim) {
            Play((int)eMotion.fix);
        }
	}
}
