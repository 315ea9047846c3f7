/*
 * A row of seven element toggle icons, the first meaning all. Init clones the icon child into
 * seven copies and Open spaces them 68 apart. Run applies the selection rule to the flag array,
 * raises a one-shot update flag and recolours the icons. The flags arrive through SetFlags, and
 * the same array goes back out through GetEleFlags.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiSoFilterElement : CguiAe
{
	private enum eChild{
		icon = 0,
		num,
	};
	
	private enum eElement{
		all = 0,
		getu,
		hi,
		mizu,
		ki,
		kin,
		tuchi,
		num,
	};
	
	public enum eFont{
		title = 0,
		num,
	};
	
	private const int cELEMENT_NUM = (int)eElement.num;
	
	private bool[] _flags;
	private bool _update;
	
	public CguiSoFilterElement(){
		
	}
	
	public bool GetUpdate(){
		bool ret = _update;
		_update = false;
		return ret;
	}
	
	public bool[] GetEleFlags(){
		return _flags;
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
		int i;
		Vector3 temp = _childInfo[0].gui.GetPosition();
		for(i=0;i<cELEMENT_NUM;i++){
			_childInfo[i].gui.SetPosition(temp);
			temp.x += 68f;
		}
		UpdateBtn();
	}
	
	public void SetFlags(bool[] flag){
		if(flag != null){
			_flags = flag;
		}else{
			// A null argument gives seven cleared flags, so nothing starts selected, not even all.
			_flags = new bool[cELEMENT_NUM];
		}
	}
	
	public int GetPushBtn()
	{
		int push = -1;

		push = GetMenuCtrl().GetPushBtn();
		
		return push;
	}
	
	protected override void Init(){
		int i;
		List<sChild> temp = new List<sChild>();

		for(i=0;i<_childInfo.Length;i++){
			temp.Add(_childInfo[i]);
		}
		// Six inserts after icon 0 give seven consecutive copies, one per eElement value.
		for(i=0;i<(int)eElement.tuchi;i++){
			temp.Insert((int)eChild.icon+1, _childInfo[(int)eChild.icon]);
		}
		SetChildInfoArray(temp.ToArray());
		
		base.Init();
	}
	
	public void SetIcon(int index, Sprite icon){
		CguiChangeSprite icons = _childInfo[index].gui as CguiChangeSprite;
		icons.SetSprite(0,icon);
	}
	
	protected override void Begin(){
		base.Begin();
		
		_menuCtrl.InitSetBtnNum(cELEMENT_NUM);
		for(int i=0;i<cELEMENT_NUM;i++){
			_menuCtrl.SetBtnInfo(i,_childInfo[i].gui.GetButtonCtrl(),i);
		}
		
		CfontObject obj;
		Vector2 outOffset = new Vector2(2,2);
		Vector2 shaOffset = new Vector2(2,-3);
		
		obj = _fontCtrl.GetFontObject(0);
		obj.SetAnchor(eFontAnchor.ml);
		obj.SetOutline(true);
		obj.SetShadow(true);
		obj.SetFontSize((int)30f);
		obj.SetColor(Color.white);
		obj.SetOutlineColor(new Color32(0,119,219,255));
		obj.SetOutlineOffset(outOffset);
		obj.SetShadowColor(Color.black);
		obj.SetShadowOffset(shaOffset);
		obj.SetText(Cserver.GetMasterTextText(314));
	}
	
	protected override void Run(){
		int push = GetPushBtn();
		
		if(push != -1){
			_update = true;
			// Choosing all clears every other flag.
			if(push==(int)eElement.all){
				_flags[(int)eElement.all] = true;
				for(int i=0;i<_flags.Length;i++){
					if(i!=(int)eElement.all) { _flags[i] = false; }
				}
			}else{
				_flags[push] = !_flags[push];
				int cnt = 0;
				for(int i=0;i<_flags.Length;i++){
					if(i!=(int)eElement.all) { if(_flags[i]) { cnt++; } }
				}
				
				// Clearing the last element, or having all six set, falls back to all alone. For
				// example, with five set, pressing the sixth makes cnt 6 and resets to all.
				if(cnt==0 || cnt==cELEMENT_NUM-1){
					_flags[(int)eElement.all] = true;
					for(int i=0;i<_flags.Length;i++){
						if(i!=(int)eElement.all) { _flags[i] = false; }
					}
				}else{
					_flags[(int)eElement.all] = false;
				}
			}
			
			UpdateBtn();
		}
	}
	
	private void UpdateBtn(){
		for(int i=0;i<_flags.Length;i++){
			if(_flags[i]){
				_childInfo[i].gui.SetMasterColor(Color.white);
			}else{
				_childInfo[i].gui.SetMasterColor(Color.gray);
			}
		}
	}
}
