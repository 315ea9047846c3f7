/*
 * Runs the title screen: the object's own button counts as start, and three child buttons give
 * info, take-over and data reload. Begin registers these buttons and sets their localized labels.
 * SetMainte hides every child and disables every menu button while maintenance is flagged, and
 * Open reapplies that flag and deactivates the debug button child.
 */
using UnityEngine;

//==============================================================================
/** タイトルの筐体。通信状態などいれれたら
*/
//==============================================================================
public class CguiTitle : CguiAe
{
	//! イベント情報
	public enum eBtn
	{
		start,		//!< スターと
		info,		//!< 説明
		takeOrver,	//!< 引き継ぎ
		data,		//!< データリロード
		debug,		//!< デバックスターと
		num,
	};
	//! 子ユーザイ
	private enum eChild
	{
		btn_start,		//!< ボタンスタート
		btn_info=btn_start,	//!< ボタン説明
		btn_takeOrver,	//!< ボタン引き継ぎ
		btn_data,		//!< データリロード
		debugBtn,		//!< デバックボタン
		btn_end=debugBtn,
		start=btn_end,
		num,
		/// <summary>
		/// btn_info shares 0 with btn_start; debugBtn, btn_end and start are all 3, num is 4 and
		/// btn_num is 3, so children 0 to 2 are the info, take-over and data buttons.
		/// </summary>
		btn_num=(btn_end-btn_start)
	};
	//! スプライト
	private enum eSprite
	{
		bg,		//!< 背景
	};

	private string _ver;
	private bool _mainte;
	//--------------------------------------------------------------------------
	/**	@brief	コンストラクタ
	 */
	//--------------------------------------------------------------------------
	public CguiTitle()
	{
	}
	//--------------------------------------------------------------------------
	/**	@brief	表示開始
	 */
	//--------------------------------------------------------------------------
	public override void Open(float time)
	{
		base.Open( time);
		// メンテナンス中?
		SetMainte(_mainte);
		// デバックボタン
		_childInfo[(int)eChild.debugBtn].gui.gameObject.SetActive(false);
	}
	//--------------------------------------------------------------------------
	/**	@brief	初期化後に一番始め呼ばれる関数
	 */
	//--------------------------------------------------------------------------
	protected override void Begin()
	{
		base.Begin();

		// Four slots: slot 0 is this object's own CbuttonCtrl under eBtn.start, then children 0 to
		// 2 take slots and ids 1 to 3, matching eBtn.info, takeOrver and data.
		_menuCtrl.InitSetBtnNum( (int)eChild.btn_num+1);
		// ボタン情報
		CbuttonCtrl btnCtrl=gameObject.GetComponent<CbuttonCtrl>();
		_menuCtrl.SetBtnInfo( 0, btnCtrl, (int)eBtn.start);
		for( int idx=0;idx<(int)eChild.btn_num;++idx)
		{
			btnCtrl=_childInfo[idx].gui.GetButtonCtrl();
			_menuCtrl.SetBtnInfo( idx+1, btnCtrl, idx+1);
		}

		// テキスト
		CguiBtnTitleMenu title;
		title=_childInfo[(int)eChild.btn_data].gui as CguiBtnTitleMenu; 
		title.SetText( CdataTable.Instance.GetLocalText(eLocalTextList.data_reload));
		title=_childInfo[(int)eChild.btn_takeOrver].gui as CguiBtnTitleMenu; 
		title.SetText( CdataTable.Instance.GetLocalText(eLocalTextList.take_over));
		title=_childInfo[(int)eChild.btn_info].gui as CguiBtnTitleMenu; 
		title.SetText( CdataTable.Instance.GetLocalText(eLocalTextList.info));
	}
	//--------------------------------------------------------------------------
	/**	@brief	デバックボタン設定
	 */
	//--------------------------------------------------------------------------
	private void SetDebugBtn()
	{
		CguiDeBtn boo=_childInfo[(int)eChild.btn_info].gui as CguiDeBtn;
		boo.SetTexture(CguiDeBtn.eTexture.debug);
		// Retextures child 0 for debug use and rebinds slot 1 to the debug button child, still
		// under id 1.
		_menuCtrl.SetBtnInfo( 1, _childInfo[(int)eChild.debugBtn].gui.GetButtonCtrl(), 1);
	}
	//--------------------------------------------------------------------------
	/** @brief 背景セット
	 */
	//--------------------------------------------------------------------------
	private void SetBgSprite(Sprite spr)
	{
		_ae.SetLayerSprite( ConvLayerIdx((int)eSprite.bg), spr);
	}
	//--------------------------------------------------------------------------
	/**	@brief メンテナンス中
	 */
	//--------------------------------------------------------------------------
	public void SetMainte(bool flg)
	{
		// The flag is stored so Open can reapply it; true hides all children and disables all menu
		// buttons, false shows and enables them.
		_mainte=flg;
		for(int cnt=0; cnt<_childInfo.Length; ++cnt)
		{
			_childInfo[cnt].gui.Hide(flg);
		}
		_menuCtrl.SetBtnEnableAll(!flg);
	}
}
