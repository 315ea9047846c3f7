/*
 * The outer sort and filter window, holding the sort list, the filter panel, the tab header and
 * the bottom bar. It forwards setup calls (flags, labels, icons, scroll pad) to the sort and
 * filter children and reads their results back. _type decides which panel is hidden on open and on
 * close, and ChangeType opens one panel and plays animations to swap them. SetupWindowScale
 * stretches the frame layers and moves the header and bottom bar to fit a requested row count,
 * capped at five.
 */
using UnityEngine;

public class CguiSoMnAll : CguiAe
{
	public enum eBtn{
		sort = 0,
		filter,
		close,
		num,
	};
	
	private enum eChild{
		sort = 0,
		filter,
		upper,
		under,
	};
	
	protected const int cDispNum = 5;
	private enum eLayer{
		l = 0,
		r,
		c,
		info,
	};
	private const float cInfoY = 130f;
	private const float cCenterScale = 3.03f;
	private const float cSideScale = 2.23f;
	
	private Csort.eType _type;
	/// <summary>
	/// Row count used by SetupWindowScale; it stays 4 until SetHight changes it.
	/// </summary>
	private int _hightNum = (int)cDispNum-1;
	
	public CguiSoMnAll(){
	}
	
	//sortで選択中の番号を渡す
	public int GetSortNo(){
		CguiSoSort script = _childInfo[(int)eChild.sort].gui as CguiSoSort;
		return script.GetSortNo();
	}

	public bool GetUpdate(){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		return script.GetUpdate();
	}
	
	//abiフィルターの選択状態を渡す
	public bool[] GetAbiFlags(){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		return script.GetAbiFlags();
	}
	
	//エレメントフィルターの選択状態を渡す
	public bool[] GetEleFlags(){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		return script.GetEleFlags();
	}
	
	public void SetHight(int num){
		_hightNum = num;
		SetupWindowScale(_hightNum);
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
		SetupWindowScale(_hightNum);
		SetInitView();
		CguiSoWindowUp script = _childInfo[(int)eChild.upper].gui as CguiSoWindowUp;
		script.SetType(_type);
	}

	public override void Close(){
		base.Close();
		switch(_type){
			case Csort.eType.sort:
			case Csort.eType.sort_only:
				_childInfo[(int)eChild.filter].gui.Hide(true);
				break;
			case Csort.eType.filter:
			case Csort.eType.filter_only:
				_childInfo[(int)eChild.sort].gui.Hide(true);
				break;
		}
	}
	
	protected override void Init(){
		SetChildPosZ((int)eChild.sort, -90f);
		SetChildPosZ((int)eChild.filter, -90f);
		base.Init();
	}
	
	protected override void Begin(){
		base.Begin();
	}
	
