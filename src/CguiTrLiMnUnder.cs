/*
 * Lower bar with two item entries at children 0 and 1 and a campaign text at 2. Each entry child
 * is a parent wrapper whose first child is a CguiTrLiItem. The setters pass material, text and
 * cost through that item, and GetPushBtn reports which entry was pushed.
 */
using UnityEngine;

public class CguiTrLiMnUnder : CguiAe
{
	
	private enum eChild
	{
		beginItem = 0,//各素材の項目開始インデックス
		
		item1 = 0,
		item2,
		
		endItem = 2,//各素材の項目終了インデックス
		itemNum = 2,//各素材の項目数
		
		campaign = 2,
	}
	
	public void SetCampaignFlg(int flg)
	{
		CguiTrCmnTxtCamp camp = (CguiTrCmnTxtCamp)_childInfo[(int)(eChild.campaign)].gui;
		camp.SetCampainFlg(flg);
	}
	
	private enum eChildP
	{
		item = 0,
	}
	
	//この子供たちはどちらかを押せばどちらかが押しことできない
	public int GetPushBtn(){
		
		// Returns the entry index 0 or 1 of the first entry whose menu reports a push, not the
		// button ID. It returns -1 when none does.
		int retNum = -1;
		
		for(int i = 0; i < (int)(eChild.itemNum); i++){
			CguiParent p = (CguiParent)_childInfo[i].gui;
			CguiTrLiItem item = (CguiTrLiItem)p.GetChild(0);
			
			retNum = item.GetMenuCtrl().GetPushBtn();
			if(retNum != -1){
				retNum = i;
				break;
			}
		}
		
		return retNum;
	}
	
	public void SetItem(int idx,Sprite sp,int id = 0){
		// Indices of 2 or more are ignored by this and the other setters.
		if(idx >= (int)(eChild.itemNum)){
			return;
		}
		CguiParent p = (CguiParent)_childInfo[idx].gui;
		CguiTrLiItem li = (CguiTrLiItem)p.GetChild(0);
		
		li.GetMat().SetItem(sp,id);
	}
	
	public void SetItemText(int idx,string name,int num,int max){
		if(idx >= (int)(eChild.itemNum)){
			return;
		}
		CguiParent p = (CguiParent)_childInfo[idx].gui;
		CguiTrLiItem li = (CguiTrLiItem)p.GetChild(0);
		
		li.GetMat().SetText(name,num,max);
	}
	
	public void SetCost(int idx,int cost){
		
		if(idx >= (int)(eChild.itemNum)){
			return;
		}
		
		CguiParent p = (CguiParent)_childInfo[idx].gui;
		CguiTrLiItem li = (CguiTrLiItem)p.GetChild(0);
		
		li.SetCost(cost);
	}
	
	//表示を切る
	public void SetActive(int idx,bool active){
		
		// idx is not checked here. It serves as both the child index and the layer index, so entry
		// i and layer i are switched together.
		CguiParent p = (CguiParent)_childInfo[idx].gui;
		CguiTrLiItem li = (CguiTrLiItem)p.GetChild(0);
		
		li.GetMenuCtrl().SetBtnEnableAll(active);
		_ae.SetLayerActive( ConvLayerIdx(idx), active );
	}
}
