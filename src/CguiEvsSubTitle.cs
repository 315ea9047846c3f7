/*
 * One row of the detail list: title and description text, board and chain sprites, a lock icon
 * with a heart key count, a work marker, and read or update markers. SetFlag, SetWork and
 * SetLockTex store state in fields. ViewLock draws that state, and Open calls ViewLock again, so
 * the row is redrawn from what was stored.
 */
using UnityEngine;
using Live2D.Cubism.Rendering;
using Live2D.Cubism.Rendering.Masking;

/// <summary>
/// サブタイトル
/// </summary>
public class CguiEvsSubTitle : CguiAe {
	public enum eType{
		main,	// メイン
		chara,	// キャラ
	}
	private enum eChild{
		hKeyNum,
		hLock,
		work,
		update,
		check,
		
		num
	}
	private enum eTexture{
		
		chain_main,		// メインの鎖アイコン
		chain_chara,	// キャラの鎖アイコン
	}
	private enum eload {
		sceRes,
		keyIcon,
		
		num
	}


	private enum eLayer {
		boad,	// 板
		chain,	// 鎖
		
		num,
	}
	private enum eFont {	
		title,		// タイトル文字
		data,		// 過去現在
		
		num,
	}

	/// <summary>
	/// Set by SetFlag, SetWork and SetLockTex and drawn by ViewLock.
	/// </summary>
	private bool	_lock;		/// ロック処理
	private int	 	_lockNum;	/// ハート変換値
	private int	 	_read;		/// リード
	private bool	_work;		/// 実施中

	private eType	_type;		/// ロックタイプ



	public bool isLock{get{return _lock;}}


	/// <summary>
	/// オープン
	/// </summary>
	public override void Open(float time)
	{	
		base.Open(time);

		ViewLock();
		SetWork(_work);
	}
	
	/// <summary>
	/// 実行開始
	/// </summary>
	protected override void Begin()
	{
		base.Begin();
		

		// Both fonts use col01; the data font also gets a white outline.
		Color32	col01 = new Color32(102, 102, 136, 255);
		Color32	col02 = new Color32(255, 255, 255, 255);

		int		i;
		for (i = 0; i < (int)eFont.num; i++) {
			CfontObject obj = _fontCtrl.GetFontObject(i);
			obj.SetColor(col01);
			switch ((eFont)i) {
				case eFont.title:
					obj.SetFontSize(32f);
					break;
				case eFont.data:
					obj.SetFontSize(20f);
					obj.SetOutline(true);
					obj.SetOutlineColor(col02);
					break;
			}
		}
	}

	public void SetTitleText(string str)
	{
		CfontObject obj = _fontCtrl.GetFontObject((int)eFont.title);
	    obj.SetText(str);
	}
	public void SetDataText(string str)
	{
		CfontObject obj = _fontCtrl.GetFontObject((int)eFont.data);
		obj.SetText(str);
	}

	public void SetBtnEnable(bool flg)
	{
		_buttonCtrl.SetBtnEnable(flg);
	}
	
	public void SetBoardTex(Sprite tex)
	{
		_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.boad), tex);
	}
	
	public void SetFlag(int read,bool lockIcn,int keyNum)
	{
		// Only stores the values; ViewLock draws them.
		_lock		= lockIcn;
		_read		= read;
		_lockNum	= keyNum;
	}

	public void SetWork(bool flg){
		_work = flg;
		// Also replays the work child's open animation each time it is shown.
		_childInfo[(int)eChild.work].gui.Hide(!flg);
		if (_childInfo[(int)eChild.work].gui != null && flg) {
			_childInfo[(int)eChild.work].gui.Open(0f);
		}

	}

	public void SetLockTex(Sprite body, Sprite haps, Sprite keyTex, eType type)
	{
			CguiEvsHLock		gui = _childInfo[(int)eChild.hLock].gui.GetChildInfo(0).gui	as	CguiEvsHLock;
			gui.SetColor(body, haps);
			CguiHeartKey		key = _childInfo[(int)eChild.hKeyNum].gui	as	CguiHeartKey;
			key.SetKeyTex(keyTex);
			// _type takes effect only at the next ViewLock, which picks the chain sprites from it.
			_type = type;
	}

	public void ViewLock() {
		CguiHeartKey		key = _childInfo[(int)eChild.hKeyNum].gui	as	CguiHeartKey;
		// The key count is always set, but it is shown only for a locked row with a nonzero count.
		key.SetValue(_lockNum, 0);

		CguiChangeSprite	gui	= _childInfo[(int)eChild.hLock].gui as CguiChangeSprite;
		// main picks lock sprite 0 and the main chain; chara picks lock sprite 1 and the chara
		// chain.
		switch (_type) {
			case eType.main:
				gui.SetSprite(0, 0);
				_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.chain), _changeSprite[(int)eTexture.chain_main]);
					break;
			case eType.chara:
				gui.SetSprite(0, 1);
				_ae.SetLayerSprite(ConvLayerIdx((int)eLayer.chain), _changeSprite[(int)eTexture.chain_chara]);
				break;
		}
		
		// Locked rows show the chain layer and the lock icon; unlocked rows hide the chain, the
		// lock and the key count.
		if (_lock) {
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.chain), true);
			_childInfo[(int)eChild.hLock].gui.Hide(false);

			if (_lockNum != 0) {
				_childInfo[(int)eChild.hKeyNum].gui.Hide(false);
			}
			else {
				_childInfo[(int)eChild.hKeyNum].gui.Hide(true);
			}
		}
		else {
			_ae.SetLayerActive(ConvLayerIdx((int)eLayer.chain), false);
			_childInfo[(int)eChild.hLock].gui.Hide(true);
			_childInfo[(int)eChild.hKeyNum].gui.Hide(true);
			
		}

		CguiChangeSprite	gui2	= _childInfo[(int)eChild.check].gui as CguiChangeSprite;
		// _read 1 or 2 shows check with sprite 0 or 1 on both of its parts and hides the update
		// icon; other nonzero values keep the check's previous sprites.
		if (_read != 0) {
			_childInfo[(int)eChild.update].gui.Hide(true);
			
			_childInfo[(int)eChild.check].gui.Hide(false);
			switch (_read) {
				case 1:
					gui2.SetSprite(0, 0);
					gui2.SetSprite(1, 0);
					break;
				case 2:
					gui2.SetSprite(0, 1);
					gui2.SetSprite(1, 1);
					break;
			}
		}
		else {
			// With _read 0, the update icon is shown only on unlocked rows, and check is hidden.
			if (_lock) {
				_childInfo[(int)eChild.update].gui.Hide(true);
			}
			else {
				_childInfo[(int)eChild.update].gui.Hide(false);
			}
			_childInfo[(int)eChild.check].gui.Hide(true);
		}
	}
}