	protected virtual void SetupWindowScale(int num){
		Vector3 ofs = Vector3.zero;

		ofs.z = 5f;
		
		int n = num;
		if(n>cDispNum){
			n=(int)cDispNum;
		}
		// Half the frame's growth: n-1 rows of 130, split above and below. The -10 and +10 cancel
		// out, so n = 5 gives ofs.y = 4*130/2 + 10 = 270.
		ofs.y = (float)(n-1)*cInfoY/2f + 10;
		ofs.y -= 10;
		ofs.y += 10;
		_childInfo[(int)eChild.upper].gui.SetPositionXY(ofs);
		// The bottom bar gets the mirrored offset, including z = -5.
		_childInfo[(int)eChild.under].gui.SetPosition(-ofs);
	
		float scale = 0;
		Vector3 scl = Vector3.one;
		scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.c)).GetSpriteSize().y*cCenterScale;
		// Scales the centre layer so its height grows by 2*ofs.y. With base height h = sprite
		// height * 3.03, the scale is (h + 2*ofs.y) / h; the side layers below do the same with
		// 2.23.
		scale = (scale+ofs.y*2)/scale;
		scl.y = scale;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.c),scl);
		
		scale = _ae.GetLayer(ConvLayerIdx((int)eLayer.l)).GetSpriteSize().y*cSideScale;
		scale = (scale+ofs.y*2)/scale;
		scl.y = scale;
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.l),scl);
		_ae.SetLayerScale(ConvLayerIdx((int)eLayer.r),scl);
	}
	
	/// <summary>
	/// Maps header presses to eBtn.sort or eBtn.filter. The bottom bar is checked only when the
	/// header reports -1, and any press there becomes eBtn.close; the result is -1 when neither is
	/// pressed.
	/// </summary>
	public int GetPushBtn()
	{
		int push = -1;

		CguiSoWindowUp scriptUp = _childInfo[(int)eChild.upper].gui as CguiSoWindowUp;
		push = scriptUp.GetMenuCtrl().GetPushBtn();

		switch(push){
			case (int)CguiSoWindowUp.eBtn.sort: push = (int)eBtn.sort; break;
			case (int)CguiSoWindowUp.eBtn.filter: push = (int)eBtn.filter; break;
			case -1:
				CguiSoWindowUnder scriptUnder = _childInfo[(int)eChild.under].gui as CguiSoWindowUnder;
				push = scriptUnder.GetMenuCtrl().GetPushBtn();
				if(push!=-1){
					push = (int)eBtn.close;
				}
				return push;
		}
		
		return push;
	}
	
	public bool IsEndBtnFix()
	{
		bool ret = false;
		
		CguiSoWindowUnder scriptUnder = _childInfo[(int)eChild.under].gui as CguiSoWindowUnder;
		// True once the end button reaches the fix state.
		if(scriptUnder.GetMenuCtrl().GetBtnState((int)CguiSoWindowUnder.eBtn.btn_end)==eButtonState.fix){
			ret = true;
		}

		return ret;
	}
	
	public void SetType(Csort.eType type){
		_type = type;
		CguiSoWindowUp script = _childInfo[(int)eChild.upper].gui as CguiSoWindowUp;
		script.SetType(_type);
	}
	
	private void SetInitView(){
		CguiSoWindowUp script = _childInfo[(int)eChild.upper].gui as CguiSoWindowUp;
		script.SetType(_type);
		switch(_type){
			case Csort.eType.sort:
			case Csort.eType.sort_only:
				_childInfo[(int)eChild.filter].gui.Hide(true);
				break;
			
			case Csort.eType.filter:
			case Csort.eType.filter_only:
				_childInfo[(int)eChild.sort].gui.Hide(true);
				break;
		}
	}
	
	/// <summary>
	/// Only sort and filter animate: the incoming panel is opened and plays animation 1 while the
	/// other plays 2. The *_only types only update the header.
	/// </summary>
	public void ChangeType(Csort.eType type){
		_type = type;
		CguiSoWindowUp script = _childInfo[(int)eChild.upper].gui as CguiSoWindowUp;
		script.SetType(type);
		switch(type){
			case Csort.eType.sort:
				_childInfo[(int)eChild.sort].gui.Open(0);
				_childInfo[(int)eChild.sort].gui.Play(1,0);
				_childInfo[(int)eChild.filter].gui.Play(2,0);
				break;
			
			case Csort.eType.filter:
				_childInfo[(int)eChild.filter].gui.Open(0);
				_childInfo[(int)eChild.sort].gui.Play(2,0);
				_childInfo[(int)eChild.filter].gui.Play(1,0);
				break;
		}
	}
	
	protected override void Run(){
	}
	
	public void SetElementIcon(int idx, Sprite icon)
	{
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		CguiSoFilterElement ele = script.GetEleClass();
		ele.SetIcon(idx,icon);
	}
	
	public void SetScrPad(CbuttonCtrl pad){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		script.SetScrollPad(pad);
	}
	
	/// <summary>
	/// Passes the caller's array itself on to the filter panel, which toggles it in place.
	/// </summary>
	public void SetAbiFlag(bool[] num){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		script.SetScrNum(num);
	}
	
	public void SetEleFlag(bool[] flag){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		script.SetEleFlag(flag);
	}
	
	public void SetAbiText(int idx, string text){
		CguiSoFilter script = _childInfo[(int)eChild.filter].gui as CguiSoFilter;
		script.SetAbiText(idx, text);
	}
	
	public void SetSortFlag(int sortNo, int cnt)
	{
		CguiSoSort script = _childInfo[(int)eChild.sort].gui as CguiSoSort;
		script.SetScrNum(sortNo, cnt);
	}
	
	public void SetSortText(int idx, string text)
	{
		CguiSoSort script = _childInfo[(int)eChild.sort].gui as CguiSoSort;
		script.SetText(idx, text);
	}
	
	public void SetUnderText(string text)
	{
		CguiSoWindowUnder script = _childInfo[(int)eChild.under].gui as CguiSoWindowUnder;
		script.SetText(text);
	}
}
