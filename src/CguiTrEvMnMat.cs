/*
 * Holds six material rows at children 0 to 5 and a cost child at 6, and passes setter calls on to
 * them. SetItemCount stores how many rows are in use and reopens at once. Open hides rows at or
 * beyond that count and shows and restarts the rest.
 */
using UnityEngine;

public class CguiTrEvMnMat : CguiAe
{
	//	自身の子供IDリスト
	private enum eChild
	{
		mat_begin = 0,						//素材１
		mat_end = 5,						//素材６
		cost = 6,
	}
	
	private const int cItemNum = 6;
	private int _itemCount = 0;
	
	//素材表示個数
	public void SetItemCount(int itemCount){
		// A count of 2 shows rows 0 and 1 and hides 2 to 5. A count of 0 hides all six.
		_itemCount = itemCount;//表示の有効数
		//開くので表示は変わる可能性がある
		Open();
	}
	
	public void SetItem(int idx,Sprite sp){
		// Only indices above 5 are rejected here, so callers must pass 0 or more.
		if(idx > cItemNum-1){
			return;
		}
		CguiTrEvMat mat = (CguiTrEvMat)_childInfo[idx].gui;
		mat.SetItem(sp);
	}
	
	public void SetItem(int idx,Sprite sp,int itemID){
		if(idx > cItemNum-1){
			return;
		}
		CguiTrEvMat mat = (CguiTrEvMat)_childInfo[idx].gui;
		mat.SetItem(sp,itemID);
	}
	
	public void SetText(int idx,string name,int num,int max){
		if(idx > cItemNum-1){
			return;
		}
		CguiTrEvMat mat = (CguiTrEvMat)_childInfo[idx].gui;
		mat.SetText(name,num,max);
	}
	
	public void SetCost(int cost){
		
		CguiTrEvCost costCtrl = (CguiTrEvCost)_childInfo[(int)(eChild.cost)].gui;
		
		costCtrl.SetCost(cost);
		
	}
	
	public override void Open( float time = 0.0f ){
		
		base.Open(time);
		
		//無効な素材は開かない
		for(int i = 0; i < cItemNum; i++){
			if(_itemCount <= i ){
				_childInfo[i].gui.Hide(true);
			}else{
				_childInfo[i].gui.Hide(false);
				// Visible rows restart their animation at 0 on every Open.
				_childInfo[i].gui.Play(0,0.0f);
			}
		}
	}
	
	protected override void Init(){
		base.Init();
		_itemCount = 0;
	}
}
