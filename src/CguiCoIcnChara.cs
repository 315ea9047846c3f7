/*
 * A character icon that shows a portrait, level number, element sprite, mood child and an exp or
 * trust layer, plus a button for taps. _btnFlg holds reasons to block input, and the button is
 * enabled only when it is 0. Init starts it at btnUse alone, so SetBtnUse(true) is needed before
 * taps work. Setters keep their values in fields, and Open reapplies level, display type, mood and
 * hidden state from them. SetMasterColor remembers the requested color so SetUseIcn can switch the
 * gray override on and off without losing it.
 */
using UnityEngine;

public class CguiCoIcnChara : CguiAe
{
    // ボタンフラグ.
    private enum eBtnFlg
    {
        notInfo = (1 << 0), // タップしても何も起きない.
        scroll	= (1 << 1),	// スクロール.
        btnUse	= (1 << 2),	// ボタンを使うか.
    }

	/// <summary>
	/// Indices into _childInfo for the mood and level-number children.
	/// </summary>
	private enum eChild{
		motivation,
		number,
		num,
	}

	public enum eDispType{
		normal,
		exp,
		trust,
	}

    /// <summary>
    /// Logical layer ids; each goes through ConvLayerIdx before use on _ae.
    /// </summary>
    private enum eLayer
    {
        frame,
        chara,
        lv,
        exp,
		trust,
		element,
        num,
    }
	private eDispType		_dispType;	// 表示タイプ.
	private int				_btnFlg;
	private bool			_use;
	/// <summary>
	/// Last level shown, starting at 0. A first SetCharaInfo with level 0 therefore skips the
	/// number update, and Open later hides the level.
	/// </summary>
	private int				_lv;
	/// <summary>
	/// Color last requested through SetMasterColor, kept so SetUseIcn can reapply it.
	/// </summary>
	private Color			_setColor;
	private CmenuUtility.eMotIcon	_motIcon;
	/// <summary>
	/// ボタンを使用するか設定します
	/// </summary>
    public void SetBtnUse(bool use){
		if(use == true){
			_btnFlg &= ~((int)eBtnFlg.btnUse);
		}else{
			_btnFlg |= (int)eBtnFlg.btnUse;
		}
		_buttonCtrl.SetBtnEnable(_btnFlg == 0);
	}
	/// <summary>
	/// ボタンの入力受付フラグを設定します。
	/// </summary>
	public void SetBtnEnable(bool enable){
		if(enable == true){
			_btnFlg &= ~((int)eBtnFlg.scroll);
		}
		else{
			_btnFlg |= (int)eBtnFlg.scroll;
			_buttonCtrl.Clear();
		}
		_buttonCtrl.SetBtnEnable(_btnFlg==0);
	}

