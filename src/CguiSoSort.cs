/*
 * A scrolling grid of sort choices, three per row, using a pool of 21 article nodes. SetScrNum
 * sets the current choice and the count, then resets scrolling, and SetText fills the labels. Run
 * takes the choice from the pressed node plus the scroll index, and UpdateBtn shows the chosen
 * entry white, the rest grey, and disables nodes beyond the count.
 */
using System.Collections.Generic;
using UnityEngine;

public class CguiSoSort : CguiScrollBase
{
	private enum eChild{
		sort = 0,
	};
	
	public enum eFont{
		abi = 0,
		num,
	};
	
	private const int cLIST_ITEM_MAX = 21;
	
	private int _objNum;
	private int _sortNo;
	private string[] _text;
	
	public CguiSoSort(){
		
	}
	
	public override void Open( float time=0 ){
		base.Open(time);
		UpdateSetInfo();
		UpdateBtn();
	}
	
	//sortで選択中の番号を渡す
	public int GetSortNo(){
		return _sortNo;
	}
	
	public void SetScrNum(int sortNo, int sortCnt){
		_sortNo = sortNo;
		_objNum = sortCnt;
		_text = new string[sortCnt];
		InitSetObjectNum(_objNum);
		Offset = GetHeightToIndexInfo(0);
		UpdateSetInfo();
		UpdateBtn();
	}
	
	public void SetText(int idx, string text){
		if(_text!=null && idx>-1 && idx<_text.Length){
			_text[idx] = text;
		}
	}
	
	protected override void Init(){
		List<sChild> temp = new List<sChild>();

		//ソートノードを21個に増やす。
		_childInfo[0].posZ = -20f;
		for(int i=0;i<_childInfo.Length;i++){
			temp.Add(_childInfo[i]);
		}
		// Twenty inserts after child 0 give 21 copies, so every child is a sort node and children
		// 0 to 20 match menu buttons 0 to 20.
		for(int i=0;i<cLIST_ITEM_MAX-1;i++){
			temp.Insert((int)eChild.sort+1, _childInfo[(int)eChild.sort]);
		}
		SetChildInfoArray(temp.ToArray());

		base.Init();
		m_objScrType = eScrollType.vertical;
		m_initObjPos = new Vector3(0f, 230f, 0f);
		m_dispSize = new Vector2(640f, 500f);
		m_dispObjRow = 6;
		m_dispObjColumn = 3;
		m_objSize = new Vector2(180f, 100f);
		m_startScrChildIdx = (int)eChild.sort;
		m_endScrChildIdx = (int)eChild.sort + cLIST_ITEM_MAX - 1;
		m_duplicateChild = true;
		m_scrStartDragOfsX = 2000;
		m_scrStartDragOfsY = 20;
		m_ofsScrEnd = 50f;
	}
	
	protected override void Begin(){
		base.Begin();

		_menuCtrl.InitSetBtnNum(cLIST_ITEM_MAX);
		for(int i=0;i<cLIST_ITEM_MAX;i++){
			_menuCtrl.SetBtnInfo(i,_childInfo[i].gui.GetButtonCtrl(),i);
		}
	}
	
	public int GetPushBtn()
	{
		int push = -1;
		
		push = GetMenuCtrl().GetPushBtn();
		
		return push;
	}
	
	protected override void Run(){
		int push = GetPushBtn();

		if(push!=-1){
			// Unlike the filter panel, the scroll index is added once here, not doubled.
			_sortNo = push + GetScrIdx();
			UpdateBtn();
		}
	}
	
	private void UpdateBtn(){
		for(int i=0;i<_childInfo.Length;i++){
			int rqtBtn = i + GetScrIdx();
			if(rqtBtn<_objNum){
				CguiSoSortArticle script = _childInfo[i].gui as CguiSoSortArticle;
				script.SetText(CguiSoSortArticle.eFont.abi, _text[rqtBtn]);
				if(rqtBtn==_sortNo){
					script.SetBtnColor(Color.white);
				}else{
					script.SetBtnColor(Color.gray);
				}
			}else{
				// Nodes beyond the count are only disabled; their label and colour are left as
				// they were.
				_childInfo[i].gui.GetButtonCtrl().SetBtnEnable(false);
			}
		}
	}
	
	public int GetScrIdx()
	{
		return (GetOfsBtnIdx(Offset));
	}
}