	/// <summary>
	/// 気分を設定します。
	/// </summary>
	public void SetMotivationIcon(CmenuUtility.eMotIcon icon){
		CguiCoBtnMotivation gui = _childInfo[(int)eChild.motivation].gui as CguiCoBtnMotivation;
		gui.SetMotivationIcn(icon);
		// Stored so that Open hides the mood child when the icon is non.
		_motIcon = icon;
	}
	/// <summary>
	/// ハイド設定
	/// </summary>
	public void SetHideChara(bool hide){
		// notInfo joins the blocking bits, so a hidden character also ignores taps until it is
		// shown again.
		if(hide == true){
			_btnFlg |= (int)eBtnFlg.notInfo;

			Hide(hide);
			_buttonCtrl.SetBtnEnable(_btnFlg==0);
		}else{
			_btnFlg &= ~((int)eBtnFlg.notInfo);

			Hide(hide);
			_buttonCtrl.SetBtnEnable(_btnFlg==0);
		}
	}
	/// <summary>
	/// 表示タイプ設定.
	/// </summary>
	public void SetDispType(eDispType type){
		_dispType = type;
		SetHideDispType(type);
	}
    /// <summary>
    /// キャラ情報設定.
    /// </summary>
	public void SetCharaInfo(int charaID, int lv, Sprite charaTex, Sprite subTex = null){
		// The level number and its visibility are refreshed only when the level changes; the
		// portrait sprite is set on every call.
		if(_lv != lv){
			_lv = lv;
			CguiNumberBase gui = _childInfo[(int)eChild.number].gui as CguiNumberBase;
			gui.SetValue(lv);

			SetHideLv(_lv);
		}
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.chara), charaTex);
		// The portrait layer then gets the texture offset for this character ID at scale 1 by 1.
		CmenuUtility.SettingTexOffsetChara(_ae.GetLayer(ConvLayerIdx((int)eLayer.chara)), charaTex, charaID, 1, 1);

	}
    /// <summary>
    /// メインアイコン設定.
    /// </summary>
    public void SetMainIcon(int charaID, Sprite main){
		// Only the portrait layer's texture offset is adjusted; the layer's sprite is not replaced
		// here.
		CmenuUtility.SettingTexOffsetChara(_ae.GetLayer(ConvLayerIdx((int)eLayer.chara)), main, charaID, 1, 1);
    }
    /// <summary>
    /// サブアイコン設定.
    /// </summary>
    public void SetSubIcon(Sprite sub){
    }

	/// <summary>
	/// 属性アイコン設定.
	/// </summary>
    public void SetElement(Sprite element){
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.element), element);
	}

    /// <summary>
    /// 使用/不使用設定.
    /// </summary>
    public void SetUseIcn(bool use, float playPos = 0.0f){
		// A repeated value returns early, so the color is not reapplied.
		if(use == _use){
			return;
		}
		_use = use;

		// Reapplying the stored color lets SetMasterColor choose gray or that color from the new
		// _use.
		SetMasterColor(_setColor);
	}

	private void SetHideDispType(eDispType type){
		bool expHide = false;
		bool trustHide = false;
		// normal leaves both flags false, so both layers go inactive. exp activates only the exp
		// layer, and trust activates only the trust layer.
		switch(type){
			case eDispType.exp: expHide = true;	break;
			case eDispType.trust: trustHide = true; break;
		}
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.exp), expHide);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.trust), trustHide);
	}
	private void SetHideLv(int lv){
		bool hide = false;
		// A level of 0 or below hides both the number child and the lv layer.
		if(lv <= 0 ){
			hide = true;
		}
		_childInfo[(int)eChild.number].gui.Hide(hide);
		_ae.SetLayerActive(ConvLayerIdx((int)eLayer.lv), !hide);
	}
	/// <summary>
	/// カラー設定.
	/// </summary>
	public override void SetMasterColor(Color	color){
		_setColor = color;
		// While in use, the icon is drawn in a fixed one-third gray whatever color was requested;
		// the request stays in _setColor.
		if(_use == true){
			color = new Color(0.33333334f, 0.33333334f, 0.33333334f, 1.0f);
		}
		base.SetMasterColor(color);
	}

	/// <summary>
	/// 決定.
	/// </summary>
	public override void Fix(){
		// 基底クラス.
		base.Fix();

		((CsoundManager)CsoundManagerCri.Instance).Play(97, false, 0.0f, 8, 0, 5);
	}

	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void Open(float time=0.0f){
		// 基底クラス.
		base.Open(0.0f);

		SetHideLv(_lv);
		SetHideDispType(_dispType);
		// The mood child is shown only when an icon other than non has been set.
		_childInfo[(int)eChild.motivation].gui.Hide( (_motIcon == CmenuUtility.eMotIcon.non) );
		// A hide from SetHideChara is applied again after the base open.
		if((_btnFlg & (int)eBtnFlg.notInfo) != 0){
			Hide(true);
		}

		_buttonCtrl.SetBtnEnable(_btnFlg == 0);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Init(){
		// 基底クラス.
		base.Init ();

		// The level number child is set up once (left anchor, offset 18, old type 3) before any
		// value is set.
		CguiNumberBase gui1 = _childInfo[(int)eChild.number].gui as CguiNumberBase;
		gui1.InitSetAnchor(CguiNumberBase.eAnchor.left);
		gui1.InitSetNumberOfs(18);
		gui1.InitSetOldType(3);
		// This is an assignment, not an OR, so earlier bits are dropped and the button starts
		// blocked by btnUse alone.
		_btnFlg = (int)eBtnFlg.btnUse;

		_dispType = eDispType.normal;
		_motIcon = CmenuUtility.eMotIcon.non;
	}

	/// <summary>
	/// 初期化後.
	/// </summary>
	protected override void Begin(){
		// 基底クラス.
		base.Begin();

		// The long-press threshold is set to 0.3 after the base Begin.
		_buttonCtrl.SetTimeToLongPress(0.3f);
	}
}
